using System;
using System.IO;
using System.Xml;
using GARRALIA.Util;
using GARRALIA.Util.Services;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// Base for one installation check. Subclasses implement CheckTaskStatusImp and should set
    /// TaskComplete there. Checks and setup runs both happen on thread-pool threads, so property
    /// change notifications arrive off the UI thread.
    /// </summary>
    public abstract class SetupTaskViewModel : ViewModel
    {
        #region Private fields

        private readonly object _checkingStatusLock = new object();
        private bool _showSetupStatus = true;
        private string _taskName;
        private bool? _taskComplete;
        private string _taskStatus;
        private string _taskDescription;
        private bool _taskSetupRunning;
        private bool _checkingStatus;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SetupTaskViewModel class.
        /// </summary>
        protected SetupTaskViewModel()
        {
            CheckTaskStatusCommand = new DelegateCommand((param) => this.CheckTaskStatus());
            RunTaskSetupCommand = new DelegateCommand((param) => this.RunTaskSetup());
        }

        public abstract bool SupportsRunTaskSetup { get; }
        
        #endregion
        #region Properties

        /// <summary>
        /// Changes to this property raise no PropertyChanged.
        /// </summary>
        public bool ShowSetupStatus
        {
            get { return _showSetupStatus; }
            set { _showSetupStatus = value; }
        }

        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; RaisePropertyChanged("TaskName"); }
        }

        /// <summary>
        /// Null means the status has not been checked yet.
        /// </summary>
        public bool? TaskComplete
        {
            get 
            {
                // If status hasn't been checked, check it.
                if (_taskComplete == null)
                {
                    // The check is only queued here, so this read still returns null and the
                    // result arrives later through PropertyChanged. If CheckTaskStatusImp leaves
                    // the value null, every read starts another check.
                    this.CheckTaskStatus();
                }
                return _taskComplete; 
            }
            set { _taskComplete = value; RaisePropertyChanged("TaskComplete"); }
        }

        public string TaskStatus
        {
            get { return _taskStatus; }
            set 
            {
                // Notifies only on an actual change, as TaskDescription and TaskSetupRunning also
                // do.
                if (_taskStatus != value)
                {
                    _taskStatus = value;
                    RaisePropertyChanged("TaskStatus");
                }
            }
        }

        public string TaskDescription
        {
            get { return _taskDescription; }
            set 
            {
                if (_taskDescription != value)
                {
                    _taskDescription = value;
                    RaisePropertyChanged("TaskDescription");
                }
            }
        }

        public bool TaskSetupRunning
        {
            get { return _taskSetupRunning; }
            private set
            {
                if (_taskSetupRunning != value)
                {
                    _taskSetupRunning = value;
                    RaisePropertyChanged("TaskSetupRunning");
                }
            }
        }

        public DelegateCommand CheckTaskStatusCommand { get; private set; }
        public DelegateCommand RunTaskSetupCommand { get; private set; }

        #endregion
        #region Command Handling

        public void CheckTaskStatus()
        {
            // Runs on a thread-pool thread and returns at once. Nothing waits on the result, so
            // CheckStatusWrapper has to catch every exception itself.
            new AsyncVoidDelegate(CheckStatusWrapper).BeginInvoke(null, null);
        }

        private void CheckStatusWrapper()
        {
            // Prevent multiple simultaneous status checks
            lock (_checkingStatusLock)
            {
                // The lock guards only the flag, and the check itself runs outside it. A request
                // made while a check is running is dropped rather than queued.
                if (_checkingStatus)
                    return;
                _checkingStatus = true;
            }

            try
            {
                CheckTaskStatusImp();
            }
            catch (Exception ex)
            {
                // Any exception thrown by a check marks the task as incomplete.
                TaskComplete = false;
                TaskStatus = "Exception while checking status: " + ex.Message + "\r\nMore info written to event log.";
                Logger.LogError("Exception checking status", ex);
            }
            finally
            {
                lock (_checkingStatusLock)
                {
                    _checkingStatus = false;
                }
            }
        }

        protected abstract void CheckTaskStatusImp();

        /// <summary>
        /// Run the task at running status updates.
        /// Calls RunTaskSetupImp and CheckTaskStatusImp, checking for exceptions.
        /// Updates TaskSetupRunning before and after each run.
        /// </summary>
        public void RunTaskSetup()
        {
            new AsyncVoidDelegate(RunTaskSetupWithRunningStatusUpdates).BeginInvoke(null, null);
        }

        /// <summary>
        /// Run the task at running status updates.
        /// Calls RunTaskSetupImp and CheckTaskStatusImp, checking for exceptions.
        /// Updates TaskSetupRunning before and after each run.
        /// </summary>
        private void RunTaskSetupWithRunningStatusUpdates()
        {
            // A new request is ignored while a setup run is in progress.
            if(this.TaskSetupRunning)
            {
                return;
            }

            this.TaskSetupRunning = true;
            try
            {
                RunTaskSetupImp();
                // Re-checking after setup makes TaskComplete and TaskStatus reflect the result.
                // This call goes straight to CheckTaskStatusImp, not through the _checkingStatus
                // guard.
                CheckTaskStatusImp();
            }
            catch (Exception ex)
            {
                // Failures during setup are only logged, and TaskStatus keeps its previous text.
                Logger.LogError(ex);
            }
            finally
            {
                this.TaskSetupRunning = false;
            }
        }

        /// <summary>
        /// Run the task setup.
        /// </summary>
        protected virtual void RunTaskSetupImp()
        {

        }
        #endregion
        #region Private helpers

        /// <summary>
        /// Path to the Field Server Service config file: GARRALIA.FieldServer.Service.exe.config
        /// </summary>
        public string FieldServerAppConfigPath { get { return Path.Combine(Configuration.Instance.BinFolder, @"GARRALIA.FieldServer.Service.exe.config"); } }
        
        /// <summary>
        /// Path to the Field Server Web site config file: web.config
        /// </summary>
        public string WebAppConfigPath { get { return Path.Combine(Configuration.Instance.BinFolder, @"..\FieldServer.Web\web.config"); } }

        /// <summary>
        /// XPath to the service url, from the service.
        /// </summary>
        public string FieldServerXPath { get { return @"/configuration/applicationSettings/GARRALIA.FieldServer.Service.Properties.Settings/setting[@name='ServiceUrl']/value"; } }
        /// <summary>
        /// XPath to the service url, from the web server.
        /// </summary>
        public string WebServerXPath { get { return @"/configuration/applicationSettings/GARRALIA.FieldServer.Web.Properties.Settings/setting[@name='ServiceUrl']/value"; } }

        /// <summary>
        /// Read the service url from the Field Server Service config file: GARRALIA.FieldServer.Service.exe.config
        /// </summary>
        public string FieldServerServiceUrl
        {
            // Reading this property has side effects. On a missing file, unreadable XML or missing
            // setting, it sets TaskComplete to false and TaskStatus to the reason, then returns
            // null. Callers should stop on null without overwriting that status.
            get
            {
                // Check for config file.
                if (!File.Exists(this.FieldServerAppConfigPath))
                {
                    TaskComplete = false;
                    TaskStatus = "Missing config file: " + this.FieldServerAppConfigPath;
                    return null;
                }

                var configDoc = new XmlDocument();
                try
                {
                    configDoc.Load(this.FieldServerAppConfigPath);
                }
                catch (Exception ex)
                {
                    // Cannot read config doc.
                    TaskComplete = false;
                    TaskStatus = "Could not read config file: " + this.FieldServerAppConfigPath + ". Additional info logged to event log.";
                    Logger.LogError("Could not read config file: " + this.FieldServerAppConfigPath + ".\r\n", ex);
                    return null;
                }

                // Check if service url node exists
                var serviceUrlNode = configDoc.SelectSingleNode(this.FieldServerXPath);
                if (serviceUrlNode == null)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not find service url setting in file: " + this.FieldServerAppConfigPath;
                    return null;
                }

                return serviceUrlNode.InnerText;
            }
        }

        /// <summary>
        /// Read the service url from the web site config file: web.config
        /// </summary>
        public string WebConfigServiceUrl
        {
            // Follows the same rules as FieldServerServiceUrl, using web.config and
            // WebServerXPath.
            get
            {
                // Check for config file.
                if (!File.Exists(this.WebAppConfigPath))
                {
                    TaskComplete = false;
                    TaskStatus = "Missing config file: " + this.WebAppConfigPath;
                    return null;
                }

                var configDoc = new XmlDocument();
                try
                {
                    configDoc.Load(this.WebAppConfigPath);
                }
                catch (Exception ex)
                {
                    // Cannot read config doc.
                    TaskComplete = false;
                    TaskStatus = "Could not read config file: " + this.WebAppConfigPath + ". Additional info logged to event log.";
                    Logger.LogError("Could not read config file: " + this.WebAppConfigPath + ".", ex);
                    return null;
                }

                // Check if service url node exists
                var serviceUrlNode = configDoc.SelectSingleNode(this.WebServerXPath);
                if (serviceUrlNode == null)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not find service url setting in file: " + this.WebAppConfigPath;
                    return null;
                }

                return serviceUrlNode.InnerText;
            }
        }

        /// <summary>
        /// Full path to Service config file: MidaLiaFieldServer.config
        /// </summary>
        public string ServiceConfigPath { get { return Path.Combine(Configuration.Instance.BinFolder, @"config\MidaLiaFieldServer.config"); } }
        /// <summary>
        /// Full path to Web site config file: MidaLia.FieldServer.Web.config
        /// </summary>
        public string WebServerConfigPath { get { return Path.Combine(Configuration.Instance.BinFolder, @"..\FieldServer.Web\MidaLia.FieldServer.Web.config"); } }
        #endregion

        /// <summary>
        /// Parameterless delegate, used only to reach BeginInvoke for background runs.
        /// </summary>
        private delegate void AsyncVoidDelegate();
    }
}
