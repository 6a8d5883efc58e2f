/*
 * Describes how to configure the application pool by hand for IIS 6 and offers no automatic setup.
 * The check and setup bodies are empty, so the task shows only the steps written into
 * TaskDescription. The constructor still subscribes to IisConfigUpdated, so any task that raises
 * that event starts this task's status check.
 */
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    class Iis6ApplicationPoolCheckViewModel : SetupTaskViewModel
    {
        public Iis6ApplicationPoolCheckViewModel()
            : base()
        {
            TaskName = "Application pool configuration check";
            TaskDescription = "Verifies that the application pool used for " + Configuration.OEM.ShortName + " is configured correctly.";
            // Steps for the user to follow, since neither method makes changes for IIS 6.
            TaskDescription += "\r\n\r\n" +
                "Automatic IIS setup not supported for IIS 6. Below is a list of requirements." +
                "\r\n\r\n" +
                "1) If this is a 64 bit operating system, ensure that IIS is setup to run 32 bit applications." +
                "\r\n" +
                "\tOpen a command prompt and navigate to the %systemdrive%\\Inetpub\\AdminScripts directory." +
                "\r\n" +
                "\tType the following command:" +
                "\r\n" +
                "\t\tcscript.exe adsutil.vbs set W3SVC/AppPools/Enable32BitAppOnWin64 \"true\"" +
                "\r\n" +
                "\tPress ENTER." +
                "\r\n" +
                "2) Ensure that IIS is setup to use ASP.NET 4";


            // This subscription lasts as long as the static event's subscribers are kept, and runs
            // the check whenever another task raises the event.
            IisUtils.IisConfigUpdated += (s, e) => this.CheckTaskStatus();
        }

        public override bool SupportsRunTaskSetup
        {
            get { return false; }
        }

        /// <summary>
        /// Changed only through the ApplicationPool setter, which raises a notification only when
        /// the value differs.
        /// </summary>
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

        /// <summary>
        /// Makes no change to TaskComplete or TaskStatus; the IIS 6 requirements are only
        /// described.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
        }

        protected override void RunTaskSetupImp()
        {
        }
    }
}
