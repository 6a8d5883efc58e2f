/*
 * Raised for zip-archive errors, such as an entry whose extracted path would fall outside the
 * target directory; each constructor only forwards to ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// Together with the SerializationInfo constructor below, this attribute lets instances be
    /// serialized and rebuilt, for example across application-domain boundaries.
    /// </summary>
    [Serializable()]
    public class ZipException : ApplicationException
    {
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipException()
            : base()
        { }
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipException(string message)
            : base(message)
        { }
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipException(string message,Exception innerException)
            : base(message, innerException)
        { }
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
