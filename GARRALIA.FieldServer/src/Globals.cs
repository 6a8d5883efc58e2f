namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Permission names the state machine checks, as StateMachinePermissions defines them.
    /// </summary>
    public static class Globals
    {
        public const string CAM_ADMINISTRATOR_PERMISSION_NAME = StateMachine.StateMachinePermissions.ADMINISTER;
        public const string CAM_SET_ANY_STATE_NAME = StateMachine.StateMachinePermissions.SET_ANY_STATE;
        public const string SPATIAL_FILTER = StateMachine.StateMachinePermissions.SPATIAL_FILTER;
    }
}
