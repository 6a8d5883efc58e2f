/*
 * Implements an authentication provider that keeps users and roles as database rows, using only
 * rows whose authentication type is Windows, and checks group membership and passwords against the
 * domain or the local machine. Each public operation opens its own database context from
 * GetDatabase, looks rows up mostly case-insensitively, saves changes and disposes the context
 * before returning. Role queries merge roles linked to the user in the database with directory
 * groups whose names match Windows-type roles. Two static, lock-guarded caches keyed
 * case-insensitively by username are shared by all instances, and ClearCredentialCache empties
 * both. Register must run before the factory can hand out this provider by the name "Windows".
 */
using GARRALIA.Authentication.Internal;
using GARRALIA.Authentication.Models;
using GARRALIA.Ioc;
using GARRALIA.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security;
using System.Security.Principal;

namespace GARRALIA.Authentication.Windows
{
    /// <summary>
    /// Authentication provider backed by Windows accounts and groups, with users and roles kept in the database.
    /// </summary>
    public class WindowsAuthenticationProvider : InternalAuthenticationProvider, IAuthenticationProvider
    {
        /// <summary>
        /// Static, so one lock is shared by every provider instance. SortedList is not thread-safe,
        /// so any access to _userRolesCache should hold this lock.
        /// </summary>
        private static readonly object _userRolesCacheLock = new object();

        /// <summary>
        /// Case insensitive sorted list.
        /// Key is username (case insensitive)
        /// Value is a sorted list of the user's roles (case sensitive)
        /// </summary>
        private static readonly SortedList<string, SortedList<string, object>> _userRolesCache = new SortedList<string, SortedList<string, object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Separate lock for _partialUserRoleCache, so the two caches can be locked and cleared
        /// independently of each other.
        /// </summary>
        private static readonly object _partialUserRoleCacheLock = new object();

        /// <summary>
        /// Case insensitive sorted list.
        /// Key is username (case insensitive)
        /// Value is a sorted list of the user's roles (case sensitive):
        ///   - Key is role name
        ///   - Value is bool indicating whether the user is in the role.
        /// </summary>
        private static readonly SortedList<string, SortedList<string, bool>> _partialUserRoleCache = new SortedList<string, SortedList<string, bool>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps IAuthenticationProvider to this type under the key "Windows". Lookups by that name
        /// through NamedTypeFactory depend on this call having run first.
        /// </summary>
        public static void Register()
        {
            NamedTypeFactory.Register<IAuthenticationProvider, WindowsAuthenticationProvider>("Windows");
        }

        #region Credential caching

        /// <summary>
        /// The two locks are taken one after the other, never nested. A reader holding only one
        /// lock may briefly see one cache emptied while the other still holds entries.
        /// </summary>
        public static void ClearCredentialCache()
        {
            lock (_userRolesCacheLock)
            {
                _userRolesCache.Clear();
            }
            lock (_partialUserRoleCacheLock)
            {
                _partialUserRoleCache.Clear();
            }
        }

        #endregion

        /// <summary>
        /// The new modifier hides the base member so that this public method satisfies the
        /// interface. It simply delegates to the base implementation.
        /// </summary>
        public new List<CustomParameter> GetSupportedAdditionalUserInfo()
        {
            return base.GetSupportedAdditionalUserInfo();
        }

        public bool SupportsUserAndRoleManagement()
        {
            return true;
        }

        /// <summary>
        /// This provider takes no settings, so the list is empty and the dictionary overload below
        /// reports no errors whatever attributes are passed.
        /// </summary>
        public List<CustomParameter> GetConfigurationParameters()
        {
            return new List<CustomParameter>();
        }

        public Dictionary<string, string> GetConfigurationErrors(Dictionary<string, string> configurationAttributes)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// The password is ignored, because Windows accounts keep their own passwords. The
        /// duplicate check only looks at Windows-type users, so a user of another type with the
        /// same name does not block creation.
        /// </summary>
        public void CreateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo)
        {
            using (var db = GetDatabase())
            {
                var winUsers = GetWindowsUsers(db);
                // Comparison is done on lowercased names, so "CORP\JDoe" and "corp\jdoe" count as
                // the same user; the name is then stored lowercase.
                if (winUsers.Count(it => it.UserName.ToLower() == username.ToLower()) > 0)
                {
                    throw new Exception("User already exists.");
                }
                var iNewUser = new User
                {
                    UserName = username.ToLower(),
                    Active = true,
                    Locked = false,
                };
                // Each key is optional. Boolean.Parse accepts only "True" or "False" in any case
                // and throws a FormatException on other text, which aborts creation before
                // anything is saved.
                if (additionalUserInfo != null)
                {
                    if (additionalUserInfo.ContainsKey("DisplayName"))
                    {
                        iNewUser.DisplayName = additionalUserInfo["DisplayName"];
                    }
                    if (additionalUserInfo.ContainsKey("Email"))
                    {
                        iNewUser.Email = additionalUserInfo["Email"];
                    }
                    if (additionalUserInfo.ContainsKey("Active"))
                    {
                        iNewUser.Active = Boolean.Parse(additionalUserInfo["Active"]);
                    }
                    if (additionalUserInfo.ContainsKey("Locked"))
                    {
                        iNewUser.Locked = Boolean.Parse(additionalUserInfo["Locked"]);
                    }
                }
                iNewUser.AuthenticationType = AuthenticationType.Windows;
                // Converts the model User into the database row type before it is added; the row
                // keeps Active and Locked as text, as the comment in UpdateUser describes.
                var userDBRow = AuthObjectConverter.converter(iNewUser);
                db.Users.Add(userDBRow);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// The duplicate check covers roles of every type, case-insensitively. The role name is
        /// stored lowercase and its type as the enum name, e.g. AuthenticationType.Windows is
        /// stored as "Windows".
        /// </summary>
        public void CreateRole(string roleName, AuthenticationType authType)
        {
            using (var db = GetDatabase())
            {
                if(db.Roles.Where(it => it.Name.ToLower() == roleName.ToLower()).Count() >0)
                {
                    throw new Exception("Role name " + roleName + " already exists");
                }
                using (var context = new PrincipalContext(ContextType.Domain))
                {
                    db.Roles.Add(new Role()
                    {
                        Name = roleName.ToLower(),
                        AuthenticationType = Enum.GetName(typeof(AuthenticationType), authType)
                    });
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns the Windows-type users linked to a matching role from GetInternalRoles. If no
        /// such role matches, it falls back to asking UserIsInRole for every Windows user.
        /// </summary>
        public string[] GetRoleUsers(string roleName)
        {
            using (var db = GetDatabase())
            {
                // Matching here uses string.Equals, an exact case-sensitive comparison, unlike the
                // lowercased comparisons elsewhere in this class.
                Role p = GetInternalRoles(db).FirstOrDefault(r => r.Name.Equals(roleName));
                if (p != null)
                {
                    var windowsRoleEnum = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Windows);
                    //return only the Windows users mapped to the requested role
                    return p.Users.Where(u => u.AuthenticationType == windowsRoleEnum).Select(u => u.UserName).ToArray();
                }

                // If there is no internal role, then filter users based on the AD roles
                // This has to be done because we don't have a direct mapping of the
                // roles to users
                var allUsers = GetWindowsUsers(db).Select(u => u.UserName).ToList();
                // Each UserIsInRole call opens its own database context and may build a
                // WindowsIdentity, so cost grows with the number of users. Users whose check fails
                // with an error are left out, because UserIsInRole logs the error and returns
                // false.
                return allUsers.Where(u => UserIsInRole(u, roleName)).ToArray();
            }
        }

        /// <summary>
        /// Both lookups are case-insensitive and both results are used without a null check, so the
        /// user and the role are expected to exist already.
        /// </summary>
        public void AddUserToRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var role = GetInternalRoles(db).FirstOrDefault(it => it.Name.ToLower() == rolename.ToLower());
                var user = GetWindowsUsers(db).FirstOrDefault(it => it.UserName.ToLower() == username.ToLower());
                user.Roles.Add(role);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Slashes are turned into backslashes so "CORP/jdoe" and "CORP\jdoe" reach the same row.
        /// The lookup compares the stored name with the lowercased input, which relies on names
        /// having been stored lowercase. The password is ignored.
        /// </summary>
        public void UpdateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo)
        {
            username = username.Replace('/', '\\');
            if (!IsValidUsername(username))
            {
                throw new Exception("Invalid username");
            }
            using (var db = GetDatabase())
            {
                var dbUser = GetWindowsUsers(db).Where(eu => eu.UserName == username.ToLower()).FirstOrDefault();
                if (dbUser == null)
                {
                    throw new Exception("User not found.");
                }
                else
                {

                    if (additionalUserInfo != null)
                    {
                        if (additionalUserInfo.ContainsKey("DisplayName"))
                        {
                            dbUser.DisplayName = additionalUserInfo["DisplayName"];
                        }
                        if (additionalUserInfo.ContainsKey("Email"))
                        {
                            dbUser.Email = additionalUserInfo["Email"];
                        }
                        if (additionalUserInfo.ContainsKey("Active"))
                        {
                            // Database rows hold Active and Locked as "Y"/"N". The text "True" in
                            // any case gives "Y"; any other value gives "N".
                            dbUser.Active = string.Equals(additionalUserInfo["Active"], "True", StringComparison.OrdinalIgnoreCase) ? "Y" : "N";
                        }
                        if (additionalUserInfo.ContainsKey("Locked"))
                        {
                            dbUser.Locked = string.Equals(additionalUserInfo["Locked"], "True", StringComparison.OrdinalIgnoreCase) ? "Y" : "N";
                        }
                    }
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// A missing user is not an error: the method returns without changes.
        /// </summary>
        public void RemoveUser(string username)
        {
            username = username.Replace('/', '\\');
            using (var db = GetDatabase())
            {
                var userDB = GetWindowsUsers(db).Where(eu => eu.UserName == username.ToLower()).FirstOrDefault();
                if (userDB == null) return;
                db.Users.Remove(userDB);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// A missing role or a missing user is silently ignored, so calling this twice is harmless.
        /// </summary>
        public void RemoveUserFromRole(string username, string rolename)
        {
            username = username.Replace('/', '\\');
            using (var db = GetDatabase())
            {
                var role = GetInternalRoles(db).Where(it => it.Name.ToLower() == rolename.ToLower()).FirstOrDefault();
                if (role == null) return;
                var userDB = GetWindowsUsers(db).Where(eu => eu.UserName == username.ToLower()).FirstOrDefault();
                //if there isn't a corresponding user, then no point in doing anything
                if (userDB != null)
                {
                    userDB.Roles.Remove(role);
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Unlike RemoveUser, a missing role throws. The search covers roles of every type and
        /// matches the stored name against the lowercased input.
        /// </summary>
        public void RemoveRole(string rolename)
        {
            rolename = rolename.Replace('/', '\\');

            using (var db = GetDatabase())
            {
                var role = db.Roles.Where(eu => eu.Name == rolename.ToLower()).FirstOrDefault();
                if (role == null)
                {
                    throw new Exception("Role " + rolename + " not found");
                }
                db.Roles.Remove(role);
                db.SaveChanges();
            }            
        }

        /// <summary>
        /// Gathers the user's data, primarily for the Edit User form.
        /// </summary>
        /// <param name="username">The username</param>
        /// <returns></returns>
        public Dictionary<string, string> GetUserInfo(string username)
        {
            using (var db = GetDatabase())
            {
                username = username.Replace('/', '\\');
                // Lowercases both sides, so a stored name in any case is found.
                var dbUser = GetWindowsUsers(db).Where(it => it.UserName.ToLower() == username.ToLower()).FirstOrDefault();
                if (dbUser == null)
                {
                    throw new Exception("User " + username + " not found.");
                }
                else
                {
                    // Active and Locked are booleans on the converted model, so ToString yields
                    // "True" or "False".
                    var iLocalUser = AuthObjectConverter.converter(dbUser);
                    // The Active and Locked text built here is read back by UpdateUser, which maps
                    // the text "True", in any case, to "Y".
                    var ret = new Dictionary<string, string>
                        {
                            {"DisplayName", iLocalUser.DisplayName},
                            {"Email", iLocalUser.Email},
                            {"Active", iLocalUser.Active.ToString()},
                            {"Locked", iLocalUser.Locked.ToString()}
                        };

                    // With false, GetUserEmail reads the Email column of the matching database row
                    // and gives "" when it is blank or on any error, so the converted value is
                    // replaced only by a non-empty result.
                    var adEmail = GetUserEmail(username, false);
                    if (!String.IsNullOrEmpty(adEmail))
                    {
                        ret["Email"] = adEmail;
                    }
                    return ret;
                }
            }
        }

        /// <summary>
        /// With scanFromAuthProvider true, the domain is queried by account name without the domain
        /// prefix; otherwise the database row is read using the full name. The outer catch turns
        /// every failure, including the rethrown directory error and a missing user, into "".
        /// </summary>
        public string GetUserEmail(string username, bool scanFromAuthProvider)
        {
            try
            {
                var usernameNoDomain = username;
                if (username.Contains("\\"))
                {
                    var s = username.Split('\\');
                    // Only the part after the first backslash is kept, e.g. "CORP\jdoe" becomes
                    // "jdoe".
                    usernameNoDomain = s[1];
                }
                if (scanFromAuthProvider)
                {
                    var email = "";

                    try
                    {
                        using (var context = new PrincipalContext(ContextType.Domain))
                        {
                            var principal = UserPrincipal.FindByIdentity(context, usernameNoDomain);
                            email = (principal == null) ? "" : principal.EmailAddress;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Error querying AD email for user " + username, e);
                        throw;
                    }
                    return email;
                }
                using (var db = GetDatabase())
                {
                    var dbU = GetWindowsUsers(db).Where(it => it.UserName.ToLower() == username.ToLower()).FirstOrDefault();
                    if (dbU == null)
                    {
                        throw new Exception("User not found.");
                    }
                    var email = dbU.Email;
                    return (string.IsNullOrWhiteSpace(email)) ? "" : email;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Starts from the role names linked to the user in the database, then adds each
        /// Windows-type role whose directory group has the user as a member. A role that is both
        /// linked and a group membership appears twice.
        /// </summary>
        public IEnumerable<string> GetUserRoles(string username)
        {
            using (var db = GetDatabase())
            {
                username = username.Replace('/', '\\');
                var dbUser = GetWindowsUsers(db).Where(it => it.UserName.ToLower() == username.ToLower()).FirstOrDefault();
                if (dbUser == null)
                {
                    throw new Exception("User " + username + " not found.");
                }
                var dbRoles = dbUser.Roles.Select(r => r.Name).ToList();

                #region AD roles
                using (var context = new PrincipalContext(ContextType.Domain))
                {
                    // The full name, including any domain prefix, is used for the directory
                    // lookup. If no account is found, user is null and no directory roles are
                    // added.
                    var user = UserPrincipal.FindByIdentity(context, username);
                    var roles = GetWindowsRoles(db);
                    foreach (var dbRole in roles)
                    {
                        // One directory query per Windows-type role. A role with no matching group
                        // is skipped.
                        var role = GroupPrincipal.FindByIdentity(context, dbRole.Name);
                        if (role != null && user != null &&
                            user.IsMemberOf(role))
                        {
                            dbRoles.Add(dbRole.Name);
                        }
                    }
                }
                #endregion

                return dbRoles;
            }
        }

        /// <summary>
        /// Checks roles of Internal type linked to the user first. Otherwise it requires a
        /// Windows-type role of that name in the database and asks Windows whether the account
        /// belongs to that group.
        /// </summary>
        public bool UserIsInRole(string username, string rolename)
        {
            var retVal = false;
            using (var db = GetDatabase())
            {
                //handle internal users.
                var user = GetWindowsUsers(db).Where(it => it.UserName.ToLower() == username.ToLower()).FirstOrDefault();
                if (user == null)
                {
                    // This throw happens outside the try below, so a missing user reaches the
                    // caller instead of giving false.
                    throw new Exception("User not found.");
                }
                string internalRole = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Internal);
                // The role name is lowercased to match the lowercase stored names.
                if (user.Roles.Where(r => r.Name == rolename.ToLower() && r.AuthenticationType == internalRole).Select(r => r.Name).Count() > 0)
                {
                    return true;
                }
                // else reply with the normal active directory response
                try
                {
                    var winRoleString = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Windows);
                    var role = db.Roles.FirstOrDefault(r => r.AuthenticationType == winRoleString && r.Name == rolename.ToLower());
                    if (role == null)
                    {
                        return false;
                    }
                    // WindowsIdentity is built from the bare account name, e.g. "CORP\jdoe"
                    // becomes "jdoe", while IsInRole receives rolename as passed.
                    if (username.Contains("\\"))
                    {
                        username = username.Split('\\')[1];
                    }
                    var identity = new WindowsIdentity(username);
                    var principal = new WindowsPrincipal(identity);
                    retVal = principal.IsInRole(rolename);
                }
                catch (Exception e)
                {
                    // Any error while resolving the identity or checking membership is logged and
                    // leaves retVal false.
                    Logger.LogError(e);
                }
            }
            return retVal;
        }

        /// <summary>
        /// A name without a backslash, or with the prefix "localhost" or the machine name, is
        /// checked against local machine accounts. Any other prefix is checked against the domain.
        /// </summary>
        public bool ValidateCredentials(string username, SecureString password)
        {
            //check if the user is builtin or domain.  We need to know should check against machine or domain
            string domain = Environment.MachineName;
            if (username.Contains("\\"))
            {
                domain = username.Split('\\')[0];
                username = username.Split('\\')[1];
            }
            if (domain.Equals("localhost", StringComparison.CurrentCultureIgnoreCase))
            {
                domain = Environment.MachineName;
            }
            if (domain.Equals(Environment.MachineName, StringComparison.CurrentCultureIgnoreCase))
            {
                using (var context = new PrincipalContext(ContextType.Machine))
                {
                    // The password is passed as a plain string obtained from ToUnsecureString.
                    return context.ValidateCredentials(username, password.ToUnsecureString());
                }
            }
            // For domain accounts, both the password check and the prefix must agree: the name of
            // the connected server must contain the domain text, ignoring case. For example,
            // prefix "CORP" passes when the server name contains "corp".
            using (var context = new PrincipalContext(ContextType.Domain))
            {
                //check if the username & password combo are legit, and that the user is in the right domain
                return context.ValidateCredentials(username, password.ToUnsecureString()) && context.ConnectedServer.Contains(domain, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Hides the base method so that it is exposed through the interface, and only delegates to
        /// it.
        /// </summary>
        public new void Configure(Dictionary<string, string> configurationAttributes)
        {
            base.Configure(configurationAttributes);
        }

        /// <summary>
        /// Returns null, meaning no errors. This differs from the dictionary overload, which
        /// returns an empty dictionary.
        /// </summary>
        public string GetConfigurationErrors()
        {
            return null;
        }

        public bool IsValidConfiguration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Lists roles of every type, not only Windows ones.
        /// </summary>
        public string[] GetRoles()
        {
            using (var db = GetDatabase())
            {
                return db.Roles.Select(r => r.Name).ToArray();
            }
        }

        /// <summary>
        /// Returns the roles of Windows type stored in the database.
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private IQueryable<Role> GetWindowsRoles(InternalAuthenticationContext db)
        {
            // The query is deferred and runs only when enumerated, so callers must enumerate it
            // before the context passed in is disposed.
            var enumString = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Windows);
            return db.Roles.Where(r => r.AuthenticationType.Equals(enumString));
        }

        public string[] GetUsers()
        {
            using (var db = GetDatabase())
            {
                return GetWindowsUsers(db).Select(u => u.UserName).ToArray();
            }
        }
        /// <summary>
        /// Basis of every user lookup in this class: only rows whose type text equals "Windows" are
        /// returned. The query is deferred like GetWindowsRoles.
        /// </summary>
        private IQueryable<UserDB> GetWindowsUsers(InternalAuthenticationContext db)
        {
            var enumString = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Windows);
            return db.Users.Where(u => u.AuthenticationType.Equals(enumString));
        }
        public string[] GetActiveUsers()
        {
            // This seems like an odd implementation, but the plan here is to return users in the DB table that are not locked or disabled.
            // There is a separate function here called ValidateCredentials that makes sure the actual authentication module agrees that 
            // the user is valid.
            using (var db = GetDatabase())
            {
                // Active holds "Y" or "N" text in the database, so only rows with exactly "Y"
                // count.
                var users = GetWindowsUsers(db).Where(u => u.Active.Equals("Y"));
                return users.Select(u => u.UserName).ToArray();
            }
        }

        /// <summary>
        /// Always true, because passwords stay with Windows and are never set here.
        /// </summary>
        public bool PasswordMeetsComplexityRequirements(System.Security.SecureString password)
        {
            // no password support for windows authentication
            return true;
        }

        /// <summary>
        /// Always true, so the check in UpdateUser never rejects a name.
        /// </summary>
        public bool IsValidUsername(string username)
        {
            //no support for username validation
            return true;
        }

        /// <summary>
        /// True only when a Windows-type database row exists and the domain also finds the account;
        /// the database check runs first and short-circuits.
        /// </summary>
        public bool UserExists(string username)
        {
            using (var db = GetDatabase())
            {
                var userDB = GetWindowsUsers(db).Any(it => it.UserName.ToLower() == username.ToLower());
                if (!userDB)
                {
                    return false;
                }
            }
            if (username.Contains('\\'))
            {
                // The directory lookup uses the bare account name after the backslash.
                username = username.Split('\\')[1];
            }
            using (var context = new PrincipalContext(ContextType.Domain))
            {
                var user = UserPrincipal.FindByIdentity(context, username);
                return (user != null);
            }
        }

        /// <summary>
        /// Any database role of any type, matched case-insensitively, is enough. Otherwise the bare
        /// group name is looked up first in the domain, then on the local machine.
        /// </summary>
        public bool RoleExists(string rolename)
        {
            rolename = rolename.Replace('/', '\\');
            using (var db = GetDatabase())
            {
                //do internal role check first
                var role = db.Roles.Any(it => it.Name.ToLower() == rolename.ToLower());
                if (role)
                {
                    return true;
                }
            }
            //check Windows role
            var retVal = false;
            //remove domain name from rolename
            if (rolename.Contains('\\'))
            {
                rolename = rolename.Split('\\')[1];
            }
            using (var context = new PrincipalContext(ContextType.Domain))
            {
                var groupPrincipal = GroupPrincipal.FindByIdentity(context, rolename);
                retVal = retVal || (groupPrincipal != null);
            }
            // The machine lookup runs even when the domain lookup already found the group; retVal
            // only accumulates the results.
            using (var context = new PrincipalContext(ContextType.Machine))
            {
                var groupPrincipal = GroupPrincipal.FindByIdentity(context, rolename);
                retVal = retVal || (groupPrincipal != null);
            }
            return retVal;
        }

        public new AuthenticationType GetRoleType(string roleName)
        {
            return base.GetRoleType(roleName);
        }

        /// <summary>
        /// Roles can be either Internal, checked against database links, or Windows, checked
        /// against directory groups, as UserIsInRole does.
        /// </summary>
        public IEnumerable<AuthenticationType> GetSupportedRoleTypes()
        {
            return new[] { AuthenticationType.Internal, AuthenticationType.Windows };
        }
    }
}
