// Stand-in for the CLM licence engine (the native part of this assembly, Module1.cs, which cannot be
// built); only the members 015's LicenseManager calls. Like a licence server that holds no licence, it
// always refuses: no feature is ever checked out.
using System;
using System.Collections.Generic;

namespace Bririvo.Licensing.Clm
{
  /// <summary>
  /// Thrown by ClmFactory.Clm before initialization, by InitializeLocal on a null configuration,
  /// and by each ClmLocal operation that would need a licence.
  /// </summary>
  public class ClmException : Exception
  {
    public ClmException(string message) : base(message) { }
  }

  /// <summary>
  /// Holds nothing; it is only stored in Conf.DefaultJob and handed back by QueryJobConf.
  /// </summary>
  public class ConfJob
  {
  }

  /// <summary>
  /// ClmLocal keeps the Conf instance it was given, not a copy, so UpdateJobConf writes DefaultJob
  /// into the caller's object.
  /// </summary>
  public class Conf
  {
    public string AppProduct { get; set; }
    public string AppVersion { get; set; }
    public DateTime AppBuildDate { get; set; }
    public ConfJob DefaultJob { get; set; }
    public ClmOperation VMPermittedOperations { get; set; }
  }

  public class SignalEventArgs : EventArgs
  {
    /// <summary>
    /// Nullable, so a signal can carry no kind; no member here raises Signal.
    /// </summary>
    public ClmSignalKind? SignalKind { get; set; }
  }

  /// <summary>
  /// Plain collection types; the query methods hand back new empty instances, never null.
  /// </summary>
  public class Entitlements : List<string> { }
  public class Activatables : List<string> { }
  public class FeatureInfos : List<string> { }
  public class LicenseServerLogs : List<string> { }
  public class StringDictionary : Dictionary<string, string> { }

  /// <summary>
  /// InitializeLocal must run before Clm is read. Uninitialize and Dispose only drop the ClmLocal,
  /// so Clm throws again afterwards, and a later InitializeLocal builds a fresh one with the new
  /// Conf.
  /// </summary>
  public sealed class ClmFactory : IDisposable
  {
    private ClmLocal m_clm;

    public ClmLocal Clm
    {
      get
      {
        // Reading Clm before InitializeLocal, or after Uninitialize or Dispose, throws
        // ClmException instead of returning null.
        if (m_clm == null) throw new ClmException("CLM is not initialized");
        return m_clm;
      }
    }

    public void InitializeLocal(Conf conf, bool restricted)
    {
      // The check comes before the assignment, so a null conf leaves any earlier ClmLocal in
      // place.
      if (conf == null) throw new ClmException("No configuration");
      m_clm = new ClmLocal(conf);
    }

    public void Uninitialize()
    {
      m_clm = null;
    }

    public void Dispose()
    {
      m_clm = null;
    }
  }

  /// <summary>
  /// Local licensing with empty trusted storage: features can be created and freed, checkouts are refused.
  /// </summary>
  public sealed class ClmLocal : IClmLocal
  {
    /// <summary>
    /// Opaque feature handle: it keeps the feature name and a process-wide serial number; the
    /// version passed to CreateFeature is not kept.
    /// </summary>
    private sealed class Handle : IClmHandle
    {
      private static long s_next;
      public readonly string Name;
      /// <summary>
      /// Interlocked.Increment gives concurrent constructions distinct numbers. The counter is
      /// static, so the first handle in the process gets 1 and the next gets 2, across all ClmLocal
      /// instances.
      /// </summary>
      public Handle(string name) { Name = name; RawValue = System.Threading.Interlocked.Increment(ref s_next); }
      public long RawValue { get; private set; }
    }

    private Conf m_conf;
#pragma warning disable 67
    public event EventHandler<SignalEventArgs> Signal;
#pragma warning restore 67

    /// <summary>
    /// The constructor is internal, so outside code gets a ClmLocal only through
    /// ClmFactory.InitializeLocal.
    /// </summary>
    internal ClmLocal(Conf conf) { m_conf = conf; }

    /// <summary>
    /// Creates a fresh exception on each call, thrown at each site that refuses.
    /// </summary>
    private static ClmException NoLicence() { return new ClmException("No licence available"); }

    /// <summary>
    /// The configuration calls read or replace the stored Conf.
    /// </summary>
    public Conf QueryConf() { return m_conf; }
    public void UpdateConf(Conf conf, bool skipSupportFeatureVerificaton) { m_conf = conf; }
    public ConfJob QueryJobConf() { return m_conf.DefaultJob; }
    public void UpdateJobConf(ConfJob confJob) { m_conf.DefaultJob = confJob; }
    /// <summary>
    /// Each call makes a new handle, so two calls with the same name give handles with different
    /// RawValue.
    /// </summary>
    public IClmHandle CreateFeature(string name, string version) { return new Handle(name); }
    public bool IsFeaturePending(IClmHandle feature, ref int quantity) { return false; }
    public bool IsFeaturePending(IClmHandle feature) { return false; }
    public void FreeFeature(IClmHandle feature) { }
    public FeatureInfos QueryFeatureInfo(IClmHandle feature, bool distinctFeatureVersions) { return new FeatureInfos(); }
    /// <summary>
    /// Both Checkout overloads refuse by returning false and leave pendingFeature and signature as
    /// the caller passed them; the quantity, id and duplication mode are not looked at.
    /// </summary>
    public bool Checkout(IClmHandle job, IClmHandle feature, int quantity, string checkOutId, ClmCheckoutDup checkOutDuplication, ref IClmHandle pendingFeature) { return false; }
    public bool Checkout(IClmHandle job, IClmHandle feature, int quantity, string checkOutId, ClmCheckoutDup checkOutDuplication, ref IClmHandle pendingFeature, ref IClmHandle signature) { return false; }
    public bool VerifySignature(IClmHandle signature) { return false; }
    /// <summary>
    /// No feature is ever checked out, so there is no property to read, and this throws instead of
    /// returning a value.
    /// </summary>
    public string QueryProperty(IClmHandle pendingFeature, string prop) { throw NoLicence(); }
    public bool IsNodeLocked(IClmHandle pendingFeature) { return false; }
    public bool IsFloat(IClmHandle pendingFeature) { return false; }
    /// <summary>
    /// Check-in and the pending-feature verification do nothing and do not throw, so release paths
    /// complete.
    /// </summary>
    public void Checkin(IClmHandle pendingFeature, bool force) { }
    public void Checkin(IClmHandle pendingFeature) { }
    public void VerifyPendingFeatures(string product, string entitlementId) { }
    /// <summary>
    /// Each activation, upgrade, renewal, borrow, return and offline-transfer operation throws the
    /// no-licence ClmException.
    /// </summary>
    public Entitlements Activate(string entitlementId, string activationId, ClmReason reason) { throw NoLicence(); }
    public Entitlements Upgrade(string entitlementId, string activationId) { throw NoLicence(); }
    public Entitlements Renew(string entitlementId, string activationId) { throw NoLicence(); }
    public Entitlements Upsell(string entitlementId, string activationId) { throw NoLicence(); }
    public void ReturnActivated(string product, string entitlementId, string fulfillmentId, ClmReason reason) { throw NoLicence(); }
    public Entitlements Borrow(string entitlementId, string activationId, string localLicenseServerHosts, DateTime? expirationDate) { throw NoLicence(); }
    public Entitlements BorrowFeatures(IClmHandle[] features, string localLicenseServerHosts, DateTime? expirationDate) { throw NoLicence(); }
    public void ReturnBorrowed(string product, string entitlementId, string fulfillmentId, string localLicenseServerHosts) { throw NoLicence(); }
    public void PrepareOfflineActivation(string entitlementId, string offlineFilename) { throw NoLicence(); }
    public void CreateOfflineActivationRequest(string entitlementId, ClmReason reason, string offlineFilename) { throw NoLicence(); }
    public void CreateOfflineReturnActivatedRequest(string entitlementId, ClmReason reason, string offlineFilename) { throw NoLicence(); }
    public void QueryOfflineActivationResponse(string offlineFilename) { throw NoLicence(); }
    public Entitlements ProcessOfflineActivationResponse(string offlineFilename) { throw NoLicence(); }
    /// <summary>
    /// The queries that return collections give new empty ones.
    /// </summary>
    public Activatables QueryActivatables(string entitlementId, string activationId) { return new Activatables(); }
    public Activatables QueryEntitlement(string entitlementId) { return new Activatables(); }
    public Entitlements QueryEntitlements(string product, string entitlementId, string activationId, string fulfillmentId, ClmFulfillmentKind[] types, bool validOnly) { return new Entitlements(); }
    public FeatureInfos QueryFeatureInfos(bool distinctFeatureVersions) { return new FeatureInfos(); }
    /// <summary>
    /// The ref collections come back exactly as they were passed.
    /// </summary>
    public void VerifyActivations(string product, string entitlementId, ref Activatables newActivatables, ref Entitlements destroyedEntitlements) { }
    public void PeekVerifyActivations(ref Activatables newActivatables, ref Entitlements destroyedEntitlements) { }
    public void PopVerifyActivations(ref Activatables newActivatables, ref Entitlements destroyedEntitlements) { }
    /// <summary>
    /// Null: no verification time is recorded.
    /// </summary>
    public DateTime? RecentVerifyActivations() { return null; }
    public void VerifySupportFeature() { }
    /// <summary>
    /// These yes-or-no checks all answer false.
    /// </summary>
    public bool VerifySystemTime(string timeServer, uint maxDifference) { return false; }
    public bool IsServerTrustedStorage() { return false; }
    public bool IsVirtualMachine() { return false; }
    public bool VerifyEntitlementId(string entitlementId) { return false; }
    public bool IsEntitlementRegistered(string entitlementId) { return false; }
    public string QueryCustomerPortal() { return ""; }
    public string QueryProductDescription(string language, string productId) { return ""; }
    public StringDictionary QueryProductDescriptions(string language, IEnumerable<string> productIds) { return new StringDictionary(); }
    /// <summary>
    /// Running a licence-server command throws, as do the ASR and offline-state operations below.
    /// </summary>
    public int ExecLicenseServer(ClmLicenseServerCommand cmd) { throw NoLicence(); }
    public LicenseServerLogs QueryLicenseServerLog(string filename, ClmQueryLicenseServerLogContent content, ClmLicenseServerLogKind[] logKinds, string[] featureNames, string[] userNames, string[] userNodes, string[] aids, string[] eids, DateTime? from, DateTime? to) { return new LicenseServerLogs(); }
    /// <summary>
    /// Returns without throwing, whatever options and Conf are given.
    /// </summary>
    public void VerifyInternetConnection(ClmVerifyInternetConnectionOptions options, Conf conf) { }
    public Entitlements ActivateASR(string asrFile) { throw NoLicence(); }
    public void ResetASR(string asrFile) { throw NoLicence(); }
    public ClmLicenseTransferFileState QueryOfflineActivationState(string offlineFilename) { throw NoLicence(); }
    public Activatables ReadOfflineActivatables(string entitlementId, string offlineFilename) { throw NoLicence(); }
    public Activatables ReadOfflineEntitlement(string entitlementId, string offlineFilename) { throw NoLicence(); }
  }
}
