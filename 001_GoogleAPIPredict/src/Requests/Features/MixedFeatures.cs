/*
 * Builds a mixed-value prediction payload; the triple Content reaches the inner mixture list,
 * which keeps the argument order.
 */
using System;

namespace Google.API.Predict.Requests.Features
{
    public class MixedFeatures : FeatureData<MixedFeatureData>, IFeature
    {
        public MixedFeatures(params Object[] features)
        {  
            Content.Content.Content.AddRange(features);
        }
    }
}
