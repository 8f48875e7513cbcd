// Stand-in, not part of the library: one HttpListener on 127.0.0.1 that answers as the two
// outside services the library calls. The sign-in service (CLIENTLOGIN_URL) is a plain stand-in
// that accepts the accounts given at start; the prediction service (PREDICTION_API_URI) does the
// work for real with TrainedModel, on CSV files in a storage folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace PredictionStub
{
    public sealed class StubServer : IDisposable
    {
        private const string ClientLoginPath = "/accounts/ClientLogin";
        private const string ApiPath = "/prediction/v1.1/training";

        private readonly HttpListener listener = new HttpListener();
        private readonly string storage;
        private readonly IDictionary<string, string> accounts;
        private readonly TimeSpan hold;
        private readonly ConcurrentDictionary<string, bool> issuedTokens = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, Training> models = new ConcurrentDictionary<string, Training>();

        public StubServer(int port, string storage, IDictionary<string, string> accounts, TimeSpan hold)
        {
            BaseUrl = "http://127.0.0.1:" + port;
            this.storage = storage;
            this.accounts = accounts;
            this.hold = hold;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; }
        public string ClientLoginUrl => BaseUrl + ClientLoginPath;
        public string ApiUri => BaseUrl + ApiPath;

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose() => listener.Close();

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            // The raw path keeps the %2F between bucket and data that names one model.
            string path = request.RawUrl.Split('?')[0];
            (int status, string text, string type) reply;

            if (path == ClientLoginPath)
            {
                reply = SignIn(request.HttpMethod, HttpUtility.ParseQueryString(body));
            }
            else if (path.StartsWith(ApiPath, StringComparison.Ordinal))
            {
                reply = Authorized(request.Headers["Authorization"])
                    ? Api(request.HttpMethod, path.Substring(ApiPath.Length), request.QueryString["data"], body)
                    : (401, "Unauthorized", "text/plain");
            }
            else
            {
                reply = (404, "Not found", "text/plain");
            }

            var response = context.Response;
            response.StatusCode = reply.status;
            if (reply.text != null)
            {
                var bytes = Encoding.UTF8.GetBytes(reply.text);
                response.ContentType = reply.type + "; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        private (int, string, string) SignIn(string method, NameValueCollection form)
        {
            string email = form["Email"] ?? string.Empty;
            // Any refusal, whether a wrong method, an unknown email or a wrong password, gives
            // Error=BadAuthentication; unlike Google's ClientLogin service, which can also answer
            // CaptchaRequired and other errors, this stub never sends another error.
            if (method != "POST" || !accounts.TryGetValue(email, out var password) || password != form["Passwd"])
            {
                return (403, "Error=BadAuthentication\n", "text/plain");
            }

            string auth = NewToken();
            issuedTokens[auth] = true;
            return (200, "SID=" + NewToken() + "\nLSID=" + NewToken() + "\nAuth=" + auth + "\n", "text/plain");
        }

        private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

        private bool Authorized(string header)
        {
            const string Scheme = "GoogleLogin auth=";
            return header != null && header.StartsWith(Scheme, StringComparison.Ordinal)
                && issuedTokens.ContainsKey(header.Substring(Scheme.Length));
        }

        private (int, string, string) Api(string method, string rest, string trainData, string body)
        {
            if (method == "POST" && rest.Length == 0 && trainData != null)
            {
                return Train(trainData);
            }

            var parts = rest.TrimStart('/').Split('/');
            string id = Uri.UnescapeDataString(parts[0]);
            models.TryGetValue(id, out var training);

            if (parts.Length == 1 && method == "GET")
            {
                if (training == null) return (404, "No such model", "text/plain");
                var model = training.Model;
                return Json(new JsonObject
                {
                    ["data"] = model == null ? id : model.Categorical ? "CLASSIFICATION" : "REGRESSION",
                    ["modelinfo"] = model == null ? "Training hasn't completed." : model.ModelInfo()
                });
            }

            if (parts.Length == 1 && method == "DELETE")
            {
                return models.TryRemove(id, out _) ? (204, null, null) : (404, "No such model", "text/plain");
            }

            if (parts.Length == 2 && parts[1] == "predict" && method == "POST")
            {
                if (training?.Model == null) return (404, "No trained model", "text/plain");
                List<object> input;
                try { input = ReadInput(body); }
                catch (Exception e)
                {
                    return (400, "Unreadable input: " + e.Message, "text/plain");
                }
                return Json(training.Model.Predict(input));
            }

            return (404, "Not found", "text/plain");
        }

        private (int, string, string) Train(string id)
        {
            // Training data is read from a local file under the storage folder, named by the data
            // id that joins bucket and file with a slash, and not from Google Storage as the real
            // Prediction API does.
            string file = Path.Combine(storage, id);
            if (!File.Exists(file))
            {
                return (404, "No such data file: " + id, "text/plain");
            }

            var training = new Training();
            models[id] = training;
            Task.Run(async () =>
            {
                await Task.Delay(hold);
                training.Model = TrainedModel.FromCsv(File.ReadAllLines(file));
            });
            return Json(new JsonObject { ["data"] = id });
        }

        /// <summary>
        /// Reads {"data":{"input":{"numeric"|"text"|"mixture":[...]}}} into numbers and strings.
        /// </summary>
        private static List<object> ReadInput(string body)
        {
            var input = JsonNode.Parse(body)["data"]["input"].AsObject();
            var values = (input["numeric"] ?? input["text"] ?? input["mixture"]).AsArray();
            return values.Select(v => v.GetValueKind() == JsonValueKind.String ? (object)v.GetValue<string>() : v.GetValue<double>()).ToList();
        }

        private static (int, string, string) Json(JsonObject data) =>
            (200, new JsonObject { ["data"] = data }.ToJsonString(), "application/json");

        private sealed class Training
        {
            public volatile TrainedModel Model;
        }
    }
}
