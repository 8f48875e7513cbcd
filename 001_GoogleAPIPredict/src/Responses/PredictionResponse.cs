/*
 * Holds a prediction result. Kind, outputValue and outputLabel are filled from the reply's data
 * object. OutputType and OutputMulti are JsonIgnore and are set afterwards by PredictionRequest,
 * which orders OutputMulti by descending score.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Google.API.Predict.Responses
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PredictionResponse: BaseResponse
    {
        public enum PredictionOutputType
        {
            Unknown,
            Regression,
            Categorical
        }

        [JsonProperty("kind")]
        public String Kind { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore means a JSON null leaves the property untouched during
        /// population.
        /// </summary>
        [JsonProperty(PropertyName = "outputValue", NullValueHandling = NullValueHandling.Ignore)]
        public String OutputValue { get; set; }

        [JsonProperty(PropertyName = "outputLabel", NullValueHandling = NullValueHandling.Ignore)]
        public String OutputLabel { get; set; }

        [JsonIgnore]
        public PredictionOutputType OutputType { get; set; }

        /// <summary>
        /// Stays null when the reply has no outputMulti member.
        /// </summary>
        [JsonIgnore]
        public Collection<MultiOutput> OutputMulti { get; set;  }
    }


    [JsonObject(MemberSerialization.OptOut)]
    public class MultiOutput
    {
        [JsonProperty(PropertyName = "label", NullValueHandling = NullValueHandling.Ignore)]
        public String Label { get; set; }

        /// <summary>
        /// A JSON null score is skipped, which leaves 0, since Double cannot hold null.
        /// </summary>
        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public Double Score { get; set; }
    }  
}
