/*
 * Holds feature values of one numeric type, serialized as a "numeric" array, such as [1.5,2] for
 * doubles; the list starts empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Google.API.Predict.Requests.Features
{
    public class NumericFeatureData<TFeatureType>
    {
        [JsonProperty("numeric")] 
        public List<TFeatureType> Content { get; set; }

        public NumericFeatureData()
        {
            Content = new List<TFeatureType>();
        }
    }
}
