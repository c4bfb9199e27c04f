using System;
using System.Net;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using System.Reflection;
using System.Web;
using System.Runtime.CompilerServices;

namespace Jalnotia.CRM.SDK.Helpers
{
    /// <summary>
    /// Connection failures and non-success statuses from WebApiSDKClient are raised as this type.
    /// For a 400, Message carries the server's first validation error.
    /// </summary>
    [Serializable]
    public class ConnectionException : Exception
    {
        public ConnectionException(Exception ex, string message) : base(message, ex)
        { }

        public ConnectionException(WebException ex) : base("There is a problem with the connection", ex)
        { }

        public ConnectionException(string message) : base(message)
        { }
    }

    public class ValidationErrors
    {
        public string[] Errors { get; set; }
    }

    /// <summary>
    /// Base for the API clients. Each call goes to RestUrl + "/" + method name, POST bodies are
    /// JSON, and responses are read as JSON. Each instance owns one HttpClient, which Dispose
    /// releases.
    /// </summary>
    public abstract class WebApiSDKClient : IDisposable
    {
        public string RestUrl { get; set; }
        public HttpClient Client { get; protected set; }

        /// <summary>
        /// Initializes the base service using the specified root URL.
        /// </summary>
        /// <param name="rootUrl">The root URL.</param>
        protected WebApiSDKClient(string rootUrl)
        {
            var handler = new HttpClientHandler();
            // Manual means the handler does not pick a client certificate from the store by
            // itself.
            handler.ClientCertificateOptions = ClientCertificateOption.Manual;
            Client = new HttpClient(handler);

            RestUrl = rootUrl;
            // Applies to every request on this client, GET and POST alike.
            Client.Timeout = TimeSpan.FromSeconds(30);
        }

        /// <summary>
        /// Initializes the base service using the specified root URL and http message handler.
        /// </summary>
        /// <param name="rootUrl">The root URL.</param>
        /// <param name="handler">The HTTP message handler.</param>
        protected WebApiSDKClient(string rootUrl, HttpMessageHandler handler)
        {
            // An HttpClient built this way disposes the handler along with itself, so a handler
            // passed in cannot be used after Dispose.
            Client = new HttpClient(handler);
            RestUrl = rootUrl;
            Client.Timeout = TimeSpan.FromSeconds(30);
        }

        /// <summary>
        /// Validates the specified response.
        /// </summary>
        /// <param name="response">The response.</param>
        private async Task<string> Validate(HttpResponseMessage response)
        {

            // The body is read before the status check so that it is available as the 400 error
            // text.
            var content = await response.Content.ReadAsStringAsync();

            switch (response.StatusCode)
            {
                // Only 200 and 204 pass; any other status, including other 2xx codes, throws. For
                // 204 the returned content is empty.
                case HttpStatusCode.OK:
                case HttpStatusCode.NoContent:
                    {
                        break;
                    }

                // Expects a 400 body shaped like {"Errors":[...]} with at least one entry. Only
                // the first error becomes the message.
                case HttpStatusCode.BadRequest:
                    throw new ConnectionException(Deserialize<ValidationErrors>(content).Errors[0]);

                case HttpStatusCode.InternalServerError:
                    throw new ConnectionException("Server error occured");

                default:
                    throw new ConnectionException($"Communication Error Occured {response.StatusCode}");
            }

            return content;
        }

        /// <summary>
        /// Executes a post request using the method name
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="method"></param>
        protected async Task ExecuteMethod(object parameter = null, [CallerMemberName] string method = "")
        {
            // The response is validated, then discarded.
            await PostAsync(parameter, method);
        }

        /// <summary>
        /// Return a value from a post request using the method name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameter"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected async Task<T> ExecuteMethod<T>(object parameter = null, [CallerMemberName] string method = "")
        {
            // When method is omitted, [CallerMemberName] makes the calling member's name the
            // route, which the generated Whatsapp client relies on. Renaming such a caller changes
            // the URL it posts to.
            var result = await PostAsync(parameter, method);

            return Deserialize<T>(result);
        }

        /// <summary>
        /// Return a value from a get request using the method name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameter"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected async Task<T> ExecuteGETMethod<T>(object parameter = null, [CallerMemberName] string method = "")
        {
            var query = HttpUtility.ParseQueryString(string.Empty);
            if(parameter != null)
            {
                // Each public property of parameter becomes a query key, and a null value becomes
                // an empty string. For example, new { instanceid = 5, templatename = "welcome" }
                // gives "instanceid=5&templatename=welcome".
                foreach (PropertyInfo p in parameter.GetType().GetProperties())
                {
                    query[p.Name] = $"{p.GetValue(parameter)}";
                }
            }

            var urlParams = query.ToString();

            // An empty query adds no "?", so a call without parameters requests RestUrl + "/" +
            // method.
            if (urlParams != "")
            {
                urlParams = "?" + urlParams;
            }

            // GET routes have no trailing slash, unlike POST, e.g. RestUrl +
            // "/GetTemplates?instanceid=5".
            var response = await GetAsync("/" + method + urlParams);

            var result = await Validate(response);

            return Deserialize<T>(result);
        }

        /// <summary>
        /// Executes a POST method using the specified parameter and method name.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="method">The method name.</param>
        /// <returns></returns>
        private async Task<string> PostAsync(object parameter = null, string method = "")
        {
            try
            {

                // Every POST writes its full URL to the console.
                System.Console.WriteLine("Posting to " + RestUrl + "/" + method + "/");

                // The POST URL ends with a slash, e.g. RestUrl + "/SendSms/". A null parameter is
                // sent as the JSON literal null.
                var response = await PostAsync(RestUrl + "/" + method + "/", new StringContent(Serialize(parameter), System.Text.Encoding.UTF8, "application/json"));

                return await Validate(response);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Performs a get request with the specified url params
        /// </summary>
        /// <param name="urlParams"></param>
        /// <returns></returns>
        protected async Task<HttpResponseMessage> GetAsync(string urlParams = "")
        {
            try
            {
                return await Client.GetAsync(RestUrl + urlParams);
            }
            catch (TimeoutException ex)
            {
                throw new ConnectionException(ex, "Operation timedout");
            }
            catch (WebException ex)
            {
                // Only name-resolution and connect failures get their own message; every other
                // WebException status uses the generic connection message.
                switch (ex.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                        throw new ConnectionException(ex, "Connection problems, please verify your connection settings");

                    case WebExceptionStatus.ConnectFailure:
                        throw new ConnectionException(ex, "Failed to make a connection to the server");
                }
                throw new ConnectionException(ex);
            }
        }

        /// <summary>
        /// Executes a post method using the URL and content
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        private async Task<HttpResponseMessage> PostAsync(string url, HttpContent content)
        {
            try
            {
                return await Client.PostAsync(url, content);
            }
            catch (TimeoutException ex)
            {
                throw new ConnectionException(ex, "Operation timedout");
            }
            catch (WebException ex)
            {
                switch (ex.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                        throw new ConnectionException(ex, "Connection problems, please verify your connection settings");

                    case WebExceptionStatus.ConnectFailure:
                        throw new ConnectionException(ex, "Failed to make a connection to the server");
                }
                throw new ConnectionException(ex);
            }
        }

        /// <summary>
        /// Performs application-specific tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (Client != null) Client.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deserializes the specified json into the given type
        /// </summary>
        /// <typeparam name="T">The required type</typeparam>
        /// <param name="json">The formatted json</param>
        /// <returns></returns>
        protected T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }        
        /// <summary>
        /// Serializes the specified model into json object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model">The object to serialize.</param>
        /// <returns></returns>
        protected string Serialize<T>(T model)
        {
            return JsonConvert.SerializeObject(model);
        }
    }
}
