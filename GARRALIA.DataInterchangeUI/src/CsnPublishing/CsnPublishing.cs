/*
 * Calls a SOAP web service with three document-style operations: getting a user token from a name
 * and password, asking whether that token may manage solutions, and publishing a named solution
 * given as bytes. Both later operations take the token that the first one returns. Each method
 * passes its arguments to SoapHttpClientProtocol.Invoke and casts element zero of the returned
 * array to its declared type. The completed-event-args classes each hold such a result array and
 * check for an error or cancellation before handing out their result.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace GARRALIA.DataInterchangeUI.CsnPublishing
{
    /// <summary>
    /// SOAP client of FieldServer's CSN publishing service (&lt;url&gt;/Services/Studio/CsnPublishing.asmx).
    /// </summary>
    [WebServiceBinding(Name = "CSN Publishing ServiceSoap", Namespace = CSNPublishingService.ServiceNamespace)]
    public class CSNPublishingService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Every SOAP action and every request and response namespace below is built from this
        /// constant, so it must match the server's namespace exactly.
        /// </summary>
        internal const string ServiceNamespace = "http://services.fieldserver.example/FieldServer/Studio";

        /// <summary>
        /// Invoke finds this attribute by the method name it is given, so the string passed to
        /// Invoke must stay equal to the C# method name.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "/GetUserToken", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public string GetUserToken(string username, string password)
        {
            return (string)Invoke("GetUserToken", new object[] { username, password })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "/TokenCanManageSolutions", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public bool TokenCanManageSolutions(string token)
        {
            return (bool)Invoke("TokenCanManageSolutions", new object[] { token })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "/PublishSolution", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public PublishResult PublishSolution(string token, string solutionName, [XmlElement(DataType = "base64Binary")] byte[] solutionBytes)
        {
            return (PublishResult)Invoke("PublishSolution", new object[] { token, solutionName, solutionBytes })[0];
        }
    }

    /// <summary>The outcome of a publish: success, or the server's validation messages.</summary>
    [XmlType(Namespace = CSNPublishingService.ServiceNamespace)]
    public class PublishResult
    {
        /// <summary>
        /// Filled from the response elements of the same names in the service namespace.
        /// </summary>
        public bool PublishSucceeded { get; set; }
        public string PublishingErrors { get; set; }
    }

    public class GetServerInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetServerInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// RaiseExceptionIfNecessary throws if the call failed or was cancelled, so results is read
        /// only after a successful call.
        /// </summary>
        public object Result { get { RaiseExceptionIfNecessary(); return results[0]; } }
    }

    public class GetUserTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetUserTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }

    public class PublishSolutionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal PublishSolutionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { this.results = results; }
        public PublishResult Result { get { RaiseExceptionIfNecessary(); return (PublishResult)results[0]; } }
    }

    public class TokenCanManageSolutionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal TokenCanManageSolutionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { this.results = results; }
        public bool Result { get { RaiseExceptionIfNecessary(); return (bool)results[0]; } }
    }
}
