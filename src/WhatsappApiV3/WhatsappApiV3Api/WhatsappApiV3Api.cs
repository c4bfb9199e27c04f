using Jalnotia.CRM.SDK.WhatsappApiV3.Models;
using Jalnotia.CRM.SDK.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalnotia.CRM.SDK.WhatsappApiV3.WhatsappApiV3Api
{
    // WARNING! Generated code, do not edit
    #region WhatsappApiV3ApiClient
    public class WhatsappApiV3ApiClient: WebApiSDKClient, IWhatsappApiV3ApiClient
{
private const String BaseUrl = @"api/v3.0/CRMApi/Whatsapp";

public WhatsappApiV3ApiClient(String url) : base(url + BaseUrl)
{
}
/// <param name='model'>
 /// Post a new WhatsApp send request to the api
 /// </param>
public async Task<SendResultModel> SendMessage(SendWhatsappMessage model)
                {
                return await this.ExecuteMethod<SendResultModel>(model);
                }

/// <param name='model'>
 /// Post a new WhatsApp media send request to the api
 /// </param>
public async Task<SendResultModel> SendMedia(SendWhatsappMediaMessage model)
                {
                return await this.ExecuteMethod<SendResultModel>(model);
                }

/// <param name='model'>
 /// A json object containing data on the template and parameters you want to send
 /// </param>
public async Task<SendTemplateResultModel> SendTemplate(SendWhatsappTemplateModel model)
                {
                return await this.ExecuteMethod<SendTemplateResultModel>(model);
                }

/// <param name='model'>
 /// Post a new WhatsApp send request to the api
 /// </param>
public async Task<SendResultModel> SendListMessage(SendWhatsappListMessage model)
                {
                return await this.ExecuteMethod<SendResultModel>(model);
                }

/// <param name='model'>
 /// Post a new WhatsApp send request to the api
 /// </param>
public async Task<SendTemplateResultModel> StartAutomation(StartAutomationModel model)
                {
                return await this.ExecuteMethod<SendTemplateResultModel>(model);
                }

/// <param name='model'>
 /// Post a new WhatsApp send request to the api
 /// </param>
public async Task<SendResultModel> SendButtonMessage(SendWhatsappButtonMessage model)
                {
                return await this.ExecuteMethod<SendResultModel>(model);
                }

/// <param name='model'>
 /// Post a new WhatsApp send request to the api
 /// </param>
public async Task<SendResultModel> SendFlowMessage(SendWhatsappFlowMessage model)
                {
                return await this.ExecuteMethod<SendResultModel>(model);
                }

/// <param name='model'>
 /// Get the status of a message in the message engine using the message id and queue
 /// </param>
public async Task<MessageStatusModel> GetMessageStatus(MessageStatusModel model)
                {
                return await this.ExecuteMethod<MessageStatusModel>(model);
                }

/// <param name='model'>
 /// Get information about the current status and any errors of the whatsapp instance
 /// </param>
public async Task<StateModel> GetStatus(GetWhatsappStatusModel model)
                {
                return await this.ExecuteMethod<StateModel>(model);
                }

/// <param name='model'>
 /// Archives a whatsapp chat
 /// </param>
public async Task<Boolean> ArchiveChat(ArchiveChat model)
                {
                return await this.ExecuteMethod<Boolean>(model);
                }

/// <param name='model'>
 /// Gets a list of chat messages for the given instance since the given data object or null if no data is found. stats id can be used.
 /// </param>
public async Task<List<Message>> GetMessagesSince(GetMessagesSinceModel model)
                {
                return await this.ExecuteMethod<List<Message>>(model);
                }

/// <param name='model'>
 /// Checks whether the contact can be messaged for the given instance. A mobile number or Id can be passed. True means it should be allowed to send.
 /// </param>
public async Task<ContactQueryResult> AllowedToSend(AllowedToSendModel model)
                {
                return await this.ExecuteMethod<ContactQueryResult>(model);
                }

/// <param name='model'>
 /// Returns a list of active newsletter (If active is set) or all newsletters.
 /// </param>
public async Task<List<NewsletterModel>> GetNewsletters(GetNewslettersModel model)
                {
                return await this.ExecuteMethod<List<NewsletterModel>>(model);
                }

/// <param name='model'>
 /// Create a new newsletter using the supplied newsletter model.
 /// </param>
public async Task<NewsletterModel> CreateNewsletter(CreateNewsletterModel model)
                {
                return await this.ExecuteMethod<NewsletterModel>(model);
                }

/// <param name='model'>
 /// Approves a newsletter for sending.
 /// </param>
public async Task<Boolean> ApproveNewsletter(ApproveNewsletterModel model)
                {
                return await this.ExecuteMethod<Boolean>(model);
                }

/// <param name='model'>
 /// Deletes an unsent newsletter, if it exists and has not been sent.
 /// </param>
public async Task<Boolean> DeleteNewsletter(DeleteNewsletterModel model)
                {
                return await this.ExecuteMethod<Boolean>(model);
                }

/// <param name='automationid'>
 /// The id of the automation to return
 /// </param>
public async Task<JsonResult> DefineAutomation(Int32 automationid)
                {
                return await this.ExecuteGETMethod<JsonResult>(new {automationid});
                }

/// <param name='instanceid'>
 /// A unique id of the instance,you can get this from  GetWhatsappInstance method
 /// </param>
/// <param name='templatename'>
 /// The whatsapp template name from template manager
 /// </param>
public async Task<WhatsappParameters> GetTemplateParameters(Int32 instanceid, String templatename)
                {
                return await this.ExecuteGETMethod<WhatsappParameters>(new {instanceid, templatename});
                }

/// <param name='instanceid'>
 /// A unique id of the instance,you can get this from  GetWhatsappInstance method
 /// </param>
public async Task<List<WhatsAppTemplate>> GetTemplates(Int32 instanceid)
                {
                return await this.ExecuteGETMethod<List<WhatsAppTemplate>>(new {instanceid});
                }
}
    #endregion
}
