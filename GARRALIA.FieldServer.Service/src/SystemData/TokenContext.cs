using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.Entity.Validation;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData
{
    /// <summary>
    /// Refers to a single instance of Entity Framework logging on to the SystemData.
    /// It gives us the ability to create an object that represents a record in the CP_TOKEN table, and to have
    /// it magically propogate back to the database.
    /// </summary>
    internal class TokenContext : DbContext
    {
        #region tokens
        private string _defaultSchema = "";
        #endregion

        #region construction
        /// <summary>
        /// The context disposes the connection it is given, since base(conn, true) hands ownership
        /// to it; callers must not reuse or dispose it themselves.
        /// </summary>
        protected TokenContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
            : base(conn, true)
        {
            _defaultSchema = defaultSchema;
            _dbType = dbType;
        }

        /// <summary>
        /// Every call builds a new context, so each unit of work gets its own change tracker and
        /// connection.
        /// </summary>
        public static TokenContext GetContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
        {
            return new TokenContext(conn, defaultSchema, dbType);
        }
        #endregion

        #region linkage
        public virtual DbSet<TokenDB> Tokens
        {
            get;
            set;
        }
        #endregion

        #region overrides
        /// <summary>
        /// Table and column names pass through ApplyConvention so the same model maps onto
        /// whichever database type _dbType names.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // All DateTime columns use precision 6, so expirations keep sub-second parts instead
            // of being rounded by the provider default.
            modelBuilder.Properties<DateTime>().Configure(c=>c.HasPrecision(6));
            modelBuilder.Entity<TokenDB>().ToTable(_dbType.ApplyConvention("CP_TOKEN"));

            // With an empty or null schema, no default schema is set and the connection's own
            // schema is used.
            if (!String.IsNullOrEmpty(_defaultSchema))
            {
                modelBuilder.HasDefaultSchema(_defaultSchema);
            }

            // The token string is the only key, so two tokens with the same string cannot both be
            // stored.
            modelBuilder.Entity<TokenDB>().HasKey(it => new { it.TokenString });
            modelBuilder.Entity<TokenDB>().Property(it => it.Username).HasColumnName(_dbType.ApplyConvention("USER_NAME"));
            modelBuilder.Entity<TokenDB>().Property(it => it.Expiration).HasColumnName(_dbType.ApplyConvention("EXPIRATION"));
            modelBuilder.Entity<TokenDB>().Property(it => it.IsWindowsAdminToken).HasColumnName(_dbType.ApplyConvention("IS_WIN_ADMIN_TOKEN"));
            modelBuilder.Entity<TokenDB>().Property(it => it.TokenString).HasColumnName(_dbType.ApplyConvention("TOKEN_STRING"));

        }
        #endregion

        #region methods
        /// <summary>
        /// Simply attempts to load one record from the table.
        /// </summary>
        internal string ValidateConnection()
        {
            // Any failure, including a bad connection string or missing table, is logged and
            // turned into a message rather than thrown.
            try
            {
                // see if we can touch any object in the schema, to validate the connection
                var token = Tokens.FirstOrDefault();

                return "Connection to token store succeeded.";
            }
            catch (Exception ex)
            {
                Logger.LogError("Error validating Token schema", ex);

                return "Error validating Token schema";
            }
        }

        /// <summary>
        /// Every save failure comes back as a FieldServerException, so callers that rethrow
        /// FieldServerException pass these through unchanged.
        /// </summary>
        public override int SaveChanges()
        {          
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Retrieve the error messages as a list of strings.
                string errorMessages = getValidationErrors(ex);

                // Combine the lists of error messages and display them. 
                FieldServerException newEx = new FieldServerException("TokenStorageContainer: Error saving changes to DB: " + errorMessages, ex);
                // The inner exception is logged, not the wrapper, so the log holds the original
                // type and stack.
                Logger.LogError(ex);
                throw newEx;
            }
            catch (Exception ex)
            {
                // for unknown exceptions, we need to log the message and the stack, then rethrow
                FieldServerException newEx = new FieldServerException(ex.Message, ex);
                Logger.LogError(ex);
                throw newEx;
            }
        }
        
        /// <summary>
        /// Flattens the messages of every failed entity into one string, one per line; with no
        /// messages it returns an empty string.
        /// </summary>
        internal static string getValidationErrors(DbEntityValidationException ex)
        {
            string msg = "";
            var errorMessages = ex.EntityValidationErrors
                    .Select(err => 
                        err.ValidationErrors.Select(verr=>verr.ErrorMessage))
                    .SelectMany(err => err)
                    .ToArray();

            if (errorMessages.Length > 0)
            {
                 // Aggregate without a seed throws on an empty array, which is why the length is
                 // checked first.
                 msg = errorMessages.Aggregate((one, two) => one + "\r\n" + two);
            }
           
            return msg;
        }
        #endregion

        #region members
        DatabaseType _dbType;
        #endregion
    }

}
