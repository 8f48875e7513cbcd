using System.Linq;
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Responses;
using Newtonsoft.Json.Linq;

namespace Google.API.Predict.Requests
{
    /// <summary>
    /// A <see cref="MetadataRequest"/> represents an API request for reporting on a specific dataset. The data is requested via the calling agent using the combination of <see cref="MetadataRequest.Bucket"/> and the friendly name <see cref="MetadataRequest.Data"/>.
    /// </summary>
    public class MetadataRequest
        : GooglePredictionApiRequest<MetadataResponse>
    {
        /// <summary>
        /// This implementation is responsible for interpreting the returned model information into the <see cref="MetadataResponse.TrainingComplete"/> value.
        /// </summary>
        /// <returns>A <see cref="JObject"/> built during the execution of the request.</returns>
        internal override JObject Execute()
        {
            var jobj = base.Execute();

            if (Response.Success)
            {
                // The match is exact and case-sensitive. Any other text, including a missing
                // modelinfo, counts as complete.
                Response.TrainingComplete = !Incomplete.Contains(Response.ModelInfo);
            }

            return jobj;
        }

        /// <summary>
        /// Gets the known strings indicating the training is not complete. 
        /// </summary>
        private static readonly string[] Incomplete =
            {
                "Training hasn't completed.",
                "Training has not completed."
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataRequest"/> class.
        /// </summary>
        public MetadataRequest()
        {
            // Method is not set, so it keeps the enum default Get. The request goes to
            // ".../training/{bucket}%2F{data}".
            RequestFormat = "{0}/{1}%2F{2}";
        }
    }
}
