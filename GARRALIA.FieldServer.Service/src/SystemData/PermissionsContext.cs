/*
 * Entity Framework context over the permissions table, with Permission rows keyed on Type,
 * EntityName and PermissionName together. GetContext wraps a connection supplied by the caller,
 * which the context then owns and disposes. SaveChanges turns every failure into a logged
 * FieldServerException, and ValidateConnection reports schema problems as text.
 */
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData {
  internal class PermissionsContext : DbContext {
    
    public virtual DbSet< Permission> Permissions { get; set; }

		private DatabaseType _dbType;
		private string _defaultSchema = "";

		protected PermissionsContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
			: base(conn, contextOwnsConnection: true) {
			_defaultSchema = defaultSchema;
			_dbType = dbType;
		}

    public static PermissionsContext GetContext( DbConnection conn, string defaultSchema, 
				DatabaseType dbType) {
      return new PermissionsContext( conn, defaultSchema, dbType);
		}

    protected override void OnModelCreating(DbModelBuilder modelBuilder) {
			modelBuilder.Entity< Permission>().ToTable( _dbType.ApplyConvention("CP_PERMISSION"));
			if (!string.IsNullOrEmpty(_defaultSchema)) {
				modelBuilder.HasDefaultSchema(_defaultSchema);
			}
			// Composite key: one entity name can carry several permission names and types, but
			// each triple appears at most once.
			modelBuilder.Entity< Permission>()
				.HasKey(it => new { it.Type, it.EntityName, it.PermissionName});

      // set the column names
			modelBuilder.Entity< Permission>()
				.Property(it => it.Type)
				.HasColumnName( _dbType.ApplyConvention("TYPE"));
			modelBuilder.Entity< Permission>()
				.Property(it => it.EntityName)
				.HasColumnName( _dbType.ApplyConvention("ENTITY_NAME"));
			modelBuilder.Entity< Permission>()
				.Property(it => it.PermissionName)
				.HasColumnName( _dbType.ApplyConvention("PERMISSION_NAME"));

		}


    /// <summary>
    /// Both catch blocks log before rethrowing, so callers receive a FieldServerException whose
    /// inner exception is the original error.
    /// </summary>
    public override int SaveChanges() {
      try {
        return base.SaveChanges();
      } catch (DbEntityValidationException ex) {
				string errors = getValidationErrors(ex);
				FieldServerException fsx =
					new FieldServerException("ProjectStatusStorageContainer: Error saving changes to DB: " 
						+ errors, ex);
				Logger.LogError( fsx);
        throw fsx;
      } catch (System.Exception ex) {
				FieldServerException fsx = new FieldServerException( ex.Message, ex);
				Logger.LogError( fsx);
				throw fsx;
			}
    }

		/// <summary>
		/// Flattens the messages of all failed entities into one array and joins them with CRLF;
		/// entities with messages A and B, C give "A\r\nB\r\nC". The length check is needed because
		/// Aggregate without a seed throws on an empty sequence, so no messages yields an empty
		/// string.
		/// </summary>
		internal static string getValidationErrors(DbEntityValidationException ex) {
      string errors = "";
      string[] messages = ex.EntityValidationErrors.Select(err => {
        return err.ValidationErrors.Select(verr => verr.ErrorMessage);
      }).SelectMany(err => err).ToArray();
      if(messages.Length > 0) {
        errors = messages.Aggregate((one, two) => one + "\r\n" + two);
      }
			return errors;
    }

    internal string ValidateConnection() {
			try {
				var perm = Permissions.FirstOrDefault();
				return "Permissions Schema valid.";
		  } catch (System.Exception x) {
				Logger.LogError("Error validating Permissions schema.", x);
				return "Error validating Permissions schema.";
			}
    }
  }
}
