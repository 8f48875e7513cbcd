/*
 * Auth token, bucket and data location that a request carries, all settable.
 */
namespace Google.API.Predict.Requests.Core {
    public interface IGooglePredictionApiRequest {
        string Auth { get; set; }
        string Bucket { get; set; }
        string Data { get; set; }
    }
}
