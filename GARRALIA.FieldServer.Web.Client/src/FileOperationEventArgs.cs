using System;

namespace GARRALIA.FieldServer.Web.Client {
    /// <summary>
    /// Represents data being passed during FileProgress event.
    /// </summary>
    public class FileOperationProgressEventArgs : EventArgs {
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public Object State {
            // Identifies the operation; it is the same object passed to the Begin call and to
            // RequestCancel.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public String Message {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the percent complete.
        /// </summary>
        /// <value>
        /// The percent complete.
        /// </value>
        public Double PercentComplete {
            // Whole numbers from 0 to 100, since the client truncates to int before raising.
            get;
            set;
        }
    }

    /// <summary>
    /// Represents data being passedin FileError event.
    /// </summary>
    public class FileOperationErrorEventArgs : EventArgs {
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public Object State {
            // Same operation key as in the progress event.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public String Message {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception {
            // Includes the cancellation exception, so a cancel is reported through this event too.
            get;
            set;
        }
    }
}
