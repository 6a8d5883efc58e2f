using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.Data.Common;
using GARRALIA.Authentication;
using GARRALIA.Authentication.Windows;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData
{
    /// <summary>
    /// Handles logic between EF and Tokens. 
    /// </summary>
    internal class TokenManager
    {
        private DbProviderFactory _factory;
        private string _connectionString;
        private string _defaultSchemaName;
        private readonly IAuthenticationProvider _authenticationProvider;
        private DatabaseType _dbType;

        #region Token memory cache
        /// <summary>
        /// Static, so one cache is shared by every TokenManager in the process; entries are read
        /// only in GetTokenInfo.
        /// </summary>
        private static ConcurrentDictionary<string, Token> _tokenInfos = new ConcurrentDictionary<string, Token>();
        /// <summary>
        /// Starts at the current time so the first lookup runs a cleanup pass.
        /// </summary>
        private static DateTime nextTokenCleanup = DateTime.Now;
        #endregion

        #region construction        
        public TokenManager(IAuthenticationProvider authProvider, DbProviderFactory factory, string connectionString, string defaultSchema, DatabaseType dbType)
        {
            // Keep Entity Framework from trying to create the database.
            Database.SetInitializer<TokenContext>(new NullDatabaseInitializer<TokenContext>());

            _authenticationProvider = authProvider;
            _factory = factory;
            _connectionString = connectionString;
            _defaultSchemaName = defaultSchema;
            _dbType = dbType;
        }

        protected TokenContext GetDatabase()
        {
            var conn = _factory.CreateConnection();
            conn.ConnectionString = _connectionString;

            return TokenContext.GetContext(conn, _defaultSchemaName, _dbType);
        }
        #endregion

        #region methods
        /// <summary>
        /// Issues a token to the specified set of credentials. NOTE: The caller is responsible for deleting the 
        /// token at some point in the future if they like to be polite.
        /// </summary>
        /// <param name="credentials">Credentials used to issue the token.</param>
        /// <param name="lifetime">Life in minutes of the new token.</param>
        /// <returns>String repesentation of the new token.</returns>
        public string IssueToken(Credential credentials, int lifetime)
        {
            // Only the Admin branch sets this, so tokens from any other logon type are never admin
            // tokens.
            var isAdmin = false;
            string userName;
            switch (credentials.LogonType)
            {
                case LogonType.Admin:
                    if (!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(credentials))
                    {
                        throw new AuthenticationException();
                    }

                    isAdmin = true; // make the new token an admin token
                    switch (credentials.Type)
                    {
                        case CredentialType.Database:
                            userName = credentials.Username;
                            break;

                        case CredentialType.Integrated:
                            // For integrated admin logons the name comes from the WCF Windows
                            // identity, not from the credential sent by the client.
                            userName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                            break;

                        default:
                            throw new InvalidRequestException("Unknown credential type: " + credentials.Type + ". Do you have a software version mismatch?");
                    }
                    break;

                case LogonType.FieldToolbox:
                // Any unknown logon type is handled the same way as FieldToolbox.
                default:
                    // validate user credentials against database
                    switch (credentials.Type)
                    {
                        case CredentialType.Integrated:
                            if (!ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated
                            || ServiceSecurityContext.Current.WindowsIdentity.IsAnonymous)
                            {
                                throw new AuthenticationException();
                            }

                            // we only support integrated security context when the user has this provider
                            if (_authenticationProvider.GetType() != typeof(WindowsAuthenticationProvider))
                            {
                                throw new InvalidServerConfigurationException("Integrated authentication only supported with the WindowsAuthenticationProvider");
                            }

                            userName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                            break;

                        case CredentialType.Database:
                            if (!_authenticationProvider.ValidateCredentials(credentials.Username, credentials.Password.ToSecureString()))
                            {
                                throw new AuthenticationException();
                            }
                            userName = credentials.Username;
                            break;

                        default:
                            throw new InvalidRequestException("Unknown credential type: " + credentials.Type + ". Do you have a software version mismatch?");
                    }
                    break;
            }

            // The token string is produced by the Token constructor; it is only returned once the
            // row has been saved.
            var token = new Token(userName, lifetime, false)
            {
                IsWindowsAdminToken = isAdmin
            };

            try
            {
                using (TokenContext database = GetDatabase())
                {
                    database.Tokens.Add(converter(token));
                    database.SaveChanges();
                }

                return token.TokenString;
            }
            catch (FieldServerException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new UnexpectedException("Unexpected error writing to token store.", e);
            }
        }

        /// <summary>
        /// Used internally to get a user token bypassing credential validation. After it. issues the token to the specified username.
        /// </summary>
        /// <param name="username">Username the token will be issued for.</param>
        /// <param name="lifetime">Life in minutes of the new token.</param>
        /// <returns>String representation of the new token.</returns>
        internal string IssueToken(string username, int lifetime)
        {
            var token = new Token(username, lifetime, false) { IsWindowsAdminToken = false };

            try
            {
                using (TokenContext database = GetDatabase())
                {
                    database.Tokens.Add(converter(token));
                    database.SaveChanges();
                }

                return token.TokenString;
            }
            catch (FieldServerException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new UnexpectedException("Unexpected error writing to token store.", e);
            }
        }

        /// <summary>
        /// Attempts to retrieve information about the specified token.
        /// </summary>
        /// <param name="token">String representation of a token.</param>
        /// <returns>Token object or Nothing if the specified token doesn't exist.</returns>
        public Token GetTokenInfo(string token)
        {
            // Locking serialises every lookup and the cleanup pass, including the database query,
            // so a slow query holds up all other lookups.
            lock (_tokenInfos)
            {
                //See if we've seen it recently before going to the db
                if (_tokenInfos.ContainsKey(token))
                {
                    // A cached entry is returned without checking its expiration; callers such as
                    // IsValidToken check it themselves.
                    return _tokenInfos[token];
                }

                try
                {
                    Token tokenInfo = null;
                    using (TokenContext database = GetDatabase())
                    {
                        // A token missing from the table gives null; the result is not added to
                        // the cache here.
                        tokenInfo = converter(database.Tokens.FirstOrDefault(it => it.TokenString == token));
                    }

                    return tokenInfo;
                }
                catch (FieldServerException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.LogError(e);
                    throw new UnexpectedException("Unexpected error accessing token store.", e);
                }
                finally
                {
                    var now = DateTime.Now;
                    if (nextTokenCleanup < now)
                    {
                        // cull the bad tokens from our memory cache
                        var expired = _tokenInfos.Where(the => the.Value == null || the.Value.Expiration < now).Select(the => the.Key).ToList();

                        // remove the expired tokens from our memory cache
                        expired.ForEach(it =>
                        {
                            Token tk;
                            _tokenInfos.TryRemove(it, out tk);
                        });

                        // The next pass is set only after a pass has run, so every lookup inside
                        // the 15 minutes skips the scan.
                        nextTokenCleanup = now.AddMinutes(15);
                    }
                }
            }
        }

        /// <summary>
        /// Tests the validity of the specified token.
        /// </summary>
        /// <param name="token">The token string to validate.</param>
        /// <returns>True if the token is valid.  False otherwise.</returns>
        public bool IsValidToken(string token)
        {
            try
            {
                // Null or empty input is rejected before the trust key is compared, so an empty
                // key configuration cannot match it.
                if (string.IsNullOrEmpty(token))
                {
                    return false;
                }

                var userManagement = (UserManagement)Ioc.Factory.GetOrCreate<IInternalUserManagementService>();
                // When trust is enabled, the configured trust key counts as a valid token without
                // any store lookup.
                if (userManagement.Configuration.EnableGetTokenWithTrust && FixedTimeEquals(token, userManagement.Configuration.GetTokenWithTrustKey))
                {
                    return true;
                }

                Token tokenInfo = GetTokenInfo(token);
                // A token that expires exactly now counts as invalid.
                return (tokenInfo != null && tokenInfo.Expiration > DateTime.Now);
            }
            catch (FieldServerException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new UnexpectedException("Unexpected error accessing token store.", e);
            }
        }

        /// <summary>
        /// If the token specified is not valid, an exception is thrown.
        /// </summary>
        /// <param name="token">The token string to validate.</param>
        public void ThrowExceptionOnInvalidToken(string token)
        {
            if (!IsValidToken(token))
            {
                throw new InvalidTokenException();
            }
        }

        /// <summary>
        /// Updates the expiration on the token by the amount of time specified in minutes.
        /// </summary>
        /// <param name="token">Token to adjust.</param>
        /// <param name="expirationMinutesFromNow">Amount of time in minutes from NOW until the token expires.</param>
        public void ExtendToken(string token, int expirationMinutesFromNow)
        {
            ThrowExceptionOnInvalidToken(token);

            try
            {
                // The context opened here is not used; the lookup and the update each open a
                // context of their own.
                using (GetDatabase())
                {
                    Token tokenInfo = GetTokenInfo(token);
                    // write the access token            
                    if (tokenInfo != null)
                    {
                        // The new expiration counts from now, not from the old expiration; 30
                        // gives now plus 30 minutes.
                        tokenInfo.Expiration = DateTime.Now.AddMinutes(expirationMinutesFromNow);
                        if (!UpdateToken(tokenInfo))
                        {
                            throw new UnexpectedException("Unexpected error writing to token store.", null);
                        }
                    }
                }
            }
            catch (FieldServerException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new UnexpectedException("Unexpected error accessing token store.", e);
            }
        }

        /// <summary>
        /// Expires the specified token, meaning it can never be used again.
        /// </summary>
        public void ExpireToken(string token)
        {
            try
            {
                Token tokenInfo = GetTokenInfo(token);
                // Tokens that are already expired are left alone, so expiring a token twice never
                // writes.
                if (tokenInfo != null && tokenInfo.Expiration > DateTime.Now)
                {
                    tokenInfo.Expiration = DateTime.Now;
                    if (!UpdateToken(tokenInfo))
                    {
                        throw new UnexpectedException("Unexpected error writing to token store.", null);
                    }
                }
            }
            catch (FieldServerException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new UnexpectedException("Unexpected error accessing token store.", e);
            }
        }

        /// <summary>
        /// Returns false for a null token, a token missing from the table, no saved rows, or any
        /// exception; failures are not logged.
        /// </summary>
        public bool UpdateToken(Token token)
        {
            if (token == null)
                return false;
            try
            {
                using (TokenContext context = GetDatabase())
                {
                    TokenDB systemToken = converter(token);

                    TokenDB userToken = context.Tokens.Where(
                        it => it.TokenString == token.TokenString).FirstOrDefault();

                    var updated = false;
                    if (userToken != null)
                    {
                        updated = true;
                    }
                    // Copying field by field onto the tracked row lets Entity Framework see each
                    // change and issue an update.
                    if (updated)
                    {
                        // update field by field for identifier columns, so EF can recognize what we change
                        userToken.Expiration = systemToken.Expiration;
                        userToken.IsWindowsAdminToken = systemToken.IsWindowsAdminToken;
                        userToken.Username = systemToken.Username;

                        var numChanges = context.SaveChanges();
                        // Saving identical values can return zero, which is then reported as not
                        // updated.
                        return (numChanges > 0);
                    }
                    return false;
                }
            }
            catch // any messed up exception from connecting does not matter to us
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes any token whose expiration has exceeded the given time
        /// </summary>
        public void CleanupOldTokens()
        {
            try
            {
                 using (TokenContext db = GetDatabase())
                 {
                    DateTime now = DateTime.Now;
                    // Uses the same strict comparison as IsValidToken, so a token whose expiration
                    // equals now stays until the next run.
                    List<TokenDB> expiredTokens = db.Tokens.Where(it => it.Expiration < now).ToList();
                    expiredTokens.ForEach(token => db.Tokens.Remove(token));
                    db.SaveChanges();
                 }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a cleanup failure never reaches the caller.
                Logger.LogError("Error cleaning tokens. This could happen if the System Data Connection is not properly configured. See stack trace for details", ex);
            }
        }
        #endregion

        #region helpers
        private static bool FixedTimeEquals(string a, string b)
        {
            // Two nulls are equal; one null is not.
            if (a == null || b == null)
                return a == b;
            // Different lengths make diff nonzero, and the loop still runs over the shorter length
            // so time depends only on length.
            int diff = a.Length ^ b.Length;
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                diff |= a[i] ^ b[i];
            }
            return diff == 0;
        }

        private Token converter(TokenDB f)
        {
            if (f == null)
                return null;
            var t = new Token();
            f.CopyPropertiesTo(t);
           
            t.Username = f.Username;
            t.Expiration = f.Expiration;
            // Only "Y" maps to true; "N", null or any other value maps to false.
            t.IsWindowsAdminToken = (f.IsWindowsAdminToken == "Y" ? true : false);
            t.TokenString = f.TokenString;
          
            return t;
        }
        private TokenDB converter(Token f)
        {
            var t = new TokenDB();
            f.CopyPropertiesTo(t);

            t.Username = f.Username;
            t.Expiration = f.Expiration;
            // Stored as the one-character flag "Y" or "N" that the reading converter expects.
            t.IsWindowsAdminToken = f.IsWindowsAdminToken ? "Y" : "N";
            t.TokenString = f.TokenString;


            return t;
        }
        #endregion

        #region Validate Connections
        /// <summary>
        /// Disposes the context, and with it the connection, once the check returns.
        /// </summary>
        public string ValidateConnection()
        {
            using (TokenContext database = GetDatabase())
            {
                string result =  database.ValidateConnection();
                return result;
            }
        }
        #endregion
    }
}
