/*
 * Entity Framework context that reads and appends CPConfig rows. Callers build it through
 * GetContext, which creates a connection from the given provider factory and connection string;
 * the context owns that connection and disposes it with itself.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData {

  public class CPConfigContext : DbContext {
		
		public virtual DbSet< CPConfig> Configs { get; set; }

    private DatabaseType _dbType;
		private string _defaultSchema = "";

		protected CPConfigContext(DbConnection conn, string defaultSchema, DatabaseType dbType)
			: base(conn, contextOwnsConnection: true) {
			_defaultSchema = defaultSchema;
      _dbType = dbType;
		}

		public static CPConfigContext GetContext(DbProviderFactory _factory,
			string connectionString, string defaultSchema, DatabaseType dbType) {
			DbConnection conn = _factory.CreateConnection();
			conn.ConnectionString = connectionString;
			return new CPConfigContext(conn, defaultSchema, dbType);
		}

		protected override void OnModelCreating(DbModelBuilder modelBuilder) {

			// Every DateTime column, such as BACKUP_DATETIME, is mapped with precision 6.
			modelBuilder.Properties< System.DateTime>().Configure(c => {
        c.HasPrecision(6);
      });

			// Each column name is the CLR property name passed through ApplyConvention, so names
			// follow the database type.
			modelBuilder.Properties().Configure( c => {
				 c.HasColumnName( _dbType.ApplyConvention( c.ClrPropertyInfo.Name));
      });

			modelBuilder.Entity< CPConfig>().ToTable( _dbType.ApplyConvention( "CP_CONFIG"));

			// An empty schema leaves the provider's default schema in place.
			if (!string.IsNullOrEmpty(_defaultSchema)) {
				modelBuilder.HasDefaultSchema(_defaultSchema);
			}
			modelBuilder.Entity< CPConfig>()
				.HasKey(it => it.ID);
		}

		public void AddConfig(CPConfig config) {
			
      Configs.Add( config);

      this.SaveChanges();

		}

		/// <summary>
		/// FirstOrDefault forces a real query; any failure is logged and returned as a message
		/// instead of thrown.
		/// </summary>
		internal string ValidateConnection() {
			try {
				var cp = Configs.FirstOrDefault();
				return "CP Config connection succeeded.";
			} catch (System.Exception x) {
				Logger.LogError("Error validating CP Config schema. ", x);
				return $"\nValidating CP Config table failed. See Event Viewer for additional details.";
			}
		}
	}
}
