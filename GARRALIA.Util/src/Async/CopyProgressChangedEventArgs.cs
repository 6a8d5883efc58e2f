using System;

namespace GARRALIA.Util.Async
{
    /// <summary>
    /// An example of an <see cref="GARRALIA.Util.Async.ProgressChangedEventArgs"/> tha the file copy takes
    /// </summary>
    public class CopyProgressChangedEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CopyProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="progressPercent">The progress percent.</param>
        /// <param name="userState">State of the user.</param>
        public CopyProgressChangedEventArgs(String fileName, int progressPercent, object userState)
            : base(fileName + " copied.", progressPercent, userState)
        { }
    }
}
