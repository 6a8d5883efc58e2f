using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;
using GARRALIA.FieldServer;
using GARRALIA.Util;
using System.IO;
using GARRALIA.Wpf;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// A view model for managing the setup of the support package
    /// </summary>
    public class SupportPackageViewModel : SetupTaskViewModel
    {
        private string _projectIds;
        private string _outputPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportPackageViewModel"/> class.
        /// </summary>
        public SupportPackageViewModel()
            : base()
        {
            // Name and description are fixed per instance; the description uses the OEM short
            // name.
            TaskName = "Generate support package";
            TaskDescription = "Generate a support package to send to " + Configuration.OEM.ShortName + " support.";

            // start the output path in the desktop by default.
            this.OutputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            SaveCommand = new DelegateCommand(o => SaveTask());

            // Hides the status display for this task, because a package is generated on demand and
            // is not a setup check.
            this.ShowSetupStatus = false;
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports run task setup.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance supports run task setup; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsRunTaskSetup
        {
            // Package generation is driven only by SaveCommand.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the project IDS to address.
        /// </summary>
        /// <value>
        /// The project id.
        /// </value>
        public string ProjectIds
        {
            get
            {
                return _projectIds;
            }
            set
            {
                if (_projectIds != value)
                {
                    _projectIds = value;
                    RaisePropertyChanged(() => ProjectIds);
                }
            }
        }

        /// <summary>
        /// Gets or sets the output path.
        /// </summary>
        public string OutputPath
        {
            get 
            { 
                return _outputPath; 
            }
            set 
            { 
                if (_outputPath != value)
                {
                    _outputPath = value;
                    RaisePropertyChanged(() => OutputPath);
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
            TaskStatus = "Generating package...";

            IFieldServerService fieldServer = null;

            try
            {
                Credential credential = new Credential
                {
                    LogonType = LogonType.NetworkCleartext,
                    Type = CredentialType.WindowsAccount
                };

                fieldServer = ClientFactory.GetFieldServerClient();

                List<Guid> projectIds = new List<Guid>();
                // Entries are split on commas and newlines only. Any entry that is not a valid
                // Guid, including empty pieces and pieces with a trailing "\r", is dropped
                // silently.
                if (!string.IsNullOrEmpty(ProjectIds))
                {
                    foreach (string projectGuidString in ProjectIds.Split(new char[] { ',', '\n' }))
                    {
                        Guid projectId;
                        if (Guid.TryParse(projectGuidString, out projectId))
                        {
                            projectIds.Add(projectId);
                        }
                    }
                }

                // Make sure outputPath ends with the directory separator
                if (OutputPath.ElementAt(OutputPath.Length - 1) != Path.DirectorySeparatorChar)
                {
                    // This changes the bound property, so the UI shows the added separator even if
                    // the save then fails.
                    OutputPath += Path.DirectorySeparatorChar;
                }

                if (!Directory.Exists(OutputPath))
                {
                    throw new Exception("Entered path does not exist.");
                }

                // The format string is built first and then filled in. Example: output "C:\Out\",
                // machine "SRV1" gives
                // "C:\Out\<ShortName>-support-package-SRV1-2024.01.05.03.07.09.zip". The "hh" is a
                // 12-hour clock, so morning and afternoon runs can share a name pattern.
                string fileName = String.Format(@"{0}" + Configuration.OEM.ShortName + "-support-package-{1}{2}.zip",
                    OutputPath,
                    Environment.MachineName,
                    DateTime.Now.ToString(@"-yyyy.MM.dd.hh.mm.ss"));
                StringBuilder webServerInfo = new StringBuilder("Web Server Info:\r\n");

                // local functionality to set up strings
                webServerInfo.AppendLine("Identity: " + Environment.UserDomainName + "\\" + Environment.UserName);
                webServerInfo.AppendLine("OS Version: " + Environment.OSVersion);
                webServerInfo.AppendLine("Runtime version: " + Environment.Version);

                // fileName is a path on this machine that is handed to the server, so it has to be
                // reachable by the server process as well.
                fieldServer.BuildSupportPackage(credential, fileName, webServerInfo.ToString(), projectIds);

                TaskStatus = "Package Generation Successful";
            }
            catch (Exception ex)
            {
                TaskStatus = string.Format("Package Generation Failed : {0}", ex.Message);
            }
            finally
            {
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
            TaskStatus = "Loading...";
            try
            {
                // The identity and principal are created but never used, so this check always
                // reports OK unless GetCurrent throws.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                TaskStatus = "OK";
            }
            catch (Exception ex)
            {
                TaskStatus = "Unexpected error : " + ex.Message;
            }
        }
    }
}
