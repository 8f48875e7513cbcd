using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Google.API.Predict.Requests.Core;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.API.Predict.Requests
{
    /// <summary>
    /// A <see cref="PredictionRequest{TPredictionType}"/> is a <see cref="GooglePredictionApiRequest{T}"/> where T is <see cref="PredictionResponse"/> and the value passed to the method is of type <see cref="IFeature"/>.
    /// </summary>
    /// <typeparam name="TPredictionType"></typeparam>
    public class PredictionRequest<TPredictionType> : GooglePredictionApiRequest<PredictionResponse>
        where TPredictionType : IFeature
    {
        /// <summary>
        /// Gets or sets the features to be sent to the API.
        /// </summary>
        public TPredictionType PredictionFeatures { get; set; }

        /// <summary>
        /// This implementation makes the request for a prediction by serializing the <see cref="PredictionRequest{TPredictionType}.PredictionFeatures"/> and ultimately deserializing the response into the <see cref="PredictionResponse"/> type.
        /// </summary>
        /// <returns>A <see cref="JObject"/> built during the execution of the request.</returns>
        internal override JObject Execute()
        {
            try
            {
                // Features are serialized when the request executes, not when it is constructed.
                // Changes made to PredictionFeatures before Execute are therefore sent.
                var dx = JsonConvert.SerializeObject(PredictionFeatures);

                // The body is JSON, so it is sent as UTF-8 and keeps every character of the
                // features.
                PostData = new ReadOnlyCollection<byte>(Encoding.UTF8.GetBytes(dx));
            }
            catch (Exception e)
            {
                // Nothing has been sent yet, so the failure is a new Response.
                Response = new PredictionResponse { InnerException = e, Success = false, OutputType = PredictionResponse.PredictionOutputType.Unknown };
                return null;
            }

            // PostData must already be set at this point, because the base PrepareRequest writes
            // it to the request stream.
            var jobj = base.Execute();
            
            if (Response.Success)
            {
                // A missing or empty outputLabel means regression. Any label means categorical.
                Response.OutputType = string.IsNullOrEmpty(Response.OutputLabel) ? PredictionResponse.PredictionOutputType.Regression : PredictionResponse.PredictionOutputType.Categorical;

                // outputMulti is read from the raw object because OutputMulti is marked JsonIgnore
                // and is never filled by deserialization.
                var tmp = jobj["data"]["outputMulti"];
                if (tmp != null)
                {
                    try
                    {
                        // Entries are ordered by Score, highest first. For example, scores 0.2,
                        // 0.7, 0.1 become 0.7, 0.2, 0.1. A failure here keeps the OutputType
                        // already set but clears Success.
                        Response.OutputMulti = new Collection<MultiOutput>((from j in tmp.Children() select JsonConvert.DeserializeObject<MultiOutput>(j.ToString())).OrderByDescending((m => m.Score)).ToArray());
                    }
                    catch (Exception e)
                    {
                        Response.InnerException = e;
                        Response.Success = false;
                    }
                }
            }
            else
            {
                Response.OutputType = PredictionResponse.PredictionOutputType.Unknown;
            }

            return jobj;
        }

        /// <summary>
        /// This Constructor prevents use of a Request without the correct TPredictionType type supplied.
        /// </summary>
        private PredictionRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="PredictionRequest{TPredictionType}"/> with the supplied type.
        /// </summary>
        /// <param name="p">The predictive features being used in this request.</param>
        public PredictionRequest(TPredictionType p)
        {
            // Predictions are posted to ".../training/{bucket}%2F{data}/predict".
            RequestFormat = "{0}/{1}%2F{2}/predict";
            PredictionFeatures = p;
            Method = HttpMethod.Post;
        }
    }
}
