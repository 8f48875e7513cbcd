/*
 * Builds a prediction request carrying numeric input values.
 */
using System.Collections.Generic;
using Google.API.Predict.Requests.PredictionTypes;

namespace Google.API.Predict.Requests
{
    public class NumericPrediction : Prediction<Numeric>, IPrediction
    {
        public NumericPrediction(params double[] values)
        {
            // Keeps argument order; calling with no arguments leaves the input empty.
            this.data.input.numeric.AddRange(values);
        }
    }
}
