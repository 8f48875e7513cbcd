/*
 * Wraps a feature input in a "data" JSON member, so it serializes as {"data":{"input":...}}; the
 * input is created eagerly.
 */
using Newtonsoft.Json;

namespace Google.API.Predict.Requests.Features
{   
    public class FeatureData<TFeatureType>
        where TFeatureType: new()
    {
        [JsonProperty("data")] 
        public FeatureInput<TFeatureType> Content { get; set; }

        public FeatureData()
        {
            Content = new FeatureInput<TFeatureType>();
        }
    }
}
