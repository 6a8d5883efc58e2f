/*
 * Wraps errors as a WCF typed fault whose detail is a FieldServerFault, so the message, type name,
 * stack trace and inner messages travel to the client. Each public constructor builds the fault
 * from the message and any inner exception. It then stamps the runtime type name into that fault,
 * so subclasses report their own name.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Field Server data service exception. Exceptions that occur on the server
    /// will be repackaged and sent to the client using this exception type.
    /// </summary>
    [Serializable]
    public class FieldServerException : FaultException<FieldServerFault>
    {
        #region Public Constructors

        public FieldServerException()
            : base(new FieldServerFault(), new FaultReason("Unknown"))
        {
            if (Detail != null)
            {
                // GetType() returns the most-derived type; for example, a
                // ConfigurationLockException records "ConfigurationLockException", not this base
                // class's name.
                Detail.ExceptionType = GetType().Name;
            }
        }

        public FieldServerException(string message)
            : base(new FieldServerFault(message), new FaultReason(message))
        {
            if (Detail != null)
            {
                Detail.ExceptionType = GetType().Name;
            }
        }

        public FieldServerException(string message, Exception inner)
            : base(new FieldServerFault(message, inner), new FaultReason(message))
        {
            if (Detail != null)
            {
                Detail.ExceptionType = GetType().Name;
            }
        }

        protected FieldServerException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // If formatting Message or StackTrace throws, this falls back to the base
            // FaultException text, so ToString itself does not fail.
            try
            {
                return string.Format("{0} {1}", Message, StackTrace);
            }
            catch (Exception)
            { }
            return base.ToString();
        }
        #endregion
    }
}
