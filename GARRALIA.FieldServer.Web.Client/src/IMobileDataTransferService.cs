using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;
using GARRALIA.Project;
using MergeResult = GARRALIA.FieldServer.Web.Client.MobileDataTransfer.MergeResult;

namespace GARRALIA.FieldServer.Web.Client
{
    /// <summary>
    /// Interface for the MobileDataTransfer service.
    /// </summary>
    public interface IMobileDataTransferService
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        string Url { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use default credentials.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use default credentials]; otherwise, <c>false</c>.
        /// </value>
        bool UseDefaultCredentials { get; set; }

        /// <summary>
        /// Authorizes the file upload.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <returns></returns>
        string AuthorizeFileUpload(string token, long fileSize);

        /// <summary>
        /// Authorizes the file upload async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="fileSize">Size of the file.</param>
        void AuthorizeFileUploadAsync(string token, long fileSize);

        /// <summary>
        /// Authorizes the file upload async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="userState">State of the user.</param>
        void AuthorizeFileUploadAsync(string token, long fileSize, object userState);

        /// <summary>
        /// Occurs when [authorize file upload completed].
        /// </summary>
        event AuthorizeFileUploadCompletedEventHandler AuthorizeFileUploadCompleted;

        /// <summary>
        /// Builds the mobile project.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="solutionName">Name of the solution.</param>
        /// <param name="selectionCriteria">The selection criteria.</param>
        /// <returns>Code that represents the result of launching the build</returns>
        string BuildMobileProject(string token, string solutionName, SelectionCriteria selectionCriteria);

        /// <summary>
        /// Builds the mobile project async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="solutionName">Name of the solution.</param>
        /// <param name="selectionCriteria">The selection criteria.</param>
        void BuildMobileProjectAsync(string token, string solutionName, SelectionCriteria selectionCriteria);

        /// <summary>
        /// Builds the mobile project async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="solutionName">Name of the solution.</param>
        /// <param name="selectionCriteria">The selection criteria.</param>
        /// <param name="userState">State of the user.</param>
        void BuildMobileProjectAsync(string token, string solutionName, SelectionCriteria selectionCriteria, object userState);

        /// <summary>
        /// Occurs when [build mobile project completed].
        /// </summary>
        event BuildMobileProjectCompletedEventHandler BuildMobileProjectCompleted;

        /// <summary>
        /// Cancels an asynchronous call.
        /// </summary>
        /// <param name="userState">State of the user.</param>
        void CancelAsync(object userState);

        /// <summary>
        /// Expires the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        void ExpireToken(string token);

        /// <summary>
        /// Expires the token async.
        /// </summary>
        /// <param name="token">The token.</param>
        void ExpireTokenAsync(string token);

        /// <summary>
        /// Expires the token async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="userState">State of the user.</param>
        void ExpireTokenAsync(string token, object userState);

        /// <summary>
        /// Occurs when [expire token completed].
        /// </summary>
        event ExpireTokenCompletedEventHandler ExpireTokenCompleted;

        /// <summary>
        /// Gets the admin user token.
        /// </summary>
        /// <param name="adminUsername">The admin username.</param>
        /// <param name="adminPassword">The admin password.</param>
        /// <returns>An admin user token</returns>
        string GetAdminUserToken(string adminUsername, string adminPassword);

        /// <summary>
        /// Gets the admin user token async.
        /// </summary>
        /// <param name="adminUsername">The admin username.</param>
        /// <param name="adminPassword">The admin password.</param>
        void GetAdminUserTokenAsync(string adminUsername, string adminPassword);

        /// <summary>
        /// Gets the admin user token async.
        /// </summary>
        /// <param name="adminUsername">The admin username.</param>
        /// <param name="adminPassword">The admin password.</param>
        /// <param name="userState">State of the user.</param>
        void GetAdminUserTokenAsync(string adminUsername, string adminPassword, object userState);

        /// <summary>
        /// Occurs when [get admin user token completed].
        /// </summary>
        event GetAdminUserTokenCompletedEventHandler GetAdminUserTokenCompleted;

        /// <summary>
        /// Gets the size of the file.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <returns>The size of the file in bytes</returns>
        long GetFileSize(string fileId);

        /// <summary>
        /// Gets the size of the file async.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        void GetFileSizeAsync(string fileId);

        /// <summary>
        /// Gets the size of the file async.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <param name="userState">State of the user.</param>
        void GetFileSizeAsync(string fileId, object userState);

        /// <summary>
        /// Occurs when [get file size completed].
        /// </summary>
        event GetFileSizeCompletedEventHandler GetFileSizeCompleted;

        /// <summary>
        /// Gets the required selection criteria.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="solutionName">Name of the solution.</param>
        /// <returns>A required selection criteria object</returns>
        RequiredSelectionCriteria GetRequiredSelectionCriteria(string token, string solutionName);

        /// <summary>
        /// Gets the required selection criteria async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="solutionName">Name of the solution.</param>
        void GetRequiredSelectionCriteriaAsync(string token, string solutionName);

        /// <summary>
        /// Gets the required selection criteria async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="solutionName">Name of the solution.</param>
        /// <param name="userState">State of the user.</param>
        void GetRequiredSelectionCriteriaAsync(string token, string solutionName, object userState);

        /// <summary>
        /// Occurs when [get required selection criteria completed].
        /// </summary>
        event GetRequiredSelectionCriteriaCompletedEventHandler GetRequiredSelectionCriteriaCompleted;

        /// <summary>
        /// Gets the server info.
        /// </summary>
        /// <returns>Some info about the server</returns>
        ServerInfo GetServerInfo();

        /// <summary>
        /// Gets the server info async.
        /// </summary>
        void GetServerInfoAsync();

        /// <summary>
        /// Gets the server info async.
        /// </summary>
        /// <param name="userState">State of the user.</param>
        void GetServerInfoAsync(object userState);

        /// <summary>
        /// Occurs when [get server info completed].
        /// </summary>
        event GetServerInfoCompletedEventHandler GetServerInfoCompleted;

        /// <summary>
        /// Gets the solutions for download.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>A list of solutions that this user can download</returns>
        string[] GetSolutionsForDownload(string token);

        /// <summary>
        /// Gets the solutions for download async.
        /// </summary>
        /// <param name="token">The token.</param>
        void GetSolutionsForDownloadAsync(string token);
        
        /// <summary>
        /// Gets the solutions for download async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="userState">State of the user.</param>
        void GetSolutionsForDownloadAsync(string token, object userState);

        /// <summary>
        /// Occurs when [get solutions for download completed].
        /// </summary>
        event GetSolutionsForDownloadCompletedEventHandler GetSolutionsForDownloadCompleted;

        /// <summary>
        /// Gets the solutions for upload.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>A list of solutions that this user can upload</returns>
        string[] GetSolutionsForUpload(string token);

        /// <summary>
        /// Gets the solutions for upload async.
        /// </summary>
        /// <param name="token">The token.</param>
        void GetSolutionsForUploadAsync(string token);

        /// <summary>
        /// Gets the solutions for upload async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="userState">State of the user.</param>
        void GetSolutionsForUploadAsync(string token, object userState);

        /// <summary>
        /// Occurs when [get solutions for upload completed].
        /// </summary>
        event GetSolutionsForUploadCompletedEventHandler GetSolutionsForUploadCompleted;

        /// <summary>
        /// Gets the user token.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>A user token</returns>
        string GetUserToken(string username, string password);

        /// <summary>
        /// Gets the user token async.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        void GetUserTokenAsync(string username, string password);

        /// <summary>
        /// Gets the user token async.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="userState">State of the user.</param>
        void GetUserTokenAsync(string username, string password, object userState);

        /// <summary>
        /// Occurs when [get user token completed].
        /// </summary>
        event GetUserTokenCompletedEventHandler GetUserTokenCompleted;

        /// <summary>
        /// Determines whether the specified token is valid.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        ///   <c>true</c> if the specified token is valid; otherwise, <c>false</c>.
        /// </returns>
        bool IsValidToken(string token);

        /// <summary>
        /// Determines whether the specified token is valid.
        /// </summary>
        /// <param name="token">The token.</param>
        void IsValidTokenAsync(string token);

        /// <summary>
        /// Determines whether the specified token is valid.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="userState">State of the user.</param>
        void IsValidTokenAsync(string token, object userState);

        /// <summary>
        /// Occurs when [is valid token completed].
        /// </summary>
        event IsValidTokenCompletedEventHandler IsValidTokenCompleted;

        /// <summary>
        /// Merges the uploaded file.
        /// </summary>
        /// <param name="token">The authorization token.</param>
        /// <param name="fileId">The package file to merge.</param>
        /// <returns>An array of results from table processing</returns>
        MergeResult[] MergeUploadedFile(string token, string fileId);

        /// <summary>
        /// Merges the uploaded file async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="fileId">The file id.</param>
        void MergeUploadedFileAsync(string token, string fileId);

        /// <summary>
        /// Merges the uploaded file async.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="userState">State of the user.</param>
        void MergeUploadedFileAsync(string token, string fileId, object userState);

        /// <summary>
        /// Occurs when [merge uploaded file completed].
        /// </summary>
        event MergeUploadedFileCompletedEventHandler MergeUploadedFileCompleted;

        /// <summary>
        /// Releases the file.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        void ReleaseFile(string fileId);

        /// <summary>
        /// Releases the file async.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        void ReleaseFileAsync(string fileId);

        /// <summary>
        /// Releases the file async.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <param name="userState">State of the user.</param>
        void ReleaseFileAsync(string fileId, object userState);

        /// <summary>
        /// Occurs when [release file completed].
        /// </summary>
        event ReleaseFileCompletedEventHandler ReleaseFileCompleted;
    }
}

namespace GARRALIA.FieldServer.Web.Client.MobileDataTransfer
{
    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetServerInfoCompletedEventHandler(object sender, GetServerInfoCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetAdminUserTokenCompletedEventHandler(object sender, GetAdminUserTokenCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetUserTokenCompletedEventHandler(object sender, GetUserTokenCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void BuildMobileProjectCompletedEventHandler(object sender, BuildMobileProjectCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void IsValidTokenCompletedEventHandler(object sender, IsValidTokenCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void ExpireTokenCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetSolutionsForDownloadCompletedEventHandler(object sender, GetSolutionsForDownloadCompletedEventArgs e);
    
    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetSolutionsForUploadCompletedEventHandler(object sender, GetSolutionsForUploadCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void AuthorizeFileUploadCompletedEventHandler(object sender, AuthorizeFileUploadCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void MergeUploadedFileCompletedEventHandler(object sender, MergeUploadedFileCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetRequiredSelectionCriteriaCompletedEventHandler(object sender, GetRequiredSelectionCriteriaCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetFileSizeCompletedEventHandler(object sender, GetFileSizeCompletedEventArgs e);
}
