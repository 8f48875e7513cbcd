/*
 * Base for every Prediction API call. A subclass sets RequestFormat and Method, and for posts also
 * PostData. Execute then builds the URL from ApiUri, Bucket and Data, sends it with the
 * ClientLogin token, and stores the outcome in Response. Response is typed per subclass through T
 * and records the HTTP status or the exception. Subclasses override Execute to prepare data before
 * calling the base and to derive extra fields from Response afterwards.
 */
using Google.API.Predict.Auth;
using Google.API.Predict.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace Google.API.Predict.Requests.Core
{
    public abstract class GooglePredictionApiRequest<T>: IGooglePredictionApiRequest
        where T: BaseResponse, new()
    {
        /// <summary>
        /// The member name, upper-cased, becomes the HTTP verb; only Post makes PrepareRequest
        /// write a body.
        /// </summary>
        public enum HttpMethod
        {
            Get,
            Post,
            Delete
        }

        public const string ApiUri = "https://www.googleapis.com/prediction/v1.1/training";

        /// <summary>
        /// The ClientLogin authentication token.
        /// </summary>
        public String Auth { get; set; }

        /// <summary>
        /// Storage bucket name.
        /// </summary>
        public String Bucket { get; set; }

        /// <summary>
        /// Storage data file path.
        /// </summary>
        public String Data { get; set; }

        /// <summary>
        /// Gets the HTTP protocol method.
        /// </summary>
        public HttpMethod Method { get; protected set; }

        /// <summary>
        /// Gets the data to send to Google Prediction API server.
        /// </summary>
        public ReadOnlyCollection<Byte> PostData { get; protected set; }

        /// <summary>
        /// Gets the response from Google Prediction API server.
        /// </summary>
        public T Response { get; protected set; }

        /// <summary>
        /// A composite format string whose {0}, {1} and {2} receive ApiUri, Bucket and Data; each
        /// subclass sets it in its constructor.
        /// </summary>
        protected String RequestFormat { get; set; }

        protected GooglePredictionApiRequest()
        {}

        internal GooglePredictionApiRequest(String auth, String bucket, String data)
        {
            Auth = auth;
            Bucket = bucket;
            Data = data;
        }

        protected virtual WebRequest PrepareRequest()
        {
            // For example, "{0}/{1}%2F{2}" with bucket "b" and data "f.csv" yields ApiUri +
            // "/b%2Ff.csv", keeping bucket and path in one escaped segment.
            var uri = String.Format(CultureInfo.InvariantCulture, RequestFormat, ApiUri, Bucket, Data);
            var request = new Uri(uri);
            // Works on the same Uri instance that HttpWebRequest.Create receives below, so it must
            // run before that call.
            UriHacks.LeaveDotsAndSlashesEscaped(request);

            var webRequest = (HttpWebRequest)HttpWebRequest.Create(request);
            webRequest.KeepAlive = false;
            // Every method sends the token as "GoogleLogin auth=<token>" in the Authorization
            // header.
            webRequest.Headers.Add(HttpRequestHeader.Authorization, "GoogleLogin auth=" + Auth);
            webRequest.ContentType = "application/json";
            webRequest.Method = Method.ToString().ToUpper();
            switch (Method)
            {
                // Post needs PostData set by the subclass before this runs; the body is written
                // here, so GetResponse in Execute only reads the reply.
                case HttpMethod.Post:
                    {
                        webRequest.ContentLength = PostData.Count;
                        var reqSt = webRequest.GetRequestStream();
                        reqSt.Write(new List<Byte>(PostData).ToArray(), 0, PostData.Count);
                        reqSt.Close();
                        break;
                    }
            }

            return webRequest;
        }

        /// <summary>
        /// Returns the parsed JSON only when a non-empty body parsed and had a data member; empty
        /// bodies and caught failures return null, leaving the outcome in Response. Only
        /// WebException is caught, so errors raised while building the URI reach the caller.
        /// </summary>
        internal virtual JObject Execute()
        {
            try
            {
                var httpRequest = PrepareRequest();
                var webResponse = httpRequest.GetResponse();
                if (webResponse != null)
                {
                    var respData = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();

                    // Status is recorded first, before the response is closed, so an empty body
                    // still leaves a successful Response.
                    Response = new T
                    {
                        Success = true,
                        ResponseStatusCode = ((HttpWebResponse)webResponse).StatusCode,
                        ResponseStatusCodeDescription = ((HttpWebResponse)webResponse).StatusDescription,
                    };
                    webResponse.Close();

                    // An empty body leaves the successful Response carrying only its status
                    // fields.
                    if (!String.IsNullOrEmpty(respData))
                    {
                        JObject jsonResponse;
                        try
                        {
                            jsonResponse = JObject.Parse(respData);
                            // The service wraps its payload in "data"; populating Response keeps
                            // the status fields set above.
                            JsonConvert.PopulateObject(jsonResponse["data"].ToString(), Response);
                            return jsonResponse;
                        }
                        catch (Exception ex)
                        {
                            // Invalid JSON, or a body without a data member, replaces Response
                            // with a failed one and drops the status recorded above.
                            Response = new T
                            {
                                InnerException = ex,
                                Success = false
                            };

                            return null;
                        }
                    }
                }
                return null;
            }
            catch (WebException ex)
            {
                // ex.Response is null when no HTTP reply arrived, such as on a connection failure,
                // so only the exception is recorded.
                var httpResponse = ex.Response as HttpWebResponse;
                if (httpResponse == null)
                {
                    Response = new T
                    {
                        Success = false,
                        InnerException = ex
                    };
                }
                else
                {
                    Response = new T
                    {
                        Success = false,
                        ResponseStatusCode = httpResponse.StatusCode,
                        ResponseStatusCodeDescription = httpResponse.StatusDescription,
                        InnerException = ex
                    };
                    // Closing the error response releases its connection.
                    httpResponse.Close();
                }
            }

            return null;
        }
    }
}
