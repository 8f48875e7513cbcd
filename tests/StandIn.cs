using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Google.API.Predict.Auth;
using PredictionStub;
using Xunit;

namespace Google.API.Predict.Tests
{
    /// <summary>
    /// The stand-in services on a free loopback port, with both settings pointing at them and one
    /// sign-in for the tests to share. Each training is held for a second.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public const string Email = "someone@example.com", Password = "secret", Bucket = "examples";

        private readonly StubServer server;

        public StandIn()
        {
            var accounts = new Dictionary<string, string> { [Email] = Password };
            server = new StubServer(FreePort(), Path.Combine(AppContext.BaseDirectory, "storage"), accounts, TimeSpan.FromSeconds(1));
            server.Start();
            Environment.SetEnvironmentVariable("PREDICTION_API_URI", server.ApiUri);
            Environment.SetEnvironmentVariable("CLIENTLOGIN_URL", server.ClientLoginUrl);
            Login = new GooglePredictionClient(Email, Password, Bucket, "language.csv").ClientLogin;
        }

        public ClientLoginResponse Login { get; }

        public GooglePredictionClient Client(string data) => new GooglePredictionClient(Login, Bucket, data);

        /// <summary>
        /// A client whose data file has been trained on and whose training has completed.
        /// </summary>
        public GooglePredictionClient Trained(string data)
        {
            var client = Client(data);
            Assert.True(client.Train().Success);
            WaitForTraining(client);
            return client;
        }

        public static Responses.MetadataResponse WaitForTraining(GooglePredictionClient client)
        {
            for (int i = 0; i < 100; i++)
            {
                var check = client.Check();
                if (!check.Success || check.TrainingComplete)
                {
                    return check;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("Training did not complete.");
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() => server.Dispose();
    }

    /// <summary>
    /// Answers requests with the given replies in turn, and points a setting at itself until
    /// disposed: for replies the stand-in never gives.
    /// </summary>
    public sealed class ReplyListener : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string setting, previous;

        public ReplyListener(string setting, params (int Status, string Body)[] replies)
        {
            string url = "http://127.0.0.1:" + StandIn.FreePort() + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            this.setting = setting;
            previous = Environment.GetEnvironmentVariable(setting);
            Environment.SetEnvironmentVariable(setting, url + "reply");
            Task.Run(() =>
            {
                foreach (var (status, body) in replies)
                {
                    var response = listener.GetContext().Response;
                    response.StatusCode = status;
                    response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                    response.Close();
                }
            });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(setting, previous);
            listener.Close();
        }
    }
}
