/*
 * Exercises the user management contract of a hosted FieldServer service over net.tcp, calling it
 * as a remote caller would. Each test gets a client from ClientFactory and uses the trust key as
 * the administrator token to create users, roles and permissions. It then checks the tokens issued
 * for those users: password checks, expiry, role membership, permissions, per-user settings and
 * trusted issue. The class fixture shares one service host among the tests, so each test creates a
 * user name that no other test here uses.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GARRALIA.Util;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using Xunit;

namespace GARRALIA.Tests.FieldServerService
{
    /// <summary>
    /// IUserManagementService of the running service, through 028's ClientFactory over net.tcp.
    /// </summary>
    public class UserManagementServiceTests : IClassFixture<FieldServerServiceHost>
    {
        /// <summary>
        /// The trust key doubles as an administrator token: every create, role and permission call
        /// below passes it first, and the last test shows the service reports it as the internal
        /// admin.
        /// </summary>
        private const string Admin = FieldServerServiceHost.TrustKey;

        private static IUserManagementService Client()
        {
            return ClientFactory.GetUserManagementClient();
        }

        [Fact]
        public void UserMadeThroughTheServiceGetsAToken_WrongPasswordIsRefused()
        {
            var um = Client();
            um.CreateUser(Admin, "alice", "Secret#123", null);

            // The second argument is the token lifetime, the same value in every test here.
            string token = um.GetToken(new Credential("alice", "Secret#123"), 30);

            Assert.True(um.IsValidToken(token));
            Assert.Equal("alice", um.GetTokenUsername(token));
            // A wrong password reaches the client as a FaultException or a subclass of it, not as
            // an empty token.
            Assert.ThrowsAny<FaultException>(() => um.GetToken(new Credential("alice", "wrong"), 30));

            // After ExpireToken the same string is refused, so validity is held by the service and
            // not only carried in the token.
            um.ExpireToken(token);
            Assert.False(um.IsValidToken(token));
        }

        [Fact]
        public void RolesAndPermissions()
        {
            var um = Client();
            um.CreateUser(Admin, "bob", "Secret#123", null);
            um.CreateRole(Admin, "surveyors", AuthenticationType.Internal);
            um.AddUserToRole(Admin, "bob", "surveyors");
            um.AddPermissionToRole(Admin, "surveyors", UserManagerPermissions.ACCESS);
            // The token is issued once, after the role and permission exist, and reused for every
            // later check. So each assertion shows what the service reads at the time of asking,
            // not at issue.
            string token = um.GetToken(new Credential("bob", "Secret#123"), 30);

            Assert.True(um.TokenUserIsInRole(token, "surveyors"));
            // Exactly one member, bob, since the role was created in this test.
            Assert.Equal(new[] { "bob" }, um.GetRoleUsers(Admin, "surveyors"));
            Assert.Contains(UserManagerPermissions.ACCESS, um.GetPermissionsForRole(Admin, "surveyors"));
            Assert.True(um.TokenUserHasPermission(token, UserManagerPermissions.ACCESS));
            // ACCESS granted through a role gives nothing more: ADMINISTRATOR stays false.
            Assert.False(um.TokenUserHasPermission(token, UserManagerPermissions.ADMINISTRATOR));

            // A user token is no admin token.
            Assert.ThrowsAny<FaultException>(() => um.CreateRole(token, "others", AuthenticationType.Internal));

            // Changed permissions are not served from the permission cache.
            um.RemovePermissionFromRole(Admin, "surveyors", UserManagerPermissions.ACCESS);
            Assert.False(um.TokenUserHasPermission(token, UserManagerPermissions.ACCESS));

            um.RemoveUserFromRole(Admin, "bob", "surveyors");
            Assert.False(um.TokenUserIsInRole(token, "surveyors"));

            // A cleared role no longer grants its permission to its former members.
            um.AddUserToRole(Admin, "bob", "surveyors");
            // Membership and permission are restored first, so that the true result on the next
            // line proves the clearing below causes the false.
            um.AddPermissionToRole(Admin, "surveyors", UserManagerPermissions.ACCESS);
            Assert.True(um.TokenUserHasPermission(token, UserManagerPermissions.ACCESS));
            um.RemoveAllUsersAndPermissionsFromRole(Admin, "surveyors");
            Assert.False(um.TokenUserHasPermission(token, UserManagerPermissions.ACCESS));
        }

        [Fact]
        public void UserNamedWithCapitals_SavesTheirSettings()
        {
            var um = Client();
            // ACCESS is given straight to the user here rather than through a role.
            um.CreateUser(Admin, "Frank", "Secret#123", null);
            um.AddPermissionToUser(Admin, "Frank", UserManagerPermissions.ACCESS);
            string token = um.GetToken(new Credential("Frank", "Secret#123"), 30);

            // Written and read back under the name as created, capitals included, so the round
            // trip checks the settings are stored and found under that exact name.
            um.UpdateUserDefinedSettings(token, new UserSettings
            {
                Username = "Frank",
                LayerVisibility = new List<LayerVisibilityConfig> { new LayerVisibilityConfig { staticKey = "poles", layerIsVisible = false } },
            });

            // Single also checks that exactly one layer entry was kept.
            Assert.False(um.GetUserDefinedSettings(token, "Frank").LayerVisibility.Single().layerIsVisible);
        }

        [Fact]
        public void TrustedTokens_NeedTheTrustKey()
        {
            var um = Client();
            um.CreateUser(Admin, "erin", "Secret#123", null);

            // No password is given: the trust key alone lets the service issue a token for erin.
            string token = um.GetTokenWithTrust(FieldServerServiceHost.TrustKey, "erin", 30);

            Assert.Equal("erin", um.GetTokenUsername(token));
            // Any other key is refused with a fault.
            Assert.ThrowsAny<FaultException>(() => um.GetTokenWithTrust("wrong-key", "erin", 30));
            // The trust key stands for the internal admin.
            Assert.Equal("internal_admin", um.GetTokenUsername(FieldServerServiceHost.TrustKey));
        }
    }
}
