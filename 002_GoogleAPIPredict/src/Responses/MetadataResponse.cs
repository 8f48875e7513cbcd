using Newtonsoft.Json;

namespace Google.API.Predict.Responses
{
    /// <summary>
    /// A <see cref="MetadataResponse"/> derives from the <see cref="BaseResponse"/> and once returned to the calling code allows the assessment of the model information of a dataset.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class MetadataResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the model type "REGRESSION" or "CLASSIFICATION".
        /// </summary>
        [JsonProperty("data")]
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets the label labels and their frequency or "Mean-squared error" if output type is REGRESSION.
        /// </summary>
        [JsonProperty("modelinfo")]
        public string ModelInfo { get; set; }

        /// <summary>
        /// This value represents an interpretation of <see cref="MetadataResponse.ModelInfo"/> and indicates whether the API was successfully trained, edge cases exist.
        /// </summary>
        [JsonIgnore]
        public bool TrainingComplete { get; set; }
    }
}
