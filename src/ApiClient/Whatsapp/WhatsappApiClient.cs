/*
 * Defines the request and result shapes for WhatsApp operations and a client that passes each
 * operation to its base WebApiSDKClient. Every client method except GetMediaUrl hands its model,
 * together with its own name from nameof, to ExecuteMethod. GetMediaUrl instead wraps the id in an
 * anonymous object and calls ExecuteGETMethod. Both constructors give the base the same address,
 * built from CRMClient.Url, and add an ApiKey entry to Client's default request headers.
 */
using System.Threading.Tasks;
using Jalnotia.CRM.SDK.Helpers;
using System;
using System.Collections.Generic;
using System.Web;

namespace Jalnotia.CRM.SDK.ApiClient.Whatsapp
{
    #region Models

    /// <summary>
    /// SendMessage, SendMedia, SendTemplate and GetStatus all return this shape; GetStatus fills it
    /// from the same type as the send calls.
    /// </summary>
    public class ResultModel
    {
        public bool Success { get; set; }
        public string MessageID { get; set; }
        public string MessageStatus { get; set; }
        public string MessageUrl { get; set; }
        public string Error { get; set; }
    }

    public class SendWhatsappMessage
    {
        public string to { get; set; }
        public string message { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so a caller that leaves it unset sends
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ScheduledDate { get; set; }
        /// <summary>
        /// InstanceID is an int here and in the other models, so a caller that omits it passes 0.
        /// </summary>
        public int InstanceID { get; set; }
        public object reference { get; set; }
    }

    public class SendWhatsappMediaMessageModel
    {
        public string attachmentBase64 { get; set; }

        public string attachmentMimetype { get; set; }

        public string attachmentName { get; set; }
        public string to { get; set; }
        public string message { get; set; }
        public int InstanceID { get; set; }
        public object reference { get; set; }
    }

    public class WhatsappParameters
    {
        /// <summary>
        /// Both arrays stay null, not empty, unless the caller assigns them.
        /// </summary>
        public string[] paramaters { get; set; }
        public string[] button_paramaters { get; set; }
    }

    public class SendWhatsappTemplateModel
    {
        public string to { get; set; }
        public string template { get; set; }
        public int InstanceID { get; set; }
        public WhatsappParameters parameters { get; set; }
    }

    public class GetWhatsappStatusModel
    {
        public int InstanceID { get; set; }
    }

    public class ArchiveChat
    {
        public string ChatId { get; set; }
        public int InstanceID { get; set; }
    }

    /// <summary>
    /// This is a generic envelope. GetMediaUrl uses it with T as string, so Data holds a string
    /// there.
    /// </summary>
    public class MessagesRoot<T>
    {
        public bool Success { get; set; }
        public T Data { get; set; }
        public string MessageID { get; set; }
        public string Message { get; set; }
    }

    public class Message
    {
        public string ChatID { get; set; }
        public string Type { get; set; }
        public string MimeType { get; set; }
        public bool FromMe { get; set; }
        public string MessageID { get; set; }
        public string AccountID { get; set; }
        public string FromID { get; set; }
        public string AuthorID { get; set; }
        public string ToID { get; set; }
        public DateTime MessageDate { get; set; }
        public string Content { get; set; }
        public string Title { get; set; }
        public string MessageType { get; set; }
        public bool HasMedia { get; set; }
        /// <summary>
        /// Media is a reference and stays null unless it is set, whatever HasMedia says.
        /// </summary>
        public ChatMedia Media { get; set; }
        public int t { get; set; }
    }

    public class GetMessagesSinceModel
    {
        public string ContactID { get; set; }
        public int InstanceID { get; set; }
        public DateTime Since { get; set; }
    }

    public class AllowedToSendModel
    {
        public string ContactID { get; set; }
        public int InstanceID { get; set; }
    }

    public class CreateGroupModel
    {
        public string Name { get; set; }
        /// <summary>
        /// CreateGroup passes this array through unchanged and returns a plain string, not a
        /// ResultModel.
        /// </summary>
        public string[] Ids { get; set; }
        public int InstanceID { get; set; }
    }

    /// <summary>
    /// AddParticipant, RemoveParticipant, PromoteParticipant and DemoteParticipant all share this
    /// model; only the method name they pass tells the actions apart.
    /// </summary>
    public class GroupParticipantAction
    {
        public string ID { get; set; }
        public string Number { get; set; }
        public int InstanceID { get; set; }
    }

    public class ChatMedia
    {
        public string MimeType { get; set; }
        public string Data { get; set; }
    }

    #endregion

    public class WhatsappApiClient : WebApiSDKClient, IWhatsappApiClient
    {
        /// <summary>
        /// CRMClient.ApiKey is read once, when the instance is built, so an instance created before
        /// the key is set carries whatever value the key held at that moment.
        /// </summary>
        public WhatsappApiClient() : base(CRMClient.Url + "/api/v3.0/CRMApi/Whatsapp")
        {
            Client.DefaultRequestHeaders.Add("ApiKey", CRMClient.ApiKey);
        }

        /// <summary>
        /// The api argument replaces CRMClient.ApiKey for this instance only; the base address
        /// still comes from CRMClient.Url.
        /// </summary>
        public WhatsappApiClient(string api) : base(CRMClient.Url + "/api/v3.0/CRMApi/Whatsapp")
        {
            Client.DefaultRequestHeaders.Add("ApiKey", api);
        }

        public async Task<ResultModel> SendMessage(SendWhatsappMessage model)
        {
            // nameof(SendMessage) yields the literal "SendMessage", so renaming this method also
            // changes the string handed to ExecuteMethod. The same holds for every method below.
            return await ExecuteMethod<ResultModel>(model, nameof(SendMessage));
        }

        public async Task<ResultModel> SendMedia(SendWhatsappMediaMessageModel model)
        {
            return await ExecuteMethod<ResultModel>(model, nameof(SendMedia));
        }

        public async Task<ResultModel> SendTemplate(SendWhatsappTemplateModel model)
        {
            return await ExecuteMethod<ResultModel>(model, nameof(SendTemplate));
        }

        public async Task<ResultModel> GetStatus(GetWhatsappStatusModel model)
        {
            return await ExecuteMethod<ResultModel>(model, nameof(GetStatus));
        }

        public async Task<bool> ArchiveChat(ArchiveChat model)
        {
            // The type argument sets the result type: bool here, ResultModel above.
            return await ExecuteMethod<bool>(model, nameof(ArchiveChat));
        }

        public async Task<MessagesRoot<string>> GetMediaUrl(string messageId)
        {
            // The anonymous object's property name, messageId, is part of what ExecuteGETMethod
            // receives, so renaming the property changes that input.
            return await ExecuteGETMethod<MessagesRoot<string>>(new { messageId = messageId }, nameof(GetMediaUrl));
        }

        public async Task<List<Message>> GetMessagesSince(GetMessagesSinceModel model)
        {
            return await ExecuteMethod<List<Message>>(model, nameof(GetMessagesSince));
        }

        public async Task<bool> AllowedToSend(AllowedToSendModel model)
        {
            return await ExecuteMethod<bool>(model, nameof(AllowedToSend));
        }

        public async Task<string> CreateGroup(CreateGroupModel model)
        {
            return await ExecuteMethod<string>(model, nameof(CreateGroup));
        }

        public async Task<bool> AddParticipant(GroupParticipantAction model)
        {
            // The four participant methods differ only in the name string they pass. Copying one
            // to create another without changing the nameof would repeat the original action.
            return await ExecuteMethod<bool>(model, nameof(AddParticipant));
        }

        public async Task<bool> RemoveParticipant(GroupParticipantAction model)
        {
            return await ExecuteMethod<bool>(model, nameof(RemoveParticipant));
        }

        public async Task<bool> PromoteParticipant(GroupParticipantAction model)
        {
            return await ExecuteMethod<bool>(model, nameof(PromoteParticipant));
        }

        public async Task<bool> DemoteParticipant(GroupParticipantAction model)
        {
            return await ExecuteMethod<bool>(model, nameof(DemoteParticipant));
        }
    }
}
