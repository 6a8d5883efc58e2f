using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bririvo.Licensing.Clm
{
  /// <summary>
  /// License management operations.
  /// </summary>
  public interface IClm
  {
    #region Conf

    /// <summary>
    /// Gets the current configuration.
    /// </summary>
    Conf QueryConf();

    /// <summary>
    /// Updates the configuration.
    /// </summary>
    void UpdateConf(Conf conf, [MarshalAs(UnmanagedType.U1)] bool skipSupportFeatureVerificaton);

    /// <summary>
    /// Gets job configuration.
    /// </summary>
    /// <returns></returns>
    ConfJob QueryJobConf();

    #endregion

    #region Feature

    /// <summary>
    /// Create feature.
    /// </summary>
    /// <param name="name">The name of the feature.</param>
    /// <param name="version">The version of the feature</param>
    /// <returns>An instance of a feature. If no valid license for that feature is found, an instance is created. The version of the resulting instance is the prefix of the given version if valid license exists. Otherwise the version of the resulting instance is empty.</returns>
    IClmHandle CreateFeature(string name, string version);

    /// <summary>
    /// Checks if the feature is pending.
    /// </summary>
    /// <param name="feature"></param>
    /// <param name="quantity"></param>
    /// <returns>Returns true if feature is pending. Otherwise returns false.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsFeaturePending(IClmHandle feature, ref int quantity);

    /// <summary>
    /// Checks if the feature is pending.
    /// </summary>
    /// <param name="feature"></param>
    /// <returns>Returns true if feature is pending. Otherwise returns false.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsFeaturePending(IClmHandle feature);

    /// <summary>
    /// Frees a feature.
    /// </summary>
    /// <param name="feature">A feature.</param>
    void FreeFeature(IClmHandle feature);

    /// <summary>
    /// Queries license information for the given feature.
    /// </summary>
    /// <param name="feature"></param>
    /// <param name="distinctFeatureVersions">Grant features matching the name only. The version of the given feature is ignored.</param>
    /// <returns>License information for the given feature.</returns>
    FeatureInfos QueryFeatureInfo(IClmHandle feature, [MarshalAs(UnmanagedType.U1)]
        bool distinctFeatureVersions);

    /// <summary>
    /// Attempts to grant a specified number of floating licenses for the given feature from available license capacity.
    /// </summary>
    /// <param name="job">The current job. A job is used to track which features and resources a user uses.</param>
    /// <param name="feature">The feature.</param>
    /// <param name="quantity">The quantity of concurrent floating licenses that should be granted.</param>
    /// <param name="checkOutId">(Optional, for implementors) The identifier of checkout associated with this action.</param>
    /// <param name="checkOutDuplication">Preventing duplication of checkout by combining various tags.</param>
    /// <param name="pendingFeature">Returns an object that represents the successfull checkout. An instance of clm::feature_checkout is returned if pending_feature is null. In this case two objects (instance of clm::feature_checkout and clm::feature) are created. The version of the clm::feature must be given.</param>
    /// <returns>Returns true if an attempt to grant a floating license succeeded. Otherwise returns false.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool Checkout(IClmHandle job, IClmHandle feature, int quantity, string checkOutId, ClmCheckoutDup checkOutDuplication, ref IClmHandle pendingFeature);

    /// <summary>
    /// Gets the value of the specified pending feature's property.
    /// </summary>
    /// <param name="pendingFeature"></param>
    /// <param name="prop">The name of the property.</param>
    /// <returns>Returns an empty string if the property does not exiest.</returns>
    string QueryProperty(IClmHandle pendingFeature, string prop);

    /// <summary>
    /// Checks if the given pending feature is node locked.
    /// </summary>
    /// <param name="pendingFeature">A pending feature (obtained with call to IClm::Checkout()</param>
    /// <returns>Returns true if the given pending is node locked. Otherwise returns false</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsNodeLocked(IClmHandle pendingFeature);

    /// <summary>
    /// Checks if the given pending feature is floating.
    /// </summary>
    /// <param name="pendingFeature"></param>
    /// <returns>Returns true if the given pending is floating. Otherwise returns false.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsFloat(IClmHandle pendingFeature);

    /// <summary>
    /// Checks in a floating pending feature.
    /// </summary>
    /// <param name="pendingFeature">The checkout object.</param>
    /// <param name="force"></param>
    void Checkin(IClmHandle pendingFeature, [MarshalAs(UnmanagedType.U1)] bool force);

    /// <summary>
    /// Checks in a floating pending feature.
    /// </summary>
    /// <param name="pendingFeature">The checkout object.</param>
    void Checkin(IClmHandle pendingFeature);

    #endregion

    #region Activation

    /// <summary>
    /// Verifies the data stored in the trusted storage with the data available on the
    /// Activation Server. Piggybacks the externally recorded data.
    /// </summary>
    /// <param name="product">The product identifier.</param>
    /// <param name="entitlementId">The entitlement identifier.</param>
    void VerifyPendingFeatures(string product, string entitlementId);

    /// <summary>
    /// Activates an entitlement.
    /// </summary>
    /// <param name="entitlementId">The entitlement identifier.</param>
    /// <param name="activationId">An optional input that allows for the grouping of activations into an existing encumberance.</param>
    /// <param name="reason">Indication why the action is done.</param>
    /// <returns>The resulting entitlements.</returns>
    Entitlements Activate(string entitlementId, string activationId, ClmReason reason);

    /// <summary>
    /// Upgrade entitlement.
    /// </summary>
    /// <param name="entitlementId"></param>
    /// <param name="activationId">An optional input that allows for the grouping of activations into an existing encumberance.</param>
    /// <returns></returns>
    Entitlements Upgrade(string entitlementId, string activationId);

    /// <summary>
    /// Renews entitlement.
    /// </summary>
    /// <param name="entitlementId"></param>
    /// <param name="activationId">An optional input that allows for the grouping of activations into an existing encumberance.</param>
    /// <returns></returns>
    Entitlements Renew(string entitlementId, string activationId);

    /// <summary>
    /// Upsells entitlement.
    /// </summary>
    /// <param name="entitlementId"></param>
    /// <param name="activationId">An optional input that allows for the grouping of activations into an existing encumberance.</param>
    /// <returns></returns>
    Entitlements Upsell(string entitlementId, string activationId);


    /// <summary>
    /// Returns an activated feature
    /// </summary>
    /// <param name="product">The product identifier.</param>
    /// <param name="entitlementId">The entitlement identifier.</param>
    /// <param name="fulfillmentId">The entitlement identifier.</param>
    /// <param name="reason">
    /// The reason for the action. 
    /// </param>
    /// <exception cref="ClmException">
    /// Thrown when the activation server does not accept the request,
    /// or when the set of activations is empty.
    /// </exception>
    void ReturnActivated(
        string product,
        string entitlementId,
        string fulfillmentId,
        ClmReason reason
        );

    /// <summary>
    /// The borrow action stores the fulfillment of an existing entitlement identifier under a new activation identifier.
    /// </summary>
    /// <param name="entitlementId"></param>
    /// <param name="activationId"></param>
    /// <param name="localLicenseServerHosts"></param>
    /// <param name="expirationDate"></param>
    /// <returns></returns>
    Entitlements Borrow(string entitlementId, string activationId, string localLicenseServerHosts, DateTime? expirationDate);

    /// <summary>
    /// Associates all successfully checked out features in the given array
    /// with license server, and sets expiration date.
    /// </summary>
    /// <param name="features">
    /// An array of features.
    /// </param>
    /// <param name="localLicenseServerHosts">
    /// For borrowing only.
    /// </param>
    /// <param name="expirationDate">
    /// For borrowing only.
    /// </param>
    Entitlements BorrowFeatures(
        IClmHandle[] features,
        string localLicenseServerHosts,
        DateTime? expirationDate
        );

    /// <summary>
    /// The return borrowed action returns borrowed licenses previously borrowed with the borrow action.
    /// </summary>
    /// <param name="product">The product identifier.</param>
    /// <param name="entitlementId">The upgratentitlement identifier.</param>
    /// <param name="fulfillmentId">The entitlement identifier.</param>
    /// <param name="localLicenseServerHosts">
    /// For borrowing only.
    /// </param>
    void ReturnBorrowed(
        string product,
        string entitlementId,
        string fulfillmentId,
        string localLicenseServerHosts
        );

    #endregion

    #region Reporting

    /// <summary>
    /// Prepares an license request.
    /// </summary>
    /// <param name="entitlementId">The entitlement identifier.</param>
    /// <param name="offlineFilename">The filename.</param>
    void PrepareOfflineActivation(string entitlementId, string offlineFilename);

    /// <summary>
    /// Creates an license request.
    /// </summary>
    /// <param name="entitlementId">The entitlement identifier.</param>
    /// <param name="reason">Indication why the action is done.</param>
    /// <param name="offlineFilename">The filename.</param>
    void CreateOfflineActivationRequest(string entitlementId, ClmReason reason, string offlineFilename);

    /// <summary>
    /// Creates a license return request.
    /// </summary>
    /// <param name="entitlementId">The entitlement identifier.</param>
    /// <param name="reason">Indication why the action is done.</param>
    /// <param name="offlineFilename">The filename.</param>
    void CreateOfflineReturnActivatedRequest(string entitlementId, ClmReason reason, string offlineFilename);

    /// <summary>
    /// Queries available license response for file.
    /// </summary>
    /// <param name="offlineFilename">The filename.</param>
    void QueryOfflineActivationResponse(string offlineFilename);

    /// <summary>
    /// Processes the license response for the given file.
    /// </summary>
    /// <param name="offlineFilename">The filename.</param>
    /// <returns>Returns the resulting entitlements.</returns>
    Entitlements ProcessOfflineActivationResponse(string offlineFilename);

    #endregion

    #region Information

    /// <summary>
    /// Queries current active and deployed activatables for the given entitlement ID.
    /// </summary>
    /// <param name="entitlementId">The entitlement ID.</param>
    /// <param name="activationId">An optional (empty string if not used) input that allows for the grouping of activations into an existing encumberance.</param>
    /// <returns></returns>
    Activatables QueryActivatables(string entitlementId, string activationId);

    /// <summary>
    /// Queries activatables belonging to the same entitlement as the locators
    /// </summary>
    /// <param name="entitlementId"></param>
    Activatables QueryEntitlement(string entitlementId);

    /// <summary>
    /// Query locally available entitlements
    /// </summary>
    /// <param name="product">The product name.</param>
    /// <param name="entitlementId">The entitlement ID.</param>
    /// <param name="activationId">An optional input that allows for the grouping of activations into an existing encumberance.</param>
    /// <param name="fulfillmentId">The fulfillment ID.</param>
    /// <param name="types">The list of fulfillment types.</param>
    /// <param name="validOnly">Whether or not only active and deployed fulfillments are to be returned.</param>
    Entitlements QueryEntitlements(string product, string entitlementId, string activationId,
                                    string fulfillmentId, ClmFulfillmentKind[] types, [MarshalAs(UnmanagedType.U1)]
                                    bool validOnly);

    /// <summary>
    /// Query license information.
    /// </summary>
    /// <param name="distinctFeatureVersions">Whether only the license information of successfully verifified products is returned or not.</param>
    /// <remarks></remarks>
    FeatureInfos QueryFeatureInfos([MarshalAs(UnmanagedType.U1)] bool distinctFeatureVersions);

    /// <summary>
    /// Verifies the data stored in the trusted storage with the data available on the
    /// Activation Server.
    /// </summary>
    /// <param name="product">The product identifier.</param>
    /// <param name="entitlementId">The entitlement identifier.</param>
    /// <param name="newActivatables">
    /// <para>Newly activated activatables.</para>
    /// <para>An optional output (empty string if not used) of the activatables that have been updated since the last time this call was made.</para>
    /// </param>
    /// <param name="destroyedEntitlements">
    /// Destroyed entitlements.
    /// </param>
    /// <exception cref="ClmException">
    /// Thrown when the activation server cannot be contacted.
    /// Thrown when the activation server reports and error code indicating
    /// that the CLM process should stop.
    /// Thrown when the activation server does not accept the request.
    /// </exception>
    void VerifyActivations(
        string product,
        string entitlementId,
        ref Activatables newActivatables,
        ref Entitlements destroyedEntitlements
        );

    /// <summary>
    /// Peeks result from VerifyActivations.
    /// </summary>
    /// <param name="newActivatables">
    /// <para>Newly activated activatables.</para>
    /// <para>An optional output (empty string if not used) of the activatables that have been updated since the last time this call was made.</para>
    /// </param>
    /// <param name="destroyedEntitlements">
    /// Destroyed entitlements.
    /// </param>
    void PeekVerifyActivations(
        ref Activatables newActivatables,
        ref Entitlements destroyedEntitlements
        );

    /// <summary>
    /// Pops result from VerifyActivations.
    /// </summary>
    /// <param name="newActivatables">
    /// <para>Newly activated activatables.</para>
    /// <para>An optional output (empty string if not used) of the activatables that have been updated since the last time this call was made.</para>
    /// </param>
    /// <param name="destroyedEntitlements">
    /// Destroyed entitlements.
    /// </param>
    void PopVerifyActivations(
        ref Activatables newActivatables,
        ref Entitlements destroyedEntitlements
        );

    /// <summary>
    /// Recent verify activation timestamp.
    /// </summary>
    /// <returns>Returns null when VerifyActivations are not called yet.</returns>
    DateTime? RecentVerifyActivations();

    /// <summary>
    /// Verifies the data stored in the trusted storage with the data available on the
    /// Activation Server. Pulls registered support entitlements from the
    /// server.
    /// </summary>
    /// <exception cref="ClmException">
    /// Thrown when the activation server cannot be contacted.
    /// Thrown when the activation server reports and error code indicating
    /// that the CLM process should stop.
    /// Thrown when the activation server does not accept the request.
    /// </exception>
    void VerifySupportFeature();

    /// <summary>
    /// Verifies the data stored in the trusted storage with the data available on the
    /// Activation Server.
    /// </summary>
    /// <param name="timeServer">The URL of the time server</param>
    /// <param name="maxDifference">
    /// The system time shall not differ more than this value when compared to the 
    /// time informed by the time server (=server_time+now_time-req_time) (in seconds)
    /// </param>
    /// <exception cref="Exception">
    /// Thrown when the time server cannot be contacted
    /// Thrown when the time server reports the time other than the expected
    /// </exception>
    [return: MarshalAs(UnmanagedType.U1)]
    bool VerifySystemTime(string timeServer, uint maxDifference);

    /// <summary>
    /// Checks if the trusted storage is a server trusted storage.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsServerTrustedStorage();

    /// <summary>
    /// Checks if the application is running in a virtual machine.
    /// </summary>
    /// <returns>Returns true if the application is running in a virtual machine. Otherwise returns false. Returns false if running in a virtual machine is not allowed or if the check cannot be performed.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsVirtualMachine();

    /// <summary>
    /// Checks if the given entitlement ID is present.
    /// </summary>
    /// <param name="entitlementId"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool VerifyEntitlementId(string entitlementId);

    /// <summary>
    /// Recordeds (puts in the trusted storage) registered entitlement IDs.
    /// </summary>
    /// <param name="entitlementId"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsEntitlementRegistered(string entitlementId);

    /// <summary>
    /// Customers portal URL.
    /// </summary>
    string QueryCustomerPortal();

    /// <summary>
    /// Deliviers the product description in the given language.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <param name="productId">The product identifier.</param>
    /// <returns>The product description in the given language. Returns the localized string for the given language when found. Otherwise returns, in this order, the default localized string, the first localized string found, or the product identifier as it is.</returns>
    string QueryProductDescription(string language, string productId);

    /// <summary>
    /// Deliviers the product descriptions in the given language.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <param name="productIds">The product identifiers.</param>
    /// <returns>The product description in the given language. Returns the localized string for the given language when found. Otherwise returns, in this order, the default localized string, the first localized string found, or the product identifier as it is.</returns>
    StringDictionary QueryProductDescriptions(string language, IEnumerable<string> productIds);

    /// <summary>
    ///  Executes the license server command. This only affects the license server's operation, and does not require that it be connected.
    /// </summary>
    /// <param name="cmd">The command to send to the license manager.</param>
    /// <returns>returns 0, if successful, or a non-zero error if unsuccessful. Additional status information may be obtained by querying the FlexNet debug log.</returns>
    int ExecLicenseServer(ClmLicenseServerCommand cmd);

    /// <summary>
    /// Query license server log.
    /// </summary>
    /// <param name="filename">The encrypted log file name.</param>
    /// <param name="content">The content of the log.</param>
    /// <param name="logKinds">Kind of log entries. Specify an empty collection to get all.</param>
    /// <param name="featureNames">Feature names. Specify an empty collection to get all.</param>
    /// <param name="userNames">User names. Specify an empty collection to get all.</param>
    /// <param name="userNodes">User domain, or host name. Specify an empty collection to get all.</param>
    /// <param name="aids">Activation ID. Specify an empty collection to get all.</param>
    /// <param name="eids">Entitlement ID. Specify an empty collection to get all.</param>
    /// <param name="from">The start (start date and time) of period. The time part is optional. Specify null to get all.</param>
    /// <param name="to">The end (end date and time) of period. The time part is optional. Specify null to get all.</param>
    /// <returns>Returns the license server logs if found.</returns>
    LicenseServerLogs QueryLicenseServerLog(
        string filename,
        ClmQueryLicenseServerLogContent content,
        ClmLicenseServerLogKind[] logKinds,
        string[] featureNames,
        string[] userNames,
        string[] userNodes,
        string[] aids,
        string[] eids,
        DateTime? from,
        DateTime? to
        );

    /// <summary>
    /// Performs the requested test on the local connection.
    /// </summary>
    /// <param name="options"></param>
    /// <param name="conf"></param>
    void VerifyInternetConnection(ClmVerifyInternetConnectionOptions options, Conf conf);

    #endregion
  }

  /// <summary>
  /// 
  /// </summary>
  public interface IClmLocal : IClm
  {
    /// <summary>
    /// Updates job configuration.
    /// </summary>
    /// <param name="confJob"></param>
    /// <remarks>Windows native API only. Not available in managed API.</remarks>
    void UpdateJobConf(ConfJob confJob);

    /// <summary>
    /// Checks out a feature for given job.
    /// </summary>
    /// <param name="job">The current job. A job is used to track which features and resources a user uses.</param>
    /// <param name="feature">The feature.</param>
    /// <param name="quantity">The quantity of concurrent floating licenses that should be granted.</param>
    /// <param name="checkOutId">(Optional, for implementors) The identifier of checkout associated with this action.</param>
    /// <param name="checkOutDuplication">Preventing duplication of checkout by combining various tags.</param>
    /// <param name="pendingFeature">Returns an object that represents the successfull checkout. An instance of clm::feature_checkout is returned if pending_feature is null. In this case two objects (instance of clm::feature_checkout and clm::feature) are created. The version of the clm::feature must be given.</param>
    /// <param name="signature">The signature of checkout.</param>
    /// <returns>Returns true if an attempt to grant a floating license succeeded. Otherwise returns false.</returns>
    /// <remarks>Windows native API only. Not available in managed API.</remarks>
    [return: MarshalAs(UnmanagedType.U1)]
    bool Checkout(IClmHandle job, IClmHandle feature, int quantity, string checkOutId, ClmCheckoutDup checkOutDuplication, ref IClmHandle pendingFeature, ref IClmHandle signature);

    /// <summary>
    /// Verifies the signature.
    /// </summary>
    /// <param name="signature"></param>
    /// <returns></returns>
    /// <remarks>Windows native API only. Not available in managed API.</remarks>
    [return: MarshalAs(UnmanagedType.U1)]
    bool VerifySignature(IClmHandle signature);

    #region Activation

    /// <summary>
    /// Activates a given ASR(Activation Service Response) file and saves its contents in trusted storage.
    /// </summary>
    /// <param name="asrFile">Path to ASR file</param>
    /// <returns>Entitlements</returns>
    /// <exception cref="ClmException">When the server does not accept the request or when the ASR does not digitally secure</exception>
    Entitlements ActivateASR(string asrFile);

    /// <summary>
    /// Removes content of trusted storage.
    /// </summary>
    /// <param name="asrFile">Path to ASR file</param>
    /// <exception cref="ClmException">When the server does not accept the request or when the ASR does not digitally secure</exception>
    void ResetASR(string asrFile);

    #endregion

    #region Reporting

    /// <summary>
    /// Queries state for the available license response for file.
    /// </summary>
    /// <param name="offlineFilename">The filename.</param>
    /// <returns>Returns the state.</returns>
    ClmLicenseTransferFileState QueryOfflineActivationState(string offlineFilename);

    /// <summary>
    /// Reads activatables from an offline file.
    /// </summary>
    /// <param name="entitlementId">Entitlement ID. Specify an empty string to get all.</param>
    /// <param name="offlineFilename">The filename.</param>
    Activatables ReadOfflineActivatables(string entitlementId, string offlineFilename);

    /// <summary>
    /// Reads entitlement from an offline file.
    /// </summary>
    /// <param name="entitlementId">Entitlement ID. Specify an empty string to get all.</param>
    /// <param name="offlineFilename">The filename.</param>
    Activatables ReadOfflineEntitlement(string entitlementId, string offlineFilename);

    #endregion
  }

  /// <summary>
  /// 
  /// </summary>
  public interface IClmRemote : IClm
  {
    #region Remote

    /// <summary>
    /// Sets the time after which the connection to the server is closed if unused.
    /// </summary>
    /// <param name="maxInactiveTime"></param>
    void SetMaxInactiveTime(TimeSpan maxInactiveTime);

    /// <summary>
    /// Closes open connections maintained for this service.
    /// </summary>
    void Close();

    #endregion
  }
}
