/*
 * Serializes its content under "input". The constructor keeps a value type's default, such as 0,
 * and creates a new instance for a reference type, so Content starts non-null.
 */
using Newtonsoft.Json;

namespace Google.API.Predict.Requests.Features
{
    public class FeatureInput<TFeatureType>
        where TFeatureType: new()
    {
        [JsonProperty("input")] 
        public TFeatureType Content { get; set; }

        public FeatureInput()
        {
            Content = default(TFeatureType) != null ? default(TFeatureType) : new TFeatureType();
        }
    }
}
