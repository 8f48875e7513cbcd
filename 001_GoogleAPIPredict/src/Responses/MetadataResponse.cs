/*
 * Holds metadata filled from the "data" and "modelinfo" members of the reply's data object.
 * TrainingComplete is computed by MetadataRequest, not parsed.
 */
using Newtonsoft.Json;
using System;

namespace Google.API.Predict.Responses
{
    [JsonObject(MemberSerialization.OptOut)]
    public class MetadataResponse: BaseResponse
    {
        [JsonProperty("data")]
        public String Data { get; set; }

        [JsonProperty("modelinfo")]
        public String ModelInfo { get; set; }

        [JsonIgnore]
        public Boolean TrainingComplete { get; set; }
    }
}
