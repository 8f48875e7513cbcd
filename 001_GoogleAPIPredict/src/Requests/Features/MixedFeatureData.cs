/*
 * Holds arbitrary feature values serialized under "mixture"; the values ("a", 3) give
 * {"mixture":["a",3]}.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Google.API.Predict.Requests.Features
{
    public class MixedFeatureData
    {
        [JsonProperty("mixture")]
        public List<object> Content { get; set; }

        public MixedFeatureData()
        {
            Content = new List<object>();
        }
    }
}
