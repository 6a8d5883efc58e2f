using System;
using System.Security.Principal;
using System.ServiceProcess;
using GARRALIA.FieldServer;
using GARRALIA.Wpf;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// A view model for managing the setup of the Server
    /// </summary>
    public class ServiceControllerViewModel : SetupTaskViewModel
    {
        /// <summary>
        /// The administrator check is made once, in the constructor; the process has to restart
        /// before elevation changes take effect.
        /// </summary>
        WindowsIdentity identity;
        private ServiceController service;
        private bool isAdmin;

        /// <summary>
        /// Gets the restart service command.
        /// </summary>
        /// <value>
        /// The restart service command.
        /// </value>
        public DelegateCommand RestartServiceCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the start service command.
        /// </summary>
        /// <value>
        /// The start service command.
        /// </value>
        public DelegateCommand StartServiceCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the stop service command.
        /// </summary>
        /// <value>
        /// The stop service command.
        /// </value>
        public DelegateCommand StopServiceCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the refresh service status command.
        /// </summary>
        /// <value>
        /// The refresh service status command.
        /// </value>
        public DelegateCommand RefreshServiceStatusCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports run task setup.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance supports run task setup; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsRunTaskSetup
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceControllerViewModel"/> class.
        /// </summary>
        public ServiceControllerViewModel()
            : base()
        {
            TaskName = "Service Controller";
            TaskDescription = "Control the MidaLia Service state.";
            // The service name is fixed; creating the controller does not check whether the
            // service exists.
            service = new ServiceController("MidaLiaServer");

            RestartServiceCommand = new DelegateCommand(o => RestartService());
            StartServiceCommand = new DelegateCommand(o => StartService());
            StopServiceCommand = new DelegateCommand(o => StopService());
            RefreshServiceStatusCommand = new DelegateCommand(o => GetServiceStatus());

            identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            // Start does not check isAdmin, but Stop and GetServiceStatus do.
            isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Checks the task status.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
            try
            {
                GetServiceStatus();
            }
            catch (Exception ex)
            {
                // GetServiceStatus catches its own exceptions, so this handler only runs for
                // failures outside that method.
                TaskStatus = "Unexpected error : " + ex.ToString();
            }
        }

        /// <summary>
        /// Gets the service status.
        /// </summary>
        public void GetServiceStatus()
        {
            try
            {
                if (!isAdmin)
                {
                    // Thrown only to reach the catch below, so non-administrators see the
                    // exception text as the status.
                    throw new UnauthorizedAccessException();
                }

                TaskStatus = "Checking MidaLiaServer service status...";
                // Status is cached by ServiceController; without Refresh it would show a stale
                // state.
                service.Refresh();
                TaskStatus = "MidaLiaServer service status: " + service.Status;

                // Any state other than Running, including StartPending, leaves the task
                // incomplete.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    this.TaskComplete = false;
                }
                else if (service.Status == ServiceControllerStatus.Running)
                {
                    this.TaskComplete = true;
                }

                ServiceStatus = service.Status.ToString();
            }
            catch (Exception ex)
            {
                TaskStatus = "Unexpected error : " + ex.ToString();
            }
        }

        /// <summary>
        /// Restarts the service.
        /// </summary>
        public void RestartService()
        {
            // Each step catches its own errors, so a failed stop still attempts a start, and the
            // text below is appended even after an error.
            StopService();
            StartService();
            GetServiceStatus();
            TaskStatus += " (Service restarted successfully at " + DateTime.Now.ToString() + ")";
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            try
            {
                if (!isAdmin)
                {
                    throw new UnauthorizedAccessException();
                }

                // Status is read without Refresh, so this reflects the last refresh, not
                // necessarily the current state.
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    TaskStatus = "Service already stopped.";
                    return;
                }

                TaskStatus = "Stopping MidaLiaServer service...";
                // WaitForStatus throws System.ServiceProcess.TimeoutException after 60 seconds; it
                // is caught below and shown as an error.
                TimeSpan timeout = TimeSpan.FromMilliseconds(60000);
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                TaskStatus = "MidaLiaServer service stopped...";
                GetServiceStatus();
            }
            catch (Exception ex)
            {
                TaskStatus = "Unexpected error : " + ex.ToString();
            }
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            try
            {
                // A StartPending or StopPending service falls through to Start, which can throw
                // for that state.
                if (service.Status == ServiceControllerStatus.Running)
                {
                    TaskStatus = "Service already started.";
                    return;
                }

                TaskStatus = "Starting MidaLiaServer service...";
                TimeSpan timeout = TimeSpan.FromMilliseconds(60000);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                TaskStatus = "MidaLiaServer service started...";
                GetServiceStatus();
            }
            catch (Exception ex)
            {
                TaskStatus = "Unexpected error : " + ex.ToString();
            }
        }

        #region Properties
        private string _serviceStatus;
        public string ServiceStatus
        {
            get { return _serviceStatus; }
            set
            {
                if (_serviceStatus != value)
                {
                    _serviceStatus = value;
                    RaisePropertyChanged(() => ServiceStatus);
                }
            }
        }

        #endregion Properties
    }
}
