/*
 * Lists the virtual directory requirements for IIS 6 as instructions instead of applying them. The
 * description embeds the web physical path that IisUtils supplies when the object is built. The
 * website list comes live from IisUtils, and the target site, directory and pool are plain
 * bindable values. SupportsRunTaskSetup is false and both task bodies are empty, so no IIS state
 * is read or changed here.
 */
using System.Collections.Generic;
using Microsoft.Web.Administration;
using System.Security.AccessControl;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// A view model for managing the setup of the virtual directory
    /// </summary>
    public class Iis6VirtualDirectoryViewModel : SetupTaskViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Iis6VirtualDirectoryViewModel"/> class.
        /// </summary>
        public Iis6VirtualDirectoryViewModel()
            : base()
        {
            TaskName = "Virtual directory configuration";
            TaskDescription = "Verifies IIS settings & compatability for " + Util.Configuration.OEM.ShortName + " Server";

            // PhysicalPath is read once here, so the description keeps the path from construction
            // time even if IisUtils later reports another one.
            TaskDescription += "\r\n\r\n" +
                "Automatic IIS setup not supported for IIS 6. Below is a list of requirements." +
                "\r\n\r\n" +
                "1) Create a virtual directory for the physical path: " + this.PhysicalPath + "\r\n" +
                "2) Ensure that anonymous and windows authentication methods are allowed on this virtual directory." + "\r\n" +
                "3) Ensure that IIS 6 is setup to use ASP.NET 4";
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports run task setup.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance supports run task setup; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsRunTaskSetup
        {
            // No automatic setup, matching the text in the description.
            get { return false; }
        }

        public string PhysicalPath
        {
            get
            {
                // Passes through to IisUtils on every read. No value is stored, so no change
                // notification is raised.
                return IisUtils.FieldServerWebPhysicalPath;
            }
        }

        public IEnumerable<string> Websites
        {
            get
            {
                // Also read fresh from IisUtils each time the binding asks.
                return IisUtils.Websites;
            }
        }

        private string _targetWebsite;
        public string TargetWebsite
        {
            get
            {
                return _targetWebsite;
            }
            set
            {
                // Notifies only on a real change; setting the same string again raises nothing.
                if (value != _targetWebsite)
                {
                    _targetWebsite = value;
                    RaisePropertyChanged(() => TargetWebsite);
                }
            }
        }

        private string _targetVirtualDirectory;
        public string TargetVirtualDirectory
        {
            get
            {
                return _targetVirtualDirectory;
            }
            set
            {
                // Strings are compared by value, so only a different path raises a notification.
                if (_targetVirtualDirectory != value)
                {
                    _targetVirtualDirectory = value;
                    RaisePropertyChanged(() => TargetVirtualDirectory);
                }
            }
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
        /// <summary>
        /// No status is computed for IIS 6; TaskComplete and TaskStatus stay as they were.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
        }

        protected override void RunTaskSetupImp()
        {
        }
    }
}
