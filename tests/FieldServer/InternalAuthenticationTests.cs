/*
 * Tests the internal authentication provider: user and role lifecycle, lockout after failed
 * logons, the password length rule and case-insensitive role lookup. Each test calls Provider(),
 * which recreates the shared test database, so no users or roles carry over between tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using GARRALIA.Authentication.Internal;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.FieldServer
{
    public class InternalAuthenticationTests
    {
        /// <summary>
        /// Builds a SecureString by appending each character in turn.
        /// </summary>
        private static SecureString Secure(string text)
        {
            var s = new SecureString();
            foreach (var c in text) s.AppendChar(c);
            return s;
        }

        private static InternalAuthenticationProvider Provider()
        {
            var provider = new InternalAuthenticationProvider();
            // This provider reads "DefaultSchema" and "DatabaseType", not the storage's "Schema"
            // and "DatabasePlatform".
            provider.Configure(new Dictionary<string, string>
            {
                { "ConnectionString", FieldServerDatabase.Create() },
                { "DefaultSchema", "public" },
                { "DatabaseType", "POSTGRES" },
            });
            return provider;
        }

        [Fact]
        public void UserAndRoleLifecycleWithCredentialChecks()
        {
            var provider = Provider();
            // The user and role are created with capitalized names but used in lower case below.
            // GetRoleUsers is expected to return the lower-case user name.
            provider.CreateUser("Alice", Secure("secret1"), new Dictionary<string, string> { { "DisplayName", "Alice A." } });
            provider.CreateRole("Editors", AuthenticationType.Internal);
            provider.AddUserToRole("alice", "editors");

            Assert.True(provider.ValidateCredentials("alice", Secure("secret1")));
            Assert.False(provider.ValidateCredentials("alice", Secure("secret2")));
            Assert.True(provider.UserIsInRole("alice", "editors"));
            Assert.Equal(new[] { "alice" }, provider.GetRoleUsers("editors"));
            Assert.Equal("Alice A.", provider.GetUserInfo("alice")["DisplayName"]);

            // Removing the user must also drop its role membership, as the empty role list below
            // shows.
            provider.RemoveUser("alice");
            Assert.False(provider.UserExists("alice"));
            Assert.Empty(provider.GetRoleUsers("editors"));
        }

        [Fact]
        public void FiveFailuresLockTheAccount()
        {
            var provider = Provider();
            provider.CreateUser("bob", Secure("secret1"), null);
            // Exactly five wrong passwords, "wrong0" to "wrong4", each refused.
            for (int i = 0; i < 5; i++)
                Assert.False(provider.ValidateCredentials("bob", Secure("wrong" + i)));

            // The right password is refused now, and the account stays locked.
            Assert.False(provider.ValidateCredentials("bob", Secure("secret1")));
            // Locked comes back in GetUserInfo as the string "True".
            Assert.Equal("True", provider.GetUserInfo("bob")["Locked"]);
        }

        [Fact]
        public void PasswordOutsideTheRuleIsRefused()
        {
            var provider = Provider();
            // Any exception type passes; the five-character password must be refused with "at
            // least 6" in the message, and no user may remain.
            var ex = Assert.ThrowsAny<System.Exception>(() => provider.CreateUser("carol", Secure("short"), null));
            Assert.Contains("at least 6", ex.Message);
            Assert.False(provider.UserExists("carol"));
        }

        [Fact]
        public void RoleExistsAnswersWhateverTheCase()
        {
            var provider = Provider();
            provider.CreateRole("Editors", AuthenticationType.Internal);
            // "EDITORS" finds a role created as "Editors", while a name never created gives false.
            Assert.True(provider.RoleExists("EDITORS"));
            Assert.False(provider.RoleExists("viewers"));
        }
    }
}
