using System;
using System.Reflection;

namespace GARRALIA.DataInterchange
{
    public enum MinerMinerProductCode : int
    {
        None = 0,
        Engine = 1,
        EngineViewer = 2,
        ArcFMViewer = 3,
        ResponderDispatch = 4,
        ArcFM = 5,
        Designer = 6,
        Server = 7,
        ResponderDataServices = 8,
        ResponderPrediction = 9,
        ServerReader = 10,
        ServerAdvanced = 11
    }
    enum mmLicenseStatus : int
    {
        /// <summary>
        /// Available. License is available for checkout.
        /// </summary>
        mmLicenseAvailable = 10,

        /// <summary>
        /// Not licensed. There is no license for the product and the license period has expired.
        /// </summary>
        mmLicenseNotLicensed = 20,

        /// <summary>
        /// Unavailable. There is no available license for the product at this time.
        /// </summary>
        mmLicenseUnavailable = 30,

        /// <summary>
        /// Failure. The license is not installed correctly.
        /// </summary>
        mmLicenseFailure = 40,

        /// <summary>
        /// Already Initialized. An attempt was made to check out a license after one had already been
        /// checked out.
        /// </summary>
        mmLicenseAlreadyInitialized = 50,

        /// <summary>
        /// Not Initialized. An attempt was made to checkin a license before one was checked out.
        /// </summary>
        mmLicenseNotInitialized = 60,

        /// <summary>
        /// Licensed. A license has been successfully checked out.
        /// </summary>
        mmLicenseCheckedOut = 70,

        /// <summary>
        /// Not Licensed. A license has been successfully checked in.
        /// </summary>
        mmLicenseCheckedIn = 80,

        /// <summary>
        /// Retired. Thanks for using Miner and Miner software. Please let us know how we can foster 
        /// future projects with you.
        /// </summary>
        mmLicenseRetired = 90
    }
    internal class MinerMinerLicenseManager
    {
        /// <summary>
        /// The ArcFM interop assembly is found by name through reflection, so this project has no
        /// build-time reference to it.
        /// </summary>
        private const string MINER_DLL = "Miner.Interop.System";
        private const string APP_INIT_TYPE_INTERFACE = "Miner.Interop.IMMAppInitialize";
        private const string APP_INIT_TYPE_CLASS = "Miner.Interop.MMAppInitializeClass";
        private const string PRODUCT_CODE_ENUM_TYPE = "Miner.Interop.mmProductCode";
        private static object _appInitInterface;

        #region DLL Access API

        private static Type GetAppInitInterface
        {
            get
            {
                // LoadWithPartialName returns null when the assembly is not found; callers treat
                // null as ArcFM not installed.
                var assm = Assembly.LoadWithPartialName(MINER_DLL);
                if (assm == null)
                    return null;
                return assm.GetType(APP_INIT_TYPE_INTERFACE, false);
            }
        }

        private static Type GetAppInitClass
        {
            get
            {
                var assm = Assembly.LoadWithPartialName(MINER_DLL);
                if (assm == null)
                    return null;
                return assm.GetType(APP_INIT_TYPE_CLASS, false);
            }
        }

        public static bool MinerMinerDllsAvailable
        {
            get
            {
                try
                {
                    return
                        GetAppInitInterface != null &&
                        GetAppInitClass != null;
                }
                catch (Exception ex)
                {
                    Util.Logger.LogError("Could not load " + MINER_DLL, ex);
                    return false;
                }
            }
        }
        #endregion DLL Access API

        private MinerMinerProductCode _checkedOutLicense = MinerMinerProductCode.None;
        /// <summary>
        /// This static value is the process-wide license state read from the ArcFM initializer;
        /// only one license may be checked out per process.
        /// </summary>
        private static MinerMinerProductCode CHECKED_OUT_LICENSE
        {
            get
            {
                // Without an initializer instance, nothing has been checked out.
                if (MinerMinerLicenseManager._appInitInterface == null)
                    return MinerMinerProductCode.None;
                var result = GetAppInitInterface.GetMethod("InitializedProduct").Invoke(_appInitInterface, null);
                return (MinerMinerProductCode)result;
            }
            set
            {
                // Setting the same value does nothing, so repeated loads of a file with the same
                // level are harmless.
                if (value == CHECKED_OUT_LICENSE)
                    return;

                // Once created, the initializer is never replaced, so a second product code is
                // refused.
                if (MinerMinerLicenseManager._appInitInterface != null)
                {
                    Util.Logger.LogError("Re-initializing checked-out license.  Not allowed.");
                    throw new InvalidOperationException("Cannot re-initalize license.");
                }

                if (value != MinerMinerProductCode.None)
                {
                    _appInitInterface = Activator.CreateInstance(GetAppInitClass);

                    var result = GetAppInitInterface.GetMethod("Initialize").Invoke(_appInitInterface, new object[] { (int)value });

                    // Only CheckedOut and AlreadyInitialized count as success; every other status
                    // resets the level to None and throws.
                    switch ((mmLicenseStatus)result)
                    {
                        case mmLicenseStatus.mmLicenseCheckedOut:
                            Util.Logger.LogEvent("Checked out miner and miner license: " + value);
                            break;
                        case mmLicenseStatus.mmLicenseAlreadyInitialized:
                            Util.Logger.LogEvent("Checked out miner and miner license: " + value + ". Result: Already initialized");
                            break;
                        case mmLicenseStatus.mmLicenseAvailable:
                        case mmLicenseStatus.mmLicenseNotLicensed:
                        case mmLicenseStatus.mmLicenseUnavailable:
                        case mmLicenseStatus.mmLicenseFailure:
                        case mmLicenseStatus.mmLicenseNotInitialized:
                        case mmLicenseStatus.mmLicenseCheckedIn:
                        case mmLicenseStatus.mmLicenseRetired:
                            // _appInitInterface is already set at this point, so this reset to
                            // None also reaches the re-initialize check above whenever the current
                            // level is not None.
                            MinerMinerLicenseManager.CHECKED_OUT_LICENSE = MinerMinerProductCode.None;
                            throw new Exception("Error checking out Miner & Miner license: " + (mmLicenseStatus)result);
                    }
                }
            }
        }

        public MinerMinerLicenseManager()
        {
        }

        /// <summary>
        /// Controls which license of Miner & Miner is checked out by the process.
        /// 
        /// NOTE: You can only checkout one license per process, and you can only set a different license by re-starting the process AFTER checking in the current license.
        /// </summary>
        public MinerMinerProductCode CheckedOutLicense
        {
            get { return _checkedOutLicense; }
            set
            {
                // Clearing the level only resets this instance's value; the process-wide license
                // is not checked in.
                if (value == MinerMinerProductCode.None)
                {
                    _checkedOutLicense = MinerMinerProductCode.None;
                }
                else
                {
                    if (MinerMinerLicenseManager.CHECKED_OUT_LICENSE == MinerMinerProductCode.None)
                    {
                        MinerMinerLicenseManager.CHECKED_OUT_LICENSE = value;
                        _checkedOutLicense = value;
                    }
                    else
                    {
                        // Another instance asking for the license already held shares it instead
                        // of failing.
                        if (MinerMinerLicenseManager.CHECKED_OUT_LICENSE == value)
                        {
                            _checkedOutLicense = value;
                        }
                        else
                            throw new Exception("Only one ArcFM license checkout allowed per process.  You must re-start the process to get another ArcFM license type.");
                    }
                }

            }
        }
    }

}
