/*
 * Stores users, roles and login attempts for a forms-style login in a relational database reached
 * through ADO.NET and an Entity Framework context. Configure must run first: it reads the
 * settings, picks the provider factory from the database type, and only after that can GetDatabase
 * open a context. Every public operation opens its own short-lived context, filters users and
 * roles to the Managed authentication type, and saves before disposing it. Passwords are salted
 * with the lowercased username, SHA-1 hashed and Base64 encoded. ValidateCredentials also logs
 * each attempt and uses those logs to lock and unlock accounts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Npgsql;
using GARRALIA.Authentication.Models;
using GARRALIA.Ioc;
using GARRALIA.Util;
using System.Data.Entity;

namespace GARRALIA.Authentication.Internal
{
    /// <summary>
    /// Registered under the name "Internal" by Register, so a named-type factory can create it.
    /// Instances hold configuration only, and each call gets its own database context.
    /// </summary>
    public class InternalAuthenticationProvider : IAuthenticationProvider
    {
        /// <summary>
        /// Set by InitProvider from _dbType. It stays null until Configure runs, and GetDatabase
        /// depends on it.
        /// </summary>
        private DbProviderFactory _factory;
        private string _connectionString { get; set; }
        private string _defaultSchema { get; set; }
        private DatabaseType _dbType { get; set; }
        private int _maxFailedLoginAttempts { get; set; }
        private int _lockoutTimeMinutes { get; set; }

        /// <summary>
        /// Default password pattern. Configure can replace it, and
        /// PasswordMeetsComplexityRequirements uses it unanchored.
        /// </summary>
        private string _passwordRegex = ".{6,25}";
        /// <summary>
        /// Message thrown when a password fails the pattern. It should describe whatever
        /// _passwordRegex holds.
        /// </summary>
        private string _passwordRule = "Password must be at least 6 characters and up to 25 characters";

        /// <summary>
        /// Defaults are five failed attempts per minute, and a lockout time of -1, which means a
        /// lockout never expires by itself.
        /// </summary>
        public InternalAuthenticationProvider()
        {
            _maxFailedLoginAttempts = 5;
            _lockoutTimeMinutes = -1;
        }

        public static void Register()
        {
            NamedTypeFactory.Register<IAuthenticationProvider, InternalAuthenticationProvider>("Internal");
        }

        /// <summary>
        /// Builds a new array on each access, listing the settings an administrator can supply to
        /// Configure.
        /// </summary>
        public static IEnumerable<CustomParameter> ConfigurationKeys => new[]
        {
            new CustomParameter
            {
                ParameterName = "ConnectionString",
                DisplayName = "Connection String",
                Description = "The connection string for the internal auth database",
                IsRequired = true
            },
            new CustomParameter
            {
                ParameterName = "DefaultSchema",
                DisplayName = "Default schema",
                Description = "The default schema for the internal auth database (optional)",
                IsRequired = false
            },
            new CustomParameter
            {
                ParameterName = "DatabaseType",
                DisplayName = "System Data Type",
                Description = "MSSQL or ORACLE",
                IsRequired = true
            },
            new CustomParameter
            {
                ParameterName = "MaxFailedLoginAttemptsOneMinute",
                DisplayName = "Maximum # failed logins",
                Description = "The maximum # of consecutive failed login attempts for a given user."
            },
            new CustomParameter
            {
                ParameterName = "PasswordRequirementRegex",
                DisplayName = "Password Requirements Regex",
                Description = "A regular expression used to validate minimum password complexity requirements."
            },
            new CustomParameter
            {
                ParameterName = "PasswordRuleText",
                DisplayName = "Password Rule Description",
                Description = "A string that explains what rules are being enforced for the password requirement regular expression."
            }
        };

        public List<CustomParameter> GetConfigurationParameters()
        {
            return ConfigurationKeys.ToList();
        }

        /// <summary>
        /// Always returns an empty dictionary, whatever attributes are passed.
        /// </summary>
        public Dictionary<string, string> GetConfigurationErrors(Dictionary<string, string> configurationAttributes)
        {
            var result = new Dictionary<string, string>();
            return result;
        }

        public string GetConfigurationErrors()
        {
            return null;
        }

        public bool IsValidConfiguration => true;

        /// <summary>
        /// Each setting is applied only when its key is present and not blank, so a missing key
        /// keeps the current or default value. Enum.Parse and int.Parse throw on values they cannot
        /// read, and those exceptions reach the caller. LockoutTimeMinutes is read here as well,
        /// even though ConfigurationKeys does not list it.
        /// </summary>
        public void Configure(Dictionary<string, string> configurationAttributes)
        {
            if (configurationAttributes.ContainsKey("ConnectionString") && !string.IsNullOrWhiteSpace(configurationAttributes["ConnectionString"]))
            {
                _connectionString = configurationAttributes["ConnectionString"];
            }

            if (configurationAttributes.ContainsKey("DefaultSchema") && !string.IsNullOrWhiteSpace(configurationAttributes["DefaultSchema"]))
            {
                _defaultSchema = configurationAttributes["DefaultSchema"];
            }

            if (configurationAttributes.ContainsKey("DatabaseType") && !string.IsNullOrWhiteSpace(configurationAttributes["DatabaseType"]))
            {
                _dbType = (DatabaseType) Enum.Parse(typeof (DatabaseType), configurationAttributes["DatabaseType"]);
            }

            if (configurationAttributes.ContainsKey("MaxFailedLoginAttemptsOneMinute") &&
                !string.IsNullOrWhiteSpace(configurationAttributes["MaxFailedLoginAttemptsOneMinute"]))
            {
                _maxFailedLoginAttempts = int.Parse(configurationAttributes["MaxFailedLoginAttemptsOneMinute"]);
            }

            if (configurationAttributes.ContainsKey("LockoutTimeMinutes") &&
                !string.IsNullOrWhiteSpace(configurationAttributes["LockoutTimeMinutes"]))
            {
                _lockoutTimeMinutes = int.Parse(configurationAttributes["LockoutTimeMinutes"]);
            }

            if (configurationAttributes.ContainsKey("PasswordRequirementRegex") &&
                !string.IsNullOrWhiteSpace(configurationAttributes["PasswordRequirementRegex"]))
            {
                _passwordRegex = configurationAttributes["PasswordRequirementRegex"];
            }

            if (configurationAttributes.ContainsKey("PasswordRuleText") &&
                !string.IsNullOrWhiteSpace(configurationAttributes["PasswordRuleText"]))
            {
                _passwordRule = configurationAttributes["PasswordRuleText"];
            }

            // Must come after _dbType is set, because the factory choice depends on it.
            InitProvider();

            // Sets an Entity Framework initializer that neither creates nor checks the schema, so
            // the auth tables must already exist.
            Database.SetInitializer(new NullDatabaseInitializer<InternalAuthenticationContext>());
        }

        /// <summary>
        /// Maps the three supported database types to their ADO.NET factory singletons. Any other
        /// value throws, which makes Configure fail.
        /// </summary>
        protected void InitProvider()
        {
            _factory = null;
            if (_dbType == DatabaseType.MSSQL)
            {
                _factory = SqlClientFactory.Instance;
            }
            else if (_dbType == DatabaseType.ORACLE)
            {
                _factory = OracleClientFactory.Instance;
            }
            else if (_dbType == DatabaseType.POSTGRES)
            {
                _factory = NpgsqlFactory.Instance;
            }
            else
            {
                throw new Exception("Invalid authentication provider database type.");
            }
        }

        /// <summary>
        /// Creates a fresh connection on every call and hands it to the context. Callers own the
        /// returned context and dispose it with using. Failures, including a null _factory when
        /// Configure has not run, are logged and rethrown.
        /// </summary>
        protected InternalAuthenticationContext GetDatabase()
        {
            try
            {
                var connection = _factory.CreateConnection();
                connection.ConnectionString = _connectionString;
                return InternalAuthenticationContext.GetContext(connection, _defaultSchema, _dbType);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// These keys are the ones CreateUser, UpdateUser and GetUserInfo read or return. Active
        /// and Locked take the strings "True" and "False".
        /// </summary>
        public List<CustomParameter> GetSupportedAdditionalUserInfo()
        {
            return new List<CustomParameter>
            {
                new CustomParameter
                {
                    ParameterName = "DisplayName",
                    DisplayName = "Display Name",
                    Description = "The displayed name of the user"
                },
                new CustomParameter
                {
                    ParameterName = "Email",
                    DisplayName = "Email address",
                    Description = "The email address of the user",
                    DataType = DataType.EmailAddress
                    
                },
                new CustomParameter
                {
                    ParameterName = "Active",
                    DisplayName = "Active",
                    Description = "Whether the user account is active",
                    DropDownValues = new List<StringKeyValuePair>
                    {
                        new StringKeyValuePair("True", "Yes"),
                        new StringKeyValuePair("False", "No")
                    },
                    DefaultValue = "True"
                },
                new CustomParameter
                {
                    ParameterName = "Locked",
                    DisplayName = "Locked Out",
                    Description = "If the account is locked out (can be locked by an administrator or due to invalid login attempts in forms based authentication)",
                    DropDownValues = new List<StringKeyValuePair>
                    {
                        new StringKeyValuePair("True", "Yes"),
                        new StringKeyValuePair("False", "No")
                    },
                    DefaultValue = "False"
                }
            };
        }

        public bool SupportsUserAndRoleManagement()
        {
            return true;
        }

        /// <summary>
        /// Checks run in order: username length, then password pattern, then a case-insensitive
        /// duplicate check. Only after all three pass is a row written.
        /// </summary>
        public void CreateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo)
        {
            if (!IsValidUsername(username))
            {
                throw new Exception("Invalid username");
            }

            if (!PasswordMeetsComplexityRequirements(password))
            {
                throw new Exception(_passwordRule);
            }

            using (var db = GetDatabase())
            {
                // The comparison lowercases both sides and looks at every user, not just Managed
                // ones, so "Bob" clashes with any existing "bob".
                if (db.Users.Where(it => it.UserName.ToLower() == username.ToLower()).Count() > 0)
                {
                    throw new Exception("User already exists.");
                }

                // The username is stored lowercased, which later exact-match lookups such as
                // ValidateCredentials and RemoveUser depend on. GetHash lowercases it too, so the
                // hash does not depend on the caller's casing.
                var user = new User
                {
                    UserName = username.ToLower(),
                    PasswordHash = GetHash(password, username),
                    Active = true,
                    Locked = false
                };

                if (additionalUserInfo != null)
                {
                    if (additionalUserInfo.ContainsKey("DisplayName"))
                    {
                        user.DisplayName = additionalUserInfo["DisplayName"];
                    }

                    if (additionalUserInfo.ContainsKey("Email"))
                    {
                        user.Email = additionalUserInfo["Email"];
                    }

                    // bool.Parse accepts only "True" or "False" in any casing, and throws on
                    // anything else before the user is saved.
                    if (additionalUserInfo.ContainsKey("Active"))
                    {
                        user.Active = bool.Parse(additionalUserInfo["Active"]);
                    }

                    if (additionalUserInfo.ContainsKey("Locked"))
                    {
                        user.Locked = bool.Parse(additionalUserInfo["Locked"]);
                    }
                }

                user.AuthenticationType = (AuthenticationType.Managed);
                
                // The model User is converted to the database entity type before it is added. The
                // converter is also used in the opposite direction elsewhere.
                var userDB = AuthObjectConverter.converter(user);


                db.Users.Add(userDB);

                db.SaveChanges();
            }
        }

        /// <summary>
        /// authType is not used. Every role is stored with the Managed type name, and the duplicate
        /// check only considers Managed roles.
        /// </summary>
        public void CreateRole(string roleName, AuthenticationType authType)
        {
            using (var db = GetDatabase())
            {
                if (GetInternalRoles(db).Where(it => it.Name.ToLower() == roleName.ToLower()).Count() > 0)
                {
                    throw new Exception("Role name " + roleName + " already exists");
                }

                var role = new Role
                {
                    Name = roleName.ToLower(),
                    AuthenticationType = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Managed)
                };

                db.Roles.Add(role);

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Returns null, rather than an empty array, when no Managed role has that name. ToArray
        /// runs before the context is disposed, so the names are read while the connection is still
        /// open.
        /// </summary>
        public string[] GetRoleUsers(string roleName)
        {
            using (var db = GetDatabase())
            {
                var f = GetInternalRoles(db).FirstOrDefault(it => it.Name.ToLower() == roleName.ToLower());
                if (f == null) return null;
                return f.Users.Select(u => u.UserName).ToArray();
            }
        }

        /// <summary>
        /// Unlike the other role lookups, this one looks at all roles regardless of type and
        /// compares names exactly. Since roles are stored lowercased, a mixed-case roleName will
        /// not be found. The stored type string must parse as an AuthenticationType.
        /// </summary>
        public AuthenticationType GetRoleType(string roleName)
        {
            using (var db = GetDatabase())
            {
                var role = db.Roles.FirstOrDefault(r => r.Name == roleName);
                if (role == null) throw new Exception("Role not found");
                
                return (AuthenticationType)Enum.Parse(typeof(AuthenticationType), role.AuthenticationType);
            }
        }

        /// <summary>
        /// Both lookups are case-insensitive and limited to Managed entries. The link is added
        /// through the user's Roles collection and saved in one SaveChanges call.
        /// </summary>
        public void AddUserToRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var role = GetInternalRoles(db).FirstOrDefault(it => it.Name.ToLower() == rolename.ToLower());
                if (role == null) throw new Exception("Role not found");
                var user = GetInternalUsers(db).FirstOrDefault(it => it.UserName.ToLower() == username.ToLower());
                if (user == null) throw new Exception("User not found.");
                user.Roles.Add(role);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Reads the user entity and converts it to the model so that Active and Locked come back
        /// as booleans, rendered as "True" or "False".
        /// </summary>
        public Dictionary<string, string> GetUserInfo(string username)
        {
            using (var db = GetDatabase())
            {
                var dbUser = GetInternalUsers(db).FirstOrDefault(it => it.UserName.ToLower() == username.ToLower());
                if (dbUser == null) throw new Exception($"User {username} not found.");
                var user = AuthObjectConverter.converter(dbUser);

                return new Dictionary<string, string>
                {
                    {"DisplayName", user.DisplayName},
                    {"Email", user.Email},
                    {"Active", user.Active.ToString()},
                    {"Locked", user.Locked.ToString()}
                };
            }
        }
        
        /// <summary>
        /// Any failure, including an unknown user, is written to the console and turned into an
        /// empty string, so callers cannot tell a missing email from an error.
        /// </summary>
        public string GetUserEmail(string username, bool scanFromAuthProvider)
        {
            try
            {
                var dict = GetUserInfo(username);
                string email = "";
                if (dict.ContainsKey("Email"))
                {
                    email = dict["Email"];
                }
                return email;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                return "";
            }

        }

        /// <summary>
        /// Only roles whose stored type is Managed are returned. Every role's type string is parsed
        /// with Enum.Parse, so an unreadable value throws.
        /// </summary>
        public IEnumerable<string> GetUserRoles(string username)
        {
            using (var db = GetDatabase())
            {
                var user = GetInternalUsers(db).FirstOrDefault(it => it.UserName.ToLower() == username.ToLower());
                if (user == null) throw new Exception("User not found.");
                return user.Roles.Where(r => (AuthenticationType)Enum.Parse(typeof(AuthenticationType), r.AuthenticationType) == AuthenticationType.Managed).Select(r => r.Name).ToArray();
            }
        }

        /// <summary>
        /// The role name is lowercased before an exact comparison, which matches how CreateRole
        /// stores names.
        /// </summary>
        public bool UserIsInRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var user = GetInternalUsers(db).FirstOrDefault(it => it.UserName.ToLower() == username.ToLower());
                if (user == null) throw new Exception("User not found.");
                return user.Roles.Where(r => (AuthenticationType)Enum.Parse(typeof(AuthenticationType), r.AuthenticationType) == AuthenticationType.Managed).Where(r => r.Name == rolename.ToLower()).Select(r => r.Name).Count() > 0;
            }
        }

        /// <summary>
        /// Each call with a non-empty password records a LoginRequest. The finally block saves that
        /// record, along with any change to Locked, even when the method returns early.
        /// </summary>
        public bool ValidateCredentials(string username, SecureString password)
        {
            using (var db = GetDatabase())
            {
                try
                {
                    #region password was null or empty, so return false

                    // Returns before any lookup, so empty attempts are neither logged nor counted
                    // towards lockout.
                    if (password == null || password.Length == 0)
                    {
                        return false;
                    }

                    #endregion

                    #region user exists OR user is locked

                    // An exact match against the lowercased input, which relies on usernames being
                    // stored lowercased.
                    var eu = GetInternalUsers(db).Where(it => it.UserName == username.ToLower()).FirstOrDefault();
                    if (eu == null)
                    {
                        // Attempts for unknown usernames are still logged as failures, so they
                        // count towards that name's window if the user is created later.
                        var userFailedRequest = new LoginRequest
                        {
                            UserName = username.ToLower(),
                            Successful = false,
                            RequestTimestamp = DateTime.Now
                        };

                        db.LoginRequests.Add(AuthObjectConverter.converter(userFailedRequest));
                        return false;
                    }
                    var user = AuthObjectConverter.converter(eu);

                    var hash = eu.PasswordHash;
                    // Recomputes the salted hash from the supplied password and compares Base64
                    // strings. The result is held back so lockout rules can override it.
                    var successfulRequest = GetHash(password, username) == hash;

                    var returnValue = new LoginRequest
                    {
                        UserName = username.ToLower(),
                        Successful = successfulRequest,
                        RequestTimestamp = DateTime.Now
                    };

                    db.LoginRequests.Add(AuthObjectConverter.converter(returnValue));

                    #region user is locked

                    // A locked account can only succeed through the expiry branch below. Otherwise
                    // it returns false, even when the password is correct.
                    if (user.Locked)
                    {
                        #region lockout time is overridden - automatically expire the lockout

                        // -1 disables automatic expiry. Take the value 15: if there are no failed
                        // requests for this user in the last 15 minutes, Locked is cleared, and
                        // the finally block saves it, and the method returns whether this password
                        // matched. The query runs against the database, so the request added above
                        // is not counted yet.
                        if (_lockoutTimeMinutes != -1)
                        {
                            var startOfWindow = DateTime.Now.Subtract(new TimeSpan(0, _lockoutTimeMinutes, 0));
                            var lockOutExpired = db.LoginRequests.Where(it => it.UserName.ToLower() == username.ToLower()
                                                                              && it.RequestTimestamp > startOfWindow
                                                                              && it.Successful == "N").Count() == 0;
                            if (lockOutExpired)
                            {
                                eu.Locked = "N";
                                return successfulRequest;
                            }
                        }

                        #endregion

                        return false;
                    }

                    #endregion

                    #region the insert operation will lock a user when the X threshold is surpassed

                    // Counts failures saved in the last minute. With the default limit of 5, once
                    // five failures are stored, the next attempt locks the account and returns
                    // false, even if the password is right.
                    var startOfAttemptWindow = DateTime.Now.Subtract(new TimeSpan(0, 1, 0));
                    var consecutiveFailedRequestCount = db.LoginRequests.Where(it => it.UserName.ToLower() == username.ToLower()
                                                                        && it.RequestTimestamp > startOfAttemptWindow
                                                                        && it.Successful == "N").Count();
                    if (consecutiveFailedRequestCount >= _maxFailedLoginAttempts)
                    {
                        eu.Locked = "Y";
                        return false;
                    }

                    #endregion

                    #endregion

                    return successfulRequest;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// A null or empty password leaves the hash unchanged, so profile fields can be updated on
        /// their own. The new password is checked against the pattern before it is hashed.
        /// </summary>
        public void UpdateUser(string username, SecureString password, Dictionary<string, string> additionalUserInfo)
        {
            if (!IsValidUsername(username))
            {
                throw new Exception("Invalid username");
            }

            using (var db = GetDatabase())
            {
                var eu = GetInternalUsers(db).Where(it => it.UserName == username.ToLower()).FirstOrDefault();
                if (eu == null)
                {
                    throw new Exception("User not found.");
                }

                if (password != null && password.Length > 0)
                {
                    if (!PasswordMeetsComplexityRequirements(password))
                    {
                        throw new Exception(_passwordRule);
                    }
                    eu.PasswordHash = GetHash(password, username);
                }

                if (additionalUserInfo != null)
                {
                    if (additionalUserInfo.ContainsKey("DisplayName"))
                    {
                        eu.DisplayName = additionalUserInfo["DisplayName"];
                    }

                    if (additionalUserInfo.ContainsKey("Email"))
                    {
                        eu.Email = additionalUserInfo["Email"];
                    }

                    if (additionalUserInfo.ContainsKey("Active"))
                    {
                        // Here any value other than a case-insensitive "True" is stored as "N",
                        // whereas CreateUser throws on values it cannot parse.
                        eu.Active = string.Equals(additionalUserInfo["Active"], "True", StringComparison.OrdinalIgnoreCase) ? "Y" : "N";
                    }

                    if (additionalUserInfo.ContainsKey("Locked"))
                    {
                        eu.Locked = string.Equals(additionalUserInfo["Locked"], "True", StringComparison.OrdinalIgnoreCase) ? "Y" : "N";
                    }
                }

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Deleting an unknown user is a silent no-op. RemoveRole, by contrast, throws when the
        /// role is missing.
        /// </summary>
        public void RemoveUser(string username)
        {
            using (var db = GetDatabase())
            {
                var eu = GetInternalUsers(db).Where(it => it.UserName == username.ToLower()).FirstOrDefault();
                if (eu == null)
                {
                    return;
                }
                db.Users.Remove(eu);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Both names are lowercased and matched exactly. Removing a link that does not exist does
        /// not throw here.
        /// </summary>
        public void RemoveUserFromRole(string username, string rolename)
        {
            using (var db = GetDatabase())
            {
                var role = GetInternalRoles(db).Where(it => it.Name == rolename.ToLower()).FirstOrDefault();
                if (role == null) throw new Exception("Role not found");
                var user = GetInternalUsers(db).Where(it => it.UserName == username.ToLower()).FirstOrDefault();
                if (user == null) throw new Exception("User not found.");
                user.Roles.Remove(role);
                db.SaveChanges();
            }
        }

        public void RemoveRole(string rolename)
        {
            using (var db = GetDatabase())
            {
                var eu = GetInternalRoles(db).Where(it => it.Name == rolename.ToLower()).FirstOrDefault();
                if (eu == null)
                {
                    throw new Exception("Role not found");
                }
                db.Roles.Remove(eu);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Copies the password so the caller's SecureString is not changed. Then each character of
        /// the reversed, lowercased username is inserted at index 2, which leaves the username in
        /// order after the first two characters. For example, password "secret" and user "Bob" give
        /// "sebobcret". If the password has fewer than two characters, the insertion point moves to
        /// its end.
        /// </summary>
        public static string GetHash(SecureString password, string userName)
        {
            var result = password.Copy();

            foreach (var chars in userName.ToLower().Reverse())
            {
                result.InsertAt(Math.Min(2, result.Length), chars);
            }

            return Sha1(result);
        }

        /// <summary>
        /// Returns null for an empty value. The plaintext bytes live only inside the try block, and
        /// the finally block clears them even when hashing throws.
        /// </summary>
        private static string Sha1(SecureString value)
        {
            if (value == null || value.Length == 0)
                return null;

            var sha1 = new SHA1CryptoServiceProvider();
            byte[] valueBytes = value.ToUnsecureByteArray();

            try
            {
                return Convert.ToBase64String(sha1.ComputeHash(valueBytes));
            }
            finally
            {
                //This will clear the byte array
                valueBytes.Clear();
            }
        }

        public string[] GetRoles()
        {
            using (var db = GetDatabase())
            {
                return GetInternalRoles(db).Select(r => r.Name).ToArray();
            }
        }

        /// <summary>
        /// Public so other code can reuse the Managed filter. It returns an unexecuted query, so it
        /// must be used before the context is disposed.
        /// </summary>
        public IQueryable<Role> GetInternalRoles(InternalAuthenticationContext db)
        {
            var enumString = Enum.GetName(typeof (AuthenticationType), AuthenticationType.Managed);
            // The filter compares the stored type with the enum name as a string, so rows for
            // other authentication types in the same table are skipped.
            return db.Roles.Where(u => u.AuthenticationType.Equals(enumString));
        }

        public string[] GetUsers()
        {
            using (var db = GetDatabase())
            {
                return GetInternalUsers(db).Select(u => u.UserName).ToArray();
            }
        }

        /// <summary>
        /// The stored Active flag is the string "Y" or "N". Only exact "Y" rows count as active.
        /// </summary>
        public string[] GetActiveUsers()
        {
            using (var db = GetDatabase())
            {
                return
                    GetInternalUsers(db).Where(u => u.Active.Equals("Y")).Select(u => u.UserName).ToArray();
            }
        }

        private IQueryable<UserDB> GetInternalUsers(InternalAuthenticationContext db)
        {
            var enumString = Enum.GetName(typeof(AuthenticationType), AuthenticationType.Managed);
            return db.Users.Where(u => u.AuthenticationType.Equals(enumString));
        }

        /// <summary>
        /// The only rule is that the name is not null and has at least three characters. Content
        /// and casing are not checked.
        /// </summary>
        public bool IsValidUsername(string username)
        {
            return username != null && username.Length > 2;
        }

        /// <summary>
        /// The pattern is not anchored, so a match anywhere in the password is enough. The password
        /// is briefly turned into a normal string for matching.
        /// </summary>
        public bool PasswordMeetsComplexityRequirements(SecureString password)
        {
            var regex = new Regex(_passwordRegex);
            return regex.IsMatch(password.ToUnsecureString());
        }

        /// <summary>
        /// Compares case-insensitively on both sides, like CreateUser, but only among Managed
        /// users.
        /// </summary>
        public bool UserExists(string username)
        {
            using (var db = GetDatabase())
            {
                return GetInternalUsers(db).Any(it =>  it.UserName.ToLower() == username.ToLower());
            }
        }

        public bool RoleExists(string rolename)
        {
            using (var db = GetDatabase())
            {
                return GetInternalRoles(db).Any(it => it.Name.ToLower() == rolename.ToLower());
            }
        }

        /// <summary>
        /// Matches how CreateRole stores every role as Managed.
        /// </summary>
        public IEnumerable<AuthenticationType> GetSupportedRoleTypes()
        {
            return new List<AuthenticationType> {AuthenticationType.Managed};
        }

        /// <summary>
        /// Builds a context from the current configuration and passes its result back unchanged.
        /// Failures to create the connection are logged by GetDatabase and rethrown.
        /// </summary>
        public string ValidateConnection()
        {
            using (var db = GetDatabase())
            {
                return db.ValidateConnection();
            }
        }
    }
}
