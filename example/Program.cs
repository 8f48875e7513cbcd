// The README's example: signs in, trains on a bucket's data file, waits for the training to
// complete, predicts from the features given and prints the answer.
//   dotnet run --project example -- EMAIL PASSWORD BUCKET DATA FEATURE [FEATURE ...]
// A feature that reads as a number is numeric, any other is text; both kinds make a mixture.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

using Google.API.Predict;
using Google.API.Predict.Auth;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 for too few arguments, 1 when sign-in or any service call fails and 0 once a
        /// prediction is printed, so a script can tell a usage error from a failure.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: Example EMAIL PASSWORD BUCKET DATA FEATURE [FEATURE ...]");
                return 2;
            }

            // Sign-in happens as the client is built: the next line already reads its ClientLogin
            // result, and no service call is tried while that result carries an error.
            var client = new GooglePredictionClient(args[0], args[1], args[2], args[3]);
            if (client.ClientLogin.ErrorCode != ClientLoginErrorCode.None)
            {
                Console.WriteLine("Sign-in failed: " + client.ClientLogin.ErrorCode + ": " + client.ClientLogin.ErrorCodeDescription);
                return 1;
            }

            var training = client.Train();
            if (!training.Success)
            {
                return Failed("Train", training);
            }

            MetadataResponse check;
            // Polls twice a second with no time limit; the loop ends either on a failed Check or
            // on one that reports training complete, and the test below tells which of the two it
            // was.
            while ((check = client.Check()).Success && !check.TrainingComplete)
            {
                Thread.Sleep(500);
            }

            if (!check.Success)
            {
                return Failed("Check", check);
            }

            Console.WriteLine("Trained " + check.Data + ": " + check.ModelInfo);

            // Invariant parsing makes "2.5" a number in any locale while "2,5" or "red" stays
            // text; for the arguments 3 red the array holds 3.0 and "red", which is a mixture.
            var features = args.Skip(4).Select(a => double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? (object)n : a).ToArray();
            // All numbers go as NumericFeatures, all text as TextFeatures and anything else as
            // MixedFeatures; the usage check guarantees at least one feature, so the array is
            // never empty here.
            var prediction = features.All(f => f is double) ? client.PredictNumeric(new NumericFeatures<double>(features.Cast<double>().ToArray()))
                : features.All(f => f is string) ? client.PredictText(new TextFeatures(features.Cast<string>().ToArray()))
                : client.PredictMixed(new MixedFeatures(features));
            if (!prediction.Success)
            {
                return Failed("Predict", prediction);
            }

            if (prediction.OutputType == PredictionResponse.PredictionOutputType.Categorical)
            {
                Console.WriteLine("Label: " + prediction.OutputLabel);
                foreach (var output in prediction.OutputMulti)
                {
                    // Scores print with at most three decimals, so 0.83333 shows as 0.833.
                    Console.WriteLine("  " + output.Label + ": " + output.Score.ToString("0.###", CultureInfo.InvariantCulture));
                }
            }
            else
            {
                Console.WriteLine("Value: " + prediction.OutputValue);
            }

            return 0;
        }

        private static int Failed(string call, BaseResponse response)
        {
            Console.WriteLine(call + " failed: " + (int)response.ResponseStatusCode + " " + response.ResponseStatusCodeDescription);
            return 1;
        }
    }
}
