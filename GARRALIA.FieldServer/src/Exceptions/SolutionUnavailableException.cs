/*
 * Reports that a requested solution cannot be used, either because it has errors or because the
 * account lacks permission. As a FieldServerException, it reaches the client as a typed fault
 * naming this class. The parameterless constructor uses DEFAULT_MESSAGE.
 */
using System;
using System.Runtime.Serialization;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Exception that is thrown when the requested solution is unavailable.
    /// </summary>
    [Serializable]
    public class SolutionUnavailableException : FieldServerException
    {
        #region Public Static Fields

        /// <summary>
        /// The text holds a CRLF line break and the OEM short name, which is read once when the
        /// class's statics are initialized.
        /// </summary>
        public static string DEFAULT_MESSAGE = "The requested solution is unavailable because it has errors or your account lacks the required permissions.\r\n" +
                                                     "Please contact your " + Configuration.OEM.ShortName + " administrator to resolve this issue.";

        #endregion

        #region Public Constructors

        public SolutionUnavailableException()
            : this(DEFAULT_MESSAGE)
        { }

        public SolutionUnavailableException(string message)
            : base(message)
        { }

        public SolutionUnavailableException(string message, Exception inner)
            : base(message, inner)
        { }

        protected SolutionUnavailableException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
