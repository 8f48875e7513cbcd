/*
 * Fetches a model's metadata with a GET to ApiUri/bucket%2Fdata, then sets TrainingComplete from
 * the returned model info.
 */
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Responses;
using System;
using System.Linq;

namespace Google.API.Predict.Requests
{
    public class MetadataRequest: GooglePredictionApiRequest<MetadataResponse>
    {
        private static readonly String[] Incomplete = 
        {
            "Training hasn\'t completed.",
            "Training has not completed."
        };

        public MetadataRequest()
        {
            RequestFormat = "{0}/{1}%2F{2}";
        }

        internal override Newtonsoft.Json.Linq.JObject Execute()
        {
            var json = base.Execute();
            if (Response.Success)
            {
                // Uses an exact, case-sensitive match: a ModelInfo of "Training has not
                // completed." gives false, while any other text, or null, gives true.
                Response.TrainingComplete = !Incomplete.Contains(Response.ModelInfo);
            }

            return json;
        }
    }
}
