/*
 * Serializable exception for a connection that could not be opened. It has the usual four
 * constructors, including the protected one that runtime serialization calls, and unlike most
 * exception types here it does not implement the InternalException marker.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.DataInterchange.Base
{
    [Serializable]
    public class CouldNotOpenConnectionException : Exception
    {
        public CouldNotOpenConnectionException()
        { }

        public CouldNotOpenConnectionException(string message)
            : base(message)
        { }

        public CouldNotOpenConnectionException(string message, Exception inner)
            : base(message, inner)
        { }

        protected CouldNotOpenConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
