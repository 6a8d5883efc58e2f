// The web-service client proxy for 034's Services/Mobile/DataTransfer.asmx (the generated
// proxy is not in the repo); written in the form wsdl.exe gives, for the methods of
// IMobileDataTransferService.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using GARRALIA.Project;

namespace GARRALIA.FieldServer.Web.Client.MobileDataTransfer
{
    /// <summary>
    /// ReleaseFile returns nothing, so its completion carries plain AsyncCompletedEventArgs with
    /// only error, cancel flag and user state.
    /// </summary>
    public delegate void ReleaseFileCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// The binding name and namespace must match the service's WSDL binding for the SOAP messages
    /// to line up. No Url is set in this class, so the caller assigns Url before any call.
    /// </summary>
    [WebServiceBinding(Name = "Mobile Data Transfer ServiceSoap", Namespace = "http://services.fieldserver.example/FieldServer/Mobile")]
    public class MobileDataTransferService : SoapHttpClientProtocol, IMobileDataTransferService
    {
        /// <summary>
        /// Every method's SOAPAction is this namespace plus "/" plus the method name; for example
        /// GetServerInfo is sent as Ns + "/GetServerInfo". The request and response elements use
        /// the same namespace, so changing it breaks dispatch on the server.
        /// </summary>
        private const string Ns = "http://services.fieldserver.example/FieldServer/Mobile";

        /// <summary>
        /// The new modifier exposes the protected base method publicly. It cancels the pending
        /// async call started with the same userState, whose completed event then fires with
        /// Cancelled set.
        /// </summary>
        public new void CancelAsync(object userState) { base.CancelAsync(userState); }

        /// <summary>
        /// The handler is taken as a plain Delegate so one helper serves every typed completed
        /// event. DynamicInvoke calls it with this proxy as sender and wraps any exception the
        /// handler throws in a TargetInvocationException.
        /// </summary>
        private void Raise(Delegate handler, object e)
        {
            // An event with no subscribers is null. The event's value is read when Raise is
            // called, so handlers added later are not called for that completion.
            if (handler != null) handler.DynamicInvoke(this, e);
        }

        /// <summary>
        /// Document/literal wrapped style puts the arguments inside an element named after the
        /// method, and each parameter name becomes a child element name. Renaming a parameter in
        /// any of these methods therefore changes the wire format.
        /// </summary>
        [SoapDocumentMethod(Ns + "/GetServerInfo", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ServerInfo GetServerInfo()
        {
            // Invoke returns the response values as an object array whose first item is the return
            // value, cast here to the declared type. A SOAP fault from the server surfaces as a
            // SoapException.
            return (ServerInfo)Invoke("GetServerInfo", new object[] {  })[0];
        }
        /// <summary>
        /// InvokeAsync posts the completion through the SynchronizationContext captured when the
        /// call started. On a UI thread, therefore, this event is raised on that thread.
        /// </summary>
        public event GetServerInfoCompletedEventHandler GetServerInfoCompleted;
        public void GetServerInfoAsync() { GetServerInfoAsync(null); }
        public void GetServerInfoAsync(object userState)
        {
            // The callback receives InvokeCompletedEventArgs; Results, Error, Cancelled and
            // UserState are copied into the typed args. After a failure or cancellation, reading
            // Result rethrows rather than returning the empty results.
            InvokeAsync("GetServerInfo", new object[] {  }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetServerInfoCompleted, new GetServerInfoCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/GetUserToken", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetUserToken(string username, string password)
        {
            // The token returned here is the first argument of most later calls: the solution
            // lists, selection criteria, project build, upload authorization and merge.
            return (string)Invoke("GetUserToken", new object[] { username, password })[0];
        }
        public event GetUserTokenCompletedEventHandler GetUserTokenCompleted;
        public void GetUserTokenAsync(string username, string password) { GetUserTokenAsync(username, password, null); }
        public void GetUserTokenAsync(string username, string password, object userState)
        {
            InvokeAsync("GetUserToken", new object[] { username, password }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetUserTokenCompleted, new GetUserTokenCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/GetAdminUserToken", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetAdminUserToken(string adminUsername, string adminPassword)
        {
            // This is the administrator counterpart of GetUserToken and likewise returns the token
            // as a string.
            return (string)Invoke("GetAdminUserToken", new object[] { adminUsername, adminPassword })[0];
        }
        public event GetAdminUserTokenCompletedEventHandler GetAdminUserTokenCompleted;
        public void GetAdminUserTokenAsync(string adminUsername, string adminPassword) { GetAdminUserTokenAsync(adminUsername, adminPassword, null); }
        public void GetAdminUserTokenAsync(string adminUsername, string adminPassword, object userState)
        {
            InvokeAsync("GetAdminUserToken", new object[] { adminUsername, adminPassword }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetAdminUserTokenCompleted, new GetAdminUserTokenCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/IsValidToken", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool IsValidToken(string token)
        {
            // The response value arrives boxed and is unboxed to bool.
            return (bool)Invoke("IsValidToken", new object[] { token })[0];
        }
        public event IsValidTokenCompletedEventHandler IsValidTokenCompleted;
        public void IsValidTokenAsync(string token) { IsValidTokenAsync(token, null); }
        public void IsValidTokenAsync(string token, object userState)
        {
            InvokeAsync("IsValidToken", new object[] { token }, a => { var r = (InvokeCompletedEventArgs)a; Raise(IsValidTokenCompleted, new IsValidTokenCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/ExpireToken", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void ExpireToken(string token)
        {
            // The method has no return value, so Invoke's result array is ignored; only a fault or
            // transport error reaches the caller.
            Invoke("ExpireToken", new object[] { token });
        }
        public event ExpireTokenCompletedEventHandler ExpireTokenCompleted;
        public void ExpireTokenAsync(string token) { ExpireTokenAsync(token, null); }
        public void ExpireTokenAsync(string token, object userState)
        {
            // As with ReleaseFile, the results array is dropped and only the error, cancel flag
            // and user state are passed on.
            InvokeAsync("ExpireToken", new object[] { token }, a => { var r = (InvokeCompletedEventArgs)a; Raise(ExpireTokenCompleted, new AsyncCompletedEventArgs(r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/GetSolutionsForDownload", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] GetSolutionsForDownload(string token)
        {
            // The method takes the token and returns solution names; a solution name is then
            // passed to GetRequiredSelectionCriteria and BuildMobileProject.
            return (string[])Invoke("GetSolutionsForDownload", new object[] { token })[0];
        }
        public event GetSolutionsForDownloadCompletedEventHandler GetSolutionsForDownloadCompleted;
        public void GetSolutionsForDownloadAsync(string token) { GetSolutionsForDownloadAsync(token, null); }
        public void GetSolutionsForDownloadAsync(string token, object userState)
        {
            InvokeAsync("GetSolutionsForDownload", new object[] { token }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetSolutionsForDownloadCompleted, new GetSolutionsForDownloadCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/GetSolutionsForUpload", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] GetSolutionsForUpload(string token)
        {
            return (string[])Invoke("GetSolutionsForUpload", new object[] { token })[0];
        }
        public event GetSolutionsForUploadCompletedEventHandler GetSolutionsForUploadCompleted;
        public void GetSolutionsForUploadAsync(string token) { GetSolutionsForUploadAsync(token, null); }
        public void GetSolutionsForUploadAsync(string token, object userState)
        {
            InvokeAsync("GetSolutionsForUpload", new object[] { token }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetSolutionsForUploadCompleted, new GetSolutionsForUploadCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/GetRequiredSelectionCriteria", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RequiredSelectionCriteria GetRequiredSelectionCriteria(string token, string solutionName)
        {
            // The token and solution name are sent as separate elements in this order inside the
            // wrapper.
            return (RequiredSelectionCriteria)Invoke("GetRequiredSelectionCriteria", new object[] { token, solutionName })[0];
        }
        public event GetRequiredSelectionCriteriaCompletedEventHandler GetRequiredSelectionCriteriaCompleted;
        public void GetRequiredSelectionCriteriaAsync(string token, string solutionName) { GetRequiredSelectionCriteriaAsync(token, solutionName, null); }
        public void GetRequiredSelectionCriteriaAsync(string token, string solutionName, object userState)
        {
            InvokeAsync("GetRequiredSelectionCriteria", new object[] { token, solutionName }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetRequiredSelectionCriteriaCompleted, new GetRequiredSelectionCriteriaCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/BuildMobileProject", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string BuildMobileProject(string token, string solutionName, SelectionCriteria selectionCriteria)
        {
            // The SelectionCriteria object is serialized by the XmlSerializer through its public
            // members, so those members define what the server receives.
            return (string)Invoke("BuildMobileProject", new object[] { token, solutionName, selectionCriteria })[0];
        }
        public event BuildMobileProjectCompletedEventHandler BuildMobileProjectCompleted;
        public void BuildMobileProjectAsync(string token, string solutionName, SelectionCriteria selectionCriteria) { BuildMobileProjectAsync(token, solutionName, selectionCriteria, null); }
        public void BuildMobileProjectAsync(string token, string solutionName, SelectionCriteria selectionCriteria, object userState)
        {
            InvokeAsync("BuildMobileProject", new object[] { token, solutionName, selectionCriteria }, a => { var r = (InvokeCompletedEventArgs)a; Raise(BuildMobileProjectCompleted, new BuildMobileProjectCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/GetFileSize", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public long GetFileSize(string fileId)
        {
            // Unlike most calls, GetFileSize and ReleaseFile send only the file id, with no token.
            return (long)Invoke("GetFileSize", new object[] { fileId })[0];
        }
        public event GetFileSizeCompletedEventHandler GetFileSizeCompleted;
        public void GetFileSizeAsync(string fileId) { GetFileSizeAsync(fileId, null); }
        public void GetFileSizeAsync(string fileId, object userState)
        {
            InvokeAsync("GetFileSize", new object[] { fileId }, a => { var r = (InvokeCompletedEventArgs)a; Raise(GetFileSizeCompleted, new GetFileSizeCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/AuthorizeFileUpload", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string AuthorizeFileUpload(string token, long fileSize)
        {
            // The long fileSize is sent as an XML integer element next to the token, and the
            // server's answer comes back as a string.
            return (string)Invoke("AuthorizeFileUpload", new object[] { token, fileSize })[0];
        }
        public event AuthorizeFileUploadCompletedEventHandler AuthorizeFileUploadCompleted;
        public void AuthorizeFileUploadAsync(string token, long fileSize) { AuthorizeFileUploadAsync(token, fileSize, null); }
        public void AuthorizeFileUploadAsync(string token, long fileSize, object userState)
        {
            InvokeAsync("AuthorizeFileUpload", new object[] { token, fileSize }, a => { var r = (InvokeCompletedEventArgs)a; Raise(AuthorizeFileUploadCompleted, new AuthorizeFileUploadCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/MergeUploadedFile", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public MergeResult[] MergeUploadedFile(string token, string fileId)
        {
            // The merge outcome comes back as an array of MergeResult, one object per array
            // element in the response.
            return (MergeResult[])Invoke("MergeUploadedFile", new object[] { token, fileId })[0];
        }
        public event MergeUploadedFileCompletedEventHandler MergeUploadedFileCompleted;
        public void MergeUploadedFileAsync(string token, string fileId) { MergeUploadedFileAsync(token, fileId, null); }
        public void MergeUploadedFileAsync(string token, string fileId, object userState)
        {
            InvokeAsync("MergeUploadedFile", new object[] { token, fileId }, a => { var r = (InvokeCompletedEventArgs)a; Raise(MergeUploadedFileCompleted, new MergeUploadedFileCompletedEventArgs(r.Results, r.Error, r.Cancelled, r.UserState)); }, userState);
        }
        [SoapDocumentMethod(Ns + "/ReleaseFile", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void ReleaseFile(string fileId)
        {
            // A fault from the server surfaces here as an exception, since nothing is returned.
            Invoke("ReleaseFile", new object[] { fileId });
        }
        public event ReleaseFileCompletedEventHandler ReleaseFileCompleted;
        public void ReleaseFileAsync(string fileId) { ReleaseFileAsync(fileId, null); }
        public void ReleaseFileAsync(string fileId, object userState)
        {
            InvokeAsync("ReleaseFile", new object[] { fileId }, a => { var r = (InvokeCompletedEventArgs)a; Raise(ReleaseFileCompleted, new AsyncCompletedEventArgs(r.Error, r.Cancelled, r.UserState)); }, userState);
        }    }

    /// <summary>
    /// Each completed-args class keeps the raw results array and exposes its first item as a typed
    /// Result. The constructors are internal, so only the proxy creates them.
    /// </summary>
    public class GetServerInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetServerInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// RaiseExceptionIfNecessary throws InvalidOperationException when the call was cancelled,
        /// and TargetInvocationException wrapping Error when it failed; only otherwise is
        /// results[0] read.
        /// </summary>
        public ServerInfo Result { get { RaiseExceptionIfNecessary(); return (ServerInfo)results[0]; } }
    }
    public class GetUserTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetUserTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }
    public class GetAdminUserTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetAdminUserTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }
    public class IsValidTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal IsValidTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Unboxing here means Result has a bool value whenever the call succeeded.
        /// </summary>
        public bool Result { get { RaiseExceptionIfNecessary(); return (bool)results[0]; } }
    }
    public class GetSolutionsForDownloadCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetSolutionsForDownloadCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string[] Result { get { RaiseExceptionIfNecessary(); return (string[])results[0]; } }
    }
    public class GetSolutionsForUploadCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetSolutionsForUploadCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string[] Result { get { RaiseExceptionIfNecessary(); return (string[])results[0]; } }
    }
    public class GetRequiredSelectionCriteriaCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetRequiredSelectionCriteriaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public RequiredSelectionCriteria Result { get { RaiseExceptionIfNecessary(); return (RequiredSelectionCriteria)results[0]; } }
    }
    public class BuildMobileProjectCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal BuildMobileProjectCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }
    public class GetFileSizeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetFileSizeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Unboxing gives the file size as a long; as with the other Result getters, it throws
        /// first when the call failed or was cancelled.
        /// </summary>
        public long Result { get { RaiseExceptionIfNecessary(); return (long)results[0]; } }
    }
    public class AuthorizeFileUploadCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal AuthorizeFileUploadCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }
    public class MergeUploadedFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal MergeUploadedFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The cast returns the array object held in the results, not a copy.
        /// </summary>
        public MergeResult[] Result { get { RaiseExceptionIfNecessary(); return (MergeResult[])results[0]; } }
    }

    /// <summary>A merge result as the service's WSDL gives it (041's MergeResult derives Success and the counts, and its setters throw).</summary>
    public class MergeResult
    {
        /// <summary>
        /// Every member has a public setter so the XmlSerializer can fill it from the response
        /// elements of the same names.
        /// </summary>
        public RecordMergeResult[] RowMergeResults { get; set; }
        /// <summary>
        /// Success and the two counts are taken as sent by the server; this class does not compute
        /// them from the rows.
        /// </summary>
        public bool Success { get; set; }
        public string ErrorDataXml { get; set; }
        public int NumRecords { get; set; }
        public int NumRecordsMerged { get; set; }
        public string Log { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// A Guid that is missing from the response deserializes as Guid.Empty.
        /// </summary>
        public Guid ProjectId { get; set; }
    }}

namespace GARRALIA.FieldServer.Web.Client
{
    /// <summary>Reads the size in bytes the server holds for an uploaded file.</summary>
    public delegate long GetUploadedFileSizeCallback(string fileId);
}
