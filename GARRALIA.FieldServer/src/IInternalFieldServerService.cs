/*
 * Declares the in-process counterpart of IFieldServerService: it repeats many of the same
 * operations without the token or credential parameters, and it carries no ServiceContract or
 * OperationContract attributes, so it is a plain .NET interface rather than a WCF endpoint. It
 * also exposes members that the remote contract lacks, such as the full configuration getter and
 * the group-membership refresh interval.
 */
using System;
using System.Collections.Generic;
using GARRALIA.Util;
using GARRALIA.Project;
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer
{
    public interface IInternalFieldServerService
    {
        ProjectModelLite GetProject(Guid projectId, bool lightweight);

        FieldServerConfiguration GetFieldServerConfiguration();

        MapViewerConfiguration GetMapViewerConfiguration();

        void SetMapViewerConfiguration(MapViewerConfiguration configuration);

        void UpdateFeatureService(FeatureService featureService);

        FeatureService GetFeatureService(string staticKey);

        AttachmentConfiguration GetAttachmentInfo(FeatureService featureService);

        BundleConfiguration GetBundleInfo(FeatureService featureService);

        IEnumerable<FeatureService> GetBundledFeatureServices(FeatureService featureService);

        void PublishSolution(String solutionName, Byte[] solutionFile);

        void UncacheSolution(String solutionName);

        void DeleteSolution(String solutionName);

        SolutionInformation GetSolutionInformation(string solutionName);

        /// <summary>
        /// Unlike the remote GetAllServerPermissions, this takes a flag instead of a token, letting
        /// the caller choose whether locked-down permissions are part of the result.
        /// </summary>
        IEnumerable<StringKeyValuePair> GetAllServerPermissions(bool includeLockedDownPermissions);

        IEnumerable<String> GetAllSolutions();
        
        ProjectStatusResult GetProjects(IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> orderByProperties, DateTime? minDateTime, DateTime? maxDateTime, int? fromResult, int? numResults, bool lightweight);

        List<StringKeyValuePair> CheckInternetAccess();

        PostProcessingConfiguration GetPostProcessingConfiguration();

        void SetPostProcessingConfiguration(PostProcessingConfiguration configuration);

        void PostProcessProject(Guid projectId);

        void PostProcessProjects(IEnumerable<StringKeyValuePair> projectSelectionFilter, int minimumAgeHours, int maximumAgeHours);

        IEnumerable<Guid> GetCurrentPostProcessingQueue();

        void RemoveProjectFromPostProcessingQueue(Guid projectId);

        void ClearPostProcessingQueue();

        Guid GetCurrentPostProcessingProject();

        List<StringKeyValuePair> GetLookupResults(LookupConfiguration lookupConfig);

        String GetClientAppUrl();

        /// <summary>
        /// The interval is a Double in minutes, so fractional minutes can be expressed.
        /// </summary>
        Double GetAutoRefreshGroupMembershipMinutes();

        /// <summary>
        /// ValidateProjectStatus is the one member that still takes admin Credential here, matching
        /// its remote signature exactly.
        /// </summary>
        String ValidateProjectStatus(Credential adminCredentials, DataConnection conn);

        void SendMailMessage(string fromAddress, IEnumerable<string> toAddresses, string subject, string body);
    }
}
