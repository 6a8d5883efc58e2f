using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;

namespace GARRALIA.FieldServer.Web.Client
{
    /// <summary>
    /// The interface for the FieldServerWebClient service.
    /// </summary>
    public interface IFieldServerWebClient
    {
        /// <summary>
        /// Gets or sets the root URL of the field server web services.
        /// </summary>
        /// <value>
        /// The root URL.
        /// </value>
        string RootUrl { get; set; }

        /// <summary>
        /// Gets the URL of the FileHandler service.
        /// </summary>
        /// <value>
        /// The file handler URL.
        /// </value>
        string FileHandlerUrl { get; }

        /// <summary>
        /// Gets the file handler client.
        /// </summary>
        /// <returns>The FileHandler web client</returns>
        IFileHandlerClient GetFileHandler();

        /// <summary>
        /// Creates a proxy to the MobileDataTransfer service.
        /// </summary>
        /// <returns></returns>
        IMobileDataTransferService GetService();

        /// <summary>
        /// Gets the URL of the MobileDataTransfer service.
        /// </summary>
        /// <value>
        /// The URL for the MobileDataTransfer service.
        /// </value>
        string ServiceUrl { get; }

        /// <summary>
        /// Gets the mobile packages root.
        /// </summary>
        /// <value>
        /// The mobile packages root.
        /// </value>
        string MobilePackagesRoot { get; }
    }
}
