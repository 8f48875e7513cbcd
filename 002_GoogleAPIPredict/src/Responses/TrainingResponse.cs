using Newtonsoft.Json;

namespace Google.API.Predict.Responses
{
    /// <summary>
    /// A <see cref="TrainingResponse"/> derives from the <see cref="BaseResponse"/> with no additional features and once returned to the calling code allows the assessment of training function calls.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class TrainingResponse : BaseResponse
    {
        /// <summary>
        /// The response from Google sent to the webserver regarding the bucket used in the request signifying the request was processed, usually this is an echo of the Bucket in the request or the Bucket and the Data in the request.
        /// </summary>
        [JsonProperty("data")]
        public string Data { get; set; }

        /// <summary>
        /// This value represents an interpretation of <see cref="BaseResponse.Success"/>, <see cref="TrainingResponse.Data"/>, and known edge cases to indicate whether the <see cref="TrainingRequest"/> was successful.
        /// </summary>
        [JsonIgnore]
        public bool TrainingInvoked { get; set; }
    }
}
