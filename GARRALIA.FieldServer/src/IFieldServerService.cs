/*
 * Declares the WCF service contract that remote clients call for server settings, map and
 * feature-service configuration, licensing, solution publishing, project creation, merging and
 * querying, the post-processing queue, data import and mail. The interface holds no behavior of
 * its own. Each operation's parameters show how the caller identifies itself: most take a token
 * string, some take a Credential or an admin token, and four take nothing at all. Every operation
 * declares FieldServerFault as its fault contract, which lets a WCF client catch
 * FaultException<FieldServerFault> with its detail deserialized.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using GARRALIA.Util;
using GARRALIA.Project;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Exceptions;
using MidaLia.Licensing;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Registering these merge types as known types lets the data contract serializer send and
    /// receive instances of them where the declared type does not name them directly, such as a
    /// base type or object.
    /// </summary>
    [ServiceKnownType(typeof(RecordMergeResult))]
    [ServiceKnownType(typeof(MergeResult))]
    [ServiceKnownType(typeof(RecordMergeType))]
    [ServiceContract(Namespace = "http://services.vendor.example/")]
    public interface IFieldServerService
    {
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        String GetClientAppUrl(String token);
        
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        bool GetIsCAMEnabled();

        /// <summary>
        /// Server configuration is read and written with a Credential, while the map viewer
        /// settings below are read and written with a token string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        FieldServerConfiguration GetConfiguration(Credential credentials);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        bool GetMapEnabled();

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void SetConfiguration(Credential credentials, FieldServerConfiguration configuration);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        MapViewerConfiguration GetMapViewerConfiguration(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void SetMapViewerConfiguration(string token, MapViewerConfiguration configuration);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void UpdateFeatureService(string token, FeatureService featureService);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        FeatureService GetFeatureService(string token, string staticKey);

        /// <summary>
        /// GetAttachmentInfo, GetBundleInfo and GetBundledFeatureServices each take a whole
        /// FeatureService object, whereas GetFeatureService looks one up by a static key string, so
        /// a client holding only a key needs GetFeatureService before calling these three.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        AttachmentConfiguration GetAttachmentInfo(string token, FeatureService featureService);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        BundleConfiguration GetBundleInfo(string token, FeatureService featureService);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<FeatureService> GetBundledFeatureServices(string token, FeatureService featureService);

        /// <summary>
        /// Licensing is written with admin Credential but read with an admin token string, so
        /// setting it and reading it need different kinds of identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void SetLicenseInfo(Credential adminCredentials, string companyName, string licenseNumber);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        LicenseInfoModel GetLicenseInfo(string adminToken);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void BuildSupportPackage(Credential adminCredentials, string outputFile, string webServerDiagnostics, IEnumerable<Guid> projectCachesToInclude);

        /// <summary>
        /// The whole solution travels as one byte array in a single message, so its size is bounded
        /// by the binding's message-size limits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void PublishSolution(string token, string solutionName, Byte[] solutionFile);

        /// <summary>
        /// Solutions are addressed by a name string rather than by an id here and in the two
        /// operations that follow.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void UncacheSolution(string token, string solutionName);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void DeleteSolution(string token, string solutionName);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        SolutionInformation GetSolutionInformation(string token, string solutionName);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        ServerInfo GetServerInfo();

        [OperationContract]
        [FaultContract(typeof (FieldServerFault))]
        PfoInfo GetPfoInfo();

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<StringKeyValuePair> GetAllServerPermissions(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        List<StringKeyValuePair> GetLookupResults(string token, LookupConfiguration lookupConfig);

        /// <summary>
        /// GetAllSolutions takes an admin token, whereas the downloadable and uploadable lists
        /// below take an ordinary token.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<String> GetAllSolutions(string adminToken);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<String> GetDownloadableSolutions(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<String> GetUploadableSolutions(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        RequiredSelectionCriteria GetRequiredSelectionCriteria(string token, string solutionName);

        /// <summary>
        /// CreateProject returns nothing; the caller names the output with outputCrpcFileName, and
        /// MergeProject likewise takes a file name rather than the project data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void CreateProject(string token, string solutionName, SelectionCriteria selectionCriteria, string outputCrpcFileName);

        /// <summary>
        /// The MergeResult items it returns are among the known types registered on the contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<MergeResult> MergeProject(string token, string inputCrpcFileName);

        /// <summary>
        /// The two date bounds and the paging pair fromResult and numResults are nullable, so each
        /// can be left unset independently; lightWeight is a plain flag and must always be given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        ProjectStatusResult GetProjects(string token, IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> orderByProperties, DateTime? minDateTime, DateTime? maxDateTime, int? fromResult, int? numResults, bool lightWeight);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        ProjectModelLite GetProject(string token, Guid projectId, bool lightweight);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void UpdateProject(string token, Guid id);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        List<StringKeyValuePair> CheckInternetAccess(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        PostProcessingConfiguration GetPostProcessingConfiguration(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void SetPostProcessingConfiguration(string token, PostProcessingConfiguration configuration);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void PostProcessProject(string token, Guid projectId);

        /// <summary>
        /// Projects are chosen by key/value filter pairs plus an age window in whole hours, the
        /// same three kinds of values that PostProcessingConfiguration keeps for its scheduled
        /// runs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void PostProcessProjects(string token, IEnumerable<StringKeyValuePair> projectSelectionFilter, int minimumAgeHours, int maximumAgeHours);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<Guid> GetCurrentPostProcessingQueue(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void RemoveProjectFromPostProcessingQueue(string token, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void ClearPostProcessingQueue(string token);

        /// <summary>
        /// Returns a plain Guid with no nullable wrapper, so the contract gives no separate way to
        /// say that no project is current.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Guid GetCurrentPostProcessingProject(string token);
        
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        String ValidateProjectStatus(Credential adminCredentials, DataConnection conn);

        /// <summary>
        /// The import operations return plain strings and status is looked up by a jobId string, so
        /// callers get no typed progress object from this contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        String ImportToTableFromDisk(Credential adminCredentials, DataConnection conn, String path);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        String GetImportStatus(Credential adminCredentials, String jobId);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void SendMailMessage(string token, string fromAddress, IEnumerable<string> toAddresses, string subject, string body);
    }
}
