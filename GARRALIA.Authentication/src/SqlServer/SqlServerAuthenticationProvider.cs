/*
 * Stores users, roles and login attempts in a SQL Server database through an Entity Framework
 * container, and checks passwords against salted SHA-1 hashes kept with each user. Configure sets
 * the connection string, lockout threshold and password pattern, and should run before any data
 * call, because each data method opens its own container through GetDatabase and disposes it when
 * done. Logins and role names are stored in lower case, and most lookups lower-case their input,
 * so callers may pass any casing. ValidateCredentials records every attempt it checks, and locks
 * the account once the latest run of failures reaches the threshold.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Data.Entity;
using System.Data.EntityClient;
using GARRALIA.Ioc;
using GARRALIA.Util;

namespace GARRALIA.Authentication.SqlServer
{
    public class SqlServerAuthenticationProvider : IAuthenticationProvider
    {
        /// <summary>
        /// Registers this class with NamedTypeFactory under the key "SqlServer", so the provider
        /// can be asked for by that name.
        /// </summary>
        public static void Register()
        {
            NamedTypeFactory.Register<IAuthenticationProvider, SqlServerAuthenticationProvider>("SqlServer");
        }

        /// <summary>
        /// Describes the keys that Configure reads; a new array is built on each get, and only
        /// ConnectionString is marked required.
        /// </summary>
        public static IEnumerable<CustomParameter> ConfigurationKeys
        {
            get
            {
                return new [] { 
                        new CustomParameter { ParameterName = "ConnectionString", DisplayName = "Connection String", Description = "The connection string for the database", IsRequired = true  },
						new CustomParameter { ParameterName = "MaxLoginAttempts", DisplayName = "Maximum # failed logins", Description = "The maximum # of consecutive failed login attempts for a given user." },
						new CustomParameter { ParameterName = "PasswordRequirementRegex", DisplayName = "Password Requirements Regex", Description = "A regular expression used to validate minimum password complexity requirements."}
                          };
            }
        }

        public List<CustomParameter> GetConfigurationParameters()
        {
            return ConfigurationKeys.ToList();
        }

        public Dictionary<string, string> GetConfigurationErrors(Dictionary<string, string> configurationAttributes)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Empty until Configure supplies it; GetDatabase passes it unchanged as the provider
        /// connection string.
        /// </summary>
        private string _connectionString { get; set; }
        /// <summary>
        /// Number of consecutive failed logins that locks an account; 5 unless Configure sets it.
        /// </summary>
        private int _maxFailedLoginAttempts { get; set; }
        /// <summary>
        /// Regex.IsMatch succeeds when any part of the password matches, so this default accepts
        /// any password that has at least six characters.
        /// </summary>
        private string _passwordRegex = ".{6,25}"; //default = at least 6 chars
        public SqlServerAuthenticationProvider()
        {
            _maxFailedLoginAttempts = 5;
        }

        /// <summary>
        /// Keys that are absent leave the current values in place. A MaxLoginAttempts value that is
        /// not an integer makes int.Parse throw, and the fields that were set before it keep their
        /// new values.
        /// </summary>
        public void Configure(Dictionary<string, string> configurationAttributes)
        {
            if (configurationAttributes.ContainsKey("ConnectionString"))
            {
                _connectionString = configurationAttributes["ConnectionString"];
            }

            if (configurationAttributes.ContainsKey("MaxLoginAttempts"))
            {
                _maxFailedLoginAttempts = int.Parse(configurationAttributes["MaxLoginAttempts"]);
            }

            if (configurationAttributes.ContainsKey("PasswordRequirementRegex"))
            {
                _passwordRegex = configurationAttributes["PasswordRequirementRegex"];
            }
        }

        public string GetConfigurationErrors()
        {
            return null;
        }

        public bool IsValidConfiguration
        {
            get { return true; }
        }

        /// <summary>
        /// Builds an Entity Framework connection string from the SqlClient provider, the configured
        /// connection string and the model resources embedded in the assembly. It creates the
        /// database when it does not exist yet, so the first call against an empty server also
        /// builds the schema. Callers own the returned container and must dispose it.
        /// </summary>
        private SqlServerAuthenticationStoreContainer GetDatabase()
        {
            var connection = new EntityConnectionStringBuilder
            {
                Provider = "System.Data.SqlClient",
                ProviderConnectionString = _connectionString,
                Metadata = @"res://*/SqlServer.SqlServerAuthenticationStore.csdl|
                                res://*/SqlServer.SqlServerAuthenticationStore.ssdl|
                                res://*/SqlServer.SqlServerAuthenticationStore.msl"
            };

            var retval = new SqlServerAuthenticationStoreContainer(connection.ConnectionString);
            if (!retval.DatabaseExists())
                retval.CreateDatabase();
            return retval;
        }

		/// <summary>
		/// Lists the extra user fields that CreateUser, UpdateUser and GetUserInfo read and write;
		/// Active and Locked are offered as "True"/"False" choices so that bool.Parse can read
		/// them.
		/// </summary>
		public List<CustomParameter> GetSupportedAdditionalUserInfo()
		{
			return new List<CustomParameter>
			{
				new CustomParameter { ParameterName = "DisplayName", DisplayName = "Display Name", Description = "The displayed name of the user" },
				new CustomParameter { ParameterName = "Email", DisplayName = "Email address", Description = "The user's email address", DataType = DataType.EmailAddress },
				new CustomParameter { ParameterName = "Active", DisplayName = "Active", Description = "Whether the user account is active", DropDownValues = new List<StringKeyValuePair>{ new StringKeyValuePair("True","Yes"), new StringKeyValuePair("False","No") }, DefaultValue = "True" },
                new CustomParameter { ParameterName = "Locked", DisplayName = "Locked Out", Description = "If the account is locked out (due to invalid login attempts etc.)", DropDownValues = new List<StringKeyValuePair>{ new StringKeyValuePair("True","Yes"), new StringKeyValuePair("False","No") }, DefaultValue = "False"},
			};
		}

		public bool SupportsUserAndRoleManagement()
		{
			return true;
		}
		/// <summary>
		/// Checks the username and password rules before opening the database, so invalid input
		/// fails without a query.
		/// </summary>
		public void CreateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo)
        {   
            if (!IsValidUsername(username))
                throw new System.Exception("Invalid username");
            if (!PasswordMeetsComplexityRequirements(password))
                throw new System.Exception("Invalid password, does not meet complexity requirements.");
            using (var db = GetDatabase())
            {
                // The login is compared in lower case, so "Bob" and "bob" count as the same user.
                if (db.Users.Where(eu => eu.Login == username.ToLower()).Count() > 0)
                    throw new System.Exception("User already exists.");

                // The hash is salted with the lower-cased login, which matches the first
                // comparison in ValidateCredentials.
                var newUser = new User
                {
                    Login = username.ToLower(),
                    PasswordHash = GetHash(password, username.ToLower()),
                    Active = true,
                    Locked = false
                };

                #region capture additional user info
                // Values given here override the defaults set above; an Active or Locked value
                // other than "True" or "False" (in any casing) makes bool.Parse throw before
                // anything is saved.
                if (additionalUserInfo != null)
                {
                    if (additionalUserInfo.ContainsKey("DisplayName"))
                        newUser.DisplayName = additionalUserInfo["DisplayName"];
                    if (additionalUserInfo.ContainsKey("Email"))
                        newUser.Email = additionalUserInfo["Email"];
                    if (additionalUserInfo.ContainsKey("Active"))
                        newUser.Active = bool.Parse(additionalUserInfo["Active"]);
                    if (additionalUserInfo.ContainsKey("Locked"))
                        newUser.Locked = bool.Parse(additionalUserInfo["Locked"]);
                }
                #endregion

                db.Users.AddObject(newUser);
                db.SaveChanges();
            }
        }

		/// <summary>
		/// A role that already exists (compared in lower case) is left alone without an error.
		/// </summary>
		public void CreateRole(string roleName, AuthenticationType authType)
        {
            using (var db = GetDatabase())
            {
                if (db.Roles.Where(eu => eu.RoleName == roleName.ToLower()).Count() > 0)
                    return;
                db.Roles.AddObject(new Role { RoleName = roleName.ToLower() });

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one returns null rather than throwing when the role is
        /// missing, and it lower-cases the stored name as well as the argument.
        /// </summary>
        public string[] GetRoleUsers(string roleName)
        {
            using (var db = GetDatabase())
            {
                var role = db.Roles.Where(f => f.RoleName.ToLower() == roleName.ToLower()).FirstOrDefault();
                if (role == null)
                    return null;
                else return role.Users.Select(u => u.Login).ToArray();
            }
        }

        /// <summary>
        /// Both the role and the user must exist, or an exception is thrown before anything
        /// changes.
        /// </summary>
        public void AddUserToRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var role = db.Roles.Where(eu => eu.RoleName == rolename.ToLower()).FirstOrDefault();
                if (role == null)
                    throw new System.Exception("Role not found");

                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    throw new System.Exception("User not found.");

                user.Roles.Add(role);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Active and Locked come back as "True" or "False", the same form the user-info setters
        /// parse.
        /// </summary>
        public Dictionary<string, string> GetUserInfo(string username)
        {
            using (var db = GetDatabase())
            {
                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    throw new System.Exception("User not found.");

                return new Dictionary<string, string>
                {
                      {"DisplayName", user.DisplayName},
                      {"Email", user.Email},
                      {"Active", user.Active.ToString()},
                      {"Locked", user.Locked.ToString()}
                };
            }
        }

        public IEnumerable<string> GetUserRoles(string username)
        {
            using (var db = GetDatabase())
            {
                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    throw new System.Exception("User not found.");

                return user.Roles.Select(r => r.RoleName).ToArray();
            }
        }

        /// <summary>
        /// Throws when the user is missing, but simply returns false when the role does not exist.
        /// </summary>
        public bool UserIsInRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    throw new System.Exception("User not found.");

                return user.Roles.Where(r => r.RoleName == rolename.ToLower()).Select(r => r.RoleName).Count() > 0;
            }
        }

        /// <summary>
        /// An empty or null password fails before the database is opened, so no attempt is recorded
        /// for it.
        /// </summary>
        public bool ValidateCredentials(string username, SecureString password)
        {
            if (password == null || password.Length == 0)
                return false;
            using (var db = GetDatabase())
            {
                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    return false;

                // Locked or inactive accounts are refused before the attempt is recorded, so
                // refused logins never add to the failure count.
                if (user.Locked || !user.Active)
                    return false;

                // Accepts a hash salted with either the lower-cased login or the username exactly
                // as given, so "Bob" also matches a hash built from "Bob".
                var result = user.PasswordHash == GetHash(password, username.ToLower()) || user.PasswordHash == GetHash(password, username);
                user.LoginRequests.Add(new LoginRequest { Successful = result, Timestamp = DateTime.Now });
                // Counts failures from the newest attempt back to the last success, the new
                // attempt included. With the default of 5, four earlier failures in a row plus
                // this one give 5 and lock the account.
                if (!result && user.LoginRequests.OrderByDescending(r => r.Timestamp).TakeWhile(r => !r.Successful).Count() >= _maxFailedLoginAttempts)
                    user.Locked = true;

                //commit the login attempt
                db.SaveChanges();

                return result;
            }
        }

        /// <summary>
        /// A null or empty password keeps the stored hash, so the call can update only the extra
        /// user info.
        /// </summary>
        public void UpdateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo)
        {
            if (!IsValidUsername(username))
                throw new System.Exception("Invalid username");
            using (var db = GetDatabase())
            {
                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    throw new System.Exception("User not found.");

                // A new password is salted with the lower-cased login, just as CreateUser does.
                if (password != null && password.Length > 0)
                {
                    if (!PasswordMeetsComplexityRequirements(password))
                        throw new System.Exception("Invalid password, does not meet complexity requirements.");
                    user.PasswordHash = GetHash(password, username.ToLower());
                }

                #region capture additional user info
                if (additionalUserInfo != null)
                {
                    if (additionalUserInfo.ContainsKey("DisplayName"))
                        user.DisplayName = additionalUserInfo["DisplayName"];
                    if (additionalUserInfo.ContainsKey("Email"))
                        user.Email = additionalUserInfo["Email"];
                    if (additionalUserInfo.ContainsKey("Active"))
                        user.Active = bool.Parse(additionalUserInfo["Active"]);
                    // Setting Locked to "False" here is how an account locked by
                    // ValidateCredentials is opened again; its earlier failed attempts stay
                    // recorded.
                    if (additionalUserInfo.ContainsKey("Locked"))
                        user.Locked = bool.Parse(additionalUserInfo["Locked"]);
                }
                #endregion

                db.SaveChanges();
            }
        }

        /// <summary>
        /// A missing user is ignored, so removing the same user twice is not an error.
        /// </summary>
        public void RemoveUser(string username)
        {
            using (var db = GetDatabase())
            {
                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    return;

                // Role links and login records are removed first so that deleting the user row
                // leaves no rows behind that still point at it.
                user.Roles.Clear();

                //have to do this manually
                foreach(var attempt in user.LoginRequests.ToArray())
                    db.LoginRequests.DeleteObject(attempt);

                //the user needs to be deleted manually as well
                db.Users.DeleteObject(user);

                db.SaveChanges();
            }
        }

        public void RemoveUserFromRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var role = db.Roles.Where(eu => eu.RoleName == rolename.ToLower()).FirstOrDefault();
                if (role == null)
                    throw new System.Exception("Role not found");

                var user = db.Users.Where(eu => eu.Login == username.ToLower()).FirstOrDefault();
                if (user == null)
                    throw new System.Exception("User not found.");

                user.Roles.Remove(role);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Clears the user links first so that only the role row is deleted, not the users in it.
        /// </summary>
        public void RemoveRole(string rolename)
        {
            using (var db = GetDatabase())
            {
                var role = db.Roles.Where(eu => eu.RoleName == rolename.ToLower()).FirstOrDefault();
                if (role == null)
                    throw new System.Exception("Role not found");

                role.Users.Clear();
                db.Roles.DeleteObject(role);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Create the hash value of the password provided.
        /// </summary>
        /// <param name="password">The password as a secure string that is to be converted into a hash.</param>
        /// <param name="userName">The username of the user accociated with the password.  This is used as part of the hash calculation</param>
        /// <returns>A binary encoded string representing the hash of the accociate password and userName</returns>
        public static string GetHash(SecureString password, string userName)
        {
            // Inserts the reversed username at index 2, so for passwords of two or more characters
            // the name ends up in order after the first two characters. Example: password "abcdef"
            // and user "bob" give "abbobcdef". For a one-character password the order differs: "a"
            // with "bob" gives "abbo".
            var combinedPassword = password.Copy(); //so we don't update the existing password
            foreach (var c in userName.Reverse())
                combinedPassword.InsertAt(Math.Min(2, combinedPassword.Length), c); //insert the chars of the username into the password so we should have a very unique hashed result for a password
            return Sha1(combinedPassword);
        }

        /// <summary>
        /// Returns null for null or empty input; otherwise returns the 20-byte SHA-1 digest as a
        /// 28-character Base64 string.
        /// </summary>
        private static string Sha1(SecureString value)
        {
            if (value == null || value.Length == 0)
                return null;

            var crypto = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            // The plain bytes are cleared in the finally block, so this happens even when hashing
            // throws.
            var valueBytes = value.ToUnsecureByteArray();
            try
            {                
                return Convert.ToBase64String(crypto.ComputeHash(valueBytes));
            }
            finally
            {
                valueBytes.Clear();
            }
        }

        public string[] GetRoles()
        {
            using (var db = GetDatabase())
            {
                return db.Roles.Select(r => r.RoleName).ToArray();
            }
        }

        public string[] GetUsers()
        {
            using (var db = GetDatabase())
            {
                return db.Users.Select(u => u.Login).ToArray();
            }
        }

        /// <summary>
        /// Loads every user into memory and filters on Active there. It returns each user's numeric
        /// Id as a string, not the login.
        /// </summary>
        public string[] GetActiveUsers()
        {
            var result = new List<string>();
            using (var db = GetDatabase())
            {
                
                foreach (var user in db.Users.ToList())
                {
                    if (user.Active)
                    {
                        result.Add(user.Id.ToString());
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// A username needs at least three characters; casing and content are not checked.
        /// </summary>
        public bool IsValidUsername(string username)
        {
            return username != null && username.Length > 2;
        }

        /// <summary>
        /// Builds a new Regex from the current pattern on each call, so a pattern changed by
        /// Configure takes effect at once.
        /// </summary>
        public bool PasswordMeetsComplexityRequirements(SecureString password)
        {
            System.Text.RegularExpressions.Regex regex = new Regex(_passwordRegex);
            return regex.IsMatch(password.ToUnsecureString());
        }

        public bool UserExists(string username)
        {
            using (var db = GetDatabase())
                return db.Users.Any(u => u.Login == username.ToLower());
        }

        public bool RoleExists(string rolename)
        {
            using (var db = GetDatabase())
                return db.Roles.Any(r => r.RoleName == rolename.ToLower());
        }

        /// <summary>
        /// Goes through GetUserInfo, so a missing user throws and a user without an email address
        /// returns null.
        /// </summary>
        public string GetUserEmail(string username, bool scanFromAuthProvider)
        {
            return GetUserInfo(username)["Email"];
        }

        /// <summary>
        /// Only Internal roles are supported, so GetRoleType returns Internal for every role that
        /// exists.
        /// </summary>
        public IEnumerable<AuthenticationType> GetSupportedRoleTypes()
        {
            return new[] { AuthenticationType.Internal };
        }

        public AuthenticationType GetRoleType(string roleName)
        {
            if (!RoleExists(roleName))
                throw new System.Exception("Role not found");
            return AuthenticationType.Internal;
        }

        /// <summary>
        /// Runs one query so that a bad connection string or an unreachable server fails here. Any
        /// exception is logged and turned into a fixed message instead of being thrown to the
        /// caller.
        /// </summary>
        public string ValidateConnection()
        {
            try
            {
                using (var db = GetDatabase())
                    db.Roles.FirstOrDefault();
                return "Connection to authentication store succeeded.";
            }
            catch (Exception ex)
            {
                Logger.LogError("Error validating authentication store", ex);
                return "Error validating authentication store";
            }
        }
    }
}
