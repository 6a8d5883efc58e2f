/*
 * Reads and writes the authentication mode of the web application's config file and checks that it
 * agrees with the user management service. CheckTaskStatusImp first asks the service for its
 * configuration, then loads the file at WebAppConfigPath and reads the mode of the authentication
 * element. The result goes into the two linked flags and into TaskComplete and TaskStatus.
 * RunTaskSetupImp writes the chosen flag back into the same element and saves the file. It then
 * raises IisUtils.RaiseIisConfigUpdated so that view models subscribed to IisConfigUpdated run
 * their own checks again.
 */
using System;
using GARRALIA.Util;
using GARRALIA.FieldServer;
using System.Security.Principal;
using System.Threading;
using System.Xml;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// A view model for managing the setup of the Authorization Mode
    /// </summary>
    public class AuthorizationModeViewModel : SetupTaskViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationModeViewModel"/> class.
        /// </summary>
        public AuthorizationModeViewModel()
            : base()
        {
            TaskName = "Authentication mode configuration";
            TaskDescription = "Configures " + Configuration.OEM.ShortName + " Server to either use integrated or forms-based authentication";
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports run task setup.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance supports run task setup; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsRunTaskSetup
        {
            get { return true; }
        }

        /// <summary>
        /// Backing field for FormsAuthentication; the WindowsAuthentication setter writes it
        /// directly, so that change fires its own notification.
        /// </summary>
        private bool _FormsAuthentication;
        /// <summary>
        /// Gets or sets a value indicating whether [forms authentication].
        /// </summary>
        /// <value>
        /// <c>true</c> if [forms authentication]; otherwise, <c>false</c>.
        /// </value>
        public bool FormsAuthentication
        {
            get
            {
                return _FormsAuthentication;
            }
            set
            {
                if (_FormsAuthentication != value)
                {
                    _FormsAuthentication = value;
                    RaisePropertyChanged(() => FormsAuthentication);
                    // Only a true value clears the other flag, so the two are never both true but
                    // can both be false. Example: with Forms true, setting Forms to false leaves
                    // Windows false.
                    if (value)
                    {
                        // Writes the field rather than the property, so the WindowsAuthentication
                        // setter does not run again. The change notification is raised by hand on
                        // the next line.
                        _WindowsAuthentication = !value;
                        RaisePropertyChanged(() => WindowsAuthentication);
                    }
                }
            }
        }

        private bool _WindowsAuthentication;
        /// <summary>
        /// Gets or sets a value indicating whether [integrated windows authentication].
        /// </summary>
        /// <value>
        /// <c>true</c> if [integrated windows authentication]; otherwise, <c>false</c>.
        /// </value>
        public bool WindowsAuthentication
        {
            get
            {
                return _WindowsAuthentication;
            }
            set
            {
                if (_WindowsAuthentication != value)
                {
                    _WindowsAuthentication = value;
                    RaisePropertyChanged(() => WindowsAuthentication);
                    // Mirrors the FormsAuthentication setter: turning Windows on turns Forms off,
                    // but turning it off leaves Forms unchanged.
                    if (value)
                    {
                        _FormsAuthentication = !value;
                        RaisePropertyChanged(() => FormsAuthentication);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the task status.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
            // Declared outside the try so the finally block at the end can close the client, and
            // so the XML check below still runs when the service call fails.
            IUserManagementService client = null;
            UserManagementConfiguration config = null;
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                Credential credential = new Credential
                {
                    LogonType = LogonType.NetworkCleartext,
                    Type = CredentialType.WindowsAccount
                };

                // Fetches the provider settings that the Windows case compares against below.
                client = ClientFactory.GetUserManagementClient();
                config = client.GetConfiguration(credential);
            }
            catch (Exception ex)
            {
                // The service cannot be reached; the check continues with config still null.
                Logger.LogError("Exception in Setup Tool authorization type view " + ex.Message);
            }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, loading the file does not fetch external resources such as
                // DTDs.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(WebAppConfigPath);

                XmlNode node = xmlDocument.SelectSingleNode("/configuration/system.web/authentication");

                if (node == null)
                {
                    // Clearing both flags resets the view. Example: if Forms was true, setting it
                    // false leaves Windows untouched, and the next line makes sure Windows is
                    // false as well.
                    this.FormsAuthentication = false;
                    this.WindowsAuthentication = false;
                    this.TaskComplete = false;
                    this.TaskStatus = "No authentication mode defined!";
                    return;
                }

                // A missing mode attribute makes the indexer return null, and reading its Value
                // throws; the catch below only logs this. A mode other than Windows or Forms
                // matches no case, so TaskComplete and TaskStatus keep their earlier values.
                switch (node.Attributes["mode"].Value)
                {
                    case "Windows":
                        // Setting Windows true also clears FormsAuthentication through the
                        // property setter.
                        this.WindowsAuthentication = true;
                        // This throws when config is null because the service could not be
                        // reached; that error is only logged.
                        if (config.AuthenticationProviderName != "Windows")
                        {
                            this.TaskComplete = false;
                            this.TaskStatus = "For Windows Integrated Authentication, User Management provider must be set to Windows.";
                        }
                        else
                        {
                            this.TaskComplete = true;
                            this.TaskStatus = "Configured for Windows Integrated Authentication";
                        }
                        break;
                    case "Forms":
                        this.FormsAuthentication = true;
                        // Looks for a forms element directly under authentication.
                        XmlNode formsNode = node.SelectSingleNode("forms");
                        if (formsNode == null)
                        {
                            this.TaskComplete = false;
                            this.TaskStatus = "Missing forms node defining loginUrl and timeout";
                            return;
                        }

                        // Compares ordinally and ignores case, so "~/account/logon" passes.
                        // Timeout and the other attributes are not checked, and a missing loginUrl
                        // attribute throws into the catch below.
                        if (!formsNode.Attributes["loginUrl"].Value.Equals("~/Account/LogOn", StringComparison.OrdinalIgnoreCase))
                        {
                            this.TaskComplete = false;
                            this.TaskStatus = "Incorrect logon url specified.";
                            return;
                        }

                        this.TaskComplete = true;
                        this.TaskStatus = "Configured for Forms authentication";
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception in Setup Tool authorization type view " + ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }
        
        /// <summary>
        /// Runs the task setup defined in the derived class
        /// </summary>
        protected override void RunTaskSetupImp()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(WebAppConfigPath);

            // A matching node that is not an XmlElement becomes null here, so a fresh element is
            // created for it.
            XmlNode node = xmlDocument.SelectSingleNode("/configuration/system.web/authentication") as XmlElement;

            if (node == null)
            {
                node = xmlDocument.CreateElement("authentication");
                // Throws if the file has no system.web section; this method has no catch, so the
                // exception leaves the method.
                xmlDocument.SelectSingleNode("/configuration/system.web").AppendChild(node);
            }

            // Drops any existing child elements. If neither flag is set, the element keeps its old
            // mode attribute and is left with no children.
            node.InnerXml = "";

            if (WindowsAuthentication)
            {
                (node as XmlElement).SetAttribute("mode", "Windows");
                (node as XmlElement).InnerXml = "";
            }
            else if (FormsAuthentication)
            {
                (node as XmlElement).SetAttribute("mode", "Forms");
                (node as XmlElement).InnerXml = "<forms loginUrl=\"~/Account/LogOn\" timeout=\"120\" cookieless=\"UseCookies\" slidingExpiration=\"true\"/>";
            }

            xmlDocument.Save(WebAppConfigPath);

            // Tells subscribers, such as the application pool checks, that IIS configuration
            // changed.
            IisUtils.RaiseIisConfigUpdated();
        }
    }
}
