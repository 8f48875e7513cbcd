using System.Collections.Generic;

using Google.API.Predict.Auth;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;
using Newtonsoft.Json;
using Xunit;

namespace Google.API.Predict.Tests
{
    /// <summary>
    /// The rules the jobs rest on where the stand-in's answers don't reach them.
    /// </summary>
    [Collection("stand-in")]
    public class RuleTests
    {
        private readonly StandIn standIn;

        public RuleTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void SignInRepliesAreReadLineByLine()
        {
            using (new ReplyListener("CLIENTLOGIN_URL",
                (403, "Error=CaptchaRequired\nCaptchaToken=tok\nCaptchaUrl=Captcha?ctoken=abc\nUrl=https://accounts.example.com/unlock\n"),
                (403, "Error=SomethingNew\n"),
                (200, "")))
            {
                var captcha = new GooglePredictionClient(StandIn.Email, "x", StandIn.Bucket, "language.csv").ClientLogin;
                Assert.Equal(ClientLoginErrorCode.CaptchaRequired, captcha.ErrorCode);
                Assert.Equal("tok", captcha.CaptchaToken);
                Assert.EndsWith("/Captcha?ctoken=abc", captcha.CaptchaUri.ToString());
                Assert.Equal("https://accounts.example.com/unlock", captcha.Uri.ToString());

                Assert.Equal(ClientLoginErrorCode.Unknown, new GooglePredictionClient(StandIn.Email, "x", StandIn.Bucket, "language.csv").ClientLogin.ErrorCode);
                Assert.Equal(ClientLoginErrorCode.NoData, new GooglePredictionClient(StandIn.Email, "x", StandIn.Bucket, "language.csv").ClientLogin.ErrorCode);
            }
        }

        [Fact]
        public void AServiceReplyThatIsNotJsonOrHasNoDataFails()
        {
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
            loop.Add(loop);

            var prediction = standIn.Client("language.csv").PredictMixed(new MixedFeatures(loop));

            Assert.False(prediction.Success);
            Assert.IsType<JsonSerializationException>(prediction.InnerException);
            Assert.Equal(PredictionResponse.PredictionOutputType.Unknown, prediction.OutputType);
        }
    }
}
