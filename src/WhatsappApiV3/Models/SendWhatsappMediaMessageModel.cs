/*
 * Carries one outgoing media message: an attachment as base64 text with MIME type and file name,
 * recipient, caption, instance number and untyped reference.
 */
namespace Jalnotia.CRM.SDK.WhatsappApiV3.Models
{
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
}
