/*
 * Feature set holding values of any type, appended in the order given.
 */
namespace Google.API.Predict.Requests.Features {
    public class MixedFeatures : FeatureData<MixedFeatureData>, IFeature {
        public MixedFeatures(params object[] features) {
            Content.Content.Content.AddRange(features);
        }
    }
}
