/*
 * Declares the asynchronous WhatsApp operations that WhatsappApiClient implements: sending text,
 * media and templates, reading status and messages, archiving chats, checking permission to send,
 * and managing groups. Every method takes a single argument and returns a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalnotia.CRM.SDK.ApiClient.Whatsapp
{
    public interface IWhatsappApiClient
    {
        Task<ResultModel> SendMessage(SendWhatsappMessage model);
        Task<ResultModel> SendMedia(SendWhatsappMediaMessageModel model);
        Task<ResultModel> SendTemplate(SendWhatsappTemplateModel model);
        Task<ResultModel> GetStatus(GetWhatsappStatusModel model);
        Task<bool> ArchiveChat(ArchiveChat model);
        
        /// <summary>
        /// Unlike the other methods, this takes a bare message id rather than a model, and its
        /// result comes wrapped in MessagesRoot.
        /// </summary>
        Task<MessagesRoot<string>> GetMediaUrl(string messageId);
        Task<List<Message>> GetMessagesSince(GetMessagesSinceModel model);
        Task<bool> AllowedToSend(AllowedToSendModel model);
        Task<string> CreateGroup(CreateGroupModel model);
        Task<bool> AddParticipant(GroupParticipantAction model);
        Task<bool> RemoveParticipant(GroupParticipantAction model);
        Task<bool> PromoteParticipant(GroupParticipantAction model);
        Task<bool> DemoteParticipant(GroupParticipantAction model);
    }
}
