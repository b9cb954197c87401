/*
 * A web request to an outside API whose JSON response is read into a model.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text.Json;
using Dorrevio.Net.DataAccessException;

namespace Dorrevio.Net.ExternalAPIs
{
    public enum HttpVerbs
    {
        GET
    }

    /// <summary>
    /// Holds one call's target, verb and headers; CreateRequest must run before MakeRequest,
    /// because MakeRequest reads the WebRequest that CreateRequest builds.
    /// </summary>
    public class ServiceRequest
    {
        private readonly Uri uri;
        private readonly HttpVerbs verb;
        private readonly NameValueCollection headers;

        public ServiceRequest(Uri uri, HttpVerbs verb, NameValueCollection headers)
        {
            this.uri = uri;
            this.verb = verb;
            this.headers = headers;
        }

        public HttpWebRequest WebRequest { get; private set; }

        /// <summary>
        /// A null body writes nothing; otherwise the body goes into the request stream before any
        /// response is asked for.
        /// </summary>
        public void CreateRequest(string body)
        {
            WebRequest = System.Net.WebRequest.CreateHttp(uri);
            WebRequest.Method = verb.ToString();
            // Copies every name and value from the headers collection onto the request.
            WebRequest.Headers.Add(headers);
            if (body != null)
            {
                using (StreamWriter writer = new StreamWriter(WebRequest.GetRequestStream()))
                    writer.Write(body);
            }
        }

        /// <summary>
        /// A failed request throws a DorrevioException, or yields default(T) when throwOnError is false.
        /// </summary>
        public T MakeRequest<T>(bool throwOnError)
        {
            try
            {
                // GetResponse throws WebException for error statuses such as 401 or 404, and the
                // catch below turns that into a DorrevioException. JsonSerializerOptions.Web
                // matches property names without regard to case, so "machineAgentId" fills
                // MachineAgentId. A malformed body throws JsonException, which is not caught here.
                using (WebResponse response = WebRequest.GetResponse())
                using (Stream stream = response.GetResponseStream())
                    return JsonSerializer.Deserialize<T>(stream, JsonSerializerOptions.Web);
            }
            catch (WebException ex)
            {
                if (!throwOnError)
                    return default(T);
                // The message joins the verb, the URI and the WebException's text, so a refused
                // token gives a message that contains "(401) Unauthorized".
                throw new DorrevioException(String.Format("{0} {1} failed: {2}", verb, uri, ex.Message), ex);
            }
        }
    }
}
