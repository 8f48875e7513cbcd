using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

using Google.API.Predict.Responses;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.API.Predict.Requests.Core
{
    /// <summary>
    /// Defines a web web request that makes a request to the <see cref="GooglePredictionApiRequest{T}.ApiUri"/> API.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class GooglePredictionApiRequest<T> : IGooglePredictionApiRequest
        where T : BaseResponse, new()
    {
        /// <summary>
        /// Gets the address of the Google Prediction API, or the PREDICTION_API_URI environment variable when it is set.
        /// </summary>
        public static string ApiUri
        {
            get { return Environment.GetEnvironmentVariable("PREDICTION_API_URI") ?? @"https://www.googleapis.com/prediction/v1.1/training"; }
        }

        /// <summary>
        /// Gets or sets the authentication parameter needed to authenticate the request with the Google Predication API. This is assigned by <see cref="Google.API.Predict.Auth.ClientLoginResponse"/>.
        /// </summary>
        public string Auth { get; set; }

        /// <summary>
        /// Gets or sets a unique identifier for the storage bucket used in the request to the <see cref="GooglePredictionApiRequest{T}.ApiUri"/> API.
        /// </summary>
        public string Bucket { get; set; }

        /// <summary>
        /// Gets or sets the data identifier for this request. The name of the training file is typically used as the name of the data.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Gets the HTTP method (GET, POST, DELETE) that will be used to this request.
        /// </summary>
        public HttpMethod Method { get; protected set; }

        /// <summary>
        /// Gets the <see cref="ReadOnlyCollection{T}"/> of bytes that will be uploaded to the Google Prediction API if the <see cref="GooglePredictionApiRequest{T}.Method"/> is POST.
        /// </summary>
        public ReadOnlyCollection<byte> PostData { get; protected set; }

        /// <summary>
        /// Gets the response of type <typeparamref name="T"/>.
        /// </summary>
        public T Response { get; protected set; }

        /// <summary>
        /// Gets or sets the format string that is used to combine the:
        /// - <see cref="GooglePredictionApiRequest{T}.ApiUri"/>.
        /// - <see cref="GooglePredictionApiRequest{T}.Bucket"/>.
        /// - <see cref="GooglePredictionApiRequest{T}.Data"/>.
        /// </summary>
        protected string RequestFormat { get; set; }

        /// <summary>
        /// Gets an <see cref="HttpWebRequest"/> that has been prepared according to the 
        /// <see cref="GooglePredictionApiRequest{T}.RequestFormat"/>,
        /// <see cref="GooglePredictionApiRequest{T}.Data"/>,
        /// <see cref="GooglePredictionApiRequest{T}.Method"/>,
        /// <see cref="GooglePredictionApiRequest{T}.PostData"/> and
        /// <see cref="GooglePredictionApiRequest{T}.Auth"/>.
        /// </summary>
        /// <returns>An <see cref="HttpWebRequest"/>.</returns>
        protected virtual WebRequest PrepareRequest()
        {
            // Invariant culture keeps the formatted address the same whatever the thread culture
            // is. {0} is ApiUri, {1} Bucket and {2} Data, inserted as given. For example,
            // "{0}/{1}%2F{2}" with bucket "b" and data "d.csv" gives ".../training/b%2Fd.csv".
            string request = string.Format(CultureInfo.InvariantCulture, RequestFormat, ApiUri, Bucket, Data);

            var requestUri = new Uri(request);
            // This runs on the same Uri instance before WebRequest.Create, so whatever it changes
            // is in place when the request is built.
            UriHacks.LeaveDotsAndSlashesEscaped(requestUri);

            var webReq = (HttpWebRequest)WebRequest.Create(requestUri);
            // Each request opens and closes its own connection instead of reusing a pooled one.
            webReq.KeepAlive = false;
            // The header is always "GoogleLogin auth=" followed by the token. A null Auth leaves
            // nothing after "auth=".
            webReq.Headers.Add(HttpRequestHeader.Authorization, "GoogleLogin auth=" + Auth);
            webReq.ContentType = "application/json";
            // This turns the enum name into the verb, e.g. Post becomes "POST".
            webReq.Method = Method.ToString().ToUpper();

            switch (Method)
            {
                case HttpMethod.Post:
                    // ContentLength has to be set before GetRequestStream is called. The body is
                    // written here, so PostData must be set before any POST request is prepared.
                    // Get and Delete send no body.
                    webReq.ContentLength = PostData.Count;
                    Stream newStream = webReq.GetRequestStream();

                    newStream.Write(PostData.ToArray(), 0, PostData.Count);
                    newStream.Close();
                    break;
            }

            return webReq;
        }

        /// <summary>
        /// This method makes the request and returns the response.
        /// </summary>
        /// <returns>The <see cref="JObject"/> parsed from the response, or null.</returns>
        internal virtual JObject Execute()
        {
            // Every path that catches an error assigns Response. Exceptions other than
            // WebException propagate to the caller.
            try
            {
                var webRequest = PrepareRequest();
                var response = webRequest.GetResponse();

                if (response != null)
                {
                    string rep = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    // Status is recorded before the response is closed and the body is parsed, so
                    // an empty body still yields a successful Response that carries the status code.
                    Response = new T { Success = true, ResponseStatusCode = ((HttpWebResponse)response).StatusCode, ResponseStatusCodeDescription = ((HttpWebResponse)response).StatusDescription };
                    response.Close();
                    if (!string.IsNullOrEmpty(rep))
                    {
                        try
                        {
                            var data = JObject.Parse(rep);

                            // Only the "data" member is populated into the Response, which keeps
                            // its status. If it is missing, the indexer gives null and ToString
                            // throws, which the catch below turns into a failure.
                            JsonConvert.PopulateObject(data["data"].ToString(), Response);
                            // The whole parsed object is returned, not just "data", so subclasses
                            // can read fields that T ignores.
                            return data;
                        }
                        catch (Exception e)
                        {
                            // A body that does not parse replaces Response with a failure that
                            // holds only the exception.
                            Response = new T { InnerException = e, Success = false };
                        }
                    }
                }
            }
            catch (WebException e)
            {
                // Protocol errors such as 4xx or 5xx carry a response. Timeouts and connection
                // failures do not, so for those only the exception is recorded.
                var httpWebResponse = e.Response as HttpWebResponse;
                if (httpWebResponse == null)
                {
                    Response = new T { Success = false, InnerException = e };
                }
                else 
                {
                    Response = new T { Success = false, ResponseStatusCode = httpWebResponse.StatusCode, ResponseStatusCodeDescription = httpWebResponse.StatusDescription, InnerException = e };
                    httpWebResponse.Close();
                }
            }

            // Null is returned for an empty body, a body that fails to parse, or any WebException.
            // Callers must check Response.Success, not the return value.
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GooglePredictionApiRequest{T}"/> class.
        /// </summary>
        protected GooglePredictionApiRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GooglePredictionApiRequest{T}"/> class.
        /// </summary>
        /// <param name="auth"></param>
        /// <param name="bucket"></param>
        /// <param name="data"></param>
        internal GooglePredictionApiRequest(string auth, string bucket, string data)
        {
            Auth = auth;
            Bucket = bucket;
            Data = data;
        }

        /// <summary>
        /// Defines the HTTP methods available to the request. 
        /// </summary>
        public enum HttpMethod
        {
            /// <summary>
            /// An HTTP GET method.
            /// </summary>
            Get,

            /// <summary>
            /// An HTTP POST method.
            /// </summary>
            Post,

            /// <summary>
            /// An HTTP DELETE method.
            /// </summary>
            Delete
        }
    }
}
