/*
 * Describes a client for a prediction service. It carries the ClientLogin result plus a bucket and
 * data location, and offers a generic Request call along with check, predict, train and delete
 * operations, each returning a typed response.
 */
using Google.API.Predict.Auth;
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;

namespace Google.API.Predict {
    public interface IGooglePredictionClient {
        ClientLoginResponse ClientLogin { get; }
        string Bucket { get; }
        string Data { get; }

        void Request<TResponseType>(GooglePredictionApiRequest<TResponseType> request)
            where TResponseType : BaseResponse, new();

        MetadataResponse Check();
        PredictionResponse PredictMixed(MixedFeatures value);
        PredictionResponse PredictNumeric<T>(NumericFeatures<T> value);
        PredictionResponse PredictText(TextFeatures value);
        TrainingResponse Train();
        DeleteResponse Delete();
    }
}
