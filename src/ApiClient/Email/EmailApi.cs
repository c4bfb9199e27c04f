/*
 * Appends the Email route to the base URL, which must end in a slash, and adds an ApiKey default
 * header.
 */
using Jalnotia.CRM.SDK.Helpers;

namespace Jalnotia.CRM.SDK.ApiClient.Email
{
    public class EmailApiClient : WebApiSDKClient
    {
        public EmailApiClient(string url, string apikey) : base(url + "api/v3.0/CRMApi/Email")
        {
            Client.DefaultRequestHeaders.Add("ApiKey", apikey);
        }
    }
}
