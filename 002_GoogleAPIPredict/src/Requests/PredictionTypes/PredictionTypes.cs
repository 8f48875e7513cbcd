/*
 * Holds the generic request base and the text input type, and each one creates its contents when
 * it is constructed.
 */
using System.Collections.Generic;

namespace Google.API.Predict.Requests.PredictionTypes
{
    public class Prediction<InputType>
        where InputType: new()
    {
        public Prediction() 
        {
            // The property is set here, before any derived constructor body runs, so subclasses
            // can use data straight away.
            this.data = new PredictionInput<InputType>();
        }
        public PredictionInput<InputType> data
        {
            get;
            set;
        }
    }

    public class Text 
    {
        public Text()
        {
            // The list starts empty rather than null, so TextPrediction can call AddRange on it
            // directly.
            this.text = new List<string>();
        }
        public List<string> text
        {
            get;
            set;
        }
    }
}
