using Google.API.Predict.Auth;
using System;

namespace Google.API.Predict.Exceptions
{
    /// <summary>
    /// Marked serializable so it can cross application domain boundaries.
    /// </summary>
    [Serializable]
    public class ClientLoginException : Exception
    {
        public ClientLoginException(String message, Exception innerException) : base(message, innerException)
        {}
    }
}
