using System;

using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;

namespace GARRALIA.FieldServer.Web.Client {
    /// <summary>
    /// This class manages the connection to the different endpoint of FieldServer web.
    /// </summary>
    public class FieldServerWebClient : IFieldServerWebClient {
        /// <summary>
        /// Gets or sets the root URL of the application.
        /// </summary>
        /// <value>
        /// The root URL.
        /// </value>
        public String RootUrl {
            get;
            set;
        }

        /// <summary>
        /// Gets the service URL.
        /// </summary>
        /// <value>
        /// The service URL.
        /// </value>
        public String ServiceUrl {
            get {
                return ( RootUrl.TrimEnd( " /\\".ToCharArray( ) ) ) + "/Services/Mobile/DataTransfer.asmx";
            }
        }

        /// <summary>
        /// Gets the file handler URL.
        /// </summary>
        /// <value>
        /// The file handler URL.
        /// </value>
        public String FileHandlerUrl {
            get {
                return ( RootUrl.TrimEnd( " /\\".ToCharArray( ) ) ) + "/Services/Mobile/FileStream.ashx";
            }
        }

        /// <summary>
        /// Gets the mobile packages root.
        /// </summary>
        /// <value>
        /// The mobile packages root.
        /// </value>
        public String MobilePackagesRoot {
            get {
                return ( RootUrl.TrimEnd( " /\\".ToCharArray( ) ) ) + "/MobilePackages/";
            }
        }

        #region IFieldServerWebClient Members
        /// <summary>
        /// Gets the service.
        /// </summary>
        public IMobileDataTransferService GetService( ) {
            MobileDataTransferService ret = new MobileDataTransferService( );
            ret.Url = ServiceUrl;
            // One hour in milliseconds, so long server calls such as the file size lookup are not
            // cut off.
            ret.Timeout = 3600000;

            return ret;
        }

        /// <summary>
        /// Gets the file handler.
        /// </summary>
        public IFileHandlerClient GetFileHandler( ) {
            // Every file handler gets its own service instance to ask the server how many bytes it
            // holds for a file.
            return new FileHandlerClient( FileHandlerUrl, new GetUploadedFileSizeCallback( GetService( ).GetFileSize ) );
        }
        #endregion
    }
}
