namespace Google.API.Predict.Exceptions
{
    using System;

    /// <summary>
    /// Exception for Client Login
    /// </summary>
    [Serializable]
    public class ClientLoginException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientLoginException"/> class.
        /// </summary>
        /// <param name="message">Message to exception</param>
        /// <param name="innerException">Parent exception</param>
        public ClientLoginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
