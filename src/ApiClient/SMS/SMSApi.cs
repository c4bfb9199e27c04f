/*
 * Wraps the CRM's SMS endpoints. Each method serializes its model to JSON, posts it through the
 * base client to a path ending in the given method name, and deserializes the reply into the
 * returned type. A non-success status raises ConnectionException instead of returning a value. The
 * API key is sent as a default header on every request.
 */
using Jalnotia.CRM.SDK.Helpers;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Jalnotia.CRM.SDK.ApiClient.SMS
{
    public class SMSApiClient : WebApiSDKClient
    {
        /// <summary>
        /// The url is joined without a separator, so it needs a trailing slash; a url ending in "/"
        /// makes SendSms post to ".../api/v3.0/CRMApi/SMS/SendSms/".
        /// </summary>
        public SMSApiClient(string url, string apikey) : base(url + "api/v3.0/CRMApi/SMS")
        {
            Client.DefaultRequestHeaders.Add("ApiKey", apikey);
        }

        public async Task<bool> SendSms(SendSmsModel model)
        {
            return await ExecuteMethod<bool>(model, "SendSms");
        }

        public async Task<bool> SendSmsTemplate(SendSmsTemplateModel model)
        {
            return await ExecuteMethod<bool>(model, "SendSmsTemplate");
        }

        public async Task<SMSTemplateModel> CreateSMSTemplate(SMSTemplateModel model)
        {
            return await ExecuteMethod<SMSTemplateModel>(model, "CreateSMSTemplate");
        }
    }

    public class SendSMSInformation
    {
        public string number { get; set; }
    }

    public class SendSmsModel
    {
        public string message { get; set; }
        public List<SendSMSInformation> clients { get; set; }
    }
    
    public class SendSmsTemplateModel
    {
        public int smsTemplateId { get; set; }
        public List<SendSMSInformation> clients { get; set; }
    }
    
    public class SMSTemplateModel
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Message { get; set; }
    }
}
