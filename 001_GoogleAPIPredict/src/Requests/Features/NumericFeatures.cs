/*
 * Builds a numeric payload, so new NumericFeatures<int>(1, 2) serializes as
 * {"data":{"input":{"numeric":[1,2]}}}.
 */
namespace Google.API.Predict.Requests.Features
{
    public sealed class NumericFeatures<TNumeric>: FeatureData<NumericFeatureData<TNumeric>>, IFeature
    {
        public NumericFeatures(params TNumeric[] features)
        {  
            Content.Content.Content.AddRange(features);
        }
    }
}
