#region Using Directives

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;
using Logger = GARRALIA.Util.Logger;

#endregion

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Static entry point for pooled WCF channels to the data, user management and state machine
    /// services. Nothing is set up until ServerUrl is assigned, so the Get methods need that
    /// assignment first, even if the value equals the default.
    /// </summary>
    public static class ClientFactory
    {
        #region Fields

        /// <summary>
        /// Each factory is rebuilt on every ServerUrl assignment. Channels already handed out keep
        /// pointing at the old factory.
        /// </summary>
        private static ChannelFactory<IFieldServerService> _fieldServerFactory;
        private static ChannelFactory<IUserManagementService> _userManagementFactory;
        private static ChannelFactory<IStateMachineService> _stateMachineFactory;

        /// <summary>
        /// Pools are replaced along with the factories, so any channels pooled before a URL change
        /// are no longer reachable through this class.
        /// </summary>
        private static ResourcePool<IFieldServerService, ChannelFactory<IFieldServerService>> _fieldServerClients;
        private static ResourcePool<IUserManagementService, ChannelFactory<IUserManagementService>> _userManagementClients;
        private static ResourcePool<IStateMachineService, ChannelFactory<IStateMachineService>> _stateMachineClients;

        private static Func<ChannelFactory<IFieldServerService>, IFieldServerService> _createFieldServerClientDelegate;
        private static Func<ChannelFactory<IUserManagementService>, IUserManagementService> _createUserManagementClientDelegate;
        private static Func<ChannelFactory<IStateMachineService>, IStateMachineService> _createStateMachineClientDelegate;

        #endregion

        #region Public Properties

        /// <summary>
        /// The default is only a value. The setter, not this initializer, is what runs Initialize.
        /// </summary>
        private static string _serverUrl = "net.tcp://localhost:808";
        public static string ServerUrl
        {
            get { return _serverUrl; }
            set
            {
                // The field has to be set before Initialize runs, because Initialize builds every
                // endpoint address from ServerUrl.
                _serverUrl = value;
                Initialize();
            }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Rebuilds all three bindings, factories and pools for the current ServerUrl. It is not
        /// synchronized, so a concurrent Get call can see a mix of old and new fields.
        /// </summary>
        private static void Initialize()
        {
            // The one hour timeouts and int.MaxValue quotas let large payloads and slow calls
            // through without WCF's default limits rejecting them.
            var tcpBinding = new NetTcpBinding
             {
                 OpenTimeout = new TimeSpan(1, 0, 0),
                 ReceiveTimeout = new TimeSpan(1, 0, 0),
                 SendTimeout = new TimeSpan(1, 0, 0),
                 CloseTimeout = new TimeSpan(1, 0, 0),
                 MaxReceivedMessageSize = int.MaxValue,
                 ReaderQuotas = new XmlDictionaryReaderQuotas()
                 {
                     MaxStringContentLength = int.MaxValue,
                     MaxArrayLength = int.MaxValue,
                 }
             };
            _fieldServerFactory = new ChannelFactory<IFieldServerService>(tcpBinding,
                new EndpointAddress(ServerUrl.TrimEnd('/') + @"/MidaLiaServer"));
            // This is done only for the data service contract. It lifts the serializer's object
            // graph item limit so large result graphs can be read.
            foreach (var operation in _fieldServerFactory.Endpoint.Contract.Operations)
            {
                var dataContractBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>()
                    as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }

            // A separate binding instance with the same settings as the first.
            var tcpBinding2 = new NetTcpBinding
            {
                OpenTimeout = new TimeSpan(1, 0, 0),
                ReceiveTimeout = new TimeSpan(1, 0, 0),
                SendTimeout = new TimeSpan(1, 0, 0),
                CloseTimeout = new TimeSpan(1, 0, 0),
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                }
            };
            _userManagementFactory = new ChannelFactory<IUserManagementService>(tcpBinding2,
                new EndpointAddress(ServerUrl.TrimEnd('/') + @"/MidaLiaUserManager"));

            var tcpBinding3 = new NetTcpBinding
            {
                OpenTimeout = new TimeSpan(1, 0, 0),
                ReceiveTimeout = new TimeSpan(1, 0, 0),
                SendTimeout = new TimeSpan(1, 0, 0),
                CloseTimeout = new TimeSpan(1, 0, 0),
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                }
            };
            _stateMachineFactory = new ChannelFactory<IStateMachineService>(tcpBinding3,
                new EndpointAddress(ServerUrl.TrimEnd('/') + @"/MidaLiaStateMachine"));            

            // The pools create channels through these delegates whenever they have no free
            // resource to hand out.
            _createFieldServerClientDelegate = (ChannelFactory<IFieldServerService> factory) =>
            {
                return KeepAmbientTransaction(factory.CreateChannel);
            };
            _createUserManagementClientDelegate = (ChannelFactory<IUserManagementService> factory) =>
            {
                return KeepAmbientTransaction(factory.CreateChannel);
            };
            _createStateMachineClientDelegate = (ChannelFactory<IStateMachineService> factory) =>
            {
                return KeepAmbientTransaction(factory.CreateChannel);
            };

            _fieldServerClients = new ResourcePool<IFieldServerService, ChannelFactory<IFieldServerService>>(_createFieldServerClientDelegate, _fieldServerFactory);
            _userManagementClients = new ResourcePool<IUserManagementService, ChannelFactory<IUserManagementService>>(_createUserManagementClientDelegate, _userManagementFactory);
            _stateMachineClients = new ResourcePool<IStateMachineService, ChannelFactory<IStateMachineService>>(_createStateMachineClientDelegate, _stateMachineFactory);
        }

        #endregion

        #region Public Static Functions

        /// <summary>
        /// Gets and returns an available Field Server Service client (WCF channel)
        /// from the resource pool of clients if one is available.
        /// Creates a new one if there are none available.
        /// </summary>
        /// <returns>A field server service client.</returns>
        public static IFieldServerService GetFieldServerClient()
        {
            // Each channel is checked with a GetServerInfo round trip before it is returned. A
            // dead server or faulted channel shows up here instead of at the caller's first real
            // call.
            var channel = _fieldServerClients.GetResource();
            try
            {
                channel.GetServerInfo();
            }
            catch (Exception ex)
            {
                // Any failure, whether a timeout, a fault or a communication error, is wrapped so
                // callers handle one exception type. The channel is not closed or returned to the
                // pool on this path.
                throw new MidaLiaFieldServerServiceUnavailableException(ex);
            }
            return channel;
        }

        /// <summary>
        /// Populates and returns an available User Management Service
        /// client from the resource pool of clients.
        /// </summary>
        /// <returns>A client to the User Management Service.</returns>
        public static IUserManagementService GetUserManagementClient()
        {
            var channel = _userManagementClients.GetResource();
            try
            {
                // This uses the same liveness check as the data service. A failure here also
                // raises the Field Server unavailable exception.
                channel.GetServerInfo();
            }
            catch (Exception ex)
            {
                throw new MidaLiaFieldServerServiceUnavailableException(ex);
            }
            return channel;
        }

        /// <summary>
        /// Populates and returns an available State Machine Service client
        /// from the resource pool of clients.
        /// </summary>
        /// <returns>A client to the State Machine Service.</returns>
        public static IStateMachineService GetStateMachineClient()
        {
            var channel = _stateMachineClients.GetResource();
            try
            {
                channel.GetServerInfo();
            }
            catch (Exception ex)
            {
                throw new MidaLiaFieldServerServiceUnavailableException(ex);
            }
            return channel;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Closes the specified User Management Service client.
        /// Recommended way to close clients obtained from the factory.
        /// </summary>
        /// <param name="svc">A User Management Service client to close.</param>
        public static void CloseClient(IUserManagementService svc)
        {
            try
            {
                // Only channel proxies can be closed. Any other implementation is ignored
                // silently.
                if (svc is IClientChannel)
                    (svc as IClientChannel).Close();
            }
            catch (Exception ex)
            {
                // Close errors, for example on a faulted channel, are logged and swallowed so
                // cleanup never throws to the caller.
                Logger.LogError("Error closing channel", ex);
            }
        }

        /// <summary>
        /// Closes the specified Field Server Service client.
        /// Recommended way to close clients obtained from the factory.
        /// </summary>
        /// <param name="svc">A Field Server Service client to close.</param>
        public static void CloseClient(IFieldServerService svc)
        {
            try
            {
                if (svc is IClientChannel)
                    (svc as IClientChannel).Close();
            }
            catch (Exception ex)
            {
                Logger.LogError("Error closing channel", ex);
            }
        }

        /// <summary>
        /// Closes the specified State Machine Service client.
        /// Recommended way to close clients obtained from the factory.
        /// </summary>
        /// <param name="svc">A State Machine Service client to close.</param>
        public static void CloseClient(IStateMachineService svc)
        {
            try
            {
                if (svc is IClientChannel)
                    (svc as IClientChannel).Close();
            }
            catch (Exception ex)
            {
                Logger.LogError("Error closing channel", ex);
            }
        }

        #endregion

        /// <summary>
        /// Mono's WCF leaves a transaction on the thread that opens a channel; the caller's ambient
        /// transaction is put back, so database work on that thread doesn't enlist in it.
        /// </summary>
        private static T KeepAmbientTransaction<T>(Func<T> create)
        {
            System.Transactions.Transaction ambient = System.Transactions.Transaction.Current;
            try
            {
                return create();
            }
            finally
            {
                System.Transactions.Transaction.Current = ambient;
            }
        }
    }
}
