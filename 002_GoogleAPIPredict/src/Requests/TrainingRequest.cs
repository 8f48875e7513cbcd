using System.Collections.ObjectModel;
using System.Text;

using Google.API.Predict.Requests.Core;
using Google.API.Predict.Responses;

using Newtonsoft.Json.Linq;

namespace Google.API.Predict.Requests
{
    /// <summary>
    /// A <see cref="TrainingRequest"/> is a <see cref="GooglePredictionApiRequest{T}"/> whose response type is <see cref="TrainingResponse"/> and represents a method of uploading a type of data specified by <see cref="TrainingRequest.Bucket"/> and the friendly name <see cref="TrainingRequest.Data"/>.
    /// </summary>
    public class TrainingRequest
        : GooglePredictionApiRequest<TrainingResponse>
    {
        /// <summary>
        /// This implementation of the base ensures that the <see cref="TrainingResponse.TrainingInvoked"/> variable is populated.
        /// </summary>
        /// <returns>A <see cref="JObject"/> built during the execution of the request.</returns>
        internal override JObject Execute()
        {
            var jobj = base.Execute();

            if (Response.Success)
            {
                // TrainingInvoked is true only when the echoed data equals "bucket/data", ignoring
                // case. For example, bucket "MyBucket" and data "train.csv" match the echo
                // "mybucket/train.csv".
                Response.TrainingInvoked =
                    Response.Data.ToUpperInvariant().Equals(Bucket.ToUpperInvariant() + "/" + Data.ToUpperInvariant());
            }

            return jobj;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrainingRequest"/> class.
        /// </summary>
        public TrainingRequest()
        {
            // Training posts to ".../training?data={bucket}%2F{data}".
            RequestFormat = "{0}?data={1}%2F{2}";
            Method = HttpMethod.Post;
            // Every training request sends this same fixed JSON body.
            PostData = new ReadOnlyCollection<byte>(Encoding.ASCII.GetBytes("{\"data\":{}}"));
        }
    }
}
