using System.Collections.Generic;
using System.Security;
using GARRALIA.Util;

namespace GARRALIA.Authentication
{
    /// <summary>
    /// Call Configure before IsValidConfiguration, since that property checks the connection
    /// details passed to Configure. Providers without management support must still implement
    /// GetUserInfo, GetUserRoles and ValidateCredentials.
    /// </summary>
    public interface IAuthenticationProvider
    {
        /// <summary>
        /// Returns a list of parameters for each configuration element. Please return the elements in
        /// the order you'd like them in the function that calls this.
        /// </summary>
        List<CustomParameter> GetConfigurationParameters();

        /// <summary>
        /// Given a key/value dictionary, return a key/value dictionary of errors. It is acceptable for
        /// an error item to be null or an empty string when there are no errors for the configuration element.
        /// </summary>
        Dictionary<string, string> GetConfigurationErrors(Dictionary<string, string> configurationAttributes);

        /// <summary>
        /// Examines the given username. Returns false if username is null or contains an @ symbol.
        /// </summary>
        bool IsValidUsername(string username);


        /// <summary>
        /// Determines if a user with the given username exists.
        /// </summary>
        bool UserExists(string username);

        /// <summary>
        /// Determines if a role with the given rolename exists.
        /// </summary>
        bool RoleExists(string rolename);

        /// <summary>
        /// Determines if the given password meets the complexity requirements of the selected authentication
        /// mechanism.
        /// 
        /// For example, the Windows Authentication mechanism (ActiveDirectory authentication type) uses
        /// AD GPO's, and you can query those to figure out the password complexity settings.
        /// </summary>
        bool PasswordMeetsComplexityRequirements(SecureString password);

        /// <summary>
        /// Configure the authentication provider to use the selected authentication type.
        /// </summary>
        void Configure(Dictionary<string, string> configurationAttributes);

        /// <summary>
        /// Since configuring an authentication provider may not be enough if the values are simply set; 
        /// this call requests that the provider verify that the connection information provided in the 
        /// "Configure" call can be successfully used to extract user information.
        /// </summary>
        bool IsValidConfiguration { get; }

        /// <summary>
        /// Unlike the overload above, this takes no attributes, so any errors it reports can only
        /// come from the provider's own state.
        /// </summary>
        string GetConfigurationErrors();

        /// <summary>
        /// Some information is generic and does not really need explanation, like FirstName, LastName, and 
        /// PhoneNumber.  
        /// 
        /// However, some things like office are specific to the organization, and should be specified by
        /// overriding the value in the Configuration table.
        /// 
        /// </summary>
        List<CustomParameter> GetSupportedAdditionalUserInfo();

        /// <summary>
        /// Some providers, like Active Directory and LDAP, do not support management of users/roles;
        /// instead, roles/users are typically determined automatically.  This allows the caller to determine
        /// if this provider supports management.
        /// 
        /// If management features do not exist for the provider, at all minimum GetUserInfo(), GetUserRoles(), and
        /// ValidateCredentials() shall be implemented.
        /// </summary>
        bool SupportsUserAndRoleManagement();

        /// <summary>
        /// This and the other create, update and remove members are management calls. Check
        /// SupportsUserAndRoleManagement first, because Active Directory and LDAP providers do not
        /// manage users or roles.
        /// </summary>
        void CreateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo);

        /// <summary>
        /// GetSupportedRoleTypes lists the AuthenticationType values this provider offers, and
        /// GetRoleType reads one back for a named role.
        /// </summary>
        void CreateRole(string roleName, AuthenticationType authType);

        string[] GetRoleUsers(string roleName);

        string[] GetRoles();

        string[] GetUsers();

        string[] GetActiveUsers();

        void AddUserToRole(string username, string rolename);

        /// <summary>
        /// This shall return all user info in the user_data table.
        /// </summary>
        Dictionary<string, string> GetUserInfo(string username);

        string GetUserEmail(string username, bool scanFromAuthProvider);

        /// <summary>
        /// This is required even when the provider has no management support, because roles are
        /// then determined by the back end.
        /// </summary>
        IEnumerable<string> GetUserRoles(string username);

        bool UserIsInRole(string username, string rolename);

        /// <summary>
        /// This is required for every provider. The password stays in a SecureString, so it never
        /// has to exist as an ordinary managed string here.
        /// </summary>
        bool ValidateCredentials(string username, SecureString password);

        void UpdateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo);

        void RemoveUser(string username);

        void RemoveUserFromRole(string username, string rolename);

        void RemoveRole(string rolename);

        IEnumerable<AuthenticationType> GetSupportedRoleTypes();

        AuthenticationType GetRoleType(string roleName);

        string ValidateConnection();
    }
}
