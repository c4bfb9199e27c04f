/*
 * Builds one object holding the email, SMS and WhatsApp clients, all aimed at the same base url
 * and key. The url and key come either from the static CRMClient settings or from constructor
 * arguments.
 */
using Jalnotia.CRM.SDK.ApiClient.Email;
using Jalnotia.CRM.SDK.ApiClient.SMS;
using Jalnotia.CRM.SDK.WhatsappApiV3.WhatsappApiV3Api;
namespace Jalnotia.CRM.SDK
{
    public static class CRMClient
    {
        public static string Url { get; set; }
        public static string ApiKey { get; set; }
    }
    public class JalnotiaCRMApiClient
    {
        public EmailApiClient EmailClient { get; set; }
        public SMSApiClient SMSClient { get; set; }
        public WhatsappApiV3ApiClient WhatsappClient { get; set; }


        /// <summary>
        /// CRMClient.Url and ApiKey are read once here, so they must be set before construction,
        /// and later changes do not reach an existing instance.
        /// </summary>
        public JalnotiaCRMApiClient()
        {
            var url = CRMClient.Url;
            var api = CRMClient.ApiKey;

            EmailClient = new EmailApiClient(url, api);
            SMSClient = new SMSApiClient(url, api);
            WhatsappClient = new WhatsappApiV3ApiClient(url);
            // The WhatsApp client's constructor takes no key, so the key is added afterwards as an
            // "apikey" default header.
            WhatsappClient.Client.DefaultRequestHeaders.Add("apikey", api);
        }

        public JalnotiaCRMApiClient(string url, string api)
        {
            EmailClient = new EmailApiClient(url, api);
            SMSClient = new SMSApiClient(url, api);
            WhatsappClient = new WhatsappApiV3ApiClient(url);
            WhatsappClient.Client.DefaultRequestHeaders.Add("apikey", api);
        }
    }
}
