/*
 * Numeric codes for each outcome a ClientLogin attempt can report, from success through account,
 * service and malformed-request failures.
 */
namespace Google.API.Predict.Auth {
    public enum ClientLoginErrorCode {
        None = 0,
        NoData = 1,
        NoAuth = 2,

        BadAuthentication = 3,
        NotVerified = 4,
        TermsNotAgreed = 5,
        CaptchaRequired = 6,
        Unknown = 7,
        AccountDeleted = 8,
        AccountDisabled = 9,
        ServiceDisabled = 10,
        ServiceUnavailable = 11,
    }
}
