/*
 * Maps user, role and login-request records onto tables through an Entity Framework 6 context
 * whose table and column names depend on a database type and an optional default schema. Callers
 * get an instance from GetContext, and the context takes ownership of the connection. The model is
 * built once per CacheKey value in OnModelCreating. ValidateConnection probes each mapped set, and
 * SaveChanges logs any failure and rethrows it wrapped.
 */
using System;
using System.Data.Entity.Validation;
using System.Data.Common;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using GARRALIA.Authentication.Models;
using GARRALIA.Util;

namespace GARRALIA.Authentication.Internal
{
    public class InternalAuthenticationContext : DbContext, IDbModelCacheKeyProvider
    {
        /// <summary>
        /// Set once in the constructor and read by CacheKey and OnModelCreating; every table and
        /// column name goes through its ApplyConvention, so two types can yield different models.
        /// </summary>
        private DatabaseType _dbType;
        private string _defaultSchema = "";

        /// <summary>
        /// Keys the cached model by database type and schema, so each combination builds its own model.
        /// </summary>
        public string CacheKey
        {
            // A null and an empty schema produce the same key, both ending in "|", which matches
            // OnModelCreating treating both as no schema.
            get { return _dbType + "|" + (_defaultSchema ?? ""); }
        }

        /// <summary>
        /// With contextOwnsConnection true, disposing the context disposes conn as well, so conn
        /// must not be used after the context is disposed.
        /// </summary>
        protected InternalAuthenticationContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
            : base(conn, contextOwnsConnection: true)
        {
            _defaultSchema = defaultSchema;
            _dbType = dbType;
        }

        public static InternalAuthenticationContext GetContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
        {
            return new InternalAuthenticationContext(conn, defaultSchema, dbType);
        }

        public virtual DbSet<UserDB> Users { get; set; }
        public virtual DbSet<Role> Roles { get; set; }
        public virtual DbSet<LoginRequestDB> LoginRequests { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Applies to every DateTime property in the model, including RequestTimestamp, which
            // is part of the login-request key.
            modelBuilder.Properties<DateTime>().Configure(c => c.HasPrecision(6));

            modelBuilder.Entity<UserDB>().ToTable(_dbType.ApplyConvention("CP_USER"));
            modelBuilder.Entity<UserDB>().HasKey(it => it.UserName);
            modelBuilder.Entity<UserDB>().Property(it => it.UserName).HasColumnName(_dbType.ApplyConvention("USER_NAME"));
            modelBuilder.Entity<UserDB>().Property(it => it.DisplayName).HasColumnName(_dbType.ApplyConvention("DISPLAY_NAME"));
            modelBuilder.Entity<UserDB>().Property(it => it.PasswordHash).HasColumnName(_dbType.ApplyConvention("PASSWORD_HASH"));
            modelBuilder.Entity<UserDB>().Property(it => it.Email).HasColumnName(_dbType.ApplyConvention("EMAIL"));
            modelBuilder.Entity<UserDB>().Property(it => it.Active).HasColumnName(_dbType.ApplyConvention("ACTIVE_LF"));
            modelBuilder.Entity<UserDB>().Property(it => it.Locked).HasColumnName(_dbType.ApplyConvention("LOCKED_LF"));
            modelBuilder.Entity<UserDB>().Property(it => it.AuthenticationType).HasColumnName(_dbType.ApplyConvention("AUTHENTICATION_TYPE"));
            
            modelBuilder.Entity<Role>().ToTable(_dbType.ApplyConvention("CP_ROLE"));
            modelBuilder.Entity<Role>().HasKey(it => it.Name);
            modelBuilder.Entity<Role>().Property(it => it.Name).HasColumnName(_dbType.ApplyConvention("ROLE_NAME"));
            modelBuilder.Entity<Role>().Property(it => it.AuthenticationType).HasColumnName(_dbType.ApplyConvention("AUTHENTICATION_TYPE"));
            // Configured from the Role side, so in the link table the left key column holds the
            // role name and the right key column holds the user name.
            modelBuilder.Entity<Role>()
                .HasMany(s => s.Users)
                .WithMany(s => s.Roles)
                .Map(roleUsers =>
                {
                    roleUsers.MapLeftKey(_dbType.ApplyConvention("ROLE_NAME"));
                    roleUsers.MapRightKey(_dbType.ApplyConvention("USER_NAME"));
                    roleUsers.ToTable(_dbType.ApplyConvention("CP_USER_ROLE_XREF"));
                });
            
            modelBuilder.Entity<LoginRequestDB>().ToTable(_dbType.ApplyConvention("CP_LOGIN_REQUESTS"));
            // Composite key, so two requests for the same user with the same timestamp, at the
            // precision set above, cannot both be stored.
            modelBuilder.Entity<LoginRequestDB>().HasKey(it => new { it.UserName, it.RequestTimestamp });
            modelBuilder.Entity<LoginRequestDB>().Property(it => it.UserName).HasColumnName(_dbType.ApplyConvention("USER_NAME"));
            modelBuilder.Entity<LoginRequestDB>().Property(it => it.RequestTimestamp).HasColumnName(_dbType.ApplyConvention("REQUEST_TIMESTAMP"));
            modelBuilder.Entity<LoginRequestDB>().Property(it => it.Successful).HasColumnName(_dbType.ApplyConvention("SUCCESSFUL_LF"));

            // A null or empty schema skips this call and leaves Entity Framework's default schema
            // in place.
            if (!string.IsNullOrEmpty(_defaultSchema))
            {
                modelBuilder.HasDefaultSchema(_defaultSchema);
            }
        }

        internal string ValidateConnection()
        {
            // Each FirstOrDefault runs a real query, so a bad connection or a missing table or
            // column fails here. The first failure skips the remaining probes, and the exception
            // is logged and reported as a returned message instead of being thrown.
            try
            {
                LoginRequests.FirstOrDefault();
                Roles.FirstOrDefault();
                Users.FirstOrDefault();
                return "Connection to authentication context succeeded.";
            }
            catch (Exception ex)
            {
                Util.Logger.LogError("Error validating authentication context schema", ex);
                return "Error validating authentication context schema";
            }
        }

        /// <summary>
        /// Both catch branches log a new Exception that holds the original as InnerException and
        /// then throw it, so callers receive a plain Exception rather than the Entity Framework
        /// type.
        /// </summary>
        public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                var allErrors = getValidationErrors(ex);

                var wrapperEx = new Exception("InternalAuthenticationStorageContainer: Error saving changes to DB: " + allErrors, ex);
                Logger.LogError(wrapperEx);
                throw wrapperEx;
            }
            catch (Exception ex)
            {
                var wrapperEx = new Exception(ex.Message, ex);
                Logger.LogError(wrapperEx);
                throw wrapperEx;
            }
        }

        /// <summary>
        /// Flattens the errors of every entity into one string joined by CRLF. For example, one
        /// entity with "A" and "B" and another with "C" gives "A\r\nB\r\nC". The length check
        /// returns "" when there are no errors, because Aggregate throws on an empty array.
        /// </summary>
        internal static string getValidationErrors(DbEntityValidationException ex)
        {
            string allErrors = "";
            var validationErrors = ex.EntityValidationErrors
                    .Select(err => err.ValidationErrors.Select(verr => verr.ErrorMessage))
                    .SelectMany(err => err)
                    .ToArray();
            if (validationErrors.Length > 0)
            {
                allErrors = validationErrors.Aggregate((one, two) => one + "\r\n" + two);
            }
            return allErrors;
        }
    }
}
