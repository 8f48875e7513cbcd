using System.Web;
using Google.API.Predict.Auth;
using Google.API.Predict.Requests;
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;
using Google.API.Predict.Responses.Core;

namespace Google.API.Predict
{
  /// <summary>
  /// Check, Train and Delete take no arguments; Bucket and Data are the only model location this
  /// contract exposes.
  /// </summary>
  public interface IGooglePredictionClient
  {
    /// <summary>
    /// Read-only here; the sign-in result travels with the client rather than being passed to each
    /// call.
    /// </summary>
    ClientLoginResponse ClientLogin { get; }
    string Bucket { get; }
    string Data { get; }

    /// <summary>
    /// TResponseType must derive from BaseResponse and have a public parameterless constructor, or
    /// the call does not compile.
    /// </summary>
    void Request<TResponseType>( GooglePredictionApiRequest<TResponseType> request )
      where TResponseType : BaseResponse, new( );

    /// <summary>
    /// 	Check the health of the trained model.
    /// </summary>
    /// <returns>
    /// 	Metadata information on the status of the trained model
    /// </returns>
    MetadataResponse Check( );

    /// <summary>
    /// 	Predict a value based on mixed data (numeric and text)
    /// </summary>
    /// <param name = "value">The mixed data to predict</param>
    /// <returns>
    /// 	Response object containing the predicted value.
    /// </returns>
    PredictionResponse PredictMixed( MixedFeatures value );

    /// <summary>
    /// 	Predict a value based on numeric data
    /// </summary>
    /// <param name = "value">The numeric data to predict</param>
    /// <returns>
    /// 	Response object containing the predicted value.
    /// </returns>
    PredictionResponse PredictNumeric<T>( NumericFeatures< T > value );

    /// <summary>
    /// 	Predict a value based on text.
    /// </summary>
    /// <param name = "value">The text to predict</param>
    /// <returns>
    /// 	Response object containing the predicted value.
    /// </returns>
    PredictionResponse PredictText( TextFeatures value );

    /// <summary>
    /// 	Train a model with the given settings.
    /// </summary>
    /// <returns>
    /// 	An object that tells you if the training started successfully
    /// </returns>
    TrainingResponse Train( );

    /// <summary>
    /// 	Delete a trained model
    /// </summary>
    DeleteResponse Delete( );
  }
}
