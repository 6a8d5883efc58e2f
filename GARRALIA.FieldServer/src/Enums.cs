using System.ServiceModel;

namespace GARRALIA.FieldServer
{
	#region authentication/authorization/role ======================================================
	/// <summary>
	/// Defines whether a role grants access to the Solutions menu and its subordinates or to Admin menu 
	/// and its subordinates.
	/// </summary>
	public enum LogonType
	{
		/// <summary>
		/// Access to menu items beneath the Solutions menu item.
		/// </summary>
		Normal,
		/// <summary>
		/// Access to menu items beneath the Administration menu item.
		/// </summary>
		Sysadmin,
		// A request that came in over the service's own net.tcp binding.
		net_tcp,
		// Other names the parts use: the server admin logon, and the ordinary (field
		// application, Windows network or interactive) logons.
		Admin = Sysadmin,
		FieldToolbox = Normal,
		Network = Normal,
		NetworkCleartext = Normal,
		Interactive = Normal
	}

	/// <summary>
	/// Built-in permissions for admin area.
	/// </summary>
	public static class UserManagerPermissions
	{
		/// <summary>
		/// Administrator permission
		/// </summary>
		public const string ADMINISTRATOR = "administrator";

		/// <summary>
		/// Override has permissions permission
		/// </summary>
		public const string OVERRIDE_HAS_ALL_PERMISSIONS = "override_has_all_permissions";
        
        /// <summary>
        /// Access the FieldServer
        /// </summary>
        public const string ACCESS = "access";
	}
	#endregion

	#region field server ==================================================
	/// <summary>
	/// Types of queries supported by the ORM module.
	/// </summary>
	public enum QueryMode
	{
		/// <summary>
		/// An a = b and x = y query. Used to extract objects.
		/// </summary>
		MatchAllProperties,
		/// <summary>
		/// An a = b or x = y query. Used to remove objects.
		/// </summary>
		MatchAnyProperty
	}

	/// <summary>
	/// Types of permissions users can have regarding project solutions.
	/// </summary>
	public enum SolutionPermission
	{
		/// <summary>
		/// Relates to permissions over the downloading of project
		/// solutions.
		/// </summary>
		Download = 0,

		/// <summary>
		/// Relates to permissions regarding the uploading of project
		/// solutions.
		/// </summary>
		Upload = 1,
		// Merging uploaded field data back needs the upload permission.
		Merge = Upload,
	}
	#endregion

	#region user management ==================================================
	/// <summary>
	/// Types of permission sources 
	/// </summary>
	public enum PermissionSourceType
	{
		/// <summary>
		/// User based permission.
		/// </summary>
		User = 0,

		/// <summary>
		/// Role based permission.
		/// </summary>
		Role = 1,
		// Granted to the user directly.
		Local = User,
	}

	/// <summary>
	/// Categories that permissions are grouped into.
	/// </summary>
	public enum PermissionCategories
	{
		/// <summary>
		/// The numbers are fixed explicitly; keep them unchanged, since stored or serialized
		/// categories refer to these values. A new category takes the next free number.
		/// </summary>
		Field_Server = 0,
		System = 1,
		CWM = 2,
		Solution = 3,
		Map_Service = 4,
		State_View = 5,
		State_Edit = 6,
		Transition = 7,
		Feature_View = 8,
		Feature_Edit = 9,
		Team = 10,
		Extent = 11,
		Custom = 12,
		// Other names the service uses for the same categories.
		FieldServerMain = Field_Server,
		UserManagementMain = System,
		CamMain = CWM,
		FieldServerContent = Solution,
		MapContent = Map_Service,
		MapTeams = Team,
		MapRelatedFeatures = Feature_View,
		CustomService = Custom,
		CamView = State_View,
		CamEdit = State_Edit,
		CamBatchTransition = Transition,
	}
	#endregion
}
