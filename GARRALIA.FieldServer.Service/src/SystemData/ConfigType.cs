namespace GARRALIA.FieldServer.Service.SystemData
{
    /// <summary>
    /// Identifies which of the four service config files is meant, matching the files loaded at
    /// start-up.
    /// </summary>
    public enum ConfigType
    {
        /// <summary>
        /// FieldServer config
        /// </summary>
        FieldServer,

        /// <summary>
        /// MapViewer config
        /// </summary>
        MapViewer,

        /// <summary>
        /// UserManagement config
        /// </summary>
        UserManagement,

        /// <summary>
        /// StateMachine config
        /// </summary>
        StateMachine
    }
}
