/*
 * Starts training on bucket/data by POSTing {"data":{}} to ApiUri?data=bucket%2Fdata. It then
 * checks that the server echoed back the same data path.
 */
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Google.API.Predict.Requests
{
    public class TrainingRequest: GooglePredictionApiRequest<TrainingResponse>
    {
        public TrainingRequest()
        {
            RequestFormat = "{0}?data={1}%2F{2}";
            Method = HttpMethod.Post;

            byte[] bufferJson = Encoding.ASCII.GetBytes("{\"data\":{}}");
            PostData = new ReadOnlyCollection<Byte>(bufferJson);
        }

        internal override JObject Execute()
        {
            var jsonResponse = base.Execute();
            if (Response.Success)
            {
                // The check ignores case: bucket "MyBucket" with data "a.csv" matches a returned
                // Data of "mybucket/A.CSV", giving true.
                Response.TrainingInvoked =
                    Response.Data.ToUpperInvariant().Equals(Bucket.ToUpperInvariant() + "/" + Data.ToUpperInvariant());
            }

            return jsonResponse;
        }
    }
}
