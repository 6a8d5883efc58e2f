/*
 * Declares in-process user administration: listing authentication providers, creating, updating
 * and removing users and roles, managing role membership, issuing tokens, and reading per-user
 * settings and the service configuration. It also grants, revokes and checks named permissions on
 * users and roles. Users, roles and permissions are identified by name strings throughout, except
 * that GetAllPermissionsForUser returns Permission objects. Extra profile data travels as
 * StringKeyValuePair sequences when a user is created or updated and when it is read back.
 */
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.FieldServer
{
    public interface IInternalUserManagementService
    {
        /// <summary>
        /// This is the only member that takes an administrator Credential; every other member works
        /// from plain names.
        /// </summary>
        IEnumerable<string> GetAvailableAuthenticationProviders(Credential adminCredential);
        IEnumerable<CustomParameter> GetSupportedAdditionalUserInfo();
        /// <summary>
        /// Retrieves verified email address for the given username
        /// </summary>
        string GetUserEmail(string username, bool scanFromAuthProvider);
        bool SupportsUserAndRoleManagement();
        
        void CreateUser(string username, string password, IEnumerable<StringKeyValuePair> additionalUserInfo);
        /// <summary>
        /// A role is created with an AuthenticationType, while a user is created from a name,
        /// password and extra info alone.
        /// </summary>
        void CreateRole(string roleName, AuthenticationType authType);
        IEnumerable<string> GetRoleUsers(string roleName);
        void AddUserToRole(string username, string rolename);
        IEnumerable<StringKeyValuePair> GetUserInfo(string username);

        void UpdateUser(string username, string password, IEnumerable<StringKeyValuePair> additionalUserInfo);
        void RemoveUser(string username);
        void RemoveUserFromRole(string username, string rolename);
        void RemoveRole(string rolename);

        IEnumerable<string> GetUsers();
        IEnumerable<string> GetRoles();
        IEnumerable<string> GetActiveUsers();

        string IssueToken(string username, int expirationMinutes);

        UserSettings GetUserDefinedSettings(string username);

        // Return the current configuration of the UserManagementService
        UserManagementConfiguration GetConfiguration();

        #region Permissions
        void AddPermissionToUser(string username, string permissionName);
        void AddPermissionToRole(string rolename, string permissionName);
        void RemovePermissionFromUser(string username, string permissionName);
        void RemovePermissionFromRole(string rolename, string permissionName);
        bool UserHasPermission(string username, string permissionName);
        IEnumerable<Permission> GetAllPermissionsForUser(string username);
        IEnumerable<string> GetPermissionsForRole(string roleName);
        IEnumerable<string> GetUsersWithPermission(string permissionName);
        IEnumerable<string> GetRolesWithPermission(string permissionName);
        /// <summary>
        /// Takes the old and new permission names, so permissions are keyed by name rather than by
        /// an id.
        /// </summary>
        void UpdatePermission(string oldPermission, string newPermission);
        #endregion
    }
}
