/*
 * A setup check that passes when the current process holds the Windows Administrator role; it
 * offers no setup action of its own.
 */
using GARRALIA.Util;
using GARRALIA.Util.Services;
using System;
using System.ServiceProcess;
using System.Security.Principal;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    internal class AdminUserCheckViewModel : SetupTaskViewModel
    {
        public AdminUserCheckViewModel() 
        {
            TaskName = "Current user has administrative privileges";
            TaskDescription = "Current user must be an administrator, and this program must be run with administrative privleges.";
        }

        public override bool SupportsRunTaskSetup
        {
            get { return false; }
        }

        /// <summary>
        /// Under UAC an unelevated admin token reports false here, so passing also requires
        /// elevation. TaskStatus becomes "OK" whenever the check ran, even if it failed; only an
        /// exception replaces it.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
            try
            {
                var identity = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(identity);
                TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);
                TaskStatus = "OK";
            }
            catch (Exception ex)
            {
                TaskStatus = "Unexpected error checking for admin privileges: " + ex.ToString();
            }
        }
    }
}
