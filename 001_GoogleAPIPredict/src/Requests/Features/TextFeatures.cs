using System;

namespace Google.API.Predict.Requests.Features
{
    /// <summary>
    /// Text inputs serialize under data.input.text, keeping the caller's argument order.
    /// </summary>
    public class TextFeatures : FeatureData<TextFeatureData>, IFeature
    {
        public TextFeatures(params String[] features)
        {
            Content.Content.Content.AddRange(features);
        }
    }
}
