/*
 * Generic wrapper for an input object, plus typed-numeric and untyped-mixture list shapes, each
 * constructed with its member already allocated so values can be added directly.
 */
using System.Collections.Generic;

namespace Google.API.Predict.Requests.PredictionTypes
{
  /// <summary>
  /// The new() constraint lets the constructor create input, so input starts non-null.
  /// </summary>
  public class PredictionInput<InputType> where InputType : new()
  {
    public PredictionInput() 
    {
      input = new InputType();
    }

    public InputType input { get; set; }
  }

  public class Numeric<K>
  {
    public Numeric()
    {
      numeric = new List<K>();
    }

    public List<K> numeric { get; set; }
  }

  public class Mixture
  {
    public Mixture()
    {
      mixture = new List<object>();
    }

    public List<object> mixture { get; set; }
  }
}
