using System;
using System.Runtime.Serialization;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// An exception that is thrown in code places where an unexpected type of exception is
    /// caught and we don't want to send the client down unknown paths.
    /// </summary>
    [Serializable]
    public class UnexpectedException : FieldServerException
    {
        #region Public Static Fields

        /// <summary>
        /// The text is fixed when the type is initialized, from the OEM short name. This generic
        /// wording hides the underlying cause from the client.
        /// </summary>
        public static string DEFAULT_MESSAGE = "An unexpected error has occured. Please have your " + Configuration.OEM.ShortName + 
                                                " administrator contact technical support.";

        #endregion

        #region Public Constructors

        public UnexpectedException()
            : this(DEFAULT_MESSAGE)
        { }

        /// <summary>
        /// Wraps an unforeseen exception. Its messages go to the client only through the fault's
        /// inner message list.
        /// </summary>
        public UnexpectedException(Exception inner)
            : base(DEFAULT_MESSAGE, inner)
        { }

        public UnexpectedException(string message)
            : base(message)
        { }

        public UnexpectedException(string message, Exception inner)
            : base(message, inner)
        { }

        protected UnexpectedException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
