/*
 * Drives GooglePredictionClient end to end, each test signing in, training, checking, predicting
 * or deleting against the local services of the shared StandIn fixture and asserting on the parsed
 * responses. Tests that need a model call StandIn.Trained themselves instead of relying on one
 * another's models. The last tests put a ReplyListener, named after a service's setting and given
 * canned status and body pairs, in place of that service, and the client's calls then meet those
 * replies in order. They check how sign-in and service replies are parsed and how failures surface
 * through Success and InnerException rather than as thrown exceptions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

using Google.API.Predict.Auth;
using Google.API.Predict.Requests;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;
using Newtonsoft.Json;
using Xunit;

namespace Google.API.Predict.Tests
{
    /// <summary>
    /// One test a job, through <see cref="GooglePredictionClient"/> against the stand-in services,
    /// then the rules the jobs rest on. The tests share the settings, so they run one at a time.
    /// </summary>
    public class ClientTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// Shared by every test of the class through IClassFixture, so each test gets the same
        /// instance.
        /// </summary>
        private readonly StandIn standIn;

        public ClientTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void SignInGivesAuthForTheRightPasswordAndBadAuthenticationForAWrongOne()
        {
            var login = new GooglePredictionClient(StandIn.Email, StandIn.Password, StandIn.Bucket, "language.csv").ClientLogin;
            Assert.Equal(ClientLoginErrorCode.None, login.ErrorCode);
            // Auth is the token the client sends on later calls.
            Assert.False(string.IsNullOrEmpty(login.Auth));

            var refused = new GooglePredictionClient(StandIn.Email, "wrong", StandIn.Bucket, "language.csv").ClientLogin;
            // A refused sign-in maps Error=BadAuthentication to its own code and a fixed
            // description and leaves Auth null.
            Assert.Equal(ClientLoginErrorCode.BadAuthentication, refused.ErrorCode);
            Assert.Equal("The login request used a username or password that is not recognized.", refused.ErrorCodeDescription);
            Assert.Null(refused.Auth);
        }

        [Fact]
        public void ClientsFromATokenOrASignInCanCheckAndATokenNeverIssuedGets401()
        {
            standIn.Trained("language.csv");

            // A client can start from the bare Auth token or from the whole ClientLogin result,
            // and both must reach the trained model.
            Assert.True(new GooglePredictionClient(standIn.Login.Auth, StandIn.Bucket, "language.csv").Check().Success);
            Assert.True(new GooglePredictionClient(standIn.Login, StandIn.Bucket, "language.csv").Check().Success);

            // A token the service never issued fails its Authorized check, and the 401 comes back
            // as a failed response rather than an exception.
            var refused = new GooglePredictionClient("never-issued", StandIn.Bucket, "language.csv").Check();
            Assert.False(refused.Success);
            Assert.Equal(HttpStatusCode.Unauthorized, refused.ResponseStatusCode);
        }

        [Fact]
        public void TrainEchoesTheDataAndAMissingFileGets404()
        {
            var training = standIn.Client("houses.csv").Train();
            Assert.True(training.TrainingInvoked);
            // The service echoes the data id it trains, which is the bucket and file name joined
            // by a slash.
            Assert.Equal("examples/houses.csv", training.Data);

            // missing.csv is not in the service's storage folder, so Train gets 404.
            var missing = standIn.Client("missing.csv").Train();
            Assert.False(missing.Success);
            Assert.Equal(HttpStatusCode.NotFound, missing.ResponseStatusCode);
        }

        [Fact]
        public void CheckTellsWhetherTrainingHasCompletedAndAnUnknownModelGets404()
        {
            var client = standIn.Client("houses.csv");
            client.Train();

            // Checked straight after Train, this expects the services to be holding the training
            // back still, so Check answers with training incomplete.
            var held = client.Check();
            Assert.True(held.Success);
            Assert.Equal(HttpStatusCode.OK, held.ResponseStatusCode);
            Assert.False(held.TrainingComplete);

            var done = StandIn.WaitForTraining(client);
            Assert.True(done.TrainingComplete);
            // Once the model is built, the data field changes from the id to the kind of model,
            // and houses.csv trains a regression.
            Assert.Equal("REGRESSION", done.Data);
            Assert.StartsWith("Mean-squared error: ", done.ModelInfo);

            // A data name that was never trained has no model entry, so Check gets 404.
            Assert.Equal(HttpStatusCode.NotFound, standIn.Client("never-trained.csv").Check().ResponseStatusCode);
        }

        [Fact]
        public void PredictTextGivesTheLabelWithEveryLabelsScoreHighestFirst()
        {
            // Non-ASCII text reaches the service as it is: "está" sent as "est?" would read French.
            var prediction = standIn.Trained("language.csv").PredictText(new TextFeatures("¿Dónde está?"));

            Assert.Equal(PredictionResponse.PredictionOutputType.Categorical, prediction.OutputType);
            Assert.Equal("Spanish", prediction.OutputLabel);
            // Labels are sorted before comparing because the reply orders them by score, which the
            // next two asserts check: scores descending and the top label first.
            Assert.Equal(new[] { "English", "French", "Spanish" }, prediction.OutputMulti.Select(m => m.Label).OrderBy(l => l));
            Assert.Equal(prediction.OutputMulti.Select(m => m.Score).OrderByDescending(s => s), prediction.OutputMulti.Select(m => m.Score));
            Assert.Equal("Spanish", prediction.OutputMulti[0].Label);
        }

        [Fact]
        public void PredictNumericGivesAValueFromTheLikestRows()
        {
            // NumericFeatures takes ints as well as the doubles the example sends.
            var prediction = standIn.Trained("houses.csv").PredictNumeric(new NumericFeatures<int>(5, 160));

            Assert.Equal(PredictionResponse.PredictionOutputType.Regression, prediction.OutputType);
            Assert.InRange(double.Parse(prediction.OutputValue, CultureInfo.InvariantCulture), 260000, 355000);
        }

        [Fact]
        public void PredictMixedGivesAnAnswer()
        {
            // Text and a number together against the language model still yield a label.
            var prediction = standIn.Trained("language.csv").PredictMixed(new MixedFeatures("I would like milk", 2));

            Assert.True(prediction.Success);
            Assert.Equal("English", prediction.OutputLabel);
        }

        [Fact]
        public void DeleteDropsTheModel()
        {
            var client = standIn.Trained("houses.csv");

            Assert.True(client.Delete().Success);
            // Delete removes the model from the service, so a later Check of the same data gets
            // 404.
            Assert.Equal(HttpStatusCode.NotFound, client.Check().ResponseStatusCode);
        }

        [Fact]
        public void RequestTakesARequestsOwnDataAndTheOlderPayloadsThenChangeDataMovesTheClient()
        {
            standIn.Trained("language.csv");
            var client = standIn.Trained("houses.csv");

            // A request that carries its own Bucket and Data reaches that model even though the
            // client points at houses.csv.
            var text = new PredictionRequest<TextPrediction>(new TextPrediction("Le chien saute")) { Bucket = StandIn.Bucket, Data = "language.csv" };
            client.Request(text);
            Assert.Equal("French", text.Response.OutputLabel);

            // Without Bucket and Data the request goes to the client's own data, the houses model,
            // hence a regression answer.
            var numeric = new PredictionRequest<NumericPrediction>(new NumericPrediction(1, 45));
            client.Request(numeric);
            Assert.Equal(PredictionResponse.PredictionOutputType.Regression, numeric.Response.OutputType);

            // ChangeData repoints every later call, so Check now reports the language model's
            // kind.
            client.ChangeData(StandIn.Bucket, "language.csv");
            Assert.Equal("CLASSIFICATION", client.Check().Data);
        }

        [Fact]
        public void SignInRepliesAreReadLineByLine()
        {
            // Each sign-in below takes the next canned reply in turn: a captcha demand, an error
            // name the client does not know, then an empty success.
            using (new ReplyListener("CLIENTLOGIN_URL",
                (403, "Error=CaptchaRequired\nCaptchaToken=tok\nCaptchaUrl=Captcha?ctoken=abc\nUrl=https://accounts.example.com/unlock\n"),
                (403, "Error=SomethingNew\n"),
                (200, "")))
            {
                var captcha = new GooglePredictionClient(StandIn.Email, "x", StandIn.Bucket, "language.csv").ClientLogin;
                Assert.Equal(ClientLoginErrorCode.CaptchaRequired, captcha.ErrorCode);
                Assert.Equal("tok", captcha.CaptchaToken);
                // The reply's CaptchaUrl is relative, so only its end is compared.
                Assert.EndsWith("/Captcha?ctoken=abc", captcha.CaptchaUri.ToString());
                Assert.Equal("https://accounts.example.com/unlock", captcha.Uri.ToString());

                Assert.Equal(ClientLoginErrorCode.Unknown, new GooglePredictionClient(StandIn.Email, "x", StandIn.Bucket, "language.csv").ClientLogin.ErrorCode);
                // An empty 200 body gives NoData rather than a successful sign-in.
                Assert.Equal(ClientLoginErrorCode.NoData, new GooglePredictionClient(StandIn.Email, "x", StandIn.Bucket, "language.csv").ClientLogin.ErrorCode);
            }
        }

        [Fact]
        public void AServiceReplyThatIsNotJsonOrHasNoDataFails()
        {
            // A body that is not JSON and JSON without a data key both make Check fail, with the
            // parse error kept in InnerException rather than thrown.
            using (new ReplyListener("PREDICTION_API_URI", (200, "not json"), (200, "{\"other\":{}}")))
            {
                var client = standIn.Client("language.csv");
                foreach (var check in new[] { client.Check(), client.Check() })
                {
                    Assert.False(check.Success);
                    Assert.NotNull(check.InnerException);
                }
            }
        }

        [Fact]
        public void FeaturesThatCannotBeSerialisedGiveAFailedPrediction()
        {
            var loop = new List<object>();
            // A list holding itself makes Newtonsoft.Json's serializer throw its self-referencing
            // loop error, which must come back inside the response.
            loop.Add(loop);

            var prediction = standIn.Client("language.csv").PredictMixed(new MixedFeatures(loop));

            Assert.False(prediction.Success);
            Assert.IsType<JsonSerializationException>(prediction.InnerException);
            // With no reply read, the output type stays Unknown.
            Assert.Equal(PredictionResponse.PredictionOutputType.Unknown, prediction.OutputType);
        }
    }
}
