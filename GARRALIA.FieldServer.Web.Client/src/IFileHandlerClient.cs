using System;

namespace GARRALIA.FieldServer.Web.Client
{
    /// <summary>
    /// Interface for the FileHandlerClient service.
    /// </summary>
    public interface IFileHandlerClient
    {
        /// <summary>
        /// Gets the URL of the file client.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        string Url { get; }

        /// <summary>
        /// Begins the upload of a file.
        /// </summary>
        /// <param name="fileId">The id of the file to upload.</param>
        /// <param name="localPath">The local path to the file.</param>
        /// <param name="completedCallback">The call back code to run when complete.</param>
        /// <param name="state">The callback state.</param>
        /// <returns>Information about the call</returns>
        IAsyncResult BeginUploadFile(string fileId, string localPath, AsyncCallback completedCallback, object state);

        /// <summary>
        /// Ends the file upload.
        /// </summary>
        /// <param name="result">The result.</param>
        void EndUploadFile(IAsyncResult result);

        /// <summary>
        /// Begins the download of a file.
        /// </summary>
        /// <param name="fileId">The id of the file to download.</param>
        /// <param name="localPath">The local path to download to.</param>
        /// <param name="completedCallback">The call back code to run when complete.</param>
        /// <param name="state">The callback state.</param>
        /// <returns>Information about the call</returns>
        IAsyncResult BeginDownloadFile(string fileId, string localPath, AsyncCallback completedCallback, object state);

        /// <summary>
        /// End the file download
        /// </summary>
        /// <param name="asyncHandle">The async handle for the download.</param>
        void EndDownloadFile(IAsyncResult asyncHandle);

        /// <summary>
        /// Occurs when [on file progress].
        /// </summary>
        event EventHandler<FileOperationProgressEventArgs> FileProgress;

        /// <summary>
        /// Occurs when a error happens during a file operation.
        /// </summary>
        event EventHandler<FileOperationErrorEventArgs> FileError;

        /// <summary>
        /// Determines whether [is cancel requested] [the specified state].
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>
        ///   <c>true</c> if [is cancel requested] [the specified state]; otherwise, <c>false</c>.
        /// </returns>
        bool IsCancelRequested(object state);

        /// <summary>
        /// Requests the cancel.
        /// </summary>
        /// <param name="state">The state.</param>
        void RequestCancel(object state);
    }
}
