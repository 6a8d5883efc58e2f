/*
 * Declares the WCF service contract for token, user, role, permission and configuration operations
 * that clients call remotely. The operations differ in what identifies the caller. Configuration
 * calls take an admin Credential. Most user, role and permission changes take an admin token
 * string. A few take an ordinary token, and some take nothing. GetToken and GetTokenWithTrust
 * return a token string, and the token-taking operations accept such a string, so a client
 * normally gets a token first and passes it to later calls. Every operation declares
 * FieldServerFault, so failures can reach clients as a typed fault.
 */
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Namespace sets the XML namespace of the contract's messages and metadata. Changing it, or
    /// renaming any operation, changes the wire contract that existing clients were built against.
    /// </summary>
    [ServiceContract(Namespace="http://services.example/")]
	public interface IUserManagementService
	{
        /// <summary>
        /// Provider and configuration calls authenticate with a full Credential rather than a
        /// token, so they do not depend on a token having been issued.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<string> GetAvailableAuthenticationProviders(Credential adminCredential);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<CustomParameter> GetConfigurationParametersForProvider(Credential adminCredential, string authenticationProviderName);
        
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        UserManagementConfiguration GetConfiguration(Credential adminCredential);
		
        /// <summary>
        /// SetConfiguration returns nothing, so a client learns of failure only through a
        /// FieldServerFault.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void SetConfiguration(Credential adminCredential, UserManagementConfiguration configuration);

        /// <summary>
        /// expirationMinutes is an int count of minutes; GetTokenExpiration returns a DateTime for
        /// a given token.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        string GetToken(Credential credential, int expirationMinutes);

        /// <summary>
        /// Takes a trust key and a bare username instead of a Credential, so no password is part of
        /// this call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        string GetTokenWithTrust(string trustKey, string username, int expirationMinutes);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        string GetTokenUsername(string token);

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        DateTime GetTokenExpiration(string token);

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void ExpireToken(string token);

		/// <summary>
		/// ExpireToken and ExtendToken return nothing, so a client reads the outcome through
		/// IsValidToken or GetTokenExpiration.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        void ExtendToken(string token, int expirationMinutesFromNow);
        
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        bool IsValidToken(string token);
        
        /// <summary>
        /// These checks are keyed by the token rather than a username, so a caller can test its own
        /// rights without an admin token.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        bool TokenUserHasPermission(string token, string permissionName);

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        bool TokenUserIsInRole(string token, string roleName);

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        IEnumerable<CustomParameter> GetSupportedAdditionalUserInfo(string adminToken);

		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		bool SupportsUserAndRoleManagement(string adminToken);

		/// <summary>
		/// IsValidUsername, UserExists, RoleExists and PasswordMeetsComplexityRequirements take no
		/// token or credential.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		bool IsValidUsername(string username);

		// User management
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		bool UserExists(string username);

		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		bool RoleExists(string rolename);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		bool PasswordMeetsComplexityRequirements (string password); 

		/// <summary>
		/// additionalUserInfo carries string key/value pairs; GetUserInfo returns the same
		/// StringKeyValuePair shape, and UpdateUser takes it again.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void CreateUser (string adminToken, string username, string password,
			IEnumerable<StringKeyValuePair> additionalUserInfo);
		
        /// <summary>
        /// authType uses the AuthenticationType type that GetSupportedRoleTypes returns, and
        /// GetRoleType reads a role's type back by name.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void CreateRole (string adminToken, string roleName, AuthenticationType authType);

		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<string> GetRoleUsers (string adminToken, string roleName);

		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		AuthenticationType GetRoleType(string roleName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void AddUserToRole (string adminToken, string username, string rolename);

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<StringKeyValuePair> GetUserInfo (string adminToken, string username);

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        string GetUserEmail(string adminToken, string username, bool scanFromAuthProvider);
        
        /// <summary>
        /// GetUserRoles takes a plain token, not an adminToken, unlike the neighbouring user
        /// queries.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<string> GetUserRoles (string token, string username);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void UpdateUser (string adminToken, string username, string password,
			IEnumerable<StringKeyValuePair> additionalUserInfo);

        /// <summary>
        /// Identifies the user by token and takes the old password alongside the new one.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void UpdateTokenUserPassword (string token, string oldPassword, string newPassword);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void RemoveUser (string adminToken, string username);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void RemoveUserFromRole (string adminToken, string username, string rolename);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void RemoveRole (string adminToken, string rolename);
		
        /// <summary>
        /// WCF serializes IEnumerable results as arrays, so an implementation's sequence is
        /// enumerated when the reply is written.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<string> GetUsers (string adminToken);

        /// <summary>
        /// GetActiveUsers takes no token at all, unlike GetUsers above.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        IEnumerable<string> GetActiveUsers();

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<string> GetRoles (string adminToken);

		// Permission management
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void AddPermissionToUser (string adminToken, string username, string permissionName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void AddPermissionToRole (string adminToken, string rolename, string permissionName);

		/// <summary>
		/// Clears a role's members and permissions in one call; removing the role itself is the
		/// separate RemoveRole.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void RemoveAllUsersAndPermissionsFromRole(string adminToken, string roleName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void RemovePermissionFromUser (string adminToken, string username, string permissionName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void RemovePermissionFromRole (string adminToken, string rolename, string permissionName);
		
        /// <summary>
        /// Returns Permission objects, while GetPermissionsForRole returns permission names only as
        /// strings.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<Permission> GetAllPermissionsForUser (string adminToken, string username);

		/// <summary>
		/// Token-keyed counterpart of GetAllPermissionsForUser that takes no admin token or
		/// username.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<Permission> GetAllPermissionsForTokenUser(string token);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        IEnumerable<string> GetPermissionsForRole (string adminToken, string roleName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<string> GetUsersWithPermission (string adminToken, string permissionName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<string> GetRolesWithPermission (string adminToken, string permissionName);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		IEnumerable<Permission> GetAllPermissionInfo (string adminToken);
		
        /// <summary>
        /// Permissions are identified here by string, old and new, rather than by a Permission
        /// object.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void UpdatePermission (string adminToken, string oldPermission, string newPermission);
		
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        string GetProviderName();

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        IEnumerable<AuthenticationType> GetSupportedRoleTypes();

        /// <summary>
        /// IsValidConfiguration takes no credential, while GetConfigurationErrors needs an admin
        /// Credential.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        bool IsValidConfiguration();

        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        string GetConfigurationErrors(Credential adminCredential);
		
		/// <summary>
		/// Settings are read for a named user but written with only the token and a UserSettings
		/// object.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		UserSettings GetUserDefinedSettings(string token, string username);

		[OperationContract]
		[FaultContract(typeof(FieldServerFault))]
		void UpdateUserDefinedSettings(string token, UserSettings settings);

        /// <summary>
        /// GetServerInfo, like GetActiveUsers and GetProviderName, takes no caller identity.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FieldServerFault))]
        ServerInfo GetServerInfo();
    }
}
