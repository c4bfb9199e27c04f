/*
 * Wraps the CRM's v3 Whatsapp operations: each public method hands its request model and an
 * operation name to the inherited ExecuteMethod and awaits the result typed as that operation's
 * response. Both constructors append the same fixed path to the given base URL. The two-argument
 * form also puts an ApiKey header on the shared Client. The internal interface lists the same
 * eleven operations the class implements.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Threading.Tasks;

using System.Web;

using Jalnotia.CRM.SDK.WhatsappApiV3.Models;

namespace Jalnotia.CRM.SDK.WhatsappApiV3
{
    /// <summary>
    /// With no access modifier this interface is internal, so code outside the assembly reaches
    /// these operations only through the public class.
    /// </summary>
    interface IWhatsappApiV3ApiClient
    {
        Task<SendResultModel> SendMessage(SendWhatsappMessage model);
        Task<SendResultModel> SendMedia(SendWhatsappMediaMessage model);
        Task<SendTemplateResultModel> SendTemplate(SendWhatsappTemplateModel model);
        Task<StateModel> GetStatus(GetWhatsappStatusModel model);
        Task<bool> ArchiveChat(ArchiveChat model);
        Task<List<Message>> GetMessagesSince(GetMessagesSinceModel model);
        Task<ContactQueryResult> AllowedToSend(AllowedToSendModel model);
        Task<List<NewsletterModel>> GetNewsletters(GetNewslettersModel model);
        Task<NewsletterModel> CreateNewsletter(CreateNewsletterModel model);
        Task<bool> ApproveNewsletter(ApproveNewsletterModel model);
        Task<bool> DeleteNewsletter(DeleteNewsletterModel model);
    }

    public class WhatsappApiV3ApiClient : Helpers.WebApiSDKClient, IWhatsappApiV3ApiClient
    {
        public WhatsappApiV3ApiClient(string url) : base(url + "api/v3.0/CRMApi/Whatsapp") { }

        public WhatsappApiV3ApiClient(string url, string apikey) : base(url + "api/v3.0/CRMApi/Whatsapp")
        {
            // As a default header the key accompanies each request sent through Client, so it is
            // set once here rather than per call; the one-argument constructor sends none.
            Client.DefaultRequestHeaders.Add("ApiKey", apikey);
        }

        /// <summary>
        /// The string argument names the remote operation and matches the method name in each
        /// method, so renaming a C# method leaves the called operation unchanged.
        /// </summary>
        public async Task<SendResultModel> SendMessage(SendWhatsappMessage model)
        {
            return await ExecuteMethod<SendResultModel>(model, "SendMessage");
        }

        public async Task<SendResultModel> SendMedia(SendWhatsappMediaMessage model)
        {
            return await ExecuteMethod<SendResultModel>(model, "SendMedia");
        }

        public async Task<SendTemplateResultModel> SendTemplate(SendWhatsappTemplateModel model)
        {
            return await ExecuteMethod<SendTemplateResultModel>(model, "SendTemplate");
        }

        public async Task<StateModel> GetStatus(GetWhatsappStatusModel model)
        {
            return await ExecuteMethod<StateModel>(model, "GetStatus");
        }

        /// <summary>
        /// The response is read directly as a bool.
        /// </summary>
        public async Task<bool> ArchiveChat(ArchiveChat model)
        {
            return await ExecuteMethod<bool>(model, "ArchiveChat");
        }

        /// <summary>
        /// The messages come back as a list.
        /// </summary>
        public async Task<List<Message>> GetMessagesSince(GetMessagesSinceModel model)
        {
            return await ExecuteMethod<List<Message>>(model, "GetMessagesSince");
        }

        public async Task<ContactQueryResult> AllowedToSend(AllowedToSendModel model)
        {
            return await ExecuteMethod<ContactQueryResult>(model, "AllowedToSend");
        }

        public async Task<List<NewsletterModel>> GetNewsletters(GetNewslettersModel model)
        {
            return await ExecuteMethod<List<NewsletterModel>>(model, "GetNewsletters");
        }

        public async Task<NewsletterModel> CreateNewsletter(CreateNewsletterModel model)
        {
            return await ExecuteMethod<NewsletterModel>(model, "CreateNewsletter");
        }

        public async Task<bool> ApproveNewsletter(ApproveNewsletterModel model)
        {
            return await ExecuteMethod<bool>(model, "ApproveNewsletter");
        }

        /// <summary>
        /// Like ArchiveChat and ApproveNewsletter, this returns whatever bool the response holds.
        /// </summary>
        public async Task<bool> DeleteNewsletter(DeleteNewsletterModel model)
        {
            return await ExecuteMethod<bool>(model, "DeleteNewsletter");
        }
    }
}
