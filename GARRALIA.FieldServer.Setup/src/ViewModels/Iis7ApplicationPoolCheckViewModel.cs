/*
 * Checks and repairs the IIS 7 application pool that serves the web physical path, using
 * Microsoft.Web.Administration. CheckTaskStatusImp finds the virtual directories mapped to that
 * path and requires exactly one. It stores that directory's pool name in ApplicationPool, then
 * reports the pool's settings line by line. RunTaskSetupImp relies on that stored name, so a check
 * must run before setup. Setup creates or fixes the pool, starts it and grants its user access to
 * the server config file. It then raises IisConfigUpdated, and the subscription in the constructor
 * runs the check again.
 */
using System;
using Microsoft.Web.Administration;
using GARRALIA.Util;
using System.IO;
using System.Security.AccessControl;
using System.Linq;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    class Iis7ApplicationPoolCheckViewModel : SetupTaskViewModel
    {
        public Iis7ApplicationPoolCheckViewModel()
            : base()
        {
            TaskName = "Application pool configuration";
            TaskDescription = "Verifies that the application pool used for " + Util.Configuration.OEM.ShortName + " is configured correctly.";

            // Subscribes this instance, so its own RunTaskSetupImp, or any other task raising the
            // event, triggers a recheck.
            IisUtils.IisConfigUpdated += (s, e) => this.CheckTaskStatus();
        }
        public override bool SupportsRunTaskSetup
        {
            get { return true; }
        }

        private string _applicationPool;
        public string ApplicationPool
        {
            get
            {
                return _applicationPool;
            }
            set
            {
                if (_applicationPool != value)
                {
                    _applicationPool = value;
                    RaisePropertyChanged(() => ApplicationPool);
                }
            }
        }

        protected override void CheckTaskStatusImp()
        {
            var vds = IisUtils.GetVirtualDirectoriesForPhysicalPath(IisUtils.FieldServerWebPhysicalPath);

            // Zero or several matches set TaskComplete to null rather than false. In that case no
            // pool name is derived and the pool is not inspected.
            switch (vds.Count())
            {
                case 0:
                    this.TaskComplete = null;
                    this.TaskStatus = "Virtual directory not configured.";
                    return;
                case 1:
                    // Records the pool name that both the rest of the check and RunTaskSetupImp
                    // use.
                    ApplicationPool = IisUtils.GetAppPoolName(vds.Single().Website, vds.Single().Path);
                    break;
                default:
                    this.TaskComplete = null;
                    this.TaskStatus = "Multiple virtual directories configured.";
                    return;
            }

            // Connect to the local IIS server
            ServerManager iisManager = new ServerManager();
            // A null result is treated as a missing pool.
            ApplicationPool pool = iisManager.ApplicationPools[ApplicationPool];

            if (pool == null)
            {
                this.TaskStatus = String.Format("Application ({0}) pool does not exist.", ApplicationPool);
                TaskComplete = false;
                return;
            }

            // Status is rebuilt from empty and then appended to. TaskComplete starts true, and any
            // failing item sets it false.
            this.TaskStatus = "";

            // Check the 32 enableWin64 flag
            TaskComplete = true;
            // Example: a pool with 32-bit enabled, runtime "v2.0" and state Started ends with
            // TaskComplete false. Its status has the 32-bit line OK, the runtime line fail and the
            // running line.
            if (!pool.Enable32BitAppOnWin64)
            {
                this.TaskStatus += "32 bit application support....fail" + "\r\n";
                TaskComplete = false;
            }
            else
            {
                this.TaskStatus += "32 bit application support....OK" + "\r\n";
            }

            // Check the managedRuntimeVersion is v4.0
            if (pool.ManagedRuntimeVersion != "v4.0")
            {
                this.TaskStatus += "Managed runtime version....fail" + "\r\n";
                TaskComplete = false;
            }
            else
            {
                this.TaskStatus += "Managed runtime version....OK" + "\r\n";
            }

            // Only a warning: a short timeout adds text but does not change TaskComplete.
            if (pool.ProcessModel.IdleTimeout < TimeSpan.FromHours(8))
            {
                // Hours is the hour part of the TimeSpan only, so a 20-minute timeout shows as 0.
                this.TaskStatus += "Warning. App Pool timeout is " + pool.ProcessModel.IdleTimeout.Hours + "\r\n";
                this.TaskStatus += "A timeout of at least 8 hours is recommended\r\n";
            }

            if (pool.State != ObjectState.Started)
            {
                this.TaskStatus += "Application pool is not running\r\n";
                TaskComplete = false;
            }
            else if (pool.State == ObjectState.Started)
            {
                this.TaskStatus += "Application pool is running\r\n";
            }

            // Adds the user name only for a specific-user identity; built-in identities show just
            // their type.
            this.TaskStatus += "Application pool is configured to run as: " + pool.ProcessModel.IdentityType +
                    (pool.ProcessModel.IdentityType == ProcessModelIdentityType.SpecificUser ? " " + pool.ProcessModel.UserName + "\r\n" : "\r\n");
        }

        protected override void RunTaskSetupImp()
        {
            using (ServerManager iisManager = new ServerManager())
            {
                // Uses the pool name stored by the last check.
                ApplicationPool pool = iisManager.ApplicationPools[ApplicationPool];

                // if the pool doesn't exist already then create it
                if (pool == null)
                {
                    // These identity and timeout defaults apply only to a newly created pool; an
                    // existing pool keeps its own.
                    pool = iisManager.ApplicationPools.Add(ApplicationPool);
                    pool.ProcessModel.IdentityType = ProcessModelIdentityType.NetworkService;
                    pool.ProcessModel.IdleTimeout = new TimeSpan(8, 0, 0);
                }

                // Fix the settings, don't touch anything else

                pool.Enable32BitAppOnWin64 = true;
                // Sets the same two settings that the check marks as fail when they are wrong.
                pool.ManagedRuntimeVersion = "v4.0";
                // The configuration is committed before the pool is started below.
                iisManager.CommitChanges();

                // Start the application pool if it isn't running
                if (pool.State != ObjectState.Started)
                {
                    pool.Start();
                }

                // Finally, ensure the application pool has permission to read/write to the app_data directory so that it can update web.config
                FileInfo fi = new FileInfo(WebServerConfigPath);
                // The rule is added to the file's existing ACL, and the whole ACL is written back
                // below.
                FileSecurity fileSecurity = fi.GetAccessControl();

                // The account comes from IisUtils for this pool name.
                fileSecurity.AddAccessRule(new FileSystemAccessRule(IisUtils.GetUserForApplicationPool(ApplicationPool),
                    FileSystemRights.FullControl, AccessControlType.Allow));

                fi.SetAccessControl(fileSecurity);
            }

            // Raised after the ServerManager is disposed, so the recheck reads the committed
            // state.
            IisUtils.RaiseIisConfigUpdated();
        }
    }
}
