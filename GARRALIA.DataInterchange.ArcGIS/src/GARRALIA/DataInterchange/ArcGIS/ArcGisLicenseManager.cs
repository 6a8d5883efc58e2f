/*
 * Binds the process to an ArcGIS runtime and checks out a license for it. Every license path first
 * makes sure a runtime is active, binding to Desktop when none is. CheckedOutLicenseLevel and
 * LicenseLevelAvailable read license state and map ESRI product codes onto the coarser
 * ArcGisLicenseLevel values. Initialize checks out a license once per process under a lock and
 * then sets IsInitialized. LicenseLevelAvailable and Initialize hand their ArcObjects work to a
 * shared dedicated thread, and Initialize rethrows failures from that thread as
 * ArcGISLicenseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;
using GARRALIA.Util;
using GARRALIA.Util.Threading;

namespace GARRALIA.DataInterchange.ArcGIS
{
    /// <summary>
    /// EXPERIMENTAL: This class handles the ArcGIS framework and license for any process using geoprocessing tools.
    /// </summary>
    ///<devdoc>
    /// ModuleType=MergeModule
    /// </devdoc>
    public static class ArcGisLicenseManager
    {
        /// <summary>
        /// Serializes Initialize so two callers cannot both pass the IsInitialized check and check
        /// out a license at the same time.
        /// </summary>
        static readonly object _initializationLock = new object();
        /// <summary>
        /// Shared by LicenseLevelAvailable and Initialize, whose ArcObjects calls go through this
        /// thread's Invoke; the caller reads the captured result or exception after Invoke returns.
        /// </summary>
        static DedicatedThread _arcObjectsThread = new DedicatedThread("ArcGIS License Manager Thread");

        /// <summary>
        /// Editor-level product codes, the same Standard and Advanced pair that
        /// CheckedOutLicenseLevel maps to Editor.
        /// </summary>
        static List<esriProductCode> editorCodes = new List<esriProductCode>
                                                   {
                                                       esriProductCode.esriProductCodeStandard,
                                                       esriProductCode.esriProductCodeAdvanced
                                                   };

        /// <summary>
        /// Reader-level counterpart of the list above.
        /// </summary>
        static List<esriProductCode> readerCodes = new List<esriProductCode>
                                                   {
                                                       esriProductCode.esriProductCodeBasic
                                                   };


        static bool boundToRunTime = false;

        /// <summary>
        /// Initializes the static <see cref="ArcGisLicenseManager"/> class.
        /// </summary>
        static ArcGisLicenseManager()
        {
            // Starts false, so the first Initialize call performs the checkout.
            IsInitialized = false;
        }

        /// <summary>
        /// Binds to runtime.
        /// </summary>
        /// <exception cref="System.Exception">Could not bind to Engine or Desktop runtime. The process must bind to one of these even when using an ArcServer license.</exception>
        private static void BindToRuntime()
        {
            // Bind to Desktop or Engine if not already bound
            if (RuntimeManager.ActiveRuntime == null
                && !RuntimeManager.Bind(ProductCode.Desktop))
            {
                // Thrown only when no runtime is active and binding to Desktop fails; a runtime
                // that is already active is accepted whatever its product.
                throw new Exception(
                    "Could not bind to Engine or Desktop runtime. The process must bind to one of these even when using an ArcServer license.");
            }
        }
        /// <summary>
        /// Gets the esri product code for the currently checked out licence
        /// </summary>
        /// <value>The licence level.</value>
        public static ArcGisLicenseLevel CheckedOutLicenseLevel
        {
            get
            {
                // Any failure, including a failed bind or COM creation, falls into the empty catch
                // and yields None, so callers cannot tell an error from having no license.
                try
                {
                    BindToRuntime();
                    {
                        // Creates a COM license-info object from a fixed class id; its
                        // DefaultProduct decides the level.
                        var _aoInit = (ESRILicenseInfo) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("2CCA83E3-EFE4-4CBA-9852-6C0C7521AD8E")));
                        ArcGisLicenseLevel toReturn;
                        // Reader, ReaderPro and Basic map to Reader, and Standard and Advanced map
                        // to Editor, so a DefaultProduct of Advanced returns Editor. Any other
                        // code returns None.
                        switch (_aoInit.DefaultProduct)
                        {
                            case esriProductCode.esriProductCodeReader:
                            case esriProductCode.esriProductCodeReaderPro:
                            case esriProductCode.esriProductCodeBasic:
                                toReturn = ArcGisLicenseLevel.Reader;
                                break;
                            case esriProductCode.esriProductCodeStandard:
                            case esriProductCode.esriProductCodeAdvanced:
                                toReturn = ArcGisLicenseLevel.Editor;
                                break;
                            default:
                                toReturn = ArcGisLicenseLevel.None;
                                break;
                        }

                        // Releases the COM object before returning instead of waiting for garbage
                        // collection.
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_aoInit);
                        return toReturn;
                    }
                }
                catch
                {
                }
                // Reached only when an exception was swallowed above.
                return ArcGisLicenseLevel.None;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Registers the function to the managed license manager to control initialization and shutdown
        /// </summary>
        public static void ExtensionInitialize()
        {
            // Sets the flag without checking out a license, so any later Initialize call returns
            // at once.
            IsInitialized = true;
        }

        /// <summary>
        /// Determines whether a LicenseLevel is available
        /// </summary>
        /// <param name="licenseLevel">The license level that should be checked.</param>
        /// <returns><c>true</c> if the the supplied license level is available; otherwise, <c>false</c>.</returns>
        public static bool LicenseLevelAvailable(ArcGisLicenseLevel licenseLevel)
        {
            // Assigned inside the delegate and read after Invoke returns; it stays false when no
            // case matches.
            bool result = false;
            try
            {
                // Binds on the calling thread before the work is handed off; a bind failure goes
                // to the catch below and returns false.
                BindToRuntime();

                _arcObjectsThread.Invoke(
                    () =>
                    {
                        // These are license product codes, a separate enum from the
                        // esriProductCode values used in CheckedOutLicenseLevel.
                        var arcserverCode = esriLicenseProductCode.esriLicenseProductCodeArcServer;
                        var arceditorCodes = new List<esriLicenseProductCode>
                                           {
                                               esriLicenseProductCode.esriLicenseProductCodeStandard,
                                               esriLicenseProductCode.esriLicenseProductCodeAdvanced
                                           };
                        var arcreaderCode = esriLicenseProductCode.esriLicenseProductCodeBasic;
                        // Creates a COM license initializer from a fixed class id; here it is only
                        // queried and nothing is checked out.
                        var _aoInit = (AoInitialize) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("E01BE902-CC85-4B13-A828-02E789E0DDA9")));
                        {
                            switch (licenseLevel)
                            {
                                case ArcGisLicenseLevel.Server:
                                    result = _aoInit.IsProductCodeAvailable(arcserverCode) == esriLicenseStatus.esriLicenseAvailable;
                                    break;
                                case ArcGisLicenseLevel.Editor:
                                    // Editor counts as available if either Standard or Advanced
                                    // reports available. Any stops at the first hit, so with
                                    // Standard available, Advanced is never queried.
                                    result = arceditorCodes.Any(code => _aoInit.IsProductCodeAvailable(code) == esriLicenseStatus.esriLicenseAvailable);
                                    break;
                                case ArcGisLicenseLevel.Reader:
                                    result = _aoInit.IsProductCodeAvailable(arcreaderCode) == esriLicenseStatus.esriLicenseAvailable;
                                    break;
                                case ArcGisLicenseLevel.None:
                                    // None needs no license, so it always reports available and
                                    // the delegate returns at once.
                                    result = true;
                                    return;
                            }

                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_aoInit);
                        }
                    });
            }
            catch (Exception ex)
            {
                // Errors from binding or from the ArcObjects calls are logged and reported as
                // unavailable rather than rethrown.
                Logger.LogError("Error checking if ArcGIS License is available.", ex);
                return false;
            }
            return result;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="licenseLevel">The esriProductCode of the license that should be initialized.</param>
        public static void Initialize(ArcGisLicenseLevel licenseLevel)
        {
            // This code is single threaded
            lock (_initializationLock)
            {
                // After the first success, later calls return without looking at licenseLevel, so
                // asking for a different level has no effect.
                if (IsInitialized == true) return;
                // Holds any exception raised on the ArcObjects thread so it can be rethrown on the
                // calling thread.
                Exception bindingException = null;

                _arcObjectsThread.Invoke(
                    delegate
                    {
                        try
                        {
                            BindToRuntime();

                            {
                                // Server tries the license initializer first, while Editor and
                                // Reader bind through RuntimeManager.BindLicense at the Standard
                                // and Basic levels.
                                switch (licenseLevel)
                                {
                                    case ArcGisLicenseLevel.Server:
                                        try
                                        {
                                            var initType = esriLicenseProductCode.esriLicenseProductCodeArcServer;
                                            var aoInitialize =
                                                (AoInitialize)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("E01BE902-CC85-4B13-A828-02E789E0DDA9")));
                                            // The server license is initialized only when it
                                            // reports available; otherwise nothing is checked out
                                            // and no exception is raised.
                                            if (aoInitialize.IsProductCodeAvailable(initType) ==
                                                esriLicenseStatus.esriLicenseAvailable)
                                            {
                                                var licenceStatus = aoInitialize.Initialize(initType);
                                                if (licenceStatus == esriLicenseStatus.esriLicenseAlreadyInitialized ||
                                                    licenceStatus == esriLicenseStatus.esriLicenseCheckedOut)
                                                {
                                                    licenceStatus = aoInitialize.Initialize(initType);
                                                }
                                            }
                                            // Skipped when a call above throws; that case takes
                                            // the fallback in the catch.
                                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(aoInitialize);
                                        }
                                        catch (Exception e)
                                        {
                                            // Any exception on the server path falls back to
                                            // BindLicense with Server and Standard; if that also
                                            // throws, the outer catch records it.
                                            Logger.LogError(
                                                "Exception binding to ArcServer product license. Trying the legacy way.",
                                                e);
                                            RuntimeManager.BindLicense(ProductCode.Server, LicenseLevel.Standard);
                                        }
                                        break;
                                    case ArcGisLicenseLevel.Editor:
                                        RuntimeManager.BindLicense(ProductCode.Desktop, LicenseLevel.Standard);
                                        break;
                                    case ArcGisLicenseLevel.Reader:
                                        RuntimeManager.BindLicense(ProductCode.Desktop, LicenseLevel.Basic);
                                        break;
                                    // None binds the runtime only and checks out no license, yet
                                    // the manager is still marked initialized.
                                    case ArcGisLicenseLevel.None:
                                        break;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Stored rather than thrown so the failure is carried back from the
                            // ArcObjects thread.
                            bindingException = e;
                        }
                        return;
                    }
                );
                if (bindingException != null)
                {
                    // Wraps the original exception and leaves IsInitialized false, so a later call
                    // can try again.
                    throw new ArcGISLicenseException("Could not bind to ArcGIS license (level: " + licenseLevel + ")", bindingException);
                }
                // Set only when no exception was recorded, and still inside the lock.
                IsInitialized = true;
            }
        }
    }
}
