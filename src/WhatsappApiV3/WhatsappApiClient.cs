/*
 * Builds the v3 client from the URL and API key held on CRMClient.
 */
namespace Jalnotia.CRM.SDK.WhatsappApiV3
{
    public class WhatsappApiClient : WhatsappApiV3ApiClient
    {
        public WhatsappApiClient() : base(CRMClient.Url, CRMClient.ApiKey) { }
    }
}
