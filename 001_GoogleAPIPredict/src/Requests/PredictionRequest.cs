/*
 * Sends a feature payload by POST to the model's predict endpoint and turns the reply into a
 * PredictionResponse. Execute first serializes the features into PostData, then lets the base
 * class send them and fill Response. It then classifies the result as categorical or regression.
 * When the reply has an outputMulti member, it also collects the per-label scores sorted from
 * highest to lowest.
 */
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;


namespace Google.API.Predict.Requests
{
    public class PredictionRequest<TPredictionType>: GooglePredictionApiRequest<PredictionResponse>
        where TPredictionType: IFeature
    {
        public TPredictionType PredictionFeatures { get; set; }

        private PredictionRequest()
        {}

        public PredictionRequest(TPredictionType features)
        {
            // With bucket "b" and data "f.csv", the URL becomes ApiUri + "/b%2Ff.csv/predict".
            RequestFormat = "{0}/{1}%2F{2}/predict";
            PredictionFeatures = features;
            Method = HttpMethod.Post;
        }

        /// <summary>
        /// Converts each outputMulti element to a MultiOutput by way of its JSON text.
        /// </summary>
        private static Func<JToken,MultiOutput> Deserializer = delegate(JToken j)
        {
            return JsonConvert.DeserializeObject<MultiOutput>(j.ToString());
        };

        /// <summary>
        /// The sort key used to order the outputMulti entries.
        /// </summary>
        private static Func<MultiOutput,Double> OrderByScore = delegate(MultiOutput m)
        {
            return m.Score;
        };

        /// <summary>
        /// Serializes the features before sending; Response is still null at this point, so the
        /// catch branch makes a new failed one.
        /// </summary>
        internal override JObject Execute()
        {
            byte[] bufferJson;
            try
            {
                var json = JsonConvert.SerializeObject(PredictionFeatures);
                // The body is JSON, so UTF-8 keeps every character of the text features.
                bufferJson = Encoding.UTF8.GetBytes(json);
                // The base PrepareRequest writes these bytes as the POST body and uses their count
                // as ContentLength.
                PostData = new ReadOnlyCollection<Byte>(bufferJson);
            }
            catch (Exception ex)
            {
                Response = new PredictionResponse
                {
                    InnerException = ex,
                    Success = false,
                    OutputType = PredictionResponse.PredictionOutputType.Unknown
                };
                return null;
            }

            JObject jsonResponse = base.Execute();
            if (Response.Success)
            {
                // A non-empty outputLabel marks a categorical result; otherwise the result counts
                // as regression, with its value in OutputValue.
                Response.OutputType = !String.IsNullOrEmpty(Response.OutputLabel) ? PredictionResponse.PredictionOutputType.Categorical : PredictionResponse.PredictionOutputType.Regression;
                var multiOutput = jsonResponse["data"]["outputMulti"];
                if (multiOutput != null)
                {
                    try
                    {
                        // Scores 0.2 and 0.7 end up with the 0.7 entry first. ToArray forces every
                        // element to be converted here, so a bad element throws inside this try.
                        Response.OutputMulti = new Collection<MultiOutput>(
                            multiOutput.Children().Select(Deserializer).OrderByDescending(OrderByScore).ToArray());
                    }
                    catch (Exception ex)
                    {
                        // A malformed entry marks the whole response failed, while OutputLabel and
                        // OutputValue keep the values already filled in.
                        Response.InnerException = ex;
                        Response.Success = false;
                    }
                }
            }
            else
            {
                Response.OutputType = PredictionResponse.PredictionOutputType.Unknown;
            }

            return jsonResponse;
        }
    }
}
