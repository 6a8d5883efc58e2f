/*
 * Exceptions the FieldServer raises for refused requests, all derived from FieldServerException.
 * Each has a ready default message where one fits. Together with [Serializable], the protected
 * SerializationInfo constructors let each exception be rebuilt, with its type intact, when it is
 * deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>The caller (token) lacks the permission the request needs.</summary>
    [Serializable]
    public class AuthorizationException : FieldServerException
    {
        /// <summary>
        /// Chains to the message constructor so the default text goes through one path.
        /// </summary>
        public AuthorizationException() : this("You do not have permission to perform this action.") { }
        public AuthorizationException(string message) : base(message) { }
        /// <summary>
        /// Needed for deserialization; without it a serialized instance could not be rebuilt.
        /// </summary>
        protected AuthorizationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>The credentials could not be authenticated.</summary>
    [Serializable]
    public class AuthenticationException : FieldServerException
    {
        public AuthenticationException() : this("Invalid username or password.") { }
        public AuthenticationException(string message) : base(message) { }
        protected AuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>The request carries missing or invalid data.</summary>
    [Serializable]
    public class InvalidRequestException : FieldServerException
    {
        public InvalidRequestException(string message) : base(message) { }
        /// <summary>
        /// Copies the inner exception's message so the outer one reads the same while keeping the
        /// cause; a null inner throws here.
        /// </summary>
        public InvalidRequestException(Exception inner) : base(inner.Message, inner) { }
        public InvalidRequestException(string message, Exception inner) : base(message, inner) { }
        protected InvalidRequestException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>The token is unknown or has expired.</summary>
    [Serializable]
    public class InvalidTokenException : FieldServerException
    {
        /// <summary>
        /// Only a fixed message is offered, so every invalid-token error reads the same.
        /// </summary>
        public InvalidTokenException() : base("Invalid or expired token.") { }
        protected InvalidTokenException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>The server's licence does not allow the request.</summary>
    [Serializable]
    public class InvalidLicenseException : FieldServerException
    {
        /// <summary>
        /// Fixed text; callers cannot say which licence rule failed.
        /// </summary>
        public InvalidLicenseException() : base("The server license is not valid.") { }
        protected InvalidLicenseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
