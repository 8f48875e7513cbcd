/*
 * Holds ClientLogin credentials plus a default bucket and data path, and runs prediction API calls
 * with them. Each public operation builds a new request object and passes it through Request,
 * which fills in missing auth, bucket and data and then executes it. The operation then returns
 * the request's Response. Bucket and Data are shared client state that ChangeData replaces for
 * later calls.
 */
using Google.API.Predict.Auth;
using Google.API.Predict.Requests;
using Google.API.Predict.Requests.Core;
using Google.API.Predict.Requests.Features;
using Google.API.Predict.Responses;
using System;

namespace Google.API.Predict
{
    public class GooglePredictionClient: IGooglePredictionClient
    {
        /// <summary>
        /// Set by a constructor; Request reads its Auth token for every call that carries none of
        /// its own.
        /// </summary>
        public ClientLoginResponse ClientLogin { get; private set; }
        public String Bucket { get; private set; }
        public String Data { get; private set; }

        public GooglePredictionClient(String login, String password, String bucket,  String data)
        {
            // Authenticates over the network during construction; an HTTP failure is stored in
            // ClientLogin rather than thrown.
            ClientLogin = ClientLoginRequest.Authenticate(login, password);
            Bucket = bucket;
            Data = data;
        }
        public GooglePredictionClient(ClientLoginResponse clientLogin, String bucket,  String data)
        {
            ClientLogin = clientLogin;
            Bucket = bucket;
            Data = data;
        }

        public GooglePredictionClient(String auth, String bucket, String data)
        {
            // Builds the login state from an existing auth token, skipping the network round trip.
            ClientLogin = ClientLoginResponse.CreateFromAuth(auth);
            Bucket = bucket;
            Data = data;
        }

        /// <summary>
        /// Only calls made afterwards see the new values, because Request copies them at call time.
        /// </summary>
        public void ChangeData(String bucket, String data)
        {
            Bucket = bucket;
            Data = data;
        }

        /// <summary>
        /// Auth, bucket and data set on the request win; empty values fall back to the client's.
        /// </summary>
        public void Request<TResponseType>(GooglePredictionApiRequest<TResponseType> request)
            where TResponseType: BaseResponse, new()
        {
            if (String.IsNullOrEmpty(request.Auth))
                request.Auth = ClientLogin.Auth;
            
            if (String.IsNullOrEmpty(request.Bucket))
                request.Bucket = Bucket;

            if (String.IsNullOrEmpty(request.Data))
                request.Data = Data;

            // Execute records its outcome on request.Response, which each wrapper below returns.
            request.Execute();
        }

        public MetadataResponse Check()
        {
            var request = new MetadataRequest();

            this.Request(request);

            return request.Response;
        }

        public TrainingResponse Train()
        {
            var request = new TrainingRequest();

            this.Request(request);

            return request.Response;
        }

        public PredictionResponse PredictMixed(MixedFeatures value)
        {
            var request = new PredictionRequest<MixedFeatures>(value);

            this.Request(request);
            
            return request.Response;

        }

        /// <summary>
        /// T is the numeric element type, as in PredictNumeric(new
        /// NumericFeatures&lt;double&gt;(1.5, 2.0)).
        /// </summary>
        public PredictionResponse PredictNumeric<T>(NumericFeatures<T> value)
        {
            var request = new PredictionRequest<NumericFeatures<T>>(value);

            this.Request(request);
            
            return request.Response;


        }

        public PredictionResponse PredictText(TextFeatures value)
        {
            var request = new PredictionRequest<TextFeatures>(value);

            this.Request(request);

            return request.Response;
        }

        public DeleteResponse Delete()
        {
            var request = new DeleteRequest();

            this.Request(request);

            return request.Response;
        }
    }
}
