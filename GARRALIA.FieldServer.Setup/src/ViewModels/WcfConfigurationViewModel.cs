/*
 * Checks and sets the net.tcp address that a Windows service and an IIS web application use to
 * reach each other, as one setup task. CheckTaskStatusImp reads both configured URLs and requires
 * them to be equal. It then classifies the address as a shared port 808 or a dedicated localhost
 * port, and in the shared case checks that the NetTcpActivator and NetTcpPortSharing services
 * start automatically. The result fills the two port flags and PortNumber, which the view can edit
 * through the properties. RunTaskSetupImp reads the same fields to build one URL, writes it into
 * both config files and finishes by running the check again.
 */
using GARRALIA.FieldServer.Setup.Properties;
using GARRALIA.Util;
using System;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.ServiceProcess;
using GARRALIA.Util.Services;
using System.Xml;
using GARRALIA.Wpf.ViewModel;


namespace GARRALIA.FieldServer.Setup.ViewModels
{
    /// <summary>
    /// ViewModel that configures the win service and web app WCF names per the UseDedicatedPort property
    /// </summary>
    public class WcfConfigurationViewModel : SetupTaskViewModel
    {
        #region Construction

        /// <summary>
        /// Only sets the text shown for the task; the port state stays unset until a check runs or
        /// the view picks an option.
        /// </summary>
        public WcfConfigurationViewModel() 
        {
            TaskName = "IIS WCF configuration";
            TaskDescription = "Verifies that the IIS Web Application and " + Configuration.OEM.ShortName
                + " Server Service are configured to use the same port and that WCF port sharing and activation services, "
                + "if required are enabled and properly configured.";
        }

        public override bool SupportsRunTaskSetup
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// After performing task check, will be true if the web app and win service are configured to use a dedicated port.
        /// This property is used (by actually the view) when the run task method is called to set the ports in their configuration files.
        /// </summary>
        public bool UseDedicatedPort
        {
            get
            {
                return _useDedicatedPort; 
            }
            // Setting either flag writes the other as its opposite and raises change events for
            // both, so through the properties exactly one is true once either has been set; only
            // CheckTaskStatusImp puts both back to false.
            set
            {
                // The equality test keeps a repeated assignment from raising events, e.g. setting
                // true when it is already true does nothing.
                if (value != _useDedicatedPort)
                {
                    _useDedicatedPort = value;
                    _useWcfSharedPort = !value;
                    RaisePropertyChanged("UseDedicatedPort");
                    RaisePropertyChanged("UseWcfSharedPort");
                }
            }
        }

        /// <summary>
        /// After performing task check, will be true if the web app and win service are configured to use WCF port sharing on port 808.
        /// This property is used (by actually the view) when the run task method is called to set the ports in their configuration files.
        /// </summary>
        public bool UseWcfSharedPort
        {
            get 
            { 
                return _useWcfSharedPort;
            }
            // Mirror of the UseDedicatedPort setter: true here makes the dedicated flag false, and
            // both events fire.
            set 
            {
                if (value != _useWcfSharedPort)
                {
                    _useWcfSharedPort = value;
                    _useDedicatedPort = !value;
                    RaisePropertyChanged("UseDedicatedPort");
                    RaisePropertyChanged("UseWcfSharedPort");
                }
            }
        }

 
        /// <summary>
        /// Optionally set by a view when UseDedicatedPort is set. Represents the port number to use when RunTaskSetup is invoked.
        /// </summary>
        public int? PortNumber
        { 
            get
            {
                return _portNumber;
            }
            // Null and int? compare with lifted equality, so going from null to 9000 or back
            // raises the event, while 9000 to 9000 does not; range and availability are checked
            // only in RunTaskSetupImp.
            set
            {
                if (_portNumber != value)
                {
                    _portNumber = value;
                    RaisePropertyChanged("PortNumber");
                }
            }
        }
        #endregion

        #region Solicited Methods

        /// <summary>
        /// Publishes its result through TaskComplete, TaskStatus and the three port fields; the
        /// fields are written directly with events raised by hand, so the setters' mutual flip does
        /// not apply here.
        /// </summary>
        protected override void CheckTaskStatusImp()
        {
            try
            {
                // Cleared first so that a return on a null URL below leaves an empty status
                // instead of an earlier one; TaskComplete is left as it was in those two returns.
                TaskStatus = "";

                var svcServiceUrl = FieldServerServiceUrl;
                if (svcServiceUrl == null) { return; }

                var webServiceUrl = WebConfigServiceUrl;
                if (webServiceUrl == null) { return; }

                if (!String.Equals(webServiceUrl, svcServiceUrl, StringComparison.OrdinalIgnoreCase))
                {
                    _useDedicatedPort = false;
                    _useWcfSharedPort = false;
                    _portNumber = null;

                    RaisePropertyChanged("UseDedicatedPort");
                    RaisePropertyChanged("UseWcfSharedPort");
                    RaisePropertyChanged("PortNumber");

                    TaskComplete = false;
                    TaskStatus = "Windows Service and Web Application configurations do not match.";
                    return;
                }

                if (webServiceUrl.EndsWith(":808") && webServiceUrl.StartsWith("net.tcp://", StringComparison.OrdinalIgnoreCase))
                {
                    _useDedicatedPort = false;
                    _useWcfSharedPort = true;
                    _portNumber = null;

                    RaisePropertyChanged("UseDedicatedPort");
                    RaisePropertyChanged("UseWcfSharedPort");
                    RaisePropertyChanged("PortNumber");

                    // In the shared case the activator must start automatically: Manual and
                    // Disabled return with a failing status, while Automatic breaks out of the
                    // switch and reaches the port-sharing check below.
                    var activatorService = new ServiceController("NetTcpActivator");
                    var start = activatorService.GetServiceStartMode();

                    switch (start)
                    {
                        case ServiceStartMode.Automatic:
                            {
                                TaskComplete = true;
                                TaskStatus = "OK";
                                break;
                            }
                        case ServiceStartMode.Manual:
                            {
                                TaskComplete = false;
                                TaskStatus = "NetTcpActivator service not set to automatically start.";
                                return;
                            }
                        case ServiceStartMode.Disabled:
                            {
                                TaskComplete = false;
                                TaskStatus = "NetTcpActivator service is disabled.";
                                return;
                            }
                    }
                }
                else if (webServiceUrl.StartsWith("net.tcp://localhost:", StringComparison.OrdinalIgnoreCase))
                {
                    // Everything after the prefix must parse as a whole int: localhost:9000 gives
                    // 9000, but localhost:9000/svc fails and the status shows 9000/svc.
                    int portNum;
                    if (!Int32.TryParse(webServiceUrl.Substring("net.tcp://localhost:".Length), out portNum))
                    {
                        TaskComplete = false;
                        TaskStatus = "Could not parse port number: " + webServiceUrl.Substring("net.tcp://localhost:".Length);
                        return;
                    }
                    else
                    {
                        // A dedicated port needs no service checks, so the check ends here as OK.
                        _useDedicatedPort = true;
                        _useWcfSharedPort = false;
                        _portNumber = portNum;

                        RaisePropertyChanged("UseDedicatedPort");
                        RaisePropertyChanged("UseWcfSharedPort");
                        RaisePropertyChanged("PortNumber");

                        TaskComplete = true;
                        TaskStatus = "OK";
                        return;
                    }
                }
                else
                {
                    TaskComplete = false;
                    TaskStatus = "Non-standard configuration. Cannot verify.";
                    return;
                }
                
                // Net Tcp Port Sharing Service
                var tcpService = new ServiceController("NetTcpPortSharing");
                // This is reached only in the shared case, and its
                // result replaces the status set above.
                var tcpStart = tcpService.GetServiceStartMode();

                // Same rule as the activator switch: only Automatic sets TaskComplete true and the
                // status to OK.
                switch (tcpStart)
                {
                    case ServiceStartMode.Automatic:
                        {
                            TaskComplete = true;
                            TaskStatus = "OK";
                            break;
                        }
                    case ServiceStartMode.Manual:
                        {
                            TaskComplete = false;
                            TaskStatus = "NetTcpPortSharing service not set to automatically start.";
                            return;
                        }
                    case ServiceStartMode.Disabled:
                        {
                            TaskComplete = false;
                            TaskStatus = "NetTcpPortSharing service is disabled.";
                            return;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while reading the URLs or querying the services ends the
                // check as failed, with the details only in the log.
                TaskComplete = false;
                TaskStatus = "Error checking configuration. Additional info written to event log.";
                Logger.LogError("Exception checking Field Server network config.", ex);
            }
        }

        /// <summary>
        /// Scans the local endpoints of active TCP connections and listeners and returns false at
        /// the first one using the port.
        /// </summary>
        private bool PortIsAvailable(int port)
        {
            // One snapshot is taken, and both active connections and listeners count, so a port
            // held only by an outbound connection's local end is also reported as taken. Another
            // process can still claim the port after this returns true.
            var ipProp = IPGlobalProperties.GetIPGlobalProperties();
            var connections = ipProp.GetActiveTcpConnections();

            foreach (var connection in connections)
            {
                if (connection.LocalEndPoint.Port == port)
                {
                    return false;
                }
            }

            foreach (var listener in ipProp.GetActiveTcpListeners())
            {
                if (listener.Port == port)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the chosen mode: sets the activator to automatic, stops the server service,
        /// validates the choice, writes one URL into the service config and then the web config,
        /// and finishes by running the check. Each failure sets TaskComplete false with a status
        /// and returns, and steps already done are not undone.
        /// </summary>
        protected override void RunTaskSetupImp()
        {
            try
            {
                base.RunTaskSetupImp();
                
                #region Ensure NetTcpActivator service is running and has startup type == automatic

                var activatorService = new ServiceController("NetTcpActivator");
                var start = activatorService.GetServiceStartMode();

                // Start is attempted only when the mode had to be changed and the service is
                // stopped; an activator that is already automatic is left in whatever run state it
                // has.
                if (start != ServiceStartMode.Automatic)
                {
                    activatorService.ChangeStartMode(ServiceStartMode.Automatic);
                    if (activatorService.Status == ServiceControllerStatus.Stopped)
                    {
                        activatorService.Start();
                    }
                }
                #endregion

                #region Stop the server service if it's running

                // Stopped before any validation or file change; nothing in this method restarts
                // it, so it stays stopped even when a later step returns.
                var svcController = new ServiceController("MidaLiaServer");

                if (svcController.Status == ServiceControllerStatus.Running)
                {
                    svcController.Stop();
                }
                #endregion

                #region Configure config files
                // service url
                string svcUrl;

                // Checks run in order: missing value, then range 1 to 65535, then availability, so
                // PortIsAvailable never sees an invalid number. Example: 0 or 70000 gives the
                // invalid-port status, and 8080 held by a listener gives "Port is not available:
                // 8080".
                if (_useDedicatedPort)
                {
                    if (!_portNumber.HasValue)
                    {
                        TaskComplete = false;
                        TaskStatus = "No port number provided.";
                        return;
                    }
                    else if (_portNumber < 1 || _portNumber > 65535)
                    {
                        TaskComplete = false;
                        TaskStatus = "Invalid port specified.";
                        return;
                    }
                    else if (!PortIsAvailable(_portNumber.Value))
                    {
                        TaskComplete = false;
                        TaskStatus = "Port is not available: " + _portNumber.Value;
                        return;
                    }

                    svcUrl = "net.tcp://localhost:" + _portNumber;
                }
                else if (_useWcfSharedPort)
                {         
                    // net tcp port sharing service
                    var tcpService = new ServiceController("NetTcpPortSharing");
                    // As with the activator, the mode is changed and the service started only when
                    // it was not already automatic.
                    var tcpStart = tcpService.GetServiceStartMode();

                    if (tcpStart != ServiceStartMode.Automatic)
                    {
                        tcpService.ChangeStartMode(ServiceStartMode.Automatic);
                        if (tcpService.Status == ServiceControllerStatus.Stopped)
                        {
                            tcpService.Start();
                        }
                    }
                    // Fixed URL that passes both the net.tcp and the :808 tests in the check.
                    svcUrl = "net.tcp://localhost:808";
                }
                else
                {
                    TaskComplete = false;
                    TaskStatus = "Must select either dedicated or shared port.";
                    return;
                }

                // service config
                var svcDoc = new XmlDocument();

                // Read and write errors are caught here so the status can name the file; other
                // failures fall through to the outer handler.
                try
                {
                    svcDoc.Load(FieldServerAppConfigPath);
                }
                catch (Exception ex)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not read config file: " + FieldServerAppConfigPath + ". Additional info logged to event log.";
                    Logger.LogError("Could not read config file: " + FieldServerAppConfigPath + ".\r\n", ex);
                    return;
                }
                // FieldServerXPath must select an existing node in the service config; its whole
                // inner text is replaced by the URL.
                var svcNode = svcDoc.SelectSingleNode(FieldServerXPath);
                if (svcNode == null)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not find service url setting in file: " + FieldServerAppConfigPath;
                    return;
                }
                svcNode.InnerText = svcUrl;

                try
                {
                    svcDoc.Save(FieldServerAppConfigPath);
                }
                catch (Exception ex)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not write config file: " + FieldServerAppConfigPath + ". Additional info logged to event log.";
                    Logger.LogError("Could not write config file: " + FieldServerAppConfigPath + ".\r\n", ex);
                    return;
                }

                // Web app config
                var webDoc = new XmlDocument();

                // The service file is already saved at this point, so a failure from here on
                // leaves the service file on the new URL and the web file on the old one, which
                // the check reports as a mismatch.
                try
                {
                    webDoc.Load(WebAppConfigPath);
                }
                catch (Exception ex)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not read config file: " + WebAppConfigPath + ". Additional info logged to event log.";
                    Logger.LogError("Could not read config file: " + WebAppConfigPath + ".\r\n", ex);
                    return;
                }
                // Same node rule for the web config through WebServerXPath; it receives the
                // identical URL so the check's equality test can pass.
                var webNode = webDoc.SelectSingleNode(WebServerXPath);
                if (webNode == null)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not find service url setting in file: " + WebAppConfigPath;
                    return;
                }
                webNode.InnerText = svcUrl;

                try
                {
                    webDoc.Save(WebAppConfigPath);
                }
                catch (Exception ex)
                {
                    TaskComplete = false;
                    TaskStatus = "Could not write config file: " + WebAppConfigPath + ". Additional info logged to event log.";
                    Logger.LogError("Could not write config file: " + WebAppConfigPath + ".\r\n", ex);
                    return;
                }

                // Reached only after both saves succeed; no success status is set in this method,
                // so OK can come only from this check.
                CheckTaskStatus();
                #endregion
            }
            catch (Exception ex)
            {
                // Catches failures outside the file steps, such as the service control calls or
                // the base setup step.
                TaskComplete = false;
                TaskStatus = "Exception configuring WCF properties. Additional info written to event log";
                Logger.LogError("Exception configuring WCF properties.", ex);
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Both flags start false, the state in which RunTaskSetupImp refuses to write; a check or
        /// a choice in the view sets them.
        /// </summary>
        bool _useWcfSharedPort = false;
        bool _useDedicatedPort = false;
        int? _portNumber = null;
        #endregion
    }
}
