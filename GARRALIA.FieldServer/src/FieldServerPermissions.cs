using System;
using System.Text.RegularExpressions;
using GARRALIA.FieldServer;
using System.Xml.Serialization;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Builds the permission name strings stored in user profiles. Everything except the lowercase
    /// constants is uppercased, so matching against these names is effectively case-insensitive.
    /// </summary>
    public static class FieldServerPermissions
    {
        #region Constants 

        //-- Admin Page
        public const string SOLUTION_ADMIN = "solution_admin";
        public const string ADVANCED_CONFIGURATION = "advanced_configuration";
        public const string PROJECT_CACHE = "project_cache";
        public const string START_POST_PROCESSING = "start_post_processing";
        public const string VIEW_ALL_USERS_PROJECTS = "view_all_users_projects";
        public const string WINDOWS_ROLES = "windows_active_directory_roles";
        public const string ADVANCED_QUERY = "enable_advanced_query";
        public const string MANAGE_USER_EMAIL_NOTIFICATIONS = "toggle_user_email_notifications";

        #endregion

        #region Operations 

        /// <summary>
        /// Example: permission Edit on solution "Roads" gives "EDIT_ROADS". A null solutionName
        /// throws.
        /// </summary>
        public static string GetSolutionPermissionName(string solutionName, SolutionPermission permissionName)
        {
            return permissionName.ToString().ToUpper() + "_" + solutionName.ToUpper();
        }

        public static string GetExtentPermissionName(string Extent)
        {
            return "EXTENT_" + Extent.ToUpper();
        }

        /// <summary>
        /// Gets the permission name to apply to the map service in a user profile.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static string GetMapServicePermissionName(MapViewer.DynamicMap map)
        {
            // Dynamic maps are keyed by StaticKey. Example: "DYNAMIC_VIEW_" followed by the key
            // after URL cleanup.
            return getMapServicePermissionName(map.StaticKey, EsriServicePermission.View, EsriServiceType.Dynamic);
        }

        /// <summary>
        /// Gets the permission name to apply to the FeatureServer in a user profile.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static string GetMapServiceAttributesPermissionName(MapViewer.DynamicMap map, EsriServicePermission type)
        {
            // The "_DATA" suffix keeps attribute permissions apart from the view permission on the
            // same map.
            return getMapServicePermissionName(map.StaticKey + "_DATA", type, EsriServiceType.Dynamic);
        }

        /// <summary>
        /// Gets the permission name to apply to the map service in a user profile.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static string GetMapServicePermissionName(MapViewer.StaticMap map)
        {
            // Static maps have no StaticKey, so the instance and service name form the identifier,
            // and their URL parts are flattened below.
            return getMapServicePermissionName(map.ServiceInstance + "_" + map.ServiceName, EsriServicePermission.View, EsriServiceType.Static);
        }

        /// <summary>
        /// Parses a map identifier, permission and service type into the proper permission name.
        /// </summary>
        /// <param name="mapID"></param>
        /// <param name="permissionName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string getMapServicePermissionName (string mapID, EsriServicePermission permissionName, EsriServiceType type)
        {
            //strip off https:// and http://, because we aren't tracking https
            mapID = Regex.Replace(mapID, "https://", "");
            // Removing the scheme makes http and https forms of one service give the same name.
            // Regex.Replace treats its pattern as a regex, but these patterns hold no special
            // characters.
            mapID = Regex.Replace(mapID, "http://", "");
            mapID = Regex.Replace(mapID, "/", "_");
            return type.ToString().ToUpper() + "_" + permissionName.ToString().ToUpper() + "_" + mapID;
        }

        public static string GetTeamPermissionName(string boundary)
        {
            // Example: boundary "North" gives "TEAM_NORTH". A null boundary throws.
            return string.Format("TEAM_{0}", boundary.ToString().ToUpper());
        }

        public static string GetNoTeamPermissionName()
        {
            return "FEATURES_IN_NO_TEAM".ToUpper().ToString();
        }

        public static string GetAllTeamsPermissionName()
        {
            return "ALL_TEAMS";
        }

        public static string GetAllExtentsPermissionName()
        {
            return "ALL_EXTENTS";
        }

        public static string GetCustomPermissionName (string customPermission)
        {
            // Example: "export" gives "CUSTOM_EXPORT". These prefixes keep custom names apart from
            // team, extent and map names.
            return string.Format("CUSTOM_{0}", customPermission.ToString().ToUpper());
           
        }

        #endregion
    }

   
}
