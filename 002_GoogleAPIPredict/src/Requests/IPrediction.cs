using Google.API.Predict.Requests.Features;

namespace Google.API.Predict.Requests
{
    /// <summary>
    /// An <see cref="IPrediction"/> is an older form of the feature payloads, built on <see cref="PredictionTypes.Prediction{InputType}"/>; being an <see cref="IFeature"/>, it is posted by a <see cref="PredictionRequest{TPredictionType}"/>.
    /// </summary>
    public interface IPrediction : IFeature
    {
    }
}
