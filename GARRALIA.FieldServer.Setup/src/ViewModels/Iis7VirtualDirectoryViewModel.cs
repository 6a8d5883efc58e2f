/*
 * Checks and applies the IIS application that serves the server's web folder: the site, the
 * virtual path, the application pool, and the authentication settings that must agree with the
 * authentication mode in the web app's config. CheckTaskStatusImp reads the live mapping through
 * IisUtils, fills the editable Target properties, saves a Current snapshot and then checks the
 * authentication sections. Every Target setter calls CheckChanges, which compares the targets with
 * the snapshot and builds ChangeErrors. RunTaskSetupImp asks for confirmation on the UI
 * dispatcher, rewrites the applications for the folder, writes the authentication sections and
 * commits them. It then raises IisConfigUpdated, which the constructor's handler turns into a new
 * status check.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows;
using System.Xml;
using Microsoft.Web.Administration;
using GARRALIA.FieldServer.Setup.Views;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    public class Iis7VirtualDirectoryViewModel : SetupTaskViewModel
    {
        /// <summary>
        /// Backing fields for the three editable targets; write them only through the setters so
        /// that property change notification and CheckChanges still run.
        /// </summary>
        private string _targetWebsite;
        private string _targetVirtualDirectory;
        private string _applicationPool;

        public Iis7VirtualDirectoryViewModel()
        {
            TaskName = "Virtual directory configuration";
            TaskDescription = "Verifies IIS settings & compatability for " + Util.Configuration.OEM.ShortName + " Server";

            // The handler reruns the status check on every IisConfigUpdated raise, including the
            // one this class makes after committing its own changes, so the snapshot and status
            // reflect the new configuration.
            IisUtils.IisConfigUpdated += (sender, e) => CheckTaskStatus();
        }

        public override bool SupportsRunTaskSetup => true;

        /// <summary>
        /// Used both for the existence check in CheckChanges and as the base folder for the
        /// Services/Web.config file that both main methods load.
        /// </summary>
        public string PhysicalPath => IisUtils.FieldServerWebPhysicalPath;

        public System.Collections.Generic.IEnumerable<string> Websites => IisUtils.Websites;

        /// <summary>
        /// Snapshot of what IIS held at the last status check. These stay null unless exactly one
        /// mapping was found, so any non-null target then counts as a change.
        /// </summary>
        private string CurrentWebsite { get; set; }
        private string CurrentVirtualDirectory { get; set; }
        private string CurrentAppPool { get; set; }

        /// <summary>
        /// Called by every target setter, so it can run while CheckTaskStatusImp is still assigning
        /// targets one by one; that method calls it again once the snapshot is set.
        /// </summary>
        public void CheckChanges()
        {
            // Ordinal string comparison, so changing only the letter case of the site or path
            // still counts as a change.
            HasChanges = (CurrentWebsite != TargetWebsite || CurrentVirtualDirectory != TargetVirtualDirectory || CurrentAppPool != ApplicationPool);
            ChangesHaveErrors = false;
            ChangeErrors = "";

            if (!HasChanges)
            {
                // Without changes the error text becomes null rather than the empty string it is
                // reset to above.
                ChangeErrors = null;
                ChangesHaveErrors = false;
                return;
            }

            // The website check and the virtual directory checks are independent, so ChangeErrors
            // can hold several messages joined by CRLF.
            if (string.IsNullOrWhiteSpace(TargetWebsite))
            {
                ChangesHaveErrors = true;
                ChangeErrors += "Website is required.\r\n";
            }
            if (string.IsNullOrWhiteSpace(TargetVirtualDirectory))
            {
                ChangesHaveErrors = true;
                ChangeErrors += "Virtual directory is required.\r\n";
            }
            else if (!new System.Text.RegularExpressions.Regex(@"^[/\\]?[A-Za-z0-9_-]+(/[A-Za-z0-9_-]+)*[/\\]?$").IsMatch(TargetVirtualDirectory))
            {
                ChangesHaveErrors = true;
                ChangeErrors += "Invalid virtual directory.\r\n";
            }
            else if (!string.IsNullOrWhiteSpace(TargetWebsite))
            {
                var srvMgr = new ServerManager();
                // Trailing separators are trimmed before the application lookup, so "/App/" is
                // looked up as "/App".
                var application = srvMgr.Sites[TargetWebsite].Applications[TargetVirtualDirectory.TrimEnd("/\\".ToCharArray())];
                if (application != null)
                {
                    var x = application.VirtualDirectories;
                    // Both sides are expanded with GetFullPath and lowercased before comparing. An
                    // existing application at the target path is therefore accepted only if every
                    // one of its virtual directories points at this server's folder.
                    if (x.Where(v => System.IO.Path.GetFullPath(v.PhysicalPath).ToLower() != System.IO.Path.GetFullPath(PhysicalPath).ToLower()).Count() > 0)
                    {
                        ChangesHaveErrors = true;
                        ChangeErrors += "Application already exists and is mapped to a different physical path.\n";
                    }
                }
            }
            // Runs after, and apart from, the checks above, so a missing folder is reported even
            // when the other fields are valid.
            if (!Directory.Exists(PhysicalPath))
            {
                ChangesHaveErrors = true;
                // Unlike the other messages, this one has no line break at the end.
                ChangeErrors += "Physical path to " + Util.Configuration.OEM.ShortName + " Server not found.";
            }
        }

        public string TargetWebsite
        {
            get { return _targetWebsite; }
            set
            {
                if (value != _targetWebsite)
                {
                    _targetWebsite = value;
                    RaisePropertyChanged("TargetWebsite");
                    CheckChanges();
                }
            }
        }

        public string TargetVirtualDirectory
        {
            get { return _targetVirtualDirectory; }
            set
            {
                if (_targetVirtualDirectory != value)
                {
                    _targetVirtualDirectory = value;
                    RaisePropertyChanged("TargetVirtualDirectory");
                    CheckChanges();
                }
            }
        }

        public string ApplicationPool
        {
            get { return _applicationPool; }
            set
            {
                if (_applicationPool != value)
                {
                    _applicationPool = value;
                    RaisePropertyChanged("ApplicationPool");
                    CheckChanges();
                }
            }
        }

        private bool _HasChanges = false;
        /// <summary>
        /// Set by CheckChanges and cleared once RunTaskSetupImp commits. It tells the UI whether
        /// the targets differ from the live IIS state.
        /// </summary>
        public bool HasChanges
        {
            get { return _HasChanges; }
            set
            {
                if (value != _HasChanges)
                {
                    _HasChanges = value;
                    RaisePropertyChanged("HasChanges");
                }
            }
        }

        private bool _ChangesHaveErrors = false;
        /// <summary>
        /// RunTaskSetupImp returns without doing anything while this is true.
        /// </summary>
        public bool ChangesHaveErrors
        {
            get { return _ChangesHaveErrors; }
            set
            {
                if (value != _ChangesHaveErrors)
                {
                    _ChangesHaveErrors = value;
                    RaisePropertyChanged("ChangesHaveErrors");
                }
            }
        }

        private string _ChangeErrors = "";
        /// <summary>
        /// Holds the accumulated validation messages. CheckChanges sets it to null, not empty, when
        /// there are no changes.
        /// </summary>
        public string ChangeErrors
        {
            get { return _ChangeErrors; }
            set
            {
                if (value != _ChangeErrors)
                {
                    _ChangeErrors = value;
                    RaisePropertyChanged("ChangeErrors");
                }
            }
        }

        protected override void CheckTaskStatusImp()
        {
            // Clear the snapshot first so that values from an earlier check do not survive when
            // the mapping count changes.
            CurrentAppPool = null;
            CurrentVirtualDirectory = null;
            CurrentWebsite = null;

            var virtualDirectories = IisUtils.GetVirtualDirectoriesForPhysicalPath(IisUtils.FieldServerWebPhysicalPath);

            // The number of IIS mappings for the server folder decides the mode. With none,
            // defaults are proposed; with one, it is adopted and checked; with several, the
            // targets are blanked and the user must choose.
            switch (virtualDirectories.Count())
            {
                case 0:
                    TaskComplete = false;
                    TaskStatus = "Virtual directory not configured.";
                    // FirstOrDefault gives null when IIS has no sites. The proposed path and pool
                    // are built from the OEM short name, and because the snapshot is null these
                    // defaults count as changes.
                    TargetWebsite = IisUtils.Websites.FirstOrDefault();
                    TargetVirtualDirectory = "/" + Util.Configuration.OEM.ShortName + "/";
                    ApplicationPool = Util.Configuration.OEM.ShortName;
                    return;
                case 1:
                    // Each assignment here runs CheckChanges against a null snapshot and marks
                    // changes. The explicit CheckChanges call below, made after the snapshot is
                    // copied, sets HasChanges back to false.
                    TargetWebsite = virtualDirectories.First().Website;
                    TargetVirtualDirectory = virtualDirectories.First().Path;
                    ApplicationPool = IisUtils.GetAppPoolName(TargetWebsite, TargetVirtualDirectory);

                    CurrentWebsite = TargetWebsite;
                    CurrentVirtualDirectory = TargetVirtualDirectory;
                    CurrentAppPool = ApplicationPool;

                    CheckChanges();
                    break;
                default:
                    // With the targets and snapshot all null, HasChanges ends up false;
                    // RunTaskSetupImp will refuse to run until a website and virtual directory are
                    // entered.
                    TargetWebsite = null;
                    TargetVirtualDirectory = null;
                    ApplicationPool = null;
                    TaskComplete = false;
                    TaskStatus = "Multiple virtual directories configured.";
                    return;
            }

            // Null means no check has failed yet. Each failed check sets false, and only if it is
            // still null at the end does the status become OK. Most failures append to TaskStatus,
            // so several can be listed together.
            TaskComplete = null;
            TaskStatus = "";
            var srvMgr = new ServerManager();
            //get the web site configuraiton
            var config = srvMgr.GetApplicationHostConfiguration();
            // Sections are read at the location path made by joining the site name and the virtual
            // path, e.g. site "Main" with "/App" gives "Main/App". The three subfolder sections
            // add "/Services", "/MobilePackages" and "/Slide.Win32".
            var sectionWindows = config.GetSection(@"system.webServer/security/authentication/windowsAuthentication", TargetWebsite + TargetVirtualDirectory);
            var sectionBasic = config.GetSection(@"system.webServer/security/authentication/basicAuthentication", TargetWebsite + TargetVirtualDirectory);
            var sectionAnonymous = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory);
            var sectionAnonymousServices = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory + "/Services");
            var sectionAnonymousMobilePackages = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory + "/MobilePackages");
            var sectionAnonymousSlideWin32 = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory + "/Slide.Win32");

            var xWebConfig = new XmlDocument();
            var xWebVDirConfig = new XmlDocument();
            xWebConfig.Load(WebAppConfigPath);
            xWebVDirConfig.Load(PhysicalPath + "/Services/Web.config");
            // The authentication element of the web app's config decides which IIS settings count
            // as correct.
            var currentAuthMode = xWebConfig.SelectSingleNode(@"/configuration/system.web/authentication");

            if (currentAuthMode == null)
            {
                TaskComplete = false;
                TaskStatus = "Please check \"Authentication mode configuration\" in the Setup Task Pane: No authentication mode defined!";
                return;
            }

            // An attribute that is absent or null is read as disabled through the nullable cast
            // and ?? false.
            if ((bool?)sectionBasic["enabled"] ?? false)
            {
                TaskComplete = false;
                TaskStatus += "Basic authentication must not be enabled for virtual directory.\r\n";
            }

            // Any mode other than Windows or Forms skips the IIS checks below, so only the basic
            // authentication check applies.
            switch (currentAuthMode.Attributes["mode"].Value)
            {
                case "Windows":
                    // Windows mode needs Windows auth on and anonymous auth off at the root, but
                    // anonymous auth on for the Services, Slide.Win32 and MobilePackages
                    // subfolders.
                    if (!((bool?)sectionWindows["enabled"] ?? false))
                    {
                        TaskComplete = false;
                        TaskStatus += "Windows authentication not enabled for virtual directory.\r\n";
                    }
                    if ((bool?)sectionAnonymous["enabled"] ?? false)
                    {
                        TaskComplete = false;
                        TaskStatus += "Anonymous authentication must be disabled for virtual directory.\r\n";
                    }
                    if (!((bool?)sectionAnonymousServices["enabled"] ?? false))
                    {
                        TaskComplete = false;
                        TaskStatus += "Anonymous authentication not enabled for virtual subdirectory: Services.\r\n";
                    }
                    if (!((bool?)sectionAnonymousSlideWin32["enabled"] ?? false))
                    {
                        TaskComplete = false;
                        TaskStatus += "Anonymous authentication not enabled for virtual subdirectory: Slide.Win32.\r\n";
                    }
                    if (!((bool?)sectionAnonymousMobilePackages["enabled"] ?? false))
                    {
                        TaskComplete = false;
                        TaskStatus += "Anonymous authentication not enabled for virtual subdirectory: Mobile Packages.\r\n";
                    }
                    if (IisUtils.AppPoolUserIsBuiltIn(ApplicationPool))
                    {
                        // Here a missing useKernelMode value is read as true. With a built-in pool
                        // identity and the attribute missing, the check therefore fails and asks
                        // for kernel mode to be disabled.
                        if ((bool?)sectionWindows["useKernelMode"] ?? true)
                        {
                            TaskComplete = false;
                            TaskStatus += "Kernel mode flag should be disabled when using a built-in process identity.\r\n";
                        }
                    }
                    else
                    {
                        if (!((bool?)sectionWindows["useKernelMode"] ?? true))
                        {
                            TaskComplete = false;
                            TaskStatus += "Kernel mode should be enabled when using a custom process identity.\r\n";
                        }
                    }
                    break;
                case "Forms":
                    // These two Forms failures assign TaskStatus instead of appending to it and
                    // return at once, so an earlier basic authentication message is replaced.
                    XmlNode xAuthFormsTest = currentAuthMode.SelectSingleNode("forms");
                    if (xAuthFormsTest == null)
                    {
                        TaskComplete = false;
                        TaskStatus = "Please check \"Authentication mode configuration\" in the Setup Task Pane: Missing forms node defining loginUrl and timeout";
                        return;
                    }

                    // The login URL must equal "~/Account/LogOn", ignoring case.
                    if (!"~/Account/LogOn".Equals(xAuthFormsTest.Attributes["loginUrl"].Value, StringComparison.OrdinalIgnoreCase))
                    {
                        TaskComplete = false;
                        TaskStatus = "Please check \"Authentication mode configuration\" in the Setup Task Pane: Incorrect logon url specified.";
                        return;
                    }

                    if (!((bool?)sectionAnonymous["enabled"] ?? false))
                    {
                        TaskComplete = false;
                        TaskStatus += "Anonymous authentication not enabled for virtual directory.\r\n";
                    }
                    break;
                default:
                    break;
            }

            // Reached only when no check set TaskComplete to false.
            if (!TaskComplete.HasValue)
            {
                TaskStatus = "OK";
                TaskComplete = true;
            }
        }

        /// <summary>
        /// Applies the targets to IIS; all validation and prompts come before any IIS change.
        /// </summary>
        protected override void RunTaskSetupImp()
        {
            if (ChangesHaveErrors)
            {
                return;
            }

            bool confirmChanges = true;
            // The message boxes are shown through the dispatcher. Invoke is synchronous, so
            // confirmChanges is final before it is read after the call.
            Wpf.DispatcherHunter.Dispatcher.Invoke(() =>
            {
                if (string.IsNullOrWhiteSpace(TargetVirtualDirectory))
                {
                    Microsoft.Windows.Controls.MessageBox.Show("No valid target virtual directory specified.");
                    confirmChanges = false;
                    return;
                }

                if (string.IsNullOrWhiteSpace(TargetWebsite))
                {
                    Microsoft.Windows.Controls.MessageBox.Show("No valid target website specified.");
                    confirmChanges = false;
                    return;
                }

                // The deletion warning appears only when more than one mapping exists. Declining
                // it skips the general prompt and cancels the run.
                if (IisUtils.GetVirtualDirectoriesForPhysicalPath(IisUtils.FieldServerWebPhysicalPath).Count() > 1)
                {
                    confirmChanges = Microsoft.Windows.Controls.MessageBox.Show("Warning: Clicking 'Yes' will remove all virtual directories for the physical path " + IisUtils.FieldServerWebPhysicalPath + " and create a new virtual directory with the settings specified.", "Confirm Virtual Directory Deletion", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                }

                if (!confirmChanges)
                {
                    return;
                }

                confirmChanges = Microsoft.Windows.Controls.MessageBox.Show("Warning: Clicking 'Yes' will alter your IIS configuration. Would you like to proceed?", "Alert", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            });

            if (!confirmChanges)
            {
                return;
            }

            // Separators and spaces are trimmed from both ends and one leading slash is added,
            // e.g. "\App/ " becomes "/App". Assigning the property also runs CheckChanges again.
            TargetVirtualDirectory = '/' + TargetVirtualDirectory.Trim("\\/ ".ToCharArray());
            var virtualDirectories = IisUtils.GetVirtualDirectoriesForPhysicalPath(IisUtils.FieldServerWebPhysicalPath);
            bool foundExistingVD = false;
            TaskStatus = "";
            using (var srvMgr = new ServerManager())
            {
                var site = srvMgr.Sites[TargetWebsite];

                // Each mapping that matches the target (site name and path compared ignoring case
                // and outer separators) is kept. Every other mapping is removed, even on other
                // sites, so at most one application stays for this folder.
                foreach (var virtualDirectory in virtualDirectories)
                {
                    if (virtualDirectory.Website.Equals(TargetWebsite, StringComparison.OrdinalIgnoreCase) &&
                        virtualDirectory.Path.Trim("/\\".ToCharArray()).Equals(TargetVirtualDirectory.Trim("/\\".ToCharArray()), StringComparison.OrdinalIgnoreCase))
                    {
                        foundExistingVD = true;
                    }
                    else
                    {
                        var app = srvMgr.Sites[virtualDirectory.Website].Applications[virtualDirectory.Path];
                        if (app != null)
                        {
                            srvMgr.Sites[virtualDirectory.Website].Applications.Remove(app);
                        }
                    }
                }

                if (!foundExistingVD)
                {
                    // A new application is created only when no matching mapping was kept;
                    // otherwise the existing one is reused as it is.
                    site.Applications.Add(TargetVirtualDirectory, IisUtils.FieldServerWebPhysicalPath);
                }

                // Looked up by the normalised path, which matches how the application was added
                // above.
                var targetApplication = site.Applications[TargetVirtualDirectory];
                targetApplication.ApplicationPoolName = ApplicationPool;

                // The sections are read from the same ServerManager that holds the pending
                // application changes, so everything is written in the single CommitChanges below.
                var config = srvMgr.GetApplicationHostConfiguration();
                var sectionWindows = config.GetSection(@"system.webServer/security/authentication/windowsAuthentication", TargetWebsite + TargetVirtualDirectory);
                var sectionBasic = config.GetSection(@"system.webServer/security/authentication/basicAuthentication", TargetWebsite + TargetVirtualDirectory);
                var sectionAnonymous = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory);
                var sectionAnonymousServices = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory + "/Services");
                var sectionAnonymousMobilePackages = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory + "/MobilePackages");
                var sectionAnonymousSlideWin32 = config.GetSection(@"system.webServer/security/authentication/anonymousAuthentication", TargetWebsite + TargetVirtualDirectory + "/Slide.Win32");

                var xWebConfig = new XmlDocument();
                var xWebVDirConfig = new XmlDocument();
                xWebConfig.Load(WebAppConfigPath);
                xWebVDirConfig.Load(PhysicalPath + "/Services/Web.config");
                var currentAuthMode = xWebConfig.SelectSingleNode(@"/configuration/system.web/authentication");
                // This return, and the two in the Forms branch, happen before CommitChanges, so
                // the removals, the addition and the pool assignment above are not written to IIS.
                if (currentAuthMode == null)
                {
                    TaskComplete = false;
                    TaskStatus = "Please check \"Authentication mode configuration\" in the Setup Task Pane: No authentication mode defined!";
                    return;
                }
                
                // Basic authentication is turned off in every mode, including modes not handled by
                // the switch.
                sectionBasic["enabled"] = false;
                switch (currentAuthMode.Attributes["mode"].Value)
                {
                    case "Windows":
                        // Applies the same Windows layout that CheckTaskStatusImp checks: Windows
                        // on and anonymous off at the root, anonymous on for the three subfolders.
                        sectionWindows["enabled"] = true;
                        sectionAnonymous["enabled"] = false;
                        sectionAnonymousServices["enabled"] = true;
                        sectionAnonymousMobilePackages["enabled"] = true;
                        sectionAnonymousSlideWin32["enabled"] = true;
                        TaskComplete = true;
                        TaskStatus = "Configured for Windows Integrated Authentication";

                        // The kernel mode setting follows the pool identity: off for built-in
                        // identities, on for custom ones, matching the status check.
                        if (IisUtils.AppPoolUserIsBuiltIn(ApplicationPool))
                        {
                            sectionWindows["useKernelMode"] = false;
                        }
                        else
                        {
                            sectionWindows["useKernelMode"] = true;
                        }
                        break;
                    case "Forms":
                        XmlNode xAuthForms = currentAuthMode.SelectSingleNode("forms");
                        if (xAuthForms == null)
                        {
                            TaskComplete = false;
                            TaskStatus = "Please check \"Authentication mode configuration\" in the Setup Task Pane: Missing forms node defining loginUrl and timeout";
                            return;
                        }

                        // The same login URL rule as in the status check; a mismatch stops the run
                        // before anything is committed.
                        if (!"~/Account/LogOn".Equals(xAuthForms.Attributes["loginUrl"].Value, StringComparison.OrdinalIgnoreCase))
                        {
                            TaskComplete = false;
                            TaskStatus = "Please check \"Authentication mode configuration\" in the Setup Task Pane: Incorrect logon url specified.";
                            return;
                        }
                        // Only the root sections are changed for Forms; the subfolder anonymous
                        // sections keep their current values.
                        sectionWindows["enabled"] = false;
                        sectionAnonymous["enabled"] = true;
                        TaskComplete = true;
                        TaskStatus = "Configured for Forms authentication";
                        break;
                    default:
                        break;
                }

                // IIS changes are committed first, then the two XML files are saved. The update
                // event then reruns the status check through the constructor's handler, and only
                // after that are changes marked as applied.
                srvMgr.CommitChanges();
                xWebConfig.Save(WebAppConfigPath);
                xWebVDirConfig.Save(PhysicalPath + "/Services/Web.config");
                IisUtils.RaiseIisConfigUpdated();
                HasChanges = false;
            }
        }
    }
}
