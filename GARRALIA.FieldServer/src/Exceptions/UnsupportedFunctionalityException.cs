/*
 * Reports a request for functionality that is not supported, as a FieldServerException whose fault
 * records this class's name. The parameterless constructor uses DEFAULT_MESSAGE.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Exception that is thrown when the caller requests some functionality that is not supported.
    /// </summary>
    [Serializable]
    public class UnsupportedFunctionalityException : FieldServerException
    {
	/// <summary>
	/// Being const, this text is copied into calling code at compile time.
	/// </summary>
	public const string DEFAULT_MESSAGE = "The requested functionality is not supported.";
	
        public UnsupportedFunctionalityException()
            : this(DEFAULT_MESSAGE)
        { }

        public UnsupportedFunctionalityException(string message)
            : base(message)
        { }

        public UnsupportedFunctionalityException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Used by runtime serialization to rebuild the exception; it passes the data straight to
        /// the base class.
        /// </summary>
        protected UnsupportedFunctionalityException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        { }
    }
}
