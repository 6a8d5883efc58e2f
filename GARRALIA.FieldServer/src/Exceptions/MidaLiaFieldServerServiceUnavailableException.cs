/*
 * Signals that the server service is stopped or not responding. Unlike the other exceptions here,
 * it derives from plain Exception, not FieldServerException, so it carries no FieldServerFault.
 * ClientFactory throws it when a channel taken from its client pools fails the GetServerInfo call.
 */
using System;
using System.Runtime.Serialization;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Exception thrown when the Field Server service is needed but it has stopped or is not responding.
    /// </summary>
    [Serializable]
    public class MidaLiaFieldServerServiceUnavailableException : Exception
    {
        #region Public Static Fields

        public static string DEFAULT_MESSAGE = "The " + Configuration.OEM.ShortName + " Server Service is not responding. See inner exception for more details.";

        #endregion

        #region Public Constructors

        public MidaLiaFieldServerServiceUnavailableException()
            : this(DEFAULT_MESSAGE)
        { }

        /// <summary>
        /// This is the form ClientFactory uses: it wraps the failing call's exception under
        /// DEFAULT_MESSAGE, which points the reader to the inner exception.
        /// </summary>
        public MidaLiaFieldServerServiceUnavailableException(Exception inner)
            : base(DEFAULT_MESSAGE, inner)
        { }

        public MidaLiaFieldServerServiceUnavailableException(string message)
            : base(message)
        { }

        public MidaLiaFieldServerServiceUnavailableException(string message, Exception inner)
            : base(message, inner)
        { }

        protected MidaLiaFieldServerServiceUnavailableException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
