/*
 * Signals a timeout while waiting for a configuration lock. It derives from FieldServerException,
 * so each instance carries a FieldServerFault whose ExceptionType is this class's name. The
 * parameterless and inner-only constructors fall back to DEFAULT_MESSAGE.
 */
using System;
using System.Runtime.Serialization;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Exception thrown when there is a timeout while trying to get a lock on the project object.
    /// </summary>
    [Serializable]
    public class ConfigurationLockException : FieldServerException
    {
        #region Public Static Fields

        /// <summary>
        /// Built from Configuration.OEM.ShortName when the class's statics are first initialized.
        /// It is not readonly, so assigning it changes the message of instances created afterwards
        /// with the default constructors.
        /// </summary>
        public static string DEFAULT_MESSAGE = "Timeout occurred while " + Configuration.OEM.ShortName + " Server was waiting for a configuration lock.";

        #endregion

        #region Public Constructors

        public ConfigurationLockException()
            : this(DEFAULT_MESSAGE)
        { }

        public ConfigurationLockException(Exception inner)
            : base(DEFAULT_MESSAGE, inner)
        { }

        public ConfigurationLockException(string message)
            : base(message)
        { }

        public ConfigurationLockException(string message, Exception inner)
            : base(message, inner)
        { }

        protected ConfigurationLockException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
