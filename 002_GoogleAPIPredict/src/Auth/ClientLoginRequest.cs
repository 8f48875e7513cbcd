using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Google.API.Predict.Auth
{
    /// <summary>
    /// A ClientLoginCall is responsible for establishing a valid authentication connection between the calling socket and Google.
    /// Parameters:
    /// Name: Email. Description: User ID, or email address. Enter the full email address, including the @domain.tld portion. Required? Yes.
    /// Name: Passwd. Description: User's password. Required? Yes.
    /// Name: Service. Description: A short name for the service requesting authentication. (see code.google.com/apis/accounts/docs/AuthForInstalledApps.html#Supported_TokenID) Required? Yes.
    /// Name: Source. Description: A short string identifying your application, for logging purposes. Required? Yes.
    /// Name: AccountType. Description: Set to HOSTED if the account is only valid for hosted account, GOOGLE if only valid for a Google account. Required? No, default value is HOSTED_OR_GOOGLE.
    /// Name: LoginToken. Description: New token to provide in response to a CAPTCHA challenge. Required? No.
    /// Name: LoginCaptcha. Description: New token to enter into the LoginToken. Required? No
    /// </summary>
    public class ClientLoginRequest
    {
        /// <summary>
        /// Gets the url for authenticating with Google, or the CLIENTLOGIN_URL environment variable when it is set.
        /// </summary>
        public static string AuthenticationUrl
        {
            get { return Environment.GetEnvironmentVariable("CLIENTLOGIN_URL") ?? "https://www.google.com/accounts/ClientLogin"; }
        }

        /// <summary>
        /// The format string of the form body that carries the required params.
        /// </summary>
        private const string AuthenticationBodyFormat = "accountType=HOSTED_OR_GOOGLE&service=xapi&source=account&Email={0}&Passwd={1}";

        /// <summary>
        /// Gets the content-type that this authentication call uses.
        /// </summary>
        private const string ContentType = "application/x-www-form-urlencoded";

        /// <summary>
        /// Gets the method (POST) that this authentication call makes.
        /// </summary>
        private const string Method = "POST";

        /// <summary>
        /// Creates a <see cref="ClientLoginResponse"/> and authenticates the <see cref="ClientLoginResponse.Auth"/>, <see cref="ClientLoginResponse.SID"/>, and <see cref="ClientLoginResponse.LSID"/> via the <see cref="ClientLoginResponse.AuthSource"/>.
        /// </summary>
        /// <param name="login">A login, must be a type of Gmail or Google Account.</param>
        /// <param name="password">A valid password.</param>
        /// <returns></returns>
        internal static ClientLoginResponse Authenticate(string login, string password)
        {
            // Login and password are URL-encoded so that characters like '&', '=' or '+' cannot
            // split the form. For example, "a&b" becomes "a%26b". All parameters travel in the
            // POST body, so the url that servers and proxies log holds no credentials.
            var body = Encoding.UTF8.GetBytes(string.Format(CultureInfo.CurrentCulture, AuthenticationBodyFormat, HttpUtility.UrlEncode(login), HttpUtility.UrlEncode(password)));

            var request = (HttpWebRequest)WebRequest.Create(AuthenticationUrl);
            request.ContentType = ContentType;
            request.Method = Method;
            request.ContentLength = body.Length;
            
            try
            {
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }

                var response = request.GetResponse() as HttpWebResponse;
                

                using (var rr = new StreamReader(response.GetResponseStream()))
                {
                    string r = rr.ReadToEnd();

                    return new ClientLoginResponse(r);
                }
            }
            catch (WebException we)
            {
                // Error replies arrive as a WebException but still carry key=value lines, such as
                // Error or CaptchaToken. These are parsed the same way as a success body.
                var response = (HttpWebResponse)we.Response;
                // With no response, for example on a network failure, the empty string yields
                // ErrorCode NoData.
                string r = response != null ? new StreamReader(response.GetResponseStream()).ReadToEnd() : string.Empty;

                var cl = new ClientLoginResponse(r) {InnerException = we};
                

                if (response != null)
                {
                    // Status is copied only when the server answered.
                    cl.ResponseStatusCode = response.StatusCode;
                    cl.ResponseStatusCodeDescription = response.StatusDescription;
                    response.Close();
                }

                return cl;
            }
        }
    }
}
