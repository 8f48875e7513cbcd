/*
 * Builds a text prediction request from string features.
 */
using System.Collections.Generic;
using Google.API.Predict.Requests.PredictionTypes;
using Newtonsoft.Json;

namespace Google.API.Predict.Requests
{
    public class TextPrediction : Prediction<Text>, IPrediction
    {
        public TextPrediction(params string[] features)
        {
            // Each string becomes one entry of the text list, in argument order.
            this.data.input.text.AddRange(features);
        }
    }
}
