using System.Linq;
using Google.API.Predict.Auth;
using Google.API.Predict.Requests;
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;

namespace Google.API.Predict
{
    /// <summary>
    /// A <see cref="GooglePredictionClient"/> is used for executing API requets that implement <see cref="IGooglePredictionApiRequest"/> and use the <see cref="GooglePredictionClient.ClientLogin"/> for authentication. The <see cref="GooglePredictionApiRequest{T}"/> types are a simple wrapper around the Google Prediction API <see href="http://code.google.com/apis/prediction/docs/reference/functions-v1_1.html">function calls</see>.
    /// </summary>
    public class GooglePredictionClient : IGooglePredictionClient
    {
        /// <summary>
        /// Gets a <see cref="ClientLoginResponse"/> version containing the Authentication Token used in requests.
        /// </summary>
        public ClientLoginResponse ClientLogin { get; private set; }

        /// <summary>
        /// Gets or sets the default bucket used for <see cref="GooglePredictionApiRequest{T}"/> executions.
        /// </summary>
        public string Bucket { get; private set; }

        /// <summary>
        /// Gets or sets the default data for <see cref="GooglePredictionApiRequest{T}"/> executions.
        /// </summary>
        public string Data { get; private set; }

        /// <summary>
        /// Resets the Bucket and Data variable.
        /// </summary>
        /// <param name="bucket"></param>
        /// <param name="data"></param>
        public void ChangeData(string bucket, string data)
        {
            // Only requests executed after this call and left with an empty Bucket or Data pick up
            // the new values.
            Bucket = bucket;
            Data = data;
        }

        /// <summary>
        /// Executes a request of type <see cref="GooglePredictionApiRequest{T}"/> where the type parameter T is a <see cref="BaseResponse"/> with no requirements on the type of <see cref="IFeature"/> as a part of the method call.
        /// This is the bare metal way of working with the API and gives access to all available functions.
        /// This method fills any empty/null <see cref="GooglePredictionApiRequest{T}.Auth"/>, <see cref="GooglePredictionApiRequest{T}.Bucket"/>, and <see cref="GooglePredictionApiRequest{T}.Data"/> with the equivalent  <see cref="GooglePredictionClient.ClientLogin"/>, <see cref="GooglePredictionClient.Bucket"/>, and <see cref="GooglePredictionClient.Data"/> internal variables. 
        /// </summary>
        /// <typeparam name="TResponseType">The typed parameter determines what type of <see cref="IGooglePredictionApiRequest"/> is being performed.</typeparam>
        /// <param name="request">Any valid <see cref="GooglePredictionApiRequest{T}"/>.</param>
        public void Request<TResponseType>(GooglePredictionApiRequest<TResponseType> request) where TResponseType : BaseResponse, new()
        {
            // Like Bucket and Data, Auth is filled from ClientLogin only when the request has none.
            // After a failed login, ClientLogin.Auth may be null.
            if (string.IsNullOrEmpty(request.Auth))
            {
                request.Auth = ClientLogin.Auth;
            }

            // Null and empty both count as unset. Only then are the client defaults used.
            if (string.IsNullOrEmpty(request.Bucket))
            {
                request.Bucket = Bucket;
            }

            if (string.IsNullOrEmpty(request.Data))
            {
                request.Data = Data;
            }

            // The returned JObject is discarded. Results and HTTP errors are read from
            // request.Response, not thrown.
            request.Execute();
        }

        /// <summary>
        /// Prepers a <see cref="GooglePredictionApiRequest{T}"/> where the type paramter T is <see cref="MetadataResponse"/>.
        /// </summary>
        /// <returns>An content-filled instnace of <see cref="MetadataResponse"/>.</returns>
        public MetadataResponse Check()
        {
            var req = new MetadataRequest();

            // Check is the way to poll for completion after Train. TrainingComplete is only set
            // when the request succeeded.
            Request(req);

            return req.Response;
        }

        /// <summary>
        /// Prepares a <see cref="GooglePredictionApiRequest{T}"/> where the type paramter T is <see cref="TrainingResponse"/>.
        /// </summary>
        /// <returns>An content-filled instance of <see cref="TrainingResponse"/>.</returns>
        public TrainingResponse Train()
        {
            // Train only starts training. The response says whether the service echoed the bucket
            // and data, not whether training finished.
            var req = new TrainingRequest();

            Request(req);

            return req.Response;
        }

        /// <summary>
        /// Prepares a <see cref="GooglePredictionApiRequest{T}"/> where the type paramter T is <see cref="PredictionResponse"/> and the type parameter for the <see cref="PredictionRequest{TPredictionType}"/> is of <see cref="MixedFeatures"/>.
        /// </summary>
        /// <param name="value">A filled instance of <see cref="MixedFeatures"/> used for the prediction.</param>
        /// <returns></returns>
        public PredictionResponse PredictMixed(MixedFeatures value)
        {
            // Each Predict call builds a new POST request. The features are serialized only when
            // Request executes it.
            var req = new PredictionRequest<MixedFeatures>(value);

            Request(req);

            return req.Response;
        }

        /// <summary>
        /// Prepares a <see cref="GooglePredictionApiRequest{T}"/> where the type paramter T is <see cref="PredictionResponse"/> and the type parameter for the <see cref="PredictionRequest{TPredictionType}"/> is of <see cref="NumericFeatures{T}"/>.
        /// </summary>
        /// <param name="value">An instance of <see cref="NumericFeatures{T}"/> containing the feature used for the prediction.</param>
        /// <returns></returns>
        public PredictionResponse PredictNumeric<T>(NumericFeatures<T> value)
        {
            var req = new PredictionRequest<NumericFeatures<T>>(value);

            Request(req);

            return req.Response;
        }

        /// <summary>
        /// Prepares a <see cref="GooglePredictionApiRequest{T}"/> where the type paramter T is <see cref="PredictionResponse"/> and the type parameter for the <see cref="PredictionRequest{T}"/> is of <see cref="TextFeatures"/>.
        /// </summary>
        /// <param name="value">A filled instance of <see cref="TextFeatures"/> containing the text used for the prediction.</param>
        /// <returns></returns>
        public PredictionResponse PredictText(TextFeatures value)
        {
            var req = new PredictionRequest<TextFeatures>(value);

            Request(req);

            return req.Response;
        }

        /// <summary>
        /// Prepares a <see cref="GooglePredictionApiRequest{T}"/> where the type paramter T is <see cref="DeleteResponse"/>.
        /// </summary>
        /// <returns>An instance of <see cref="DeleteResponse"/>.</returns>
        public DeleteResponse Delete()
        {
            var req = new DeleteRequest();

            Request(req);

            return req.Response;
        }

        /// <summary>
        /// Authenticates using the Google Prediction API Authentication method and caches the response for use in a session/connection to the Google Prediction API.
        /// </summary>
        /// <param name="login">A valid Google Login for a Google or Gmail account.</param>
        /// <param name="password">The Password attached with the login.</param>
        /// <param name="bucket">Bucket or a location identifier for the API to use with the <see cref="GooglePredictionClient.Data"/> variable.</param>
        /// <param name="data">Traning file name within the <see cref="GooglePredictionClient.Bucket"/> on the Google Prediction API.</param>
        public GooglePredictionClient(string login, string password, string bucket, string data)
        {
            // Login happens synchronously inside the constructor. HTTP failures do not throw and
            // end up in ClientLogin.ErrorCode, so check it before sending requests.
            ClientLogin = ClientLoginRequest.Authenticate(login, password);
            Bucket = bucket;
            Data = data;
        }

        /// <summary>
        /// Takes an existing <see cref="global::Google.API.Predict.Auth.ClientLoginResponse"/> and stores it for Requests, while also caching a Bucket and Data name.
        /// </summary>
        /// <param name="clientLogin"></param>
        /// <param name="bucket">Bucket or a location identifier for the API to use with the <see cref="GooglePredictionClient.Data"/> variable.</param>
        /// <param name="data">Traning file name within the <see cref="GooglePredictionClient.Bucket"/> on the Google Prediction API.</param>
        public GooglePredictionClient(ClientLoginResponse clientLogin, string bucket, string data)
        {
            // The response is stored as given, so one login result can be shared by several
            // clients.
            ClientLogin = clientLogin;
            Bucket = bucket;
            Data = data;
        }

        /// <summary>
        /// Takes a Google Prediction API Authentication token and uses it for every Request.
        /// </summary>
        /// <param name="auth">A valid <see cref="ClientLoginResponse.Auth"/> token retrieved from Google.</param>
        /// <param name="bucket">Bucket or a location identifier for the API to use with the <see cref="GooglePredictionClient.Data"/> variable.</param>
        /// <param name="data">Traning file name within the <see cref="GooglePredictionClient.Bucket"/> on the Google Prediction API.</param>
        public GooglePredictionClient(string auth, string bucket, string data)
        {
            // The token is not checked here. A bad token only shows up as a failed Response on the
            // first request.
            ClientLogin = ClientLoginResponse.CreateFromAuth(auth);
            Bucket = bucket;
            Data = data;
        }
    }
}
