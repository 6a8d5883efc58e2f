/*
 * Gives server plugins access to the field server, user management and state machine instances
 * passed in at construction. Each object is exposed under two interfaces, a public one and an
 * internal one, so both properties in each pair return the same instance.
 */
namespace GARRALIA.FieldServer.Service {
  internal class ServerPluginContext : GARRALIA.FieldServer.Plugin.IFieldServerPluginContext {

    private FieldServer _fieldServer;
    private UserManagement _userManager;
    private GARRALIA.FieldServer.StateMachine.StateMachine _stateMachine;

    public ServerPluginContext(FieldServer fieldServer, UserManagement userManager,
      GARRALIA.FieldServer.StateMachine.StateMachine stateMachine) {
      _fieldServer = fieldServer;
      _userManager = userManager;
      _stateMachine = stateMachine;
    }
    
    /// <summary>
    /// Same object as InternalFieldServerService; only the interface type seen by the plugin
    /// differs.
    /// </summary>
    public IFieldServerService FieldServerService {
      get {
        return _fieldServer;
      }
    }

    public IInternalFieldServerService InternalFieldServerService {
      get {
        return _fieldServer;
      }
    }

    public IInternalStateMachineService InternalStateMachineService {
      get {
        return _stateMachine;
      }
    }

    public IInternalUserManagementService InternalUserManagementService {
      get {
        return _userManager;
      }
    }

    public IStateMachineService StateMachineService {
      get {
        return _stateMachine;
      }
    }

    public IUserManagementService UserManagementService {
      get {
        return _userManager;
      }
    }
  }
}
