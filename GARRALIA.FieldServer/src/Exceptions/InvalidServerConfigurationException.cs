/*
 * Reports an invalid server configuration as a FieldServerException, so it reaches the client as a
 * typed fault naming this class. Without arguments it uses DEFAULT_MESSAGE; no constructor takes
 * only an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Exception that is thrown when the server configuration is invalid.
    /// </summary>
    [Serializable]
    public class InvalidServerConfigurationException : FieldServerException
    {
        #region Public Constructors
        
		/// <summary>
		/// A const value is compiled into each caller that reads it, unlike the static string
		/// fields the other exceptions here use.
		/// </summary>
		public const string DEFAULT_MESSAGE = "Invalid server configuration. Please contact an administrator.";
		
		public InvalidServerConfigurationException()
			: this(DEFAULT_MESSAGE)
        { }

        public InvalidServerConfigurationException(string message)
            : base(message)
        { }

        public InvalidServerConfigurationException(string message, Exception inner)
            : base(message, inner)
        { }

        protected InvalidServerConfigurationException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
