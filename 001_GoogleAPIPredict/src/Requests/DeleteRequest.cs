/*
 * Deletes the model for the bucket and data path by sending DELETE to ApiUri/bucket%2Fdata with no
 * body.
 */
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Responses;

namespace Google.API.Predict.Requests
{
    public class DeleteRequest: GooglePredictionApiRequest<DeleteResponse>
    {
        public DeleteRequest()
        {
            RequestFormat = "{0}/{1}%2F{2}";
            Method = HttpMethod.Delete;
        }
    }
}
