/*
 * Translates ClientLogin error strings into ClientLoginErrorCode values, and those codes into
 * readable messages. It does this with two static lookup tables built once per process.
 * ResolveErrorCode matches the error text case-insensitively against each code's enum name.
 * ResolveErrorMessage turns a code into its message, so the two chain as error text to code to
 * message.
 */
using System;
using System.Collections.Generic;

namespace Google.API.Predict.Auth
{
    public static class ClientLoginErrors
    {
        /// <summary>
        /// Lists the same eleven codes as ErrorCode, so any code returned by ResolveErrorCode finds
        /// its own message here.
        /// </summary>
        private static readonly Dictionary<ClientLoginErrorCode, String> ErrorMessage = new Dictionary<ClientLoginErrorCode, String>
        {
            {ClientLoginErrorCode.AccountDeleted, "The user account has been deleted."},
            {ClientLoginErrorCode.AccountDisabled, "The user account has been disabled."},
            {ClientLoginErrorCode.BadAuthentication, "The login request used a username or password that is not recognized."},
            {ClientLoginErrorCode.CaptchaRequired, "A CAPTCHA is required. (A response with this error code will also contain an image URL and a CAPTCHA token.)"},
            {ClientLoginErrorCode.NoData, ".NET API Specific: Response contained no data."},
            {ClientLoginErrorCode.None, ".NET API Specific: 200 OK - No error"},
            {ClientLoginErrorCode.NotVerified, "The account email address has not been verified. The user will need to access their Google account directly to resolve the issue before logging in using a non-Google application."},
            {ClientLoginErrorCode.ServiceDisabled, "The user\'s access to the specified service has been disabled. (The user account may still be valid.)"},
            {ClientLoginErrorCode.ServiceUnavailable, "The service is not available; try again later."},
            {ClientLoginErrorCode.TermsNotAgreed, "The user has not agreed to terms. The user will need to access their Google account directly to resolve the issue before logging in using a non-Google application."},
            {ClientLoginErrorCode.Unknown, "The error is unknown or unspecified; the request contained invalid input or was malformed."}
        };

        /// <summary>
        /// Keys are the enum names from ToString, compared with OrdinalIgnoreCase, so
        /// "badauthentication" and "BadAuthentication" both give BadAuthentication. Any code added
        /// to the enum must go in both tables.
        /// </summary>
        private static readonly Dictionary<string, ClientLoginErrorCode> ErrorCode = new Dictionary<String, ClientLoginErrorCode>(StringComparer.OrdinalIgnoreCase)
        {
            {ClientLoginErrorCode.AccountDeleted.ToString(), ClientLoginErrorCode.AccountDeleted },
            {ClientLoginErrorCode.AccountDisabled.ToString(), ClientLoginErrorCode.AccountDisabled },
            {ClientLoginErrorCode.BadAuthentication.ToString(), ClientLoginErrorCode.BadAuthentication },
            {ClientLoginErrorCode.CaptchaRequired.ToString(), ClientLoginErrorCode.CaptchaRequired },
            {ClientLoginErrorCode.NoData.ToString(), ClientLoginErrorCode.NoData },
            {ClientLoginErrorCode.None.ToString(), ClientLoginErrorCode.None },
            {ClientLoginErrorCode.NotVerified.ToString(), ClientLoginErrorCode.NotVerified },
            {ClientLoginErrorCode.ServiceDisabled.ToString(), ClientLoginErrorCode.ServiceDisabled },
            {ClientLoginErrorCode.ServiceUnavailable.ToString(), ClientLoginErrorCode.ServiceUnavailable },
            {ClientLoginErrorCode.TermsNotAgreed.ToString(), ClientLoginErrorCode.TermsNotAgreed },
            {ClientLoginErrorCode.Unknown.ToString(), ClientLoginErrorCode.Unknown }
        };

        internal static ClientLoginErrorCode ResolveErrorCode(String error)
        {
            // Null or empty text means no error was reported, so it maps to None rather than
            // Unknown.
            if (String.IsNullOrEmpty(error))
            {
                return ClientLoginErrorCode.None;
            }

            // Text that matches no enum name, such as "Timeout", becomes Unknown instead of
            // throwing.
            return ErrorCode.ContainsKey(error) ? ErrorCode[error] : ClientLoginErrorCode.Unknown;
        }

        internal static String ResolveErrorMessage(ClientLoginErrorCode code)
        {
            // A code missing from ErrorMessage falls back to the Unknown message, so the lookup
            // does not raise KeyNotFoundException.
            return ErrorMessage.ContainsKey(code) ? ErrorMessage[code] : ErrorMessage[ClientLoginErrorCode.Unknown];
        }
    }
}
