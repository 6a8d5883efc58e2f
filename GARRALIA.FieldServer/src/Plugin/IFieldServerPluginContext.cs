namespace GARRALIA.FieldServer.Plugin
{
    /// <summary>
    /// Defines the context object that a FieldServerPlugin can use to interact with the FieldServer.
    /// </summary>
    public interface IFieldServerPluginContext
    {
        /// <summary>
        /// Convenience handle to get to the FieldServer's public functions.
        /// </summary>
        IFieldServerService FieldServerService { get; }

        /// <summary>
        /// Convenience handle to get to the FieldServer's private functions. Only use this
        /// is you need more functionality than is exposed in the public API.
        /// 
        /// CAUTION: Any changes to the internal interface will cause a compiled plugin to fail.
        /// </summary>
        IInternalFieldServerService InternalFieldServerService { get; }

        /// <summary>
        /// Convenience handle to get to the FieldServer's public user management functions.
        /// </summary>
        IUserManagementService UserManagementService { get; }

        /// <summary>
        /// Convenience handle to get to the FieldServer's private user management functions. Only use this
        /// is you need more functionality than is exposed in the public API.
        /// </summary>
        IInternalUserManagementService InternalUserManagementService { get; }
        /// <summary>
        /// Convenience handle to get to the FieldSever's public functions for state machine management
        /// </summary>
        IStateMachineService StateMachineService { get; }

        /// <summary>
        /// Convenience handle to get to the FieldServer's private StateMachine functions. Only use this
        /// is you need more functionality than is exposed in the public API.
        /// 
        /// CAUTION: Any changes to the internal interface will cause a compiled plugin to fail.
        /// </summary>
        IInternalStateMachineService InternalStateMachineService { get; }
    }
}
