/*
 * Holds numeric input values in a list that starts empty, ready to append.
 */
using System.Collections.Generic;

namespace Google.API.Predict.Requests.PredictionTypes
{
    public class Numeric
    {
        public Numeric() { numeric = new List<double>(); }
        public List<double> numeric { get; set; }
    }

}
