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
    /// Refers to a table with user and settings data for settings at cloud level
    /// </summary>
    public class UserSettingsDb
    {
        /// <summary>
        /// User settings id
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// User settings in JSON format
        /// </summary>
        public string UserSettingsJson { get; set; }
    }

    /// <summary>
    /// Maps the per-user settings table; each user has at most one row, keyed by user name.
    /// </summary>
    public class UserSettingsContext : DbContext
    {
        #region tokens
        private string _defaultSchema = "";

        DatabaseType _dbType;
        #endregion

        #region construction
        /// <summary>
        /// base(conn, true) hands over the connection, so disposing the context also disposes it.
        /// </summary>
        protected UserSettingsContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
            : base(conn, true)
        {
            _defaultSchema = defaultSchema;
            _dbType = dbType;
        }

        /// <summary>
        /// Each call returns a new context with its own tracker and connection.
        /// </summary>
        public static UserSettingsContext GetContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
        {
            return new UserSettingsContext(conn, defaultSchema, dbType);
        }
        #endregion

        #region linkage
        public virtual DbSet<UserSettingsDb> UserSettings { get; set; }
        #endregion

        #region overrides
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // ApplyConvention adjusts names to the database type in _dbType, as the token context
            // does.
            modelBuilder.Entity<UserSettingsDb>().ToTable(_dbType.ApplyConvention("CP_USER_SETTINGS"));

            // With a null or empty schema the connection's own default schema is used.
            if (!String.IsNullOrEmpty(_defaultSchema))
            {
                modelBuilder.HasDefaultSchema(_defaultSchema);
            }               
            
            // User name is the key, so saving a second settings row for the same user fails.
            modelBuilder.Entity<UserSettingsDb>().HasKey(it => it.UserName);
            modelBuilder.Entity<UserSettingsDb>().Property(it => it.UserName).HasColumnName(_dbType.ApplyConvention("USER_NAME"));
            modelBuilder.Entity<UserSettingsDb>().Property(it => it.UserSettingsJson).HasColumnName(_dbType.ApplyConvention("USER_SETTINGS"));
        }
        #endregion

        #region methods
        /// <summary>
        /// Simply attempts to load one record from the table.
        /// </summary>
        internal string ValidateConnection()
        {
            // Errors are logged and returned as a message so connection checks never throw.
            try
            {
                // see if we can touch any object in the schema, to validate the connection
                var setting = UserSettings.FirstOrDefault();

                return "Connection to user settings context succeeded.";
            }
            catch (Exception ex)
            {
                Logger.LogError("Error validating user settings schema", ex);

                return "Error validating user settings schema";
            }
        }

        /// <summary>
        /// Every save failure is wrapped in FieldServerException so callers can tell store errors
        /// from others.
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
                FieldServerException newEx = new FieldServerException("PermissionsStorageContainer: Error saving changes to DB: " + errorMessages, ex);
                // Unlike the token context, this logs the wrapper, so the validation text appears
                // in the log.
                Logger.LogError(newEx);
                throw newEx;
            }
            catch (Exception ex)
            {
                // for unknown exceptions, we need to log the message and the stack, then rethrow
                FieldServerException newEx = new FieldServerException(ex.Message, ex);
                Logger.LogError(newEx);
                throw newEx;
            }
        }

        /// <summary>
        /// Joins every validation message with line breaks; with no messages it returns an empty
        /// string.
        /// </summary>
        internal static string getValidationErrors(DbEntityValidationException ex)
        {
            string msg = "";
            var errorMessages = ex.EntityValidationErrors
                    .Select(err =>
                        err.ValidationErrors.Select(verr => verr.ErrorMessage))
                    .SelectMany(err => err)
                    .ToArray();

            if (errorMessages.Length > 0)
            {
                // Aggregate throws on an empty sequence without a seed, so the length is checked
                // first.
                msg = errorMessages.Aggregate((one, two) => one + "\r\n" + two);
            }

            return msg;
        }
        #endregion
    }
}
