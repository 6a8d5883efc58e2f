/*
 * Provides one shared service object for user, role, token, permission and per-user setting
 * operations. Questions about identities go to a pluggable authentication provider, and stored
 * tokens, permission grants and settings go to database-backed managers built from the field
 * server's system data connection. The configuration is held in memory under a reader-writer lock
 * and written to a file each time it is assigned. The provider is looked up and reconfigured from
 * that configuration on every access. Many operations come in pairs: one overload checks an admin
 * token or credential, then calls the plain overload that does the work. Permission answers are
 * memoized in a cache that most methods changing users, roles or grants clear afterwards.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using GARRALIA.Authentication;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Ioc;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service
{
    /// <summary>
    /// WCF uses one instance for every call and lets calls run at the same time. Fields shared
    /// across calls are therefore touched under _configurationLock or through Interlocked, apart
    /// from the permission cache. Exception details are copied into the faults sent back to
    /// clients.
    /// </summary>
    [System.ServiceModel.ServiceBehaviorAttribute(
        InstanceContextMode = System.ServiceModel.InstanceContextMode.Single,
        ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple,
        IncludeExceptionDetailInFaults = true)]
    internal class UserManagement
        : IUserManagementService,
          IInternalUserManagementService,
          IDisposable
    {
        /// <summary>
        /// Guards _configuration. Reads go through the Configuration getter with a 5 second reader
        /// timeout, and writes go through the setter with a 30 second writer timeout. Several
        /// readers can hold the lock at once, but a writer holds it alone.
        /// </summary>
        private readonly ReaderWriterLock _configurationLock = new ReaderWriterLock();
        private object _permissionCacheLock = new object();
        private string _configPath;
        /// <summary>
        /// The live configuration object. The Configuration property reads it under the lock;
        /// AuthenticationProvider and GetProviderName read it directly.
        /// </summary>
        private UserManagementConfiguration _configuration;
        /// <summary>
        /// Memo of username/permission answers filled by UserHasPermission. It is wiped wholesale
        /// by the methods that change role membership, users or permission grants, so a change is
        /// never answered from an older entry.
        /// </summary>
        private PermissionCacheManager _permissionCache;
        /// <summary>
        /// Counts trust key mismatches across all callers. GetTokenWithTrust raises it with
        /// Interlocked.Increment so concurrent failures are each counted. No method in this class
        /// lowers it.
        /// </summary>
        private int _invalidTrustAttempts;

        /// <summary>
        /// Loads the configuration from configPath and then saves it back to that same path through
        /// the other constructor.
        /// </summary>
        public UserManagement(string configPath) : this(UserManagementConfiguration.Open(configPath), configPath)
        {
        }

        /// <summary>
        /// Assigning through the Configuration setter, not the field, means construction already
        /// takes the writer lock and saves config to configSavePath. A bad path or denied access
        /// therefore surfaces here as an InvalidServerConfigurationException. _configPath must be
        /// set first because the setter saves to it.
        /// </summary>
        public UserManagement(UserManagementConfiguration config, string configSavePath)
        {
            _configPath = configSavePath;
            this.Configuration = config;
            _permissionCache = new PermissionCacheManager();
        }

        /// <summary>
        /// Builds a fresh TokenManager from the current system data connection and provider, and
        /// lets it remove old tokens.
        /// </summary>
        public void ClearOldTokens()
        {
            GetTokenManager().CleanupOldTokens();
        }

        /// <summary>
        /// The license status is recomputed on every call through LicenseIsValid, so a license
        /// change shows without a restart. The friendly name is a fixed notice rather than a server
        /// name.
        /// </summary>
        public ServerInfo GetServerInfo()
        {
            return new ServerInfo()
            {
                FriendlyName = "User managment does not provide a friendly name. Query server info from the Field Server Service.",
                MidaLiaVersion = GARRALIA.Util.Configuration.Instance.Version,
                LicenseStatus = LicenseIsValid ? LicenseStatus.Licensed : LicenseStatus.Unlicensed
            };
        }

        #region Dispose Pattern

        /// <summary>
        /// Set by Dispose(bool) so that the disposal body runs at most once, whether reached from
        /// Dispose or the finalizer.
        /// </summary>
        protected bool _isDisposed;

        /// <summary>
        /// The finalizer passes false because other managed objects may already be finalized when
        /// the garbage collector runs it.
        /// </summary>
        ~UserManagement()
        {
            Dispose(false);
        }

        /// <summary>
        /// After an explicit disposal the finalizer has nothing left to do, so it is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only marks the object as disposed; the class holds no resources that this method
        /// releases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            //Because Dispose might be called from the Garbage Collector, the 
            //managed members within this class may have already been disposed.
            //See MSDN documentation on implementing Dispose().

            if (! this._isDisposed)
            {
                //No members.
                
                //mark object as disposed
                this._isDisposed = true;
            }
        }

        #endregion

        #region Shared Configuration

        /// <summary>
        /// Every read repeats the full setup: it checks the configured name, resolves the provider
        /// by that name, and hands it a dictionary of the user-management settings plus the
        /// connection details. It then rejects the result if the provider reports an invalid
        /// configuration. Methods that read this property several times, such as CreateUser,
        /// configure the provider each time.
        /// </summary>
        private IAuthenticationProvider AuthenticationProvider
        {
            get
            {
                // Without a name there is nothing to resolve, so this fails early with a
                // configuration error. IsValidConfiguration and GetConfigurationErrors turn that
                // error into false or a message.
                if(string.IsNullOrEmpty(_configuration.AuthenticationProviderName))
                {
                    throw new InvalidServerConfigurationException("Server configuration error: Authentication provider is not configured.");
                }

                var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();

                // The cast assumes the registered IInternalFieldServerService is the concrete
                // FieldServer; any other implementation makes the cast throw InvalidCastException.
                var fieldServerConfig = ((FieldServer)fieldServerService).Configuration;
                var systemDataConnection = fieldServerConfig.SystemDataConnection;

                var authenticationProvider = NamedTypeFactory.GetOrCreate<IAuthenticationProvider>(_configuration.AuthenticationProviderName);
                
                // The provider sees the user-management settings together with the connection
                // string, default schema and database type name under the keys ConnectionString,
                // DefaultSchema and DatabaseType.
                var configDictionary = _configuration.GetConfigurationDictionary();
                configDictionary.Add("ConnectionString", systemDataConnection.ConnectionString);
                configDictionary.Add("DefaultSchema", systemDataConnection.DefaultSchemaName);
                configDictionary.Add("DatabaseType", systemDataConnection.DatabaseType.ToString());

                // Configure must run before IsValidConfiguration is read, since validity is judged
                // on the settings just supplied.
                authenticationProvider.Configure(configDictionary);
                
                if(!authenticationProvider.IsValidConfiguration)
                {
                    throw new InvalidServerConfigurationException("Server configuration error: Authentication provider configuration is invalid.");
                }

                return authenticationProvider;
            }
        }

        /// <summary>
        /// Lists the names registered for IAuthenticationProvider, but only for a caller whose
        /// credentials pass the server admin check.
        /// </summary>
        public IEnumerable<string> GetAvailableAuthenticationProviders(Credential adminCredentials)
        {
            if(!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            return NamedTypeFactory.NamesForType<IAuthenticationProvider>().ToList();
        }

        public IEnumerable<CustomParameter> GetConfigurationParametersForProvider(Credential adminCredentials, string authenticationProviderName)
        {
            if(!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            // A blank provider name yields an empty parameter list instead of an error.
            // ValidateConfigurationParametersForProvider, by contrast, rejects a blank name.
            if(string.IsNullOrWhiteSpace(authenticationProviderName))
            {
                return new List<CustomParameter>();
            }
            
            var authProvider = NamedTypeFactory.GetOrCreate<IAuthenticationProvider>(authenticationProviderName);
            return authProvider.GetConfigurationParameters();
        }

        /// <summary>
        /// Checks the admin credential, builds a dictionary from the supplied pairs, and asks the
        /// named provider for its errors, returning them as key/value pairs.
        /// </summary>
        public IEnumerable<StringKeyValuePair> ValidateConfigurationParametersForProvider(Credential adminCredentials, string authenticationProviderName, List<StringKeyValuePair> configurationParameters)
        {
            if(!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            if(string.IsNullOrWhiteSpace(authenticationProviderName))
            {
                throw new InvalidRequestException("Authentication provider name is required.");
            }

            // configurationParameters must not be null, and a repeated key makes Dictionary.Add
            // throw ArgumentException before the provider is consulted.
            var parameters = new Dictionary<string, string>();
            foreach(var item in configurationParameters)
            {
                parameters.Add(item.Key, item.Value);
            }

            var authProvider = NamedTypeFactory.GetOrCreate<IAuthenticationProvider>(authenticationProviderName);
            var errors = authProvider.GetConfigurationErrors(parameters);

            // Each error returned by the provider is converted to StringKeyValuePair by a cast,
            // and the list is built at once rather than left lazy.
            return errors.Select(err => (StringKeyValuePair)err)
                         .ToList();
        }

        /// <summary>
        /// Returns the configuration through the locked getter.
        /// </summary>
        public UserManagementConfiguration GetConfiguration()
        {
            return this.Configuration;
        }

        /// <summary>
        /// The getter hands out _configuration.Clone() and the setter replaces and saves the stored
        /// object. A changed setting therefore takes effect and persists only when an edited object
        /// is assigned back, as GetTokenWithTrust does.
        /// </summary>
        internal UserManagementConfiguration Configuration
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    // ReaderWriterLock throws ApplicationException when the 5000 ms timeout
                    // passes. lockTaken is set only after the acquire returns, so finally never
                    // releases a lock this call does not hold.
                    _configurationLock.AcquireReaderLock(5000);
                    lockTaken = true;
                    return _configuration.Clone();
                }
                catch (ApplicationException e)
                {
                    // A reader lock timeout reaches callers as ConfigurationLockException wrapping
                    // the original.
                    throw new ConfigurationLockException(e);
                }
                finally
                {
                    if (lockTaken)
                    {
                        _configurationLock.ReleaseReaderLock();
                    }
                }
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    // Writers wait up to 30000 ms. Readers in progress, including those inside
                    // AuthenticationProvider-heavy calls that read Configuration, must finish
                    // first.
                    _configurationLock.AcquireWriterLock(30000);
                    lockTaken = true;

                    // The in-memory value is replaced before Save runs. If saving throws, the new
                    // configuration stays in effect in memory while the file keeps its previous
                    // content.
                    _configuration = value;
                    _configuration.Save(_configPath);
                }
                catch (ApplicationException e)
                {
                    // A writer lock timeout is reported as ConfigurationLockException, the same as
                    // on the read side.
                    throw new ConfigurationLockException(e);
                }
                catch (System.UnauthorizedAccessException e)
                {
                    //Authorization exception. We can give a more detailed error message.
                    throw new InvalidServerConfigurationException(GARRALIA.Util.Configuration.OEM.ShortName 
                             + " Field Server Service Identity '" + WindowsIdentity.GetCurrent().Name + "' does not have access to the requested path. See inner exception for details.", e);
                }
                catch (ArgumentException e)
                {
                    // File-system failures from Save are translated into
                    // InvalidServerConfigurationException messages that name the path and the
                    // process identity, with the original as inner exception.
                    throw new InvalidServerConfigurationException("Configuration path invalid. It must represent a valid file system path. (Path: " + _configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (System.IO.PathTooLongException e)
                {
                    // PathTooLongException and DirectoryNotFoundException derive from IOException,
                    // so their catches must stay above the IOException one; C# rejects a
                    // derived-type catch placed after its base.
                    throw new InvalidServerConfigurationException("Configuration path directory is too long. See inner exception for details. (Path: " + _configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (System.IO.DirectoryNotFoundException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path is invalid. Ensure that you use local drives or UNC paths. Mapped paths are not allowed. (Path: " + _configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (NotSupportedException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path was invalid. Please make sure it does not contain just a colon (:). (Path: " + _configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (System.IO.IOException e)
                {
                    // Any other IOException from Save lands here once the more specific subclasses
                    // above have been ruled out.
                    throw new InvalidServerConfigurationException("Configuration path is readonly or not empty. (Path: " + _configPath + ", identity: " + Environment.UserName + ").", e);
                }
                catch (FieldServerException)
                {
                    // Exceptions that already belong to the field server hierarchy pass through
                    // unchanged instead of being rewrapped by the general catch below.
                    throw;
                }
                catch (Exception e)
                {
                    // The last resort for anything not matched above, again carrying the path and
                    // identity.
                    throw new InvalidServerConfigurationException("Unknown error when setting server configuration. Please read event logs for details. (Path: " + _configPath + ", identity: " + Environment.UserName + ")", e);
                }
                finally
                {
                    if (lockTaken)
                    {
                        _configurationLock.ReleaseWriterLock();
                    }
                }
            }
        }

        /// <summary>
        /// Same result as GetConfiguration(), but only after the admin credential check passes.
        /// </summary>
        public UserManagementConfiguration GetConfiguration(Credential adminCredentials)
        {
            if(!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            return this.Configuration;
        }

        /// <summary>
        /// After the admin check, assigning through the setter both swaps the live configuration
        /// and writes it to _configPath.
        /// </summary>
        public void SetConfiguration(Credential adminCredentials, UserManagementConfiguration configuration)
        {
            if(!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            this.Configuration = configuration;
        }

        public string GetProviderName()
        {
            // Reads the field directly, without the reader lock or the validation that
            // AuthenticationProvider performs.
            return _configuration.AuthenticationProviderName;
        }

        /// <summary>
        /// Reports false instead of throwing when the provider is unnamed or badly configured. The
        /// property is evaluated twice, so the provider is resolved and configured twice per call.
        /// </summary>
        public bool IsValidConfiguration()
        {
            try
            {
                if(this.AuthenticationProvider == null)
                {
                    return false;
                }

                return this.AuthenticationProvider.IsValidConfiguration;
            }
            catch(InvalidServerConfigurationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the provider's own error text, or the message of the configuration exception
        /// when the provider cannot even be set up. The admin credential is checked first.
        /// </summary>
        public string GetConfigurationErrors(Credential adminCredential)
        {
            if(!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredential))
            {
                throw new AuthenticationException();
            }

            try
            {
                if(this.AuthenticationProvider == null)
                {
                    return "no authentication provider available";
                }

                return this.AuthenticationProvider.GetConfigurationErrors();
            }
            catch(InvalidServerConfigurationException e)
            {
                return e.Message;
            }
        }
        #endregion
        #region License Validation
        
        /// <summary>
        /// Builds a license model from the global configuration and checks it against this
        /// assembly's version, recomputed each time it is read.
        /// </summary>
        internal bool LicenseIsValid
        {
            get
            {
                var model = new MidaLia.Licensing.LicenseInfoModel()
                {
                    RegisteredName = GARRALIA.Util.Configuration.Instance.LicenseCompanyName,
                    LicenseAgreementNumber = GARRALIA.Util.Configuration.Instance.MobileServerLicenseNumber,
                    MachineID = GARRALIA.Util.Configuration.Instance.MachineID,
                    MachineName = GARRALIA.Util.Configuration.Instance.MachineName
                };

                var controller = new MidaLia.Licensing.LicenseInfoController(model);

                // 2 and 7 are the service and product ids.

                return controller.IsValid(this.GetType().Assembly.GetName().Version, 2, 7);
            }
        }
        #endregion

        #region Token Methods
        /// <summary>
        /// Picks the ADO.NET provider factory that matches the configured database type and builds
        /// a new TokenManager around it and the current authentication provider. A database type
        /// other than the three handled leaves factory null when it is passed on.
        /// </summary>
        GARRALIA.FieldServer.Service.SystemData.TokenManager GetTokenManager()
        {
            System.Data.Common.DbProviderFactory factory = null;

            var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();

            var fieldServerConfig = ((FieldServer) fieldServerService).Configuration;
            var systemDataConnection = fieldServerConfig.SystemDataConnection;

            
            // Mssql maps to SqlClientFactory, Oracle to the managed Oracle factory and PostgreSQL
            // to NpgsqlFactory, each taken from its static Instance.
            if(systemDataConnection.DatabaseType == Util.DatabaseType.Mssql)
            {
                factory = System.Data.SqlClient.SqlClientFactory.Instance;
            }
            else if(systemDataConnection.DatabaseType == Util.DatabaseType.Oracle)
            {
                factory = Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance;
            }
            else if(systemDataConnection.DatabaseType == Util.DatabaseType.PostgreSQL)
            {
                factory = Npgsql.NpgsqlFactory.Instance;
            }
            return new GARRALIA.FieldServer.Service.SystemData.TokenManager(this.AuthenticationProvider, factory, systemDataConnection.ConnectionString, systemDataConnection.DefaultSchemaName, systemDataConnection.DatabaseType);
        }

        /// <summary>
        /// Issues a token for credentials through a fresh TokenManager. Only non-net.tcp logons are
        /// first checked against the provider's Active and Locked flags.
        /// </summary>
        public string GetToken(Credential credentials, int expirationMinutes)
        {
            try
            {
                //If this is not a net.tcp request, verify the account isn't locked or inactive.
                if (credentials.LogonType != LogonType.net_tcp) 
                {
                    throwExceptionIfUserIsInactiveOrLocked(credentials.Username);
                }
                var tokenManager = GetTokenManager();
                return tokenManager.IssueToken(credentials, expirationMinutes);
            }
            catch (FieldServerException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Issues a token for any username if trusted generation is enabled and the supplied key
        /// matches the configured one. Account state is checked first, so an inactive or locked
        /// user fails even with a correct key.
        /// </summary>
        public string GetTokenWithTrust(string trustKey, string username, int expirationMinutes)
        {
            throwExceptionIfUserIsInactiveOrLocked(username);

            // Configuration is read through the locked getter here and again below, so each read
            // sees the latest saved value.
            if(!this.Configuration.EnableGetTokenWithTrust)
            {
                throw new AuthenticationException("Trusted token generation disabled.");
            }

            // On a mismatch the shared counter is raised. From the 11th failed attempt onward,
            // each further failure turns off EnableGetTokenWithTrust by reading, editing and
            // assigning the configuration back, which also saves it to disk.
            if(!TrustKeyMatches(trustKey, this.Configuration.GetTokenWithTrustKey))
            {
                if(Interlocked.Increment(ref _invalidTrustAttempts) > 10)
                {
                    var cfg = this.Configuration;
                    cfg.EnableGetTokenWithTrust = false;
                    this.Configuration = cfg;
                }
                // The failure is reported even when this attempt just disabled the feature, so the
                // caller cannot tell the two cases apart.
                throw new AuthenticationException("Invalid trust key.");
            }

            // The key check passes control to IssueToken, which repeats the account-state check
            // before creating the token.
            return this.IssueToken(username, expirationMinutes);
        }

        /// <summary>
        /// Compares two strings by folding every character difference and the length difference
        /// into one value instead of stopping at the first mismatch. Two nulls match; one null
        /// alone does not. An empty stored key matches only an empty candidate, which also keeps
        /// the modulo below from dividing by zero.
        /// </summary>
        private static bool TrustKeyMatches(string candidate, string trustKey)
        {
            if(candidate == null || trustKey == null)
            {
                return candidate == trustKey;
            }
            if(trustKey.Length == 0)
            {
                return candidate.Length == 0;
            }

            // Trace with key "abc": candidate "abc" gives length diff 0 and every char XOR 0, so
            // true. Candidate "abd" gives 'c'^'d' nonzero, so false. Candidate "abcabc" starts
            // with 3^6 = 5, so false even though the wrapped characters match.
            int diff = candidate.Length ^ trustKey.Length;
            for(int i = 0; i < candidate.Length; i++)
            {
                // i % trustKey.Length keeps the index in range when the candidate is longer than
                // the key; the length term above already makes such a case fail.
                diff |= candidate[i] ^ trustKey[i % trustKey.Length];
            }
            return diff == 0;
        }

        /// <summary>
        /// Creates a token for a username without any password, after only the active/locked check;
        /// GetTokenWithTrust reaches token creation through here.
        /// </summary>
        public string IssueToken(string username, int expirationMinutes)
        {
            throwExceptionIfUserIsInactiveOrLocked(username);

            var tokenManager = GetTokenManager();
            return tokenManager.IssueToken(username, expirationMinutes);
        }

        /// <summary>
        /// Asks the provider for the user's info and rejects the account when Active is false or
        /// Locked is true.
        /// </summary>
        private void throwExceptionIfUserIsInactiveOrLocked(string user)
        {
            var userinfo = this.AuthenticationProvider.GetUserInfo(user);
            // Boolean.Parse accepts "True" or "False" in any letter case and throws
            // FormatException for any other text, so the provider must report both flags in that
            // form.
            bool active = Boolean.Parse(userinfo["Active"]);
            bool locked = Boolean.Parse(userinfo["Locked"]);

            if (!active || locked)
            {
                // A plain Exception rather than a field server exception, so GetToken's
                // FieldServerException catch does not intercept it.
                throw new Exception("Account is locked or inactive.");
            }
        }

        /// <summary>
        /// The trust key itself acts as a token for "internal_admin" while trusted generation is
        /// enabled. Any other token must pass the TokenManager's validity check before its stored
        /// username is returned.
        /// </summary>
        public string GetTokenUsername(string token)
        {
            var config = this.Configuration;
            if(config.EnableGetTokenWithTrust &&
               TrustKeyMatches(token, config.GetTokenWithTrustKey))
            {
                return "internal_admin";
            }

            var tokenManager = GetTokenManager();
            tokenManager.ThrowExceptionOnInvalidToken(token);
            return tokenManager.GetTokenInfo(token).Username;
        }

        /// <summary>
        /// Validates the token first, so an expired or unknown token throws rather than returning a
        /// date.
        /// </summary>
        public DateTime GetTokenExpiration(string token)
        {
            var tokenManager = GetTokenManager();
            tokenManager.ThrowExceptionOnInvalidToken(token);
            return tokenManager.GetTokenInfo(token).Expiration;
        }

        /// <summary>
        /// Expire provided token.
        /// </summary>
        /// <param name="token">the token</param>
        public void ExpireToken(string token)
        {
            var tokenManager = GetTokenManager();
            tokenManager.ExpireToken(token);
        }

        /// <summary>
        /// Extends token's expiration. Token cannot be already expired.
        /// </summary>
        /// <param name="token">the token</param>
        /// <param name="expirationMinutesFromNow">new expiration in minutes</param>
        public void ExtendToken(string token, int expirationMinutesFromNow)
        {
            var tokenManager = GetTokenManager();
            tokenManager.ExtendToken(token, expirationMinutesFromNow);
        }

        /// <summary>
        /// Returns true if provided token is valid.
        /// </summary>
        /// <param name="token">the token</param>
        public bool IsValidToken(string token)
        {
            var tokenManager = GetTokenManager();
            return tokenManager.IsValidToken(token);
        }

        /// <summary>
        /// Returns true if token's user is in a certain role based on the current authentication provider.
        /// </summary>
        /// <param name="token">the token</param>
        /// <param name="roleName">name of the role</param>
        public bool TokenUserIsInRole(string token, string roleName)
        {
            // Validates the token, then treats a Windows admin token as a member of every role.
            // Any other token is answered by the provider for the token's stored username.
            var tokenManager = GetTokenManager();
            tokenManager.ThrowExceptionOnInvalidToken(token);
            var tokenInfo = tokenManager.GetTokenInfo(token);
            if(tokenInfo.IsWindowsAdminToken)
            {
                return true;
            }

            return this.AuthenticationProvider.UserIsInRole(tokenInfo.Username, roleName);
        }

        /// <summary>
        /// Returns true if user has permission.
        /// </summary>
        
        public bool UserHasPermission(string username, string permissionName)
        {
            // The cache returns a nullable bool: null means no stored answer, so the
            // database-backed PermissionsManager is asked and its answer stored. A cached false is
            // returned as readily as a cached true.
            var permissionValueFromCache = _permissionCache.GetCachedPermissionValue(username, permissionName);
            if(permissionValueFromCache != null)
            {
                return permissionValueFromCache.Value;
            }

            var permissionManager = GetPermissionsManager();
            // The permission manager receives the provider as well, since role-based grants depend
            // on the user's roles as the provider reports them.
            var value = permissionManager.UserHasPermission(username, this.AuthenticationProvider, permissionName);

            _permissionCache.AddPermissionToCache(username, permissionName, value);

            return value;
        }

        /// <summary>
        /// The answer comes through three shortcuts in order: a trust-key token while trusted
        /// generation is enabled is always allowed, an invalid token throws, and a Windows admin
        /// token is always allowed. Only then is the username's permission looked up through the
        /// cache.
        /// </summary>
        public bool TokenUserHasPermission(string token, string permissionName)
        {
            // Special case: internal_admin token.
            var config = this.Configuration;
            if(config.EnableGetTokenWithTrust &&
               TrustKeyMatches(token, config.GetTokenWithTrustKey))
            {
                return true;
            }

            var tokenManager = GetTokenManager();
            tokenManager.ThrowExceptionOnInvalidToken(token);
            var tokenInfo = tokenManager.GetTokenInfo(token);
            
            // Hard coded super-admin "overmind" permission for all admins.
            if(tokenInfo.IsWindowsAdminToken)
            {
                return true;
            }

            // GetTokenUsername repeats the trust check and the token validation; by this point
            // neither shortcut applies, so it returns the stored username.
            var tokenUsername = GetTokenUsername(token);

            return UserHasPermission(tokenUsername, permissionName);
        }

        /// <summary>
        /// Returns the additional user info supported by auth provider.
        /// </summary>
        public IEnumerable<CustomParameter> GetSupportedAdditionalUserInfo()
        {
            // Takes the provider's list of extra user fields and, when an Active field is present,
            // sets its default from the license. New users default to active only while the
            // licensed user limit is above the current number of active users.
            var userInfo = this.AuthenticationProvider.GetSupportedAdditionalUserInfo();

            var server = (FieldServer)(IFieldServerService)Factory.GetOrCreate<IFieldServerService>();
            var model = new MidaLia.Licensing.LicenseInfoModel()
            {
                RegisteredName = GARRALIA.Util.Configuration.Instance.LicenseCompanyName,
                LicenseAgreementNumber = GARRALIA.Util.Configuration.Instance.MobileServerLicenseNumber,
                MachineID = GARRALIA.Util.Configuration.Instance.MachineID,
                MachineName = GARRALIA.Util.Configuration.Instance.MachineName
            };
            var controller = new MidaLia.Licensing.LicenseInfoController(model);
            // UserLimit is read from the model after the controller has validated and decoded the
            // license.
            controller.ValidateAndDecodeLicense();
            int userLimit = model.UserLimit;
            // Example: a limit of 25 with 24 active users gives 25 > 24, so the default is "True".
            // With 25 active users it is "False". The value is bool.ToString text.
            if (userInfo.FirstOrDefault(ui => ui.ParameterName == "Active") != null)  //if server supports active/inactive
               userInfo.FirstOrDefault(ui => ui.ParameterName == "Active").DefaultValue = (userLimit > GetActiveUsers().Count()).ToString();

            return userInfo;
        }

        public IEnumerable<AuthenticationType> GetSupportedRoleTypes()
        {
            return this.AuthenticationProvider.GetSupportedRoleTypes();
        }

        /// <summary>
        /// Unlike most token overloads, a failed administrator check here throws
        /// AuthenticationException rather than AuthorizationException.
        /// </summary>
        public IEnumerable<CustomParameter> GetSupportedAdditionalUserInfo(string adminToken)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthenticationException();
            }

            return GetSupportedAdditionalUserInfo();
        }

        /// <summary>
        /// Returns true if current authentication provider supports user management.
        /// </summary>
        public bool SupportsUserAndRoleManagement()
        {
            return this.AuthenticationProvider.SupportsUserAndRoleManagement();
        }

        /// <summary>
        /// Requires the administrator permission on the token before reporting whether the provider
        /// manages users and roles.
        /// </summary>
        public bool SupportsUserAndRoleManagement(string adminToken)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return SupportsUserAndRoleManagement();
        }

        public bool IsValidUsername(string username)
        {
            return this.AuthenticationProvider.IsValidUsername(username);
        }

        public bool PasswordMeetsComplexityRequirements(string password)
        {
            // A null password is replaced by an empty string before conversion, so the provider
            // always receives a SecureString.
            password = password ?? "";
            return this.AuthenticationProvider.PasswordMeetsComplexityRequirements(password.ToSecureString());
        }

        public bool UserExists(string username)
        {
            return this.AuthenticationProvider.UserExists(username);
        }

        public bool RoleExists(string rolename)
        {
            return this.AuthenticationProvider.RoleExists(rolename);
        }

        /// <summary>
        /// Rejects a blank name, a name shorter than 2 characters, and providers that do not manage
        /// users, in that order, before copying the extra info into a dictionary for the provider.
        /// The permission cache is not cleared here.
        /// </summary>
        public void CreateUser(string username, string password, IEnumerable<StringKeyValuePair> additionalUserInfo)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }

            // "a" fails this check, while "ab" passes.
            if (username.Length < 2)
            {
                throw new InvalidRequestException(new Exception("Username must be at least 2 characters."));
            }

            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("Current authentication provider does not support user and role management.");
            }

            // A null additionalUserInfo gives an empty dictionary. A key repeated in the input
            // makes Dictionary.Add throw ArgumentException before the provider is called.
            var userInfo = new Dictionary<string, string>();
            if(additionalUserInfo != null)
            {
                foreach(var item in additionalUserInfo)
                {
                    userInfo.Add(item.Key, item.Value);
                }
            }

            this.AuthenticationProvider.CreateUser(username, password.ToSecureString(), userInfo);
        }

        /// <summary>
        /// The caller's token must carry the administrator permission; validation of the new user
        /// is left to the plain overload.
        /// </summary>
        public void CreateUser(string adminToken, string username, string password, IEnumerable<StringKeyValuePair> additionalUserInfo)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.CreateUser(username, password, additionalUserInfo);
        }

        /// <summary>
        /// Passes straight to the provider with no checks; the token overload below does the name
        /// and capability checks before calling this.
        /// </summary>
        public void CreateRole(string roleName, AuthenticationType authType)
        {
            this.AuthenticationProvider.CreateRole(roleName, authType);
        }

        public void CreateRole(string adminToken, string roleName, AuthenticationType authType)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            if(String.IsNullOrWhiteSpace(roleName))
            {
                throw new InvalidRequestException(new ArgumentNullException("roleName"));
            }

            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("Current authentication provider does not support user and role management.");
            }

            this.CreateRole(roleName, authType);
        }

        /// <summary>
        /// The provider's result is copied into a list so it is enumerated immediately, before the
        /// method returns.
        /// </summary>
        public IEnumerable<string> GetRoleUsers(string roleName)
        {
            if (String.IsNullOrWhiteSpace(roleName))
            {
                throw new InvalidRequestException(new ArgumentNullException("roleName"));
            }

            if (!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("Current authentication provider does not support user and role management.");
            }

            return this.AuthenticationProvider.GetRoleUsers(roleName).ToList();
        }

        public IEnumerable<string> GetRoleUsers(string adminToken, string roleName)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }
            return this.GetRoleUsers(roleName);
        }

        public AuthenticationType GetRoleType(string roleName)
        {
            return this.AuthenticationProvider.GetRoleType(roleName);
        }

        /// <summary>
        /// Both names must be non-blank and the provider must manage roles. The cache is cleared
        /// after the change because role membership alters role-derived permission answers.
        /// </summary>
        public void AddUserToRole(string username, string rolename)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }
            if (String.IsNullOrWhiteSpace(rolename))
            {
                throw new InvalidRequestException(new ArgumentNullException("rolename"));
            }
            if (!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("Current authentication provider does not support user and role management.");
            }

            this.AuthenticationProvider.AddUserToRole(username, rolename);

            _permissionCache.ClearPermissionCache();
        }

        public void AddUserToRole(string adminToken, string username, string rolename)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.AddUserToRole(username, rolename);
        }

        /// <summary>
        /// Turns the provider's key/value info for the user into a list of StringKeyValuePair.
        /// </summary>
        public IEnumerable<StringKeyValuePair> GetUserInfo(string username)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }
            return this.AuthenticationProvider.GetUserInfo(username)
                                              .Select(f => new StringKeyValuePair(f.Key, f.Value))
                                              .ToList();
        }

        public IEnumerable<StringKeyValuePair> GetUserInfo(string adminToken, string username)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }
            return this.GetUserInfo(username);
        }

        public IEnumerable<string> GetUserRoles(string username)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }
            return this.AuthenticationProvider.GetUserRoles(username).ToArray();
        }

        /// <summary>
        /// Here any valid token suffices; unlike the admin overloads, no administrator permission
        /// is required to read a user's roles.
        /// </summary>
        public IEnumerable<string> GetUserRoles(string token, string username)
        {
            if(!this.IsValidToken(token))
            {
                throw new AuthorizationException();
            }

            return GetUserRoles(username);
        }


        /// <summary>
        /// Same checks and info copy as CreateUser, then updates the user through the provider and
        /// clears the cache so later permission checks see the change.
        /// </summary>
        public void UpdateUser(string username, string password, IEnumerable<StringKeyValuePair> additionalUserInfo)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }

            if (username.Length < 2)
            {
                throw new InvalidRequestException(new ArgumentException("Username must be 2 characters."));
            }

            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("Current authentication provider does not support user and role management.");
            }

            var userInfo = new Dictionary<string, string>();
            if(additionalUserInfo != null)
            {
                foreach(var item in additionalUserInfo)
                {
                    userInfo.Add(item.Key, item.Value);
                }
            }

            this.AuthenticationProvider.UpdateUser(username, password.ToSecureString(), userInfo);

            _permissionCache.ClearPermissionCache();
        }

        public void UpdateUser(string adminToken, string username, string password, IEnumerable<StringKeyValuePair> additionalUserInfo)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.UpdateUser(username, password, additionalUserInfo);
        }

        /// <summary>
        /// Validates a users credentials and updates the password if they are valid.  Otherwise, this
        /// method throws an exception.  Note that an internal_admin token is not a valid user token.
        /// </summary>
        /// <param name="token">Token of user</param>
        /// <param name="oldPassword">Users old password</param>
        /// <param name="newPassword">Users new password</param>
        public void UpdateTokenUserPassword(string token, string oldPassword, string newPassword)
        {
            if(!this.IsValidToken(token))
            {
                throw new InvalidRequestException("Invalid token");
            }

            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("The current authentication provider does not support updating passwords.");
            }
            
            var tokenManager = GetTokenManager();
            tokenManager.ThrowExceptionOnInvalidToken(token);

            // GetTokenUsername would return "internal_admin" for a trust-key token, but such a
            // token has already failed the validity checks above.
            var username = this.GetTokenUsername(token);

            var passwordAsSecureString = oldPassword.ToSecureString();
            var validCredentials = this.AuthenticationProvider.ValidateCredentials(username, passwordAsSecureString);
            if(validCredentials)
            {
                // Only the password is passed; the additional info argument is null.
                this.AuthenticationProvider.UpdateUser(username, newPassword.ToSecureString(), null);
            }
            else
            {
                throw new InvalidRequestException("Current password invalid");
            }
        }

        /// <summary>
        /// Removes the user through the provider after the name and capability checks, then clears
        /// the permission cache so no stored answer for that user survives.
        /// </summary>
        public void RemoveUser(string username)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }

            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("The current authentication provider does not support removing users.");
            }

            this.AuthenticationProvider.RemoveUser(username);
    
            _permissionCache.ClearPermissionCache();
        }

        public void RemoveUser(string adminToken, string username)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.RemoveUser(username);
        }


        /// <summary>
        /// Both names must be non-blank and the provider must manage roles before membership is
        /// removed; the cache is cleared afterwards.
        /// </summary>
        public void RemoveUserFromRole(string username, string rolename)
        {
            if(String.IsNullOrWhiteSpace(username))
            {
                throw new InvalidRequestException(new ArgumentNullException("username"));
            }
            if(String.IsNullOrWhiteSpace(rolename))
            {
                throw new InvalidRequestException(new ArgumentNullException("rolename"));
            }
            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("The current authentication provider does not support removing users from roles.");
            }

            this.AuthenticationProvider.RemoveUserFromRole(username, rolename);

            _permissionCache.ClearPermissionCache();
        }

        public void RemoveUserFromRole(string adminToken, string username, string rolename)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.RemoveUserFromRole(username, rolename);
        }

        /// <summary>
        /// Removes the role through the provider after the same checks, then clears the cache
        /// because role-derived answers may have changed.
        /// </summary>
        public void RemoveRole(string rolename)
        {
            if(String.IsNullOrWhiteSpace(rolename))
            {
                throw new InvalidRequestException(new ArgumentNullException("rolename"));
            }

            if(!this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                throw new UnsupportedFunctionalityException("The current authentication provider does not support updating passwords.");
            }

            this.AuthenticationProvider.RemoveRole(rolename);

            _permissionCache.ClearPermissionCache();
        }

        public void RemoveRole(string adminToken, string rolename)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.RemoveRole(rolename);
        }

        /// <summary>
        /// A provider that manages users supplies the list. Otherwise the users known to the
        /// permissions database are returned instead.
        /// </summary>
        public IEnumerable<string> GetUsers()
        {
            if(this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                return this.AuthenticationProvider.GetUsers().ToList();
            }
            else
            {
                var permManager = this.GetPermissionsManager();
                return permManager.GetKnownUsers();
            }
        }

        /// <summary>
        /// Follows the same rule as GetUsers: the provider's active users when it manages users,
        /// otherwise those the permissions database reports as active.
        /// </summary>
        public IEnumerable<string> GetActiveUsers()
        {
            if (this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                return this.AuthenticationProvider.GetActiveUsers().ToList();
            }
            else
            {
                var permManager = this.GetPermissionsManager();
                return permManager.GetActiveUsers();
            }
        }

        public IEnumerable<string> GetUsers(string adminToken)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return this.GetUsers();
        }

        /// <summary>
        /// Roles come from the provider when it manages them, otherwise from the roles recorded in
        /// the permissions database.
        /// </summary>
        public IEnumerable<string> GetRoles()
        {
            if (this.AuthenticationProvider.SupportsUserAndRoleManagement())
            {
                return this.AuthenticationProvider.GetRoles().ToList();
            }
            else
            {
                var permManager = this.GetPermissionsManager();
                return permManager.GetKnownRoles();
            }
        }

        public IEnumerable<string> GetRoles(string adminToken)
        {
            if(!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return this.GetRoles();
        }
        #endregion

        #region Permission Methods

        /// <summary>
        /// Uses the same factory choice as GetTokenManager and returns a new PermissionsManager for
        /// the system data connection on every call; it is not given the authentication provider.
        /// </summary>
        GARRALIA.FieldServer.Service.SystemData.PermissionsManager GetPermissionsManager()
        {
            System.Data.Common.DbProviderFactory factory = null;

            var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();

            var fieldServerConfig = ((FieldServer) fieldServerService).Configuration;
            var systemDataConnection = fieldServerConfig.SystemDataConnection;

            

            if(systemDataConnection.DatabaseType == Util.DatabaseType.Mssql)
            {
                factory = System.Data.SqlClient.SqlClientFactory.Instance;
            }
            else if(systemDataConnection.DatabaseType == Util.DatabaseType.Oracle)
            {
                factory = Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance;
            }
            else if(systemDataConnection.DatabaseType == Util.DatabaseType.PostgreSQL)
            {
                factory = Npgsql.NpgsqlFactory.Instance;
            }

            return new GARRALIA.FieldServer.Service.SystemData.PermissionsManager(factory, systemDataConnection.ConnectionString, systemDataConnection.DefaultSchemaName, systemDataConnection.DatabaseType);
        }


        /// <summary>
        /// Lets a token change a locked-down permission only if it also holds
        /// override_has_all_permissions. Permissions not on the list pass this check untouched.
        /// </summary>
        public void AuthorizePermissionModification(string token, string permissionName)
        {
            // The list is matched case-insensitively under the current culture, so "Admin_X" on
            // the list also locks "admin_x".
            if(Configuration.LockedDownPermissions.Contains(permissionName, StringComparer.CurrentCultureIgnoreCase) &&
                !this.TokenUserHasPermission(token, "override_has_all_permissions"))
            {
                throw new AuthorizationException("To grant/revoke this permission, you must have override_has_all_permissions granted to you. Contact your server admin if you believe you've received this message in error.");
            }
        }

        /// <summary>
        /// PermissionsManager takes the permission first and the user second, the reverse of this
        /// method's parameters. The cache is cleared after the grant.
        /// </summary>
        public void AddPermissionToUser(string username, string permissionName)
        {
            var permManager = this.GetPermissionsManager();
            permManager.AddPermissionToUser(permissionName, username);

            _permissionCache.ClearPermissionCache();
        }

        /// <summary>
        /// The locked-down check runs before the administrator check, so changing a locked-down
        /// permission needs both permissions on the token.
        /// </summary>
        public void AddPermissionToUser(string adminToken, string username, string permissionName)
        {
            this.AuthorizePermissionModification(adminToken, permissionName);
            if (!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.AddPermissionToUser(username, permissionName);
        }

        /// <summary>
        /// Grants to a role through PermissionsManager (permission first, role second), then clears
        /// the cache since every member's answer may change.
        /// </summary>
        public void AddPermissionToRole(string rolename, string permissionName)
        {
            var permManager = this.GetPermissionsManager();
            permManager.AddPermissionToRole(permissionName, rolename);

            _permissionCache.ClearPermissionCache();
        }

        public void AddPermissionToRole(string adminToken, string rolename, string permissionName)
        {
            this.AuthorizePermissionModification(adminToken, permissionName);
            if (!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.AddPermissionToRole(rolename, permissionName);
        }

        /// <summary>
        /// Revokes a direct user grant, then clears the cache so the user's earlier true answer is
        /// not reused.
        /// </summary>
        public void RemovePermissionFromUser(string username, string permissionName)
        {
            var permManager = this.GetPermissionsManager();
            permManager.RemovePermissionFromUser(permissionName, username);

            _permissionCache.ClearPermissionCache();
        }

        public void RemovePermissionFromUser(string adminToken, string username, string permissionName)
        {
            this.AuthorizePermissionModification(adminToken, permissionName);
            if (!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.RemovePermissionFromUser(username, permissionName);
        }

        /// <summary>
        /// Revokes a role grant, then clears the cache because all members of the role are
        /// affected.
        /// </summary>
        public void RemovePermissionFromRole(string rolename, string permissionName)
        {
            var permManager = this.GetPermissionsManager();
            permManager.RemovePermissionFromRole(permissionName, rolename);

            _permissionCache.ClearPermissionCache();
        }

        public void RemovePermissionFromRole(string adminToken, string rolename, string permissionName)
        {
            this.AuthorizePermissionModification(adminToken, permissionName);
            if (!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            this.RemovePermissionFromRole(rolename, permissionName);
        }

        public void RemoveAllUsersAndPermissionsFromRole(string adminToken, string roleName)
        {
            if(!this.TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            RemoveAllUsersAndPermissionsFromRole(roleName);
        }

        /// <summary>
        /// First revokes every permission the database lists for the role, then removes each
        /// provider-reported member. The cache is cleared only at the end, so an exception partway
        /// leaves earlier removals in place.
        /// </summary>
        public void RemoveAllUsersAndPermissionsFromRole(string roleName)
        {
            var permManager = this.GetPermissionsManager();

            var permissions = permManager.GetRolePermissions(roleName);
            foreach(var perm in permissions)
            {
                permManager.RemovePermissionFromRole(perm, roleName);
            }

            var users = this.AuthenticationProvider.GetRoleUsers(roleName);
            foreach(var user in users)
            {
                this.AuthenticationProvider.RemoveUserFromRole(user, roleName);
            }

            _permissionCache.ClearPermissionCache();
        }

        /// <summary>
        /// Lists direct grants first, marked as user-sourced with no entity name, then each role's
        /// grants tagged with the role name. No duplicates are removed: a permission granted
        /// directly and through two roles appears three times.
        /// </summary>
        public IEnumerable<Permission> GetAllPermissionsForUser(string username)
        {
            var roles = this.AuthenticationProvider.GetUserRoles(username);
            
            var permManager = this.GetPermissionsManager();
            
            var permissions = new List<Permission>();
            var userPermissions = permManager.GetUserPermissions(username);
            foreach(var perm in userPermissions)
            {
                permissions.Add(new Permission
                {
                    Source = PermissionSourceType.User,
                    PermissionName = perm
                });
            }

            foreach(var role in roles)
            {
                var rolePermissions = permManager.GetRolePermissions(role);
                foreach(var perm in rolePermissions)
                {
                    permissions.Add(new Permission
                    {
                        Source = PermissionSourceType.Role,
                        EntityName = role,
                        PermissionName = perm
                    });
                }

            }

            return permissions;
        }

        public IEnumerable<Permission> GetAllPermissionsForUser(string adminToken, string username)
        {
            if(!this.TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return this.GetAllPermissionsForUser(username);
        }

        /// <summary>
        /// A bad token throws InvalidTokenException here, unlike the admin overloads, which throw
        /// AuthorizationException.
        /// </summary>
        public IEnumerable<Permission> GetAllPermissionsForTokenUser(string token)
        {
            if(!this.IsValidToken(token))
            {
                throw new InvalidTokenException();
            }

            var username = this.GetTokenUsername(token);
            return this.GetAllPermissionsForUser(username);
        }

        public IEnumerable<string> GetPermissionsForRole(string roleName)
        {
            var permManager = this.GetPermissionsManager();
            return permManager.GetRolePermissions(roleName);
        }

        public IEnumerable<string> GetPermissionsForRole(string adminToken, string roleName)
        {
            if(!this.TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return this.GetPermissionsForRole(roleName);
        }

        /// <summary>
        /// Drops names the permissions database holds but the provider no longer lists, so only
        /// users the provider knows are returned.
        /// </summary>
        public IEnumerable<string> GetUsersWithPermission(string permissionName)
        {

            var permManager = this.GetPermissionsManager();

            //Only give back known users
            var users = this.AuthenticationProvider.GetUsers();
            return permManager.GetUsersWithPermission(permissionName)                              
                              .Where(u => users.Contains(u))
                              .ToList();

        }

        public IEnumerable<string> GetUsersWithPermission(string adminToken, string permissionName)
        {
            if(!this.TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return this.GetUsersWithPermission(permissionName);
        }

        public IEnumerable<string> GetRolesWithPermission(string permissionName)
        {
            var permManager = this.GetPermissionsManager();
            return permManager.GetRolesWithPermission(permissionName).ToList(); 
        }

        public IEnumerable<string> GetRolesWithPermission(string adminToken, string permissionName)
        {
            if(!this.TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }

            return GetRolesWithPermission(permissionName);
        }

        /// <summary>
        /// Changes the name of the permission assigned to users and roles
        /// </summary>
        public void UpdatePermission(string oldPermission, string newPermission)
        {
            // Both holder lists are captured before any change, so the additions below do not
            // alter which holders are processed.
            GARRALIA.FieldServer.Service.SystemData.PermissionsManager permissionManager = this.GetPermissionsManager();
            List<string> users = permissionManager.GetUsersWithPermission(oldPermission).ToList(); //ToList ensures operation happens now, instead of when needed
            List<string> roles = permissionManager.GetRolesWithPermission(oldPermission).ToList(); //ToList ensures operation happens now, instead of when needed

            // New grants are added to every holder before any old grant is removed, so at no point
            // does a holder have neither permission; the cache is cleared once at the end.
            users.ForEach(user =>
            {
                permissionManager.AddPermissionToUser(newPermission, user);
            });
            roles.ForEach(role =>
            {
                permissionManager.AddPermissionToRole(newPermission, role);
            });

            users.ForEach(user =>
            {
                permissionManager.RemovePermissionFromUser(oldPermission, user);
            });
            roles.ForEach(role =>
            {
                permissionManager.RemovePermissionFromRole(oldPermission, role);
            });

            _permissionCache.ClearPermissionCache();
        }

        /// <summary>
        /// Either the administrator or the CAM_ADMINISTRATOR permission lets the call through; a
        /// token with neither gets AuthenticationException.
        /// </summary>
        public void UpdatePermission(string adminToken, string oldPermission, string newPermission)
        {
            if ( !this.TokenUserHasPermission(adminToken, "administrator")
               && !this.TokenUserHasPermission(adminToken, "CAM_ADMINISTRATOR"))
            {
                throw new AuthenticationException();
            }

            UpdatePermission(oldPermission, newPermission);
        }
        #endregion

        #region User Settings Methods

        public string GetUserEmail(string username, bool scanFromAuthProvider)
        {
            return this.AuthenticationProvider.GetUserEmail(username, scanFromAuthProvider);
        }

        /// <summary>
        /// Any token with the access permission may look up another user's email.
        /// </summary>
        public string GetUserEmail(string token, string username, bool scanFromAuthProvider)
        {
            if (!TokenUserHasPermission(token, "access"))
            {
                throw new AuthorizationException();
            }
            return GetUserEmail(username, scanFromAuthProvider);
        }

        /// <summary>
        /// Uses the same factory choice as the other managers and returns a new UserSettingsManager
        /// for the system data connection.
        /// </summary>
        GARRALIA.FieldServer.Service.SystemData.UserSettingsManager GetUserSettingManager()
        {
            System.Data.Common.DbProviderFactory factory = null;
            var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();

            var fieldServerConfig = ((FieldServer)fieldServerService).Configuration;
            var systemDataConnection = fieldServerConfig.SystemDataConnection;

            if (systemDataConnection.DatabaseType == Util.DatabaseType.Mssql)
            {
                factory = System.Data.SqlClient.SqlClientFactory.Instance;
            }
            else if (systemDataConnection.DatabaseType == Util.DatabaseType.Oracle)
            {
                factory = Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance;
            }
            else if (systemDataConnection.DatabaseType == Util.DatabaseType.PostgreSQL)
            {
                factory = Npgsql.NpgsqlFactory.Instance;
            }

            return new GARRALIA.FieldServer.Service.SystemData.UserSettingsManager(factory, systemDataConnection.ConnectionString, systemDataConnection.DefaultSchemaName, systemDataConnection.DatabaseType);
        }

        /// <summary>
        /// The token must be valid and carry access. Reading another user's settings also requires
        /// administrator.
        /// </summary>
        public UserSettings GetUserDefinedSettings(string token, string username)
        {
            if (!this.IsValidToken(token))
            {
                throw new AuthorizationException("Token invalid");
            }
            if (!TokenUserHasPermission(token, "access"))
            {
                throw new AuthorizationException();
            }
            string authenticatedUser = GetTokenUsername(token);

            // Names are compared after ToLower, so a token for "Alice" may read the settings of
            // "alice" without the administrator permission.
            if (authenticatedUser.ToLower() != username.ToLower() && !TokenUserHasPermission(token, "administrator"))
            {
                throw new AuthorizationException();
            }
            return GetUserDefinedSettings(username);
        }

        public UserSettings GetUserDefinedSettings(string username)
        {
            var sMgr = GetUserSettingManager();
            return sMgr.GetSettingsForUser(username);
        }

        /// <summary>
        /// Follows the same token, access and self-or-administrator checks as the read overload. It
        /// then compares the stored email-alert flag with the requested one before saving.
        /// </summary>
        public void UpdateUserDefinedSettings(string token, UserSettings settings)
        {
            if (!this.IsValidToken(token))
            {
                throw new AuthorizationException("Token invalid");
            }
            if (!TokenUserHasPermission(token, "access"))
            {
                throw new AuthorizationException();
            }
            string authenticatedUser = GetTokenUsername(token);

            // The ownership check uses settings.Username, so the target user is named inside the
            // settings object rather than as a separate argument.
            if (authenticatedUser.ToLower() != settings.Username.ToLower() && !TokenUserHasPermission(token, "administrator"))
            {
                throw new AuthorizationException();
            }
            // The current flag is read for settings.Username and compared with the new value.
            // Changing it needs toggle_user_email_notifications.
            var currentSettings = GetUserDefinedSettings(settings.Username);
            if (currentSettings.EmailAlertsDisabled != settings.EmailAlertsDisabled &&
                !TokenUserHasPermission(token, "toggle_user_email_notifications"))
            {
                throw new AuthorizationException("Your administrator has denied permission to change email notification settings.");
            }
            UpdateUserDefinedSettings(settings);
        }

        /// <summary>
        /// Saves under settings.Username with no checks; the token overload above does the
        /// authorization.
        /// </summary>
        public void UpdateUserDefinedSettings(UserSettings settings)
        {
            var sMgr = GetUserSettingManager();
            sMgr.SaveSettingsForUser(settings.Username, settings);
        }

        /// <summary>
        /// The token must be valid and hold administrator before the full permission listing from
        /// the database is returned.
        /// </summary>
        public IEnumerable<Permission> GetAllPermissionInfo(string adminToken)
        {
            if (!IsValidToken(adminToken))
            {
                throw new AuthorizationException("Token invalid");
            }
            if (!TokenUserHasPermission(adminToken, "administrator"))
            {
                throw new AuthorizationException();
            }
            var permManager = GetPermissionsManager();
            return permManager.GetAllPermissionInfo();
        }
        #endregion
    }
}
