namespace Google.API.Predict.Requests.Features
{
    /// <summary>
    /// Marks a feature payload that a PredictionRequest can post; it has no members.
    /// </summary>
    public interface IFeature
    {
    }
}
