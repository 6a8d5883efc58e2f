using System;

namespace Bririvo.Licensing.Clm
{
  /// <summary>
  /// 
  /// </summary>
  public enum ClmFactoryState
  {
    /// <summary>
    /// 
    /// </summary>
    RemoteInitialized = 2,
    /// <summary>
    /// 
    /// </summary>
    LocalInitialized = 1,
    /// <summary>
    /// 
    /// </summary>
    Uninitialized = 0,
  }

  /// <summary>
  /// Addtional options for checkout.
  /// </summary>
  [Flags]
  public enum ClmCheckoutDup : int
  {
    /// <summary>
    /// Default.
    /// </summary>
    Default = -1,
    /// <summary>
    /// All.
    /// </summary>
    All = Host | User | Disp | Id,
    /// <summary>
    /// Disp tag.
    /// </summary>
    Disp = 0x04,
    /// <summary>
    /// Host tag.
    /// </summary>
    Host = 0x02,
    /// <summary>
    /// User tag.
    /// </summary>
    User = 0x01,
    /// <summary>
    /// No tags.
    /// </summary>
    None = 0x4000,
    /// <summary>
    /// Id tag.
    /// </summary>
    Id   = 0x08,
  }

  /// <summary>
  /// Whether to do or not to do.
  /// </summary>
  [Flags]
  public enum ClmTrust
  {
    /// <summary>
    /// 
    /// </summary>
    Fully	= Restore | Host | Time,
    /// <summary>
    /// 
    /// </summary>
    Time = 0x04,
    /// <summary>
    /// 
    /// </summary>
    Host = 0x02,
    /// <summary>
    /// 
    /// </summary>
    Restore	= 0x01,
    /// <summary>
    /// Not doing nothing.
    /// </summary>
    None = 0x00,
  }

  /// <summary>
  ///
  /// </summary>
  [Flags]
  public enum ClmVerifyInternetConnectionOptions
  {
    /// <summary>
    ///
    /// </summary>
    All = Ping | ResolveHostName | OpenRemotePort | HttpRequest | CheckProxySetting,
    /// <summary>
    ///
    /// </summary>
    Ping = 0x02,
    /// <summary>
    ///
    /// </summary>
    CheckProxySetting = 0x010,
    /// <summary>
    ///
    /// </summary>
    HttpRequest = 0x08,
    /// <summary>
    ///
    /// </summary>
    OpenRemotePort = 0x04,
    /// <summary>
    ///
    /// </summary>
    ResolveHostName = 0x01,
    /// <summary>
    ///
    /// </summary>
    None = 0x00
  }

  /// <summary>
  /// The reason for an action.
  /// </summary>
  public enum ClmReason
  {
    /// <summary>
    /// Any reason.
    /// </summary>
    Any = 0x05,
    /// <summary>
    /// Reinstall. (A fulfillment already exists, but some part of it has been damaged.)
    /// </summary>
    Renew = 0x04,
    /// <summary>
    /// Upsell. (Purchase add-on features or increase limits)
    /// </summary>
    Upsell = 0x03,
    /// <summary>
    /// Upgrade. (The locator should replace an existing fulfillment.)
    /// </summary>
    Upgrade = 0x02,
    /// <summary>
    /// Rehost. (The locator may or may not replace an existing fulfillment (will if there are not enough licenses).)
    /// </summary>
    Rehost = 0x01,
    /// <summary>
    /// 
    /// </summary>
    Default = 0x00,
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmFulfillmentKind
  {
    /// <summary>
    /// 
    /// </summary>
    PublisherOverdraftActivation = 7,
    /// <summary>
    /// 
    /// </summary>
    PublisherActivation = 6,
    /// <summary>
    /// 
    /// </summary>
    ServedOverdraftActivation = 5,
    /// <summary>
    /// 
    /// </summary>
    ServedActivation = 4,
    /// <summary>
    /// 
    /// </summary>
    Emergency = 3,
    /// <summary>
    /// 
    /// </summary>
    Shortcode = 2,
    /// <summary>
    /// 
    /// </summary>
    Trial = 1,
    /// <summary>
    /// 
    /// </summary>
    Unknown = 0,
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmLicenseKind
  {
    /// <summary>
    /// 
    /// </summary>
    Dongle = 4,
    /// <summary>
    /// 
    /// </summary>
    Enterprise = 3,
    /// <summary>
    /// 
    /// </summary>
    Float = 2,
    /// <summary>
    /// 
    /// </summary>
    NodeLocked = 1,
    /// <summary>
    /// 
    /// </summary>
    Unknown = 0,
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmStateKind
  {
    /// <summary>
    /// 
    /// </summary>
    Test = 5,
    /// <summary>
    /// 
    /// </summary>
    Obsolete = 4,
    /// <summary>
    /// 
    /// </summary>
    Deployed = 3,
    /// <summary>
    /// 
    /// </summary>
    Inactive = 2,
    /// <summary>
    /// 
    /// </summary>
    Active = 1,
    /// <summary>
    /// 
    /// </summary>
    Draft = 0,
    /// <summary>
    /// 
    /// </summary>
    Unknown = -1,
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmLicenseTransferFileState
  {
    /// <summary>
    /// 
    /// </summary>
    ResponseProcessed = 5,
    /// <summary>
    /// 
    /// </summary>
    ResponseCreated = 4,
    /// <summary>
    /// 
    /// </summary>
    ResponseCreating = 3,
    /// <summary>
    /// 
    /// </summary>
    RequestCreated = 2,
    /// <summary>
    /// 
    /// </summary>
    Prepared = 1,
    /// <summary>
    /// 
    /// </summary>
    Unknown = 0,
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmLicenseServerCommand
  {
    /// <summary>
    ///
    /// </summary>
    QueryServerPort = 7,
    /// <summary>
    ///
    /// </summary>
    ServiceStopped = 6,
    /// <summary>
    ///
    /// </summary>
    ServiceRunning = 5,
    /// <summary>
    ///
    /// </summary>
    WaitReread = 4,
    /// <summary>
    ///
    /// </summary>
    RereadSynch = 3,
    /// <summary>
    ///
    /// </summary>
    Reread = 2,
    /// <summary>
    ///
    /// </summary>
    StopService = 1,
    /// <summary>
    ///
    /// </summary>
    StartServiceW = 0
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmLicenseServerLogKind
  {
    /// <summary>
    ///
    /// </summary>
    Checkin = 102,
    /// <summary>
    ///
    /// </summary>
    Upgrade = 101,
    /// <summary>
    ///
    /// </summary>
    Checkout = 100,
    /// <summary>
    ///
    /// </summary>
    Userdown = 10,
    /// <summary>
    ///
    /// </summary>
    Shutdown = 2,
    /// <summary>
    ///
    /// </summary>
    Startup = 1,
    /// <summary>
    ///
    /// </summary>
    Unknown = 0,
    /// <summary>
    ///
    /// </summary>
    Error_checkout = -100,
    /// <summary>
    ///
    /// </summary>
    ErrorTimestampWindback = -101,
    /// <summary>
    ///
    /// </summary>
    ErrorTimestampWindback24h = -102
  }

  /// <summary>
  /// 
  /// </summary>
  [Flags]
  public enum ClmQueryLicenseServerLogContent
  {
    /// <summary>
    ///
    /// </summary>
    All = Error | Eid | Aid | Feature | User,
    /// <summary>
    ///
    /// </summary>
    Error = 0x10,
    /// <summary>
    ///
    /// </summary>
    Eid = 0x08,
    /// <summary>
    ///
    /// </summary>
    Aid = 0x04,
    /// <summary>
    ///
    /// </summary>
    Feature = 0x02,
    /// <summary>
    ///
    /// </summary>
    User = 0x01,
    /// <summary>
    ///
    /// </summary>
    None = 0x00
  }

  /// <summary>
  /// 
  /// </summary>
  public enum ClmSignalKind
  {
    /// <summary>
    /// The configuration is to be read again.
    /// </summary>
    ClmSignalRereadconfig = 11,
    /// <summary>
    /// The check-out id is to be checked.
    /// </summary>
    ClmSignalCheckid = 10,
    /// <summary>
    /// 
    /// </summary>
    TrustedStorageModified = 9,
    /// <summary>
    /// 
    /// </summary>
    SystemTimeUpdated = 8,
    /// <summary>
    /// 
    /// </summary>
    SystemTimeVerified = 7,
    /// <summary>
    /// 
    /// </summary>
    DefaultJobReinitialized = 6,
    /// <summary>
    /// 
    /// </summary>
    SupportFeatureUpdated = 5,
    /// <summary>
    /// 
    /// </summary>
    VerifySupportFeatureDone = 4,
    /// <summary>
    /// 
    /// </summary>
    PendingFeaturesCheckedIn = 3,
    /// <summary>
    /// 
    /// </summary>
    DestroyedFulfillments = 2,
    /// <summary>
    /// 
    /// </summary>
    NewActivatables = 1,
    /// <summary>
    /// 
    /// </summary>
    VerifyActivationsDone = 0,
  }

  /// <summary>
  /// 
  /// </summary>
  [Flags]
  public enum ClmOperation
  {
    /// <summary>
    /// 
    /// </summary>
    All = Activate | Upgrade | Return | ActivateASR | ResetASR | Borrow | ReturnBorrowed | Checkout,
    /// <summary>
    /// Operations that need no licence server.
    /// </summary>
    LocalOnly = ActivateASR | ResetASR | Checkout,
    /// <summary>
    /// 
    /// </summary>
    Checkout = 0x80,
    /// <summary>
    /// 
    /// </summary>
    ReturnBorrowed = 0x40,
    /// <summary>
    /// 
    /// </summary>
    Borrow = 0x20,
    /// <summary>
    /// 
    /// </summary>
    ResetASR = 0x10,
    /// <summary>
    /// 
    /// </summary>
    ActivateASR = 0x08,
    /// <summary>
    /// 
    /// </summary>
    Return = 0x04,
    /// <summary>
    /// 
    /// </summary>
    Upgrade = 0x02,
    /// <summary>
    /// 
    /// </summary>
    Activate = 0x01,
    /// <summary>
    /// 
    /// </summary>
    None = 0x00,
  }
}
