// Stand-in, not part of the library: starts the loopback sign-in and prediction services of
// StubServer. Usage:
//   dotnet run --project stubs -- --port 8080 --storage stubs/storage
//       --account someone@example.com:secret [--account ...] [--hold SECONDS]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace PredictionStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8080;
            string storage = "stubs/storage";
            double hold = 0;
            var accounts = new Dictionary<string, string>();

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--storage": storage = args[i + 1]; break;
                    case "--hold": hold = double.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--account":
                        var pair = args[i + 1].Split(':', 2);
                        accounts[pair[0]] = pair[1];
                        break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }

            using (var server = new StubServer(port, storage, accounts, TimeSpan.FromSeconds(hold)))
            {
                server.Start();
                Console.WriteLine("Sign-in:    CLIENTLOGIN_URL=" + server.ClientLoginUrl);
                Console.WriteLine("Prediction: PREDICTION_API_URI=" + server.ApiUri);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
