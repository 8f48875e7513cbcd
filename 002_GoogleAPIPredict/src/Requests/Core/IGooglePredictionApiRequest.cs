/*
 * Declares the three settable strings a request exposes: Auth, Bucket and Data.
 */
namespace Google.API.Predict.Requests.Core
{
  public interface IGooglePredictionApiRequest
  {
    string Auth { get; set; }
    string Bucket { get; set; }
    string Data { get; set; }
  }
}
