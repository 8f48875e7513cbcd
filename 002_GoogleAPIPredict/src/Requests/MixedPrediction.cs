/*
 * Builds a mixed prediction request from feature values of any type.
 */
using System.Collections.Generic;
using Google.API.Predict.Requests.PredictionTypes;
using Newtonsoft.Json;

namespace Google.API.Predict.Requests
{ 
    public class MixedPrediction : Prediction<Mixture>  , IPrediction
    {
         public MixedPrediction(params object[] features)
        {
            // The base constructor runs first and creates data, so the features are appended in
            // the order given.
            this.data.input.mixture.AddRange(features);
        }
    }
}
