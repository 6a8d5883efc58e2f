/*
 * Maps the project status table through Entity Framework and wraps save failures. GetContext
 * builds a context over a caller-supplied connection, which the context then owns and disposes.
 * When the model is built, OnModelCreating names the table and each mapped column through the
 * database type's naming convention, and sets lengths, precision and the optional schema.
 * SaveChanges turns validation failures into one FieldServerException that joins every validation
 * message and is logged before it is thrown; other failures are wrapped, and the original
 * exception is logged.
 */
namespace GARRALIA.FieldServer.ProjectCache
{
    using GARRALIA.Project;
    using System;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Validation;
    using GARRALIA.Util;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using GARRALIA.FieldServer.Exceptions;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    public class ProjectCacheContext : DbContext
    {
        /// <summary>
        /// Supplies ApplyConvention, which turns each fixed table and column name into the form
        /// used by the target database; it is read only while the model is built.
        /// </summary>
        private DatabaseType _dbType;
        /// <summary>
        /// Empty leaves tables in Entity Framework's own default schema, because OnModelCreating
        /// skips HasDefaultSchema in that case.
        /// </summary>
        private string _defaultSchema = "";

        /// <summary>
        /// Protected, so callers go through GetContext; passing true gives the context ownership of
        /// conn, so disposing the context also disposes the connection.
        /// </summary>
        protected ProjectCacheContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
            : base(conn, true)
        {
            this._defaultSchema = defaultSchema;
            this._dbType = dbType;
        }

        /// <summary>
        /// Return project status context
        /// </summary>
        /// <param name="conn">Connection</param>
        /// <param name="defaultSchema">Default schema</param>
        /// <param name="dbType">Database type</param>
        /// <returns>Project status container</returns>
        public static ProjectCacheContext GetContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
        {
            // Each call makes a new context, so the caller must dispose every context it gets, and
            // that disposal also releases conn.
            return new ProjectCacheContext(conn, defaultSchema, dbType);
        }

        /// <summary>
        /// Main container of cached projects
        /// </summary>
        public virtual DbSet<ProjectModelDb> Projects { get; set; }

        /// <summary>
        /// Define tables
        /// </summary>
        /// <param name="modelBuilder">Builds models</param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // By default Entity Framework caches the built model per context type, so the
            // convention and schema used here come from the first context built in the process.
            modelBuilder.Entity<ProjectModelDb>().ToTable(_dbType.ApplyConvention("CP_PROJECT_STATUS"));

            // Applies to every DateTime property in the model, not just those named below, and
            // stores six fractional-second digits.
            modelBuilder.Properties<DateTime>().Configure(c => c.HasPrecision(6));

            if (!String.IsNullOrEmpty(this._defaultSchema))
            {
                 modelBuilder.HasDefaultSchema(this._defaultSchema);
            }

            // ID is the only key, so Find and updates match rows on ID alone.
            modelBuilder.Entity<ProjectModelDb>().HasKey(it => it.ID);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ID).HasColumnName(_dbType.ApplyConvention("ID"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.User).HasColumnName(_dbType.ApplyConvention("USER_NAME"));
            // The limits of 255 and 50 characters are checked by validation during SaveChanges,
            // and a value that is too long surfaces as DbEntityValidationException.
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.User).HasMaxLength(255);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.Solution).HasColumnName(_dbType.ApplyConvention("SOLUTION"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.Solution).HasMaxLength(255);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ProjectName).HasColumnName(_dbType.ApplyConvention("PROJECT_NAME"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ProjectName).HasMaxLength(255);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.Comment).HasColumnName(_dbType.ApplyConvention("PROJECT_COMMENT"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.Comment).HasMaxLength(255);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ProjectStatus).HasColumnName(_dbType.ApplyConvention("PROJECT_STATUS"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ProjectStatus).HasMaxLength(50);

            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ExportedDateTime).HasColumnName(_dbType.ApplyConvention("EXPORT_DATETIME"));

            modelBuilder.Entity<ProjectModelDb>().Property(it => it.IsMerged).HasColumnName(_dbType.ApplyConvention("MERGED_LF"));
            // A limit of 1 makes each of these flag columns hold a single character.
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.IsMerged).HasMaxLength(1);
            // These merge columns get no length limit, unlike the name and status columns, so
            // their size is left to the provider.
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.MergeMessage).HasColumnName(_dbType.ApplyConvention("MERGE_MESSAGE"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.NumRecordsMerged).HasColumnName(_dbType.ApplyConvention("MERGE_REC_COUNT"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.MergeErrorCount).HasColumnName(_dbType.ApplyConvention("MERGE_ERROR_COUNT"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.MergedDateTime).HasColumnName(_dbType.ApplyConvention("MERGE_DATETIME"));

            modelBuilder.Entity<ProjectModelDb>().Property(it => it.IsPostProcessable).HasColumnName(_dbType.ApplyConvention("POST_PROCESSABLE_LF"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.IsPostProcessable).HasMaxLength(1);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.IsPostProcessed).HasColumnName(_dbType.ApplyConvention("POST_PROCESSED_LF"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.IsPostProcessed).HasMaxLength(1);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessedDateTime).HasColumnName(_dbType.ApplyConvention("POST_PROCESS_DATETIME"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessingStatus).HasColumnName(_dbType.ApplyConvention("POST_PROCESS_STATUS"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessingStatus).HasMaxLength(50);
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessMessage).HasColumnName(_dbType.ApplyConvention("POST_PROCESS_MESSAGE"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessMergeMessage).HasColumnName(_dbType.ApplyConvention("POST_PROCESS_MERGE_MESSAGE"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessNumRecordsMerged).HasColumnName(_dbType.ApplyConvention("POST_PROCESS_MERGE_REC_COUNT"));
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.PostProcessMergeErrorCount).HasColumnName(_dbType.ApplyConvention("POST_PROCESS_MERGE_ERROR_COUNT"));

            // PROJECT_XML has no length cap, so the stored project text escapes the length checks
            // that validation applies to the capped columns.
            modelBuilder.Entity<ProjectModelDb>().Property(it => it.ProjectXMLString).HasColumnName(_dbType.ApplyConvention("PROJECT_XML"));
        }

        /// <summary>
        /// Save changes.  Container validation is checked
        /// </summary>
        /// <returns>Number of state entries written</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Rethrowing to calling function")]
        public override int SaveChanges()
        {
            try
            {
                // Entity validation runs inside this call before any SQL is sent, which is how the
                // length limits above raise DbEntityValidationException.
                return base.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Flattening the messages puts the reasons into the exception text, because the
                // plain exception message does not list them.
                string errorMessage = getValidationErrors(ex);

                FieldServerException fseLog = new FieldServerException("ProjectStatusStorageContainer: Error saving changes to DB: " + errorMessage, ex);
                Logger.LogError(fseLog);
                // Both catch branches throw FieldServerException, so callers only need to handle
                // that type.
                throw fseLog;
            }
            catch (Exception ex)
            {
                // Keeps the original message, but this branch logs the original exception, whereas
                // the validation branch logs the wrapper.
                FieldServerException fse = new FieldServerException(ex.Message, ex);
                Logger.LogError(ex);
                throw fse;
            }
        }

        /// <summary>
        /// Collects the error messages of every failing entity in order and joins them with CRLF;
        /// it returns an empty string when there are none.
        /// </summary>
        internal static string getValidationErrors(DbEntityValidationException ex)
        {
            string errorMessage = "";
            var errorMessages = ex.EntityValidationErrors
                .SelectMany(x => x.ValidationErrors.Select(z => z.ErrorMessage))
                    .Select(x => x)
                    .ToArray();

            // Aggregate without a seed throws on an empty sequence, so the length check keeps the
            // empty case at "".
            if (errorMessages.Length > 0)
            {
                // For example, messages "a", "b" and "c" fold into "a\r\nb" and then
                // "a\r\nb\r\nc", with no trailing separator.
                errorMessage = errorMessages.Aggregate((one, two) => one + "\r\n" + two);
            }

            return errorMessage;
        }
    }
}
