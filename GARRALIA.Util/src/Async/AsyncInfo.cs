using System;
using System.ComponentModel;


namespace GARRALIA.Util.Async
{
    /// <summary>
    /// Event args for report progress
    /// </summary>
    public class ProgressChangedEventArgs : System.ComponentModel.ProgressChangedEventArgs
    {
        /// <summary>
        /// Progress message
        /// </summary>
        protected string _message;

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get { return _message; } }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="progressPercent">The progress percent.</param>
        /// <param name="userState">State of the user.</param>
        public ProgressChangedEventArgs(string message, int progressPercent, object userState)
            : base(progressPercent, userState)
        { _message = message; }

        /// <summary>
        /// gets the instanceid from the userstate - used internally.
        /// </summary>
        public Guid InstanceID
        {
            // Unboxing assumes UserState holds a Guid. A null or non-Guid state throws.
            get { return (Guid)UserState; }
        }

    }


    /// <summary>
    /// Class to show a void type argument or return value on the async method wrapper
    /// </summary>
    public class VoidType
    {

        /// <summary>
        /// A shared instance that stands in for "no argument" or "no result" in the generic
        /// wrapper. The constructor is public, so other instances can still exist.
        /// </summary>
        private static VoidType _value = new VoidType();

        
        /// <summary>
        /// Initializes a new instance of the <see cref="VoidType"/> class.
        /// </summary>
        public VoidType() { }
        /// <summary>
        /// Gets the singleton value.
        /// </summary>
        public static VoidType Value { get { return _value; } }


    }
}
