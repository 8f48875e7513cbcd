/*
 * Performs one synchronous ClientLogin exchange and wraps whatever text comes back in a
 * ClientLoginResponse. It posts the URL-encoded credentials as a form body. HTTP failures raised
 * as WebException do not escape. Instead, the error body, status code and the exception itself are
 * carried on the returned response, so callers inspect the response rather than catching.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Google.API.Predict.Auth
{
    public class ClientLoginRequest
    {
        public const String AuthenticationUrl = "https://www.google.com/accounts/ClientLogin";
        /// <summary>
        /// The account type and service fields are fixed; only Email and Passwd vary, filled by
        /// position {0} and {1}.
        /// </summary>
        private const String AuthenticationBodyFormat = "accountType=HOSTED_OR_GOOGLE&service=xapi&source=account&Email={0}&Passwd={1}";
        private const String ContentType = "application/x-www-form-urlencoded";
        private const String Method = "POST";

        internal static ClientLoginResponse Authenticate(String login, String password)
        {
            // Credentials travel in the form body, out of the logged URL, so they are URL-encoded
            // to survive characters like & or +.
            var authenticationBody = Encoding.UTF8.GetBytes(string.Format(CultureInfo.CurrentCulture, AuthenticationBodyFormat,
                HttpUtility.UrlEncode(login), HttpUtility.UrlEncode(password)));
            var webRequest = (HttpWebRequest) HttpWebRequest.Create(AuthenticationUrl);
            webRequest.ContentType = ContentType;
            webRequest.Method = Method;
            // This is the byte count of the UTF-8 body, not the character count, so non-ASCII
            // credentials are sized correctly.
            webRequest.ContentLength = authenticationBody.Length;

            try
            {
                // Disposing the stream finishes writing the body before GetResponse is called.
                using (var reqSt = webRequest.GetRequestStream())
                {
                    reqSt.Write(authenticationBody, 0, authenticationBody.Length);
                }

                var webResponse = webRequest.GetResponse() as HttpWebResponse;
                String respData;
                using (var sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    respData = sr.ReadToEnd();
                }
                return new ClientLoginResponse(respData);
            }
            catch (WebException ex)
            {
                var webResponse = ex.Response as HttpWebResponse;
                // With no HTTP reply at all, for instance a connection failure, the body passed on
                // is empty text rather than null.
                var resp = webResponse != null ? new StreamReader(webResponse.GetResponseStream()).ReadToEnd() : String.Empty;

                var response = new ClientLoginResponse(resp)
                {
                    InnerException = ex
                };

                // The status fields keep their defaults when no reply arrived, and InnerException
                // is then the only failure detail.
                if (webResponse != null)
                {
                    response.ResponseStatusCode = webResponse.StatusCode;
                    response.ResponseStatusCodeDescription = webResponse.StatusDescription;
                    webResponse.Close();
                }

                return response;
            }
        }
    }
}
