/*
 * Builds a numeric prediction request whose feature values all share one type, K.
 */
using System.Collections.Generic;
using Google.API.Predict.Requests.PredictionTypes;
using Newtonsoft.Json;

namespace Google.API.Predict.Requests
{    
    public class NumericPrediction<K> : Prediction<Numeric<K>>, IPrediction
    {
        public NumericPrediction(params K[] features)
        {
            // Features are appended in argument order, and a call with no arguments adds none.
            this.data.input.numeric.AddRange(features);
        }
    }

}
