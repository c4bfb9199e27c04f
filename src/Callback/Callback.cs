/*
 * Describes JSON payloads for automation completion and steps, inbound messages, conversation
 * expiry times and WhatsApp statuses with their errors. Each property is pinned to a JSON key by
 * JsonProperty, so renaming a C# property leaves the wire format unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Jalnotia.CRM.SDK.Callback
{
    public class AutomationCompleteModel
    {
        [JsonProperty("AutomationID")]
        public Guid? AutomationID { get; set; }

        /// <summary>
        /// Body stays an untyped JToken, so any JSON object, array or value deserializes without a
        /// fixed schema, and callers must inspect or convert it themselves.
        /// </summary>
        [JsonProperty("Body")]
        public JToken Body { get; set; }
    }

    public class AutomationStepModel
    {
        [JsonProperty("AutomationID")]
        public Guid? AutomationID { get; set; }

        [JsonProperty("Action")]
        public string Action { get; set; }

        [JsonProperty("Body")]
        public JToken Body { get; set; }
    }

    public class MessageModel
    {

        #region Public Properties

        [JsonProperty("Thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("AuthorName")]
        public string AuthorName { get; set; }

        /// <summary>
        /// ID is a non-nullable Guid, so a payload without it deserializes to Guid.Empty rather
        /// than failing; MessageDate likewise falls back to DateTime.MinValue.
        /// </summary>
        [JsonProperty("ID")]
        public Guid ID { get; set; }

        [JsonProperty("InstanceID")]
        public int InstanceID { get; set; }

        [JsonProperty("FromID")]
        public string FromID { get; set; }

        [JsonProperty("AuthorID")]
        public string AuthorID { get; set; }

        [JsonProperty("ToID")]
        public string ToID { get; set; }

        [JsonProperty("MessageDate")]
        public DateTime MessageDate { get; set; }

        [JsonProperty("Content")]
        public string Content { get; set; }

        [JsonProperty("ContentUrl")]
        public string ContentUrl { get; set; }

        [JsonProperty("MimeType")]
        public string MimeType { get; set; }

        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("MessageType")]
        public string MessageType { get; set; }

        [JsonProperty("HasMedia")]
        public bool HasMedia { get; set; }

        [JsonProperty("ReplyTo")]
        public Guid? ReplyTo { get; set; }

        [JsonProperty("AutomationID")]
        public Guid? AutomationID { get; set; }

        /// <summary>
        /// This key is lowercase "template", unlike the PascalCase keys around it, so the payload
        /// must use that exact casing for the value to be read.
        /// </summary>
        [JsonProperty("template")]
        public string Template { get; set; }


        #endregion Public Properties
    }

    public class ConversationExpiry
    {
        [JsonProperty("ID")]
        public long ID { get; set; }

        [JsonProperty("Number")]
        public string Number { get; set; }

        [JsonProperty("Expiry")]
        public DateTime Expiry { get; set; }
    }
    public class WhatsappStatus
    {
        [JsonProperty("ID")]
        public string ID { get; set; }
        [JsonProperty("Status")]
        public string Status { get; set; }
        [JsonProperty("Errors")]
        public List<Error> Errors { get; set; }
    }
    public class Error
    {
        /// <summary>
        /// Error reads the lowercase keys code, title and message, while WhatsappStatus above uses
        /// PascalCase keys; a casing change in either would need matching attribute changes.
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
