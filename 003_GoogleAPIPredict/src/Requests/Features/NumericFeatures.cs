/*
 * Feature set holding values of a single numeric type, appended in the order passed.
 */
using System.Collections.Generic;

namespace Google.API.Predict.Requests.Features {
    public sealed class NumericFeatures<TNumeric> : FeatureData<NumericFeatureData<TNumeric>>, IFeature {
        public NumericFeatures(params TNumeric[] features) {
            Content.Content.Content.AddRange(features);
        }
    }
}
