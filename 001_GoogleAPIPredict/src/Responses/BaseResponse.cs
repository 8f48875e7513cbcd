/*
 * Holds the result fields that request code sets itself. JsonIgnore keeps JSON population from
 * touching them, so the status fields survive PopulateObject.
 */
using Newtonsoft.Json;
using System;
using System.Net;

namespace Google.API.Predict.Responses
{
    public abstract class BaseResponse
    {
        [JsonIgnore]
        public Boolean Success { get; set; }

        [JsonIgnore]
        public Exception InnerException { get; set; }

        [JsonIgnore]
        public HttpStatusCode ResponseStatusCode { get; set; }

        [JsonIgnore]
        public String ResponseStatusCodeDescription { get; set; }
    }
}
