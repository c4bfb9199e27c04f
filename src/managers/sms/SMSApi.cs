using Jalnotia.CRM.SDK.Helpers;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace Jalnotia.CRM.SDK.ApiClient.SMS
{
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
