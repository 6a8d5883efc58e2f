/*
 * Copies files between a local path and a remote HTTP file handler in resumable chunks, running
 * each transfer on a worker thread through delegate BeginInvoke and EndInvoke. A download asks the
 * size callback for the remote length, then keeps sending GET requests from the current offset and
 * appends to the local file until that many bytes have arrived. An upload asks the same callback
 * how many bytes the server already holds and POSTs the next chunk from that offset. Errors inside
 * a transfer are caught and raised through FileError. Cancellation is keyed by the caller's state
 * object and checked between requests and reads.
 */
using System;
using System.Threading;
using System.Web;

using System.Net;
using System.IO;
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Client {
    /// <summary>
    /// Manages all the download and upload operation.
    /// </summary>
    public class FileHandlerClient : IFileHandlerClient {
        /// <summary>
        /// Shared signature of DownloadFile and UploadFile, so that each can be started
        /// asynchronously with BeginInvoke.
        /// </summary>
        private delegate void FileOperationCallback( string fileId, string localPath, object state );

        private readonly FileOperationCallback downloadCallback;
        private readonly FileOperationCallback uploadCallback;
        private readonly GetUploadedFileSizeCallback getSizeCallback;

        /// <summary>
        /// Guards cancelRequests, because RequestCancel and IsCancelRequested can run on the
        /// caller's thread and on the transfer threads at the same time.
        /// </summary>
        private readonly Object cancelRequestsLock = new Object( );
        /// <summary>
        /// State objects whose transfers should stop. Nothing here ever removes an entry, so a
        /// state object stays cancelled for the life of this client, and a new transfer that reuses
        /// it aborts at its first check.
        /// </summary>
        private readonly List<Object> cancelRequests = new List<Object>( );

        #region Events
        /// <summary>
        /// Occurs when file operation is progressing.
        /// </summary>
        public event EventHandler<FileOperationProgressEventArgs> FileProgress;

        /// <summary>
        /// Occurs when file operation has error.
        /// </summary>
        public event EventHandler<FileOperationErrorEventArgs> FileError;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the URL of the file handler.
        /// </summary>
        public string Url {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Creates a new instance of <c>FileHandlerClient</c> class.
        /// </summary>
        /// <param name="url">File handler URL.</param>
        /// <param name="getSizeCallback">Callback for determining of the remote file size.</param>
        public FileHandlerClient( string url, GetUploadedFileSizeCallback getSizeCallback ) {
            this.Url = url;
            this.downloadCallback = new FileOperationCallback( this.DownloadFile );
            this.uploadCallback = new FileOperationCallback( this.UploadFile );
            this.getSizeCallback = getSizeCallback;
        }

        #region Private
        /// <summary>
        /// Raised on the transfer's worker thread. When no handler is attached, the report is
        /// simply dropped.
        /// </summary>
        private void RaiseFileProgress( Object state, string message, double percentComplete ) {
            if ( FileProgress != null ) {
                FileProgress( this, new FileOperationProgressEventArgs( ) { Message = message, State = state, PercentComplete = percentComplete } );
            }
        }

        private void RaiseFileError( Object state, string message, Exception ex ) {
            if ( FileError != null ) {
                FileError( this, new FileOperationErrorEventArgs( ) { State = state, Message = message, Exception = ex } );
            }
        }
        #endregion

        #region IFileHandlerClient Members
        /// <summary>
        /// Requests the cancellation.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <exception cref="System.ArgumentNullException">state</exception>
        public void RequestCancel( Object state ) {
            // A null state is rejected here because IsCancelRequested treats null as an operation
            // that can never be cancelled.
            if ( state == null ) {
                throw new ArgumentNullException( "state" );
            }

            lock ( this.cancelRequestsLock ) {
                // The Contains check keeps the list free of duplicates. It matches by Equals, so
                // equal state objects share one cancellation.
                if ( !this.cancelRequests.Contains( state ) ) {
                    this.cancelRequests.Add( state );
                }
            }
        }

        /// <summary>
        /// Determines whether a request for cancellation has been issued.
        /// </summary>
        /// <param name="state">The state.</param>
        public bool IsCancelRequested( Object state ) {
            if ( state == null )
                return false;

            bool ret;
            lock ( this.cancelRequestsLock ) {
                ret = this.cancelRequests.Contains( state );
            }
            return ret;
        }

        /// <summary>
        /// Begins the file download.
        /// </summary>
        /// <param name="fileId">Handle of the file in server.</param>
        /// <param name="localPath">Local path of the file.</param>
        /// <param name="state">State of the operation.</param>
        public IAsyncResult BeginDownloadFile( String fileId, String localPath, AsyncCallback completedCallback, Object state ) {
            // The state is passed twice: once as the transfer's own argument for cancellation and
            // events, and once as the AsyncState of the returned result.
            return this.downloadCallback.BeginInvoke( fileId, localPath, state, completedCallback, state );
        }

        /// <summary>
        /// Ends the file download.
        /// </summary>
        /// <param name="asyncHandle">The async handle.</param>
        public void EndDownloadFile( IAsyncResult asyncHandle ) {
            // Blocks until DownloadFile returns. Download failures are caught inside DownloadFile
            // and raised as FileError, so they do not surface here.
            this.downloadCallback.EndInvoke( asyncHandle );
        }

        private void DownloadFile( string fileId, string localPath, object state ) {
            try {
                // The remote size sets the end of the loop. A size of 0 leaves an empty local file
                // and sends no request.
                long fileSize = this.getSizeCallback( fileId );

                if ( !Directory.Exists( Path.GetDirectoryName( localPath ) ) )
                    Directory.CreateDirectory( Path.GetDirectoryName( localPath ) );

                // FileMode.Create truncates any existing file, so the local copy always starts at
                // byte 0. Only a dropped connection within this call resumes part-way through.
                using ( var fs = new FileStream( localPath, FileMode.Create, FileAccess.ReadWrite ) ) {
                    byte[] buffer = new byte[4096];
                    int bytesRead = 0;
                    int totalBytesToCopy = 0;

                    // Each pass opens a new request starting at totalBytesToCopy. For example, if
                    // a 10000-byte file drops after 8192 bytes, the next URL carries start=8192.
                    while ( totalBytesToCopy < fileSize ) {
                        if ( IsCancelRequested( state ) )
                            throw new Exception( "Cancel requested." );

                        string restartDownloadFileUrl = this.Url + "?id=" + HttpUtility.UrlEncode( fileId ) + "&start=" + totalBytesToCopy;
                        HttpWebRequest request = ( HttpWebRequest )HttpWebRequest.Create( restartDownloadFileUrl );
                        request.Method = "GET";
                        request.Timeout = 30000;
                        request.ReadWriteTimeout = 30000;

                        try {
                            WebResponse response = request.GetResponse( );
                            using ( Stream responseStream = response.GetResponseStream( ) ) {
                                while ( ( bytesRead = responseStream.Read( buffer, 0, 4096 ) ) > 0 ) {
                                    if ( IsCancelRequested( state ) )
                                        throw new Exception( "Cancel requested." );

                                    // Progress is raised before the chunk is written, so the
                                    // percentage reflects the bytes written so far. It is
                                    // truncated to an integer: 8192 of 10000 bytes reports 81.
                                    RaiseFileProgress( state, string.Format( "Downloading data ({0} of {1} kb)", totalBytesToCopy / 1024, fileSize / 1024 ), ( int )( totalBytesToCopy * 100d / fileSize ) );

                                    fs.Write( buffer, 0, bytesRead );
                                    totalBytesToCopy += bytesRead;
                                }
                            }
                        }
                        catch ( IOException ) {
                            // A broken or timed-out response stream is retried from the current
                            // offset after a pause. There is no retry limit, so only cancellation
                            // or another error ends the loop.
                            RaiseFileProgress( state, string.Format( "Downloading data ({0} of {1} kb).\nUnstable connection, reconnecting...", totalBytesToCopy / 1024, fileSize / 1024 ), ( int )( totalBytesToCopy * 100d / fileSize ) );
                            // Pause a bit for the network conditions to get better
                            Thread.Sleep( 1000 );
                        }
                        catch ( System.Net.WebException webEx ) {
                            // An error answer from the server is reported instead of retried.
                            if ( webEx.Status == WebExceptionStatus.ProtocolError )
                                throw;
                            // Other failures, such as timeouts or failed connections, are also
                            // retried with no limit.
                            RaiseFileProgress( state, string.Format( "Downloading data ({0} of {1} kb).\nUnstable connection, reconnecting...", totalBytesToCopy / 1024, fileSize / 1024  ), ( int )( totalBytesToCopy * 100d / fileSize ) );
                            // Pause a bit for the network conditions to get better
                            Thread.Sleep( 1000 );
                        }
                    }

                    fs.Flush( );
                }
            }
            catch ( System.Exception ex ) {
                // Every failure ends up here, including cancellation, which arrives with the
                // message "Cancel requested.". The partly written file is left on disk.
                RaiseFileError( state, ex.Message, ex );
            }
        }

        /// <summary>
        /// Begins the file upload.
        /// </summary>
        /// <param name="fileId">Handle of the file in server.</param>
        /// <param name="localPath">Local path of the file.</param>
        public IAsyncResult BeginUploadFile( String fileId, String localPath, AsyncCallback completedCallback, Object state ) {
            // Follows the same pattern as BeginDownloadFile. Failures are reported through
            // FileError, not through EndUploadFile.
            return this.uploadCallback.BeginInvoke( fileId, localPath, state, completedCallback, state );
        }

        /// <summary>
        /// Ends the file upload.
        /// </summary>
        /// <param name="result">The result.</param>
        public void EndUploadFile( IAsyncResult result ) {
            this.uploadCallback.EndInvoke( result );
        }

        private void UploadFile( string fileId, string localPath, object state ) {
            try {
                RaiseFileProgress( state, "Uploading data...", 0 );

                var ultimateUrl = this.Url + "?id=" + HttpUtility.UrlEncode( fileId );

                int fileSize;
                using ( FileStream fs = File.OpenRead( localPath ) ) {
                    // The length is cast to int, so the byte counts and progress below work in int
                    // range.
                    fileSize = ( int )fs.Length;

                    long totalBytesCopied = 0;

                    int bufferSize = 524288;
                    byte[] buffer = new byte[ bufferSize ];
                    int bytesCopied = 0;

                    int badConnTries = 0;

                    while ( totalBytesCopied < fileSize ) {
                        if ( IsCancelRequested( state ) )
                            throw new Exception( "Cancel requested." );

                        // The total is shown rounded up by one kilobyte: a 2048-byte file reads
                        // "of 3".
                        RaiseFileProgress( state, string.Format( "Uploading data ({0} of {1}) kb", totalBytesCopied / 1024, fileSize / 1024 + 1 ), ( int )( ( double )totalBytesCopied / fileSize * 100 ) );

                        try {
                            // The offset comes from the server on every pass, not from the local
                            // count. A chunk the server did not store is therefore sent again, and
                            // the loop ends only once the server reports the full size.
                            totalBytesCopied = this.getSizeCallback( fileId );
                            fs.Seek( totalBytesCopied, SeekOrigin.Begin );
                            // Reads at most bufferSize bytes, which can drop below the array's
                            // length after repeated failures.
                            bytesCopied = fs.Read( buffer, 0, bufferSize );

                            WebRequest request = WebRequest.Create( ultimateUrl + "&start=" + totalBytesCopied );
                            request.Method = "POST";

                            Stream stream = request.GetRequestStream( );
                            stream.Write( buffer, 0, bytesCopied );
                            stream.Close( );

                            // Getting the response completes the POST, and closing it releases the
                            // connection.
                            WebResponse response = request.GetResponse( );
                            response.Close( );
                        }
                        catch ( System.Net.WebException ) {
                            // Only WebException is retried here. Any other exception, including
                            // one from the size callback, goes to the outer catch and ends the
                            // upload.
                            badConnTries++;
                            RaiseFileProgress( state, string.Format( "Uploading data ({0} of {1}) kb\r\nReconnecting...", totalBytesCopied / 1024, fileSize / 1024 + 1 ), ( int )( ( double )totalBytesCopied / fileSize * 100 ) );

                            // Decrease our sending chunk size by half
                            if ( ( badConnTries % 2 == 0 ) && bufferSize > 2500 ) {
                                // The chunk size is halved on every second failure, with a floor
                                // of 2500. Tracing from 524288: 262144, 131072, …, 4096, then
                                // 2048, which is clamped to 2500.
                                bufferSize /= 2;
                                if ( bufferSize < 2500 )
                                    bufferSize = 2500;
                            }

                            // Pause a bit for the network conditions to get better
                            Thread.Sleep( 1000 );
                        }
                    }
                }
            }
            catch ( System.Exception ex ) {
                // Reports the failure or cancellation. The server keeps whatever prefix it already
                // received, so a later upload can resume from it.
                RaiseFileError( state, ex.Message, ex );
            }
        }
        #endregion
    }
}
