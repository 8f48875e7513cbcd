using System.Collections.ObjectModel;

using Newtonsoft.Json;

namespace Google.API.Predict.Responses
{
    /// <summary>
    /// A <see cref="PredictionResponse"/> derives from the <see cref="BaseResponse"/> with a specific type of feature (<see cref="PredictionResponse.OutputValue"/>, <see cref="PredictionResponse.OutputLabel"/>, or <see cref="PredictionResponse.OutputMulti"/>) and once returned to the calling code allows an assessment of the <see cref="PredictionResponse.PredictionOutputType"/> for how the results may have been formed.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class PredictionResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets a description of the API call "Prediction#output" when to a live system.
        /// </summary>
        [JsonProperty("kind")]
        public string Kind { get; set; }

        /// <summary>
        /// Gets or sets a regression output value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "outputValue")]
        public string OutputValue { get; set; }

        /// <summary>
        /// Gets or sets a categorical output value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "outputLabel")]
        public string OutputLabel { get; set; }

        /// <summary>
        /// Gets or sets a type of output. 
        /// </summary>
        [JsonIgnore]
        public PredictionOutputType OutputType { get; set; }

        /// <summary>
        /// Gets or sets a collection of labels and their respective scores who are votes in the win for their label category
        /// </summary>
        [JsonIgnore]
        public Collection<MultiOutput> OutputMulti { get; set; }

        /// <summary>
        /// Defines an output type of <see cref="PredictionOutputType.Unknown"/>, <see cref="PredictionOutputType.Regression"/> or <see cref="PredictionOutputType.Categorical"/>.
        /// </summary>
        public enum PredictionOutputType 
        {
            /// <summary>
            /// The output type was indeterminate, this is likely because the prediction failed and no error or some other edge case has occurred.
            /// </summary>
            Unknown,
            
            /// <summary>
            /// The output type signals that the generated response should contain a value of type double and should be captured using the <see cref="PredictionResponse.OutputValue"/> property.
            /// </summary>
            Regression, 
            
            /// <summary>
            /// The output type signals that the generated response should contain one value of string and enough implicated values to populate <see cref="PredictionResponse.OutputMulti"/>.
            /// </summary>
            Categorical 
        }

        /// <summary>
        /// Initializes a new instance of <see cref="PredictionResponse"/>.
        /// </summary>
        public PredictionResponse()
        {

        }
    }
}
