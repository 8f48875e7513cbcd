/*
 * Turns the plain-text body of a ClientLogin reply into typed fields. The body is split into
 * key=value lines, known keys fill the token, URL and CAPTCHA properties, and the final error code
 * is mapped to a message through ClientLoginErrors. CreateFromAuth instead wraps an auth token the
 * caller already holds and skips parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.API.Predict.Responses;

namespace Google.API.Predict.Auth {
    public class ClientLoginResponse : BaseResponse {
        // ReSharper disable UnusedMember.Global
        public enum AuthSourceType {
            None = 0,
            Google = 1,
            UserDefined = 2
        }
        // ReSharper restore UnusedMember.Global

        public string SID { get; private set; }
        public string LSID { get; private set; }
        public string Auth { get; private set; }
        public AuthSourceType AuthSource { get; private set; }
        public Uri Uri { get; private set; }
        public ClientLoginErrorCode ErrorCode { get; private set; }
        public string ErrorCodeDescription { get; private set; }
        // ReSharper disable UnusedAutoPropertyAccessor.Global
        public string CaptchaToken { get; private set; }
        public Uri CaptchaUri { get; private set; }
        // ReSharper restore UnusedAutoPropertyAccessor.Global

        internal ClientLoginResponse(string response) {
            var keyValueResponse = ResponseToDictionary(response);
            // A null, empty or unparseable body gives an empty dictionary and so the NoData code.
            if (keyValueResponse.Count > 0) {
                // Start from None. A missing Auth line downgrades this to NoAuth, and an Error
                // line, checked afterwards, overrides either.
                ErrorCode = ClientLoginErrorCode.None;
                if (keyValueResponse.ContainsKey("SID")) SID = keyValueResponse["SID"];
                if (keyValueResponse.ContainsKey("LSID")) LSID = keyValueResponse["LSID"];
                if (keyValueResponse.ContainsKey("Auth")) {
                    Auth = keyValueResponse["Auth"];
                    AuthSource = AuthSourceType.Google;
                }
                else {
                    ErrorCode = ClientLoginErrorCode.NoAuth;
                    AuthSource = AuthSourceType.None;
                }
                if (keyValueResponse.ContainsKey("Error")) ErrorCode = ClientLoginErrors.ResolveErrorCode(keyValueResponse["Error"]);
                if (keyValueResponse.ContainsKey("Url")) {
                    try {
                        Uri = new Uri(keyValueResponse["Url"]);
                    }
                    catch {
                        // A Url value that is not a valid absolute URI falls back to a fixed
                        // address instead of failing the whole parse.
                        Uri = new Uri("http://www.google.com");
                    }
                }
                if (keyValueResponse.ContainsKey("CaptchaToken")) CaptchaToken = keyValueResponse["CaptchaToken"];
                if (keyValueResponse.ContainsKey("CaptchaUrl")) CaptchaUri = new Uri("http://www.google.com/accounts/" + keyValueResponse["CaptchaUrl"]);
            }
            else {
                ErrorCode = ClientLoginErrorCode.NoData;
            }
            // Computed last so the description matches whichever code the steps above settled on.
            ErrorCodeDescription = ClientLoginErrors.ResolveErrorMessage(ErrorCode);
        }

        private ClientLoginResponse() { }

        public static ClientLoginResponse CreateFromAuth(string auth) {
            // ErrorCodeDescription stays null here because the message lookup never runs.
            return new ClientLoginResponse {Auth = auth, AuthSource = AuthSourceType.UserDefined, ErrorCode = ClientLoginErrorCode.None};
        }

        private static Dictionary<string, string> ResponseToDictionary(string response) {
            return string.IsNullOrEmpty(response)
                       ? new Dictionary<string, string>()
                       : ParseResponseStringIntoDictionary(response);
        }

        private static Dictionary<string, string> ParseResponseStringIntoDictionary(string response) {
            try {
                var responseLines = response.Split(new []{"\n"}, StringSplitOptions.RemoveEmptyEntries);
                // Keeps lines with exactly one '=': "Auth=abc" passes, "a=b=c" and "header" are
                // dropped, and "Auth=" passes with an empty value.
                var responseLinesFilteredForExpectedKeyValuePairs = responseLines.Where(r => r.Contains('=') && r.Split('=').Length == 2);
                return responseLinesFilteredForExpectedKeyValuePairs.ToDictionary(k => k.Split('=')[0], e => e.Split('=')[1]);
            }
            catch {
                return new Dictionary<string, string>();
            }
        }
    }
}
