/*
 * Holds input values of any type in a list that starts empty.
 */
using System.Collections.Generic;

namespace Google.API.Predict.Requests.PredictionTypes
{
    public class Mixed
    {
        public Mixed() { mixed = new List<object>(); }
        public List<object> mixed { get; set; }
    }
}
