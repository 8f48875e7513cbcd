using System;
using System.Collections.Generic;
using System.Linq;


namespace Google.API.Predict.Auth
{
    /// <summary>
    /// A ClientLoginResponse indicates whether the authentication request failed and provides an avenue for exposing the GoogleLogin authentication token via the <see cref="ClientLoginResponse.Auth"/> property.
    /// </summary>
    public class ClientLoginResponse : Responses.BaseResponse
    {
        /// <summary>
        /// The SID token provided by a valid authentication attempt.
        /// </summary>
        public string SID { get; private set; }

        /// <summary>
        /// The LSID token provided by a valid authentication attempt.
        /// </summary>
        public string LSID { get; private set; }

        /// <summary>
        /// The Auth token provided by a valid authentication attempt.
        /// </summary>
        public string Auth { get; private set; }

        /// <summary>
        /// Indicates how a Auth token was provided, see: <see cref="AuthSourceType"/>.
        /// </summary>
        public AuthSourceType AuthSource { get; private set; }

        /// <summary>
        /// The <see cref="Uri"/> as reported by a successful Google Authentication, the calee should navigate to this Uri in the case of a <c>BadAuthentication</c> since this type of error requires Google Account administrator intervation and/or the server has blocked the IP for word to the server.
        /// </summary>
        public Uri Uri { get; private set; }

        /// <summary>
        /// This value indicates the status of the authentication request with regards to the requirements for success. in the case of an Authentication error where the error_code is <see cref="ClientLoginErrorCode.CaptchaRequired"/> then the <see cref="ClientLoginResponse.CaptchaToken"/> and <see cref="ClientLoginResponse.CaptchaUri"/> will need to be directed to the requesting client who will in turn require the user to complete it and pass back the result int he updated authentication request.
        /// The Error_Code Property is the code listed in the Error field in the <see cref="ClientLoginResponse.ErrorCodeDescription"/> map below with description from <a>http://code.google.com/apis/accounts/docs/AuthForInstalledApps.html#Request2</a>.
        /// </summary>
        public ClientLoginErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// A string equivalent of <see cref="ClientLoginResponse.ErrorCode"/>.
        /// </summary>
        public string ErrorCodeDescription { get; private set; }

        /// <summary>
        /// A new token to provide in the pass back to the Authenticate() method. use with <see cref="ClientLoginResponse.CaptchaUri"/>
        /// </summary>
        public string CaptchaToken { get; private set; }

        /// <summary>
        /// A url for an image of a new captcha image to show the user. use with <see cref="ClientLoginResponse.CaptchaToken"/>
        /// </summary>
        public Uri CaptchaUri { get; private set; }

        /// <summary>
        /// Defines the authentication types available.
        /// </summary>
        public enum AuthSourceType
        {
            /// <summary>
            /// No token was provided.
            /// </summary>
            None,

            /// <summary>
            /// The auth token was supplied by Google.
            /// </summary>
            Google,

            /// <summary>
            /// The auth token was supplied by the user.
            /// </summary>
            UserDefined
        }

        /// <summary>
        /// Creates a <see cref="ClientLoginResponse"/> instance consisting of the supplied auth token.
        /// </summary>
        /// <param name="auth"></param>
        /// <returns>Returns a <see cref="ClientLoginResponse"/>.</returns>
        public static ClientLoginResponse CreateFromAuth(string auth)
        {
            // No request is made and the token is not checked. Success keeps its default.
            // AuthSource marks the token as supplied by the caller.
            return new ClientLoginResponse
                       {
                           Auth = auth,
                           AuthSource = AuthSourceType.UserDefined,
                           ErrorCode = ClientLoginErrorCode.None
                       };
        }

        /// <summary>
        /// Converts the response from Google into a dictionary, splitting on '=' keys.
        /// </summary>
        /// <param name="response"></param>
        /// <returns>A dicitionary of key value pairs from the response string in common response format k1=v1\nk2=v2\nk3=v3\n</returns>
        private static Dictionary<string, string> ResponseToDictionary(string response)
        {
            if (!string.IsNullOrEmpty(response))
            {
                try
                {
                    // Blank lines are dropped, so a trailing "\n" adds no entry.
                    var responseData = response.Split(new string[]{"\n"}, StringSplitOptions.RemoveEmptyEntries);
                    // Each line with an '=' is split at its first '=', so "k=a=b" gives {k: a=b}.
                    // For example, "SID=x\nAuth=y\n" gives {SID: x, Auth: y}. A duplicate key
                    // makes ToDictionary throw.
                    var dictionary = (from r in responseData where r.Contains("=") select r.Split(new[] { '=' }, 2)).ToDictionary((k => k[0]), (e => e[1]));
                    return dictionary;
                }
                catch
                {
                    // Any parse failure, such as a duplicate key, gives an empty dictionary, which
                    // the constructor reports as NoData.
                    return new Dictionary<string, string>();
                }
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Default constructor not supported.
        /// </summary>
        private ClientLoginResponse()
        {
        }

        /// <summary>
        /// The same parser handles both success bodies and error bodies from the login service.
        /// </summary>
        internal ClientLoginResponse(string response)
        {
            var responseData = ResponseToDictionary(response);

            if (responseData.Count > 0)
            {
                // None is only the starting value. The checks below may replace it.
                ErrorCode = ClientLoginErrorCode.None;

                if (responseData.ContainsKey("SID"))
                {
                    SID = responseData["SID"];
                }

                if (responseData.ContainsKey("LSID"))
                {
                    LSID = responseData["LSID"];
                }

                if (responseData.ContainsKey("Auth"))
                {
                    Auth = responseData["Auth"];
                    AuthSource = AuthSourceType.Google;
                }
                else
                {
                    // A body with entries but no Auth line counts as NoAuth.
                    ErrorCode = ClientLoginErrorCode.NoAuth;
                    AuthSource = AuthSourceType.None;
                }

                // Error is checked after Auth so that a reported error replaces NoAuth. Reordering
                // these checks would change the resulting code.
                if (responseData.ContainsKey("Error"))
                {
                    ErrorCode = ClientLoginErrors.ResolveErrorCode(responseData["Error"]);
                }

                if (responseData.ContainsKey("Url"))
                {
                    try
                    {
                        Uri = new Uri(responseData["Url"]);
                    }
                    catch
                    {
                        // Once a Url key is present, Uri is always set. An unparseable value falls
                        // back to a fixed address.
                        Uri = new Uri("http://www.google.com");
                    }
                }

                if (responseData.ContainsKey("CaptchaToken"))
                {
                    CaptchaToken = responseData["CaptchaToken"];
                }

                if (responseData.ContainsKey("CaptchaUrl"))
                {
                    // CaptchaUrl is treated as relative and appended to the accounts path. There
                    // is no catch here, so a malformed value throws from the constructor.
                    CaptchaUri = new Uri("http://www.google.com/accounts/" + responseData["CaptchaUrl"]);
                }
            }
            else
            {
                // An empty or unparseable body is reported as NoData.
                ErrorCode = ClientLoginErrorCode.NoData;
            }

            // The description is resolved last so that it matches the final ErrorCode.
            ErrorCodeDescription = ClientLoginErrors.ResolveErrorMessage(ErrorCode);
        }
    }
}
