/*
 * Runs user management, the field server and the state machine inside one Windows service process.
 * OnStart builds each component from a file in a "config" folder next to the executing assembly
 * and registers it with Factory under both its public and internal interface. It then exposes that
 * same object over a transport-secured, port-shared net.tcp endpoint on the one configured service
 * URL, each part under its own address. The three parts start in a fixed order and plugins load
 * last. Each host has its own lock and a Faulted handler that rebuilds it, and OnStop closes and
 * disposes all three under the same locks.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Xml;
using GARRALIA.Ioc;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service
{
    internal class UserManagementAndFieldServerService : ServiceBase
    {
        /// <summary>
        /// The host object is replaced on every reopen, so it is only swapped or closed under its
        /// lock; the same host and lock pattern holds for the other two pairs below.
        /// </summary>
        private ServiceHost _userManagementServiceHost;
        private readonly object _userManagementServiceHostLock = new object();
        /// <summary>
        /// Created once in OnStart and passed to every host built afterwards, so a host rebuilt
        /// after a fault serves this same instance.
        /// </summary>
        private UserManagement _userManagement;
                                                               
        private ServiceHost _fieldServerServiceHost;
        private readonly object _fieldServerServiceHostLock = new object();
        private FieldServer _fieldServer;

        private ServiceHost _stateMachineServiceHost;
        private readonly object _stateMachineServiceHostLock = new object();
        private StateMachine.StateMachine _stateMachine;

        private System.ComponentModel.IContainer components;

        public UserManagementAndFieldServerService()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Returning null gives the object an unlimited .NET remoting lease, so its lifetime is not
        /// bounded by lease expiry while the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed.
        /// <summary>
        /// Steps run in a fixed order: user management, then the field server, then the state
        /// machine, and plugins load only after all three hosts are open. Any exception is logged
        /// and rethrown, so ServiceBase reports the start as failed.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                // Paths are built from the assembly's directory rather than the current directory,
                // which for a Windows service is often not the install folder.
                var configFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "config", "MidaLiaUserManagement.config");
                
                // When the file exists the constructor reads it; otherwise a fresh
                // UserManagementConfiguration is used and the path is still handed over alongside
                // it.
                if (File.Exists(configFile))
                    _userManagement = new UserManagement(configFile);
                else
                    _userManagement = new UserManagement(new UserManagementConfiguration(), configFile);
                
                // Both interfaces resolve to the same instance, and registration happens before
                // its endpoint is opened.
                Factory.Register<IUserManagementService>(_userManagement);
                Factory.Register<IInternalUserManagementService>(_userManagement);
                
                OpenUserManagementServiceHost();

                configFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "config", "MidaLiaFieldServer.config");

                // This map viewer path is shared: the field server and the state machine both
                // receive it.
                var mapViewerFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "config", "MidaLiaMapViewer.config");
                
                // Unlike the other two components, the field server is always constructed from the
                // path, with no check for whether the file exists.
                _fieldServer = new FieldServer(configFile, mapViewerFile);
                
                Factory.Register<IFieldServerService>(_fieldServer);
                Factory.Register<IInternalFieldServerService>(_fieldServer);

                OpenFieldServerServiceHost();

                configFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "config", "StateMachine.config");

                // A missing state machine file falls back to
                // StateMachineConfiguration.CreateDefault(), again passing the path along.
                if (File.Exists(configFile))
                    _stateMachine = new StateMachine.StateMachine(configFile, mapViewerFile);
                else
                    _stateMachine = new StateMachine.StateMachine(StateMachineConfiguration.CreateDefault(), configFile, mapViewerFile);

                Factory.Register<IStateMachineService>(_stateMachine);
                Factory.Register<IInternalStateMachineService>(_stateMachine);

                OpenStateMachineServiceHost();

                // Reached only after all three hosts are open and all six Factory registrations
                // exist.
                _fieldServer.LoadPlugins();
            }
            catch (Exception ex)
            {
                Logger.LogError("Error starting " + Util.Configuration.OEM.ShortName + " Field Server", ex);

                throw ex;
            }
        }
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed


        #region User management wcf

        /// <summary>
        /// Serves both the first open and every reopen after a fault. The lock keeps a fault-driven
        /// reopen and OnStop from working on the same host at once.
        /// </summary>
        private void OpenUserManagementServiceHost()
        {
            lock (_userManagementServiceHostLock)
            {
                // A faulted host must be aborted, since Close on a faulted WCF communication
                // object throws; a host in any other state is closed normally before it is
                // replaced.
                if (_userManagementServiceHost != null && _userManagementServiceHost.State == CommunicationState.Faulted)
                    _userManagementServiceHost.Abort();
                else if (_userManagementServiceHost != null)
                    _userManagementServiceHost.Close();

                // Passing an instance rather than a type makes WCF route every call to this one
                // object.
                _userManagementServiceHost = new ServiceHost(_userManagement, new Uri(Properties.Settings.Default.ServiceUrl));

                // All three endpoints use the same base URL with port sharing enabled, so they can
                // share one TCP port and are told apart by the address passed to
                // NetTcpPortSharing.ListenUri.
                _userManagementServiceHost.AddServiceEndpoint(typeof(IUserManagementService),
                                    new NetTcpBinding(SecurityMode.Transport)
                                    {
                                        PortSharingEnabled = true
                                    },
                                    "MidaLiaUserManager", NetTcpPortSharing.ListenUri(new Uri(Properties.Settings.Default.ServiceUrl), "MidaLiaUserManager"));

                // The handler is attached to each new host, so every later fault triggers another
                // rebuild.
                _userManagementServiceHost.Faulted += _userManagementServiceHost_Faulted;

                _userManagementServiceHost.Description.Behaviors.Add(new NetTcpPortSharing.AcceptWakeUp());
                _userManagementServiceHost.Open();
                // Mono's WCF leaves the transaction scope of the listener it opened on this thread.
                System.Transactions.Transaction.Current = null;
            }
        }

        /// <summary>
        /// Logs the fault and rebuilds the host through the locked open method, reusing the
        /// existing _userManagement instance.
        /// </summary>
        private void _userManagementServiceHost_Faulted(object sender, EventArgs e)
        {
            Logger.LogError("User management service fault.");
            OpenUserManagementServiceHost();
        }

        #endregion


        #region Field server wcf

        /// <summary>
        /// Follows the same abort-or-close, rebuild and reopen steps as the user management host,
        /// but its binding carries larger limits.
        /// </summary>
        private void OpenFieldServerServiceHost()
        {
            lock (_fieldServerServiceHostLock)
            {
                if (_fieldServerServiceHost != null && _fieldServerServiceHost.State == CommunicationState.Faulted)
                    _fieldServerServiceHost.Abort();
                else if (_fieldServerServiceHost != null)
                    _fieldServerServiceHost.Close();

                _fieldServerServiceHost = new ServiceHost(_fieldServer, new Uri(Properties.Settings.Default.ServiceUrl));

                // Message size, string content and array length limits are raised to
                // Int32.MaxValue (2,147,483,647). Open, receive and send timeouts are one hour,
                // from TimeSpan(1, 0, 0), while closing waits at most one minute, from TimeSpan(0,
                // 1, 0).
                _fieldServerServiceHost.AddServiceEndpoint(typeof(IFieldServerService),
                                    new NetTcpBinding(SecurityMode.Transport)
                                    {
                                        PortSharingEnabled = true,
                                        MaxReceivedMessageSize = Int32.MaxValue,
                                        ReaderQuotas = new XmlDictionaryReaderQuotas
                                        {
                                            MaxStringContentLength = Int32.MaxValue,
                                            MaxArrayLength = Int32.MaxValue
                                        },
                                        OpenTimeout = new TimeSpan(1, 0, 0),
                                        ReceiveTimeout = new TimeSpan(1, 0, 0),
                                        SendTimeout = new TimeSpan(1, 0, 0),
                                        CloseTimeout = new TimeSpan(0, 1, 0),
                                    },
                                    "MidaLiaServer", NetTcpPortSharing.ListenUri(new Uri(Properties.Settings.Default.ServiceUrl), "MidaLiaServer"));

                _fieldServerServiceHost.Faulted += _fieldServerServiceHost_Faulted;

                _fieldServerServiceHost.Description.Behaviors.Add(new NetTcpPortSharing.AcceptWakeUp());
                _fieldServerServiceHost.Open();
                // Mono's WCF leaves the transaction scope of the listener it opened on this thread.
                System.Transactions.Transaction.Current = null;
            }
        }

        /// <summary>
        /// Logs the fault and rebuilds the field server host around the same _fieldServer instance.
        /// </summary>
        private void _fieldServerServiceHost_Faulted(object sender, EventArgs e)
        {
            Util.Logger.LogError("Field server faulted.");
            OpenFieldServerServiceHost();
        }

        #endregion

        #region State machine wcf

        /// <summary>
        /// Mirrors OpenFieldServerServiceHost, including its limits and timeouts, for the
        /// "MidaLiaStateMachine" address.
        /// </summary>
        private void OpenStateMachineServiceHost()
        {
            lock (_stateMachineServiceHostLock)
            {
                if (_stateMachineServiceHost != null && _stateMachineServiceHost.State == CommunicationState.Faulted)
                    _stateMachineServiceHost.Abort();
                else if (_stateMachineServiceHost != null)
                    _stateMachineServiceHost.Close();

                _stateMachineServiceHost = new ServiceHost(_stateMachine, new Uri(Properties.Settings.Default.ServiceUrl));

                _stateMachineServiceHost.AddServiceEndpoint(typeof(IStateMachineService),
                                    new NetTcpBinding(SecurityMode.Transport)
                                    {
                                        PortSharingEnabled = true,
                                        MaxReceivedMessageSize = Int32.MaxValue,
                                        ReaderQuotas = new XmlDictionaryReaderQuotas
                                        {
                                            MaxStringContentLength = Int32.MaxValue,
                                            MaxArrayLength = Int32.MaxValue
                                        },
                                        OpenTimeout = new TimeSpan(1, 0, 0),
                                        ReceiveTimeout = new TimeSpan(1, 0, 0),
                                        SendTimeout = new TimeSpan(1, 0, 0),
                                        CloseTimeout = new TimeSpan(0, 1, 0),
                                    },
                                    "MidaLiaStateMachine", NetTcpPortSharing.ListenUri(new Uri(Properties.Settings.Default.ServiceUrl), "MidaLiaStateMachine"));

                _stateMachineServiceHost.Faulted += _stateMachineServiceHost_Faulted;

                _stateMachineServiceHost.Description.Behaviors.Add(new NetTcpPortSharing.AcceptWakeUp());
                _stateMachineServiceHost.Open();
                // Mono's WCF leaves the transaction scope of the listener it opened on this thread.
                System.Transactions.Transaction.Current = null;
            }
        }

        /// <summary>
        /// Logs the fault and rebuilds the state machine host around the same _stateMachine
        /// instance.
        /// </summary>
        private void _stateMachineServiceHost_Faulted(object sender, EventArgs e)
        {
            Util.Logger.LogError("State machine service fault.");
            OpenStateMachineServiceHost();
        }

        #endregion

        /// <summary>
        /// Shuts down the field server, then user management, then the state machine, each under
        /// the lock its open method takes. A component is disposed only when its host field is
        /// non-null, so if OnStart threw before a host was assigned, that block is skipped.
        /// </summary>
        protected override void OnStop()
        {
            lock (_fieldServerServiceHostLock)
            {
                Util.Logger.LogEvent("Shutdown: Disposing FieldServer");

                if (_fieldServerServiceHost != null)
                {
                    // The host is closed before the object it serves is disposed, and the field is
                    // nulled inside the lock so later code under that lock sees no host.
                    _fieldServerServiceHost.Close();
                    _fieldServerServiceHost = null;

                    _fieldServer.Dispose();
                }
            }

            lock (_userManagementServiceHostLock)
            {
                Util.Logger.LogEvent("Shutdown: Disposing UserManager");

                if (_userManagementServiceHost != null)
                {
                    _userManagementServiceHost.Close();
                    _userManagementServiceHost = null;

                    _userManagement.Dispose();
                }
            }

            lock (_stateMachineServiceHostLock)
            {
                Util.Logger.LogEvent("Shutdown: Disposing StateMachine");

                if (_stateMachineServiceHost != null)
                {
                    _stateMachineServiceHost.Close();
                    _stateMachineServiceHost = null;

                    _stateMachine.Dispose();
                }
            }

            Util.Logger.LogEvent("Shutdown: Done disposing services.");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent and disposed only when disposing is
            // true, meaning the call came from Dispose() rather than a finalizer.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "UserManagementAndFieldServerService";
        }

        #endregion

    }
}
