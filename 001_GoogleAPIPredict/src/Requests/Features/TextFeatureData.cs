using Newtonsoft.Json;
using System.Collections.Generic;

namespace Google.API.Predict.Requests.Features
{
    /// <summary>
    /// Holds text feature values in order.
    /// </summary>
    public class TextFeatureData
    {
        /// <summary>
        /// Serialized as "text"; the list is never null after construction.
        /// </summary>
        [JsonProperty("text")]
        public List<string> Content { get; set; }

        public TextFeatureData()
        {
            Content = new List<string>();
        }
    }
}
