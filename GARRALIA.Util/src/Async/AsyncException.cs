using System;
using System.Runtime.Serialization;

namespace GARRALIA.Util.Async
{
    /// <summary>
    /// An exception that is thrown by the Async Task System
    /// </summary>
    [Serializable]
    public class AsyncException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncException"/> class.
        /// </summary>
        public AsyncException()
            : base()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncException"/> class.
        /// </summary>
        /// <param name="message">Message that describes the error..</param>
        public AsyncException(string message)
            : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncException"/> class.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>
        /// <param name="inner">Exception that is the cause of the current exception.</param>
        public AsyncException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info">The info parameter is null.</paramref>
        /// </exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected AsyncException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }    
}
