using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.ServiceProcess;
using GARRALIA.FieldServer;
using GARRALIA.Util;
using GARRALIA.Wpf;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// A view model for managing the setup of the Server
    /// </summary>
    public class ServerViewModel : SetupTaskViewModel
    {
        /// <summary>
        /// Each backing field below is raised through RaisePropertyChanged only when its value
        /// actually changes, so a reload with identical values raises no notifications.
        /// </summary>
        private string _serverFriendlyName;
        private string _cacheDirectory;
        private int _solutionInstancesToCache;
        private bool _keepCopyDownloadedSolutions;
        private bool _checkoutArcGISLicense;
        private bool _enableAutomaticLicenseUsageReporting;
        private string _solutionsPath;
        private string _projectCachePath;
        private bool _enableBasicMap;
        /// <summary>
        /// Held by reference: the list loaded from the server is the same instance sent back on
        /// save, so edits to its contents do not raise a change notification.
        /// </summary>
        private List<string> _internetUrlsToCheck;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerViewModel"/> class.
        /// </summary>
        public ServerViewModel()
            : base()
        {
            // Fixed name, unlike TaskDescription, which takes the OEM short name from
            // Configuration.
            TaskName = "MidaLia Server configuration";
            TaskDescription = "Configure the " + Configuration.OEM.ShortName + " Server.";

            // The command ignores its parameter and is never disabled; validation happens inside
            // SaveTask.
            SaveCommand = new DelegateCommand(o => SaveTask());
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports run task setup.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance supports run task setup; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsRunTaskSetup
        {
            // Only SaveCommand writes settings; there is no automatic setup step for this task.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        public string ServerFriendlyName
        {
            get
            {
                return _serverFriendlyName;
            }
            set
            {
                if (_serverFriendlyName != value)
                {
                    _serverFriendlyName = value;
                    RaisePropertyChanged(() => ServerFriendlyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the cache directory.
        /// </summary>
        public string CacheDirectory
        {
            get
            {
                return _cacheDirectory;
            }
            set
            {
                if (_cacheDirectory != value)
                {
                    _cacheDirectory = value;
                    RaisePropertyChanged(() => CacheDirectory);
                }
            }
        }

        /// <summary>
        /// Gets or sets the solution instances to cache.
        /// </summary>
        public int SolutionInstancesToCache
        {
            get
            {
                return _solutionInstancesToCache;
            }
            set
            {
                if (_solutionInstancesToCache != value)
                {
                    _solutionInstancesToCache = value;
                    RaisePropertyChanged(() => SolutionInstancesToCache);
                }
            }
        }

        /// <summary>
        /// Gets or sets the keep copy downloaded solutions.
        /// </summary>
        public bool KeepCopyDownloadedSolutions
        {
            get
            {
                return _keepCopyDownloadedSolutions;
            }
            set
            {
                if (_keepCopyDownloadedSolutions != value)
                {
                    _keepCopyDownloadedSolutions = value;
                    RaisePropertyChanged(() => KeepCopyDownloadedSolutions);
                }
            }
        }

        /// <summary>
        /// Gets or sets the checkout ArcGIS license.
        /// </summary>
        public bool CheckoutArcGISLicense
        {
            get
            {
                return _checkoutArcGISLicense;
            }
            set
            {
                if (_checkoutArcGISLicense != value)
                {
                    _checkoutArcGISLicense = value;
                    RaisePropertyChanged(() => CheckoutArcGISLicense);
                }
            }
        }

        /// <summary>
        /// Gets or sets the enable automatic license usage reporting.
        /// </summary>
        public bool EnableAutomaticLicenseUsageReporting
        {
            get
            {
                return _enableAutomaticLicenseUsageReporting;
            }
            set
            {
                if (_enableAutomaticLicenseUsageReporting != value)
                {
                    _enableAutomaticLicenseUsageReporting = value;
                    RaisePropertyChanged(() => EnableAutomaticLicenseUsageReporting);
                }
            }
        }

        /// <summary>
        /// Gets or sets the solutions path.
        /// </summary>
        /// <value>
        /// The solutions path.
        /// </value>
        public string SolutionsPath
        {
            get
            {
                return _solutionsPath;
            }
            set
            {
                if (_solutionsPath != value)
                {
                    _solutionsPath = value;
                    RaisePropertyChanged(() => SolutionsPath);
                }
            }
        }

        /// <summary>
        /// Gets or sets the project cache path.
        /// </summary>
        /// <value>
        /// The project cache path.
        /// </value>
        public string ProjectCachePath
        {
            get
            {
                return _projectCachePath;
            }
            set
            {
                if (_projectCachePath != value)
                {
                    _projectCachePath = value;
                    RaisePropertyChanged(() => ProjectCachePath);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable basic map].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable basic map]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableBasicMap
        {
            get
            {
                return _enableBasicMap;
            }
            set
            {
                if (_enableBasicMap != value)
                {
                    _enableBasicMap = value;
                    RaisePropertyChanged(() => EnableBasicMap);
                }
            }
        }

        /// <summary>
        /// Gets or sets the internet urls to check.
        /// </summary>
        public List<string> InternetUrlsToCheck
        {
            get
            {
                return _internetUrlsToCheck;
            }
            set
            {
                if (_internetUrlsToCheck != value)
                {
                    _internetUrlsToCheck = value;
                    RaisePropertyChanged(() => InternetUrlsToCheck);
                }
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public DelegateCommand SaveCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Saves the task.
        /// </summary>
        public void SaveTask()
        {
            // Every exit path overwrites this status, with either a success or a "Save Failed"
            // message.
            TaskStatus = "Saving...";

            IFieldServerService fieldServer = null;

            try
            {
                // The credential carries only a logon type and account type, and no user name or
                // password is set on it here.
                Credential credential = new Credential
                {
                    LogonType = LogonType.NetworkCleartext,
                    Type = CredentialType.WindowsAccount
                };

                fieldServer = ClientFactory.GetFieldServerClient();

                // The check runs after the client is created, so a value of 0 or less still opens
                // and then closes a connection, but nothing is sent to the server.
                if (SolutionInstancesToCache < 1)
                {
                    throw new Exception("Number of cached solutions must be an integer greater than 0.");
                }

                // The existing configuration is fetched so that SystemDataConnection, which this
                // view does not edit, is written back unchanged instead of being cleared.
                var existingConfig = fieldServer.GetConfiguration(credential);

                // Every field not listed here takes the default of a new FieldServerConfiguration
                // when it is saved.
                FieldServerConfiguration configuration = new FieldServerConfiguration
                {
                    FieldServerFriendlyName = ServerFriendlyName,
                    CacheDirectory = CacheDirectory,
                    NumSolutionInstancesToCache = SolutionInstancesToCache,
                    CacheDownloadedProjects = KeepCopyDownloadedSolutions,
                    CheckoutArcGISLicense = CheckoutArcGISLicense,
                    EnableBasicMap = EnableBasicMap,
                    InternetUrlsToCheck = InternetUrlsToCheck,
                    SystemDataConnection = existingConfig.SystemDataConnection,
                };

                // setup these values. They aren't user editable any more because we assume that CacheDirectory already specifies the directory they are in.
                SolutionsPath = CacheDirectory + "\\" + "Solutions";
                // Derived paths, for example CacheDirectory "D:\Cache" gives "D:\Cache\Solutions"
                // and "D:\Cache\ProjectCache". A trailing backslash on CacheDirectory produces a
                // double separator.
                ProjectCachePath = CacheDirectory + "\\" + @"ProjectCache";

                // The derived paths above are not part of the configuration object that is sent.
                fieldServer.SetConfiguration(credential, configuration);

                TaskStatus = "Save Successful";
            }
            catch (Exception ex)
            {
                TaskStatus = string.Format("Save Failed : {0}", ex.Message);
            }
            finally
            {
                // The null check covers failures in GetFieldServerClient before any client exists.
                if (fieldServer != null)
                {
                    ClientFactory.CloseClient(fieldServer);
                }
            }
        }

        /// <summary>
        /// Runs the task setup defined in the derived class
        /// </summary>
        protected override void RunTaskSetupImp()
        {
            base.RunTaskSetupImp();
        }

        /// <summary>
        /// Checks the task status.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
            // TaskComplete here reflects only whether the current Windows user is an
            // administrator, not whether the configuration loaded.
            TaskStatus = "Loading...";

            IFieldServerService fieldServer = null;
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                this.TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

                Credential credential = new Credential
                {
                    LogonType = LogonType.NetworkCleartext,
                    Type = CredentialType.WindowsAccount
                };

                fieldServer = ClientFactory.GetFieldServerClient();

                // A null result, or a null property used below, surfaces as the
                // NullReferenceException handled further down.
                var config = fieldServer.GetConfiguration(credential);
                ServerFriendlyName = config.FieldServerFriendlyName;
                CacheDirectory = config.CacheDirectory;
                SolutionInstancesToCache = config.NumSolutionInstancesToCache;
                // Always loaded as false whatever the server holds; SaveTask then writes this
                // false back as CacheDownloadedProjects.
                KeepCopyDownloadedSolutions = false; // switch removed from front end but still in back end config
                CheckoutArcGISLicense = config.CheckoutArcGISLicense;
                EnableBasicMap = config.EnableBasicMap;
                // setup these values. They aren't user editable any more because we assume that CacheDirectory already specifies the directory they are in.
                SolutionsPath = CacheDirectory + "\\" + "Solutions";
                ProjectCachePath = CacheDirectory + "\\" + @"ProjectCache";

                InternetUrlsToCheck = config.InternetUrlsToCheck;

                TaskStatus = "OK";

                // The client is closed here and again in finally, so a successful load calls
                // CloseClient twice.
                ClientFactory.CloseClient(fieldServer);
            }
            catch (NullReferenceException)
            {
                // Every NullReferenceException in this block, from any cause, is reported with
                // this registry message.
                TaskStatus = "Project Cache not found in registry\r\nClick 'Save' to fix problem";
            }
            catch (Exception ex)
            {
                TaskStatus = "Unexpected error : " + ex.Message;
            }
            finally
            {
                // Runs even when fieldServer is still null, for example when GetFieldServerClient
                // threw.
                ClientFactory.CloseClient(fieldServer);
            }
        }
    }
}
