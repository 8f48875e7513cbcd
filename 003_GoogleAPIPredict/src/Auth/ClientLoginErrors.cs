/*
 * Translates the error text of a ClientLogin reply into a ClientLoginErrorCode, and that code into
 * a readable message, using two fixed lookup tables. ResolveErrorCode is applied first to the raw
 * Error value, and ResolveErrorMessage then to the resulting code. Text that is not recognized
 * therefore ends up as the Unknown code with its message.
 */
using System;
using System.Collections.Generic;

namespace Google.API.Predict.Auth {
    public static class ClientLoginErrors {
        /// <summary>
        /// Keys are the enum member names matched without regard to case, so "badauthentication"
        /// and "BadAuthentication" give the same code. NoAuth has no entry, so the text "NoAuth"
        /// resolves to Unknown.
        /// </summary>
        private static readonly Dictionary<string, ClientLoginErrorCode> ErrorCode = new Dictionary<string, ClientLoginErrorCode>(StringComparer.OrdinalIgnoreCase) {
            {ClientLoginErrorCode.AccountDeleted.ToString(), ClientLoginErrorCode.AccountDeleted},
            {ClientLoginErrorCode.AccountDisabled.ToString(), ClientLoginErrorCode.AccountDisabled},
            {ClientLoginErrorCode.BadAuthentication.ToString(), ClientLoginErrorCode.BadAuthentication},
            {ClientLoginErrorCode.CaptchaRequired.ToString(), ClientLoginErrorCode.CaptchaRequired},
            {ClientLoginErrorCode.NoData.ToString(), ClientLoginErrorCode.NoData},
            {ClientLoginErrorCode.None.ToString(), ClientLoginErrorCode.None},
            {ClientLoginErrorCode.NotVerified.ToString(), ClientLoginErrorCode.NotVerified},
            {ClientLoginErrorCode.ServiceDisabled.ToString(), ClientLoginErrorCode.ServiceDisabled},
            {ClientLoginErrorCode.ServiceUnavailable.ToString(), ClientLoginErrorCode.ServiceUnavailable},
            {ClientLoginErrorCode.TermsNotAgreed.ToString(), ClientLoginErrorCode.TermsNotAgreed},
            {ClientLoginErrorCode.Unknown.ToString(), ClientLoginErrorCode.Unknown}
        };

        /// <summary>
        /// One message per code in the name table. NoAuth is again absent, so its message comes
        /// from the Unknown fallback in ResolveErrorMessage.
        /// </summary>
        private static readonly Dictionary<ClientLoginErrorCode, String> ErrorMessage = new Dictionary<ClientLoginErrorCode, String> {
            {ClientLoginErrorCode.AccountDeleted, "The user account has been deleted."},
            {ClientLoginErrorCode.AccountDisabled, "The user account has been disabled."},
            {ClientLoginErrorCode.BadAuthentication, "The login request used a username or password that is not recognized."},
            {ClientLoginErrorCode.CaptchaRequired, "A CAPTCHA is required. (A response with this error code will also contain an image URL and a CAPTCHA token.)"},
            {ClientLoginErrorCode.NoData, ".NET API Specific: Response contained no data."},
            {ClientLoginErrorCode.None, ".NET API Specific: 200 OK - No error"},
            {ClientLoginErrorCode.NotVerified, "The account email address has not been verified. The user will need to access their Google account directly to resolve the issue before logging in using a non-Google application."},
            {ClientLoginErrorCode.ServiceDisabled, "The user's access to the specified service has been disabled. (The user account may still be valid.)"},
            {ClientLoginErrorCode.ServiceUnavailable, "The service is not available; try again later."},
            {ClientLoginErrorCode.TermsNotAgreed, "The user has not agreed to terms. The user will need to access their Google account directly to resolve the issue before logging in using a non-Google application."},
            {ClientLoginErrorCode.Unknown, "The error is unknown or unspecified; the request contained invalid input or was malformed."}
        };

        /// <summary>
        /// Null or empty text means no error and yields None. Any text not in the table, such as
        /// "Timeout", yields Unknown rather than throwing.
        /// </summary>
        internal static ClientLoginErrorCode ResolveErrorCode(string error) {
            return string.IsNullOrEmpty(error)
                       ? ClientLoginErrorCode.None
                       : (ErrorCode.ContainsKey(error)
                              ? ErrorCode[error]
                              : ClientLoginErrorCode.Unknown);
        }

        /// <summary>
        /// A code with no message, including NoAuth or a value cast from an out-of-range integer,
        /// gets the Unknown message, so the result is never null.
        /// </summary>
        internal static String ResolveErrorMessage(ClientLoginErrorCode code) {
            return ErrorMessage.ContainsKey(code)
                       ? ErrorMessage[code]
                       : ErrorMessage[ClientLoginErrorCode.Unknown];
        }
    }
}
