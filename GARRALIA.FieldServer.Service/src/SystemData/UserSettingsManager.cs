using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Xml.Schema;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData
{
	/// <summary>
	/// This class interacts with the database back-end to store and load user settings.
	/// </summary>
	public class UserSettingsManager
	{
		// These are the connection settings that will be used when directly queried the database
		private DbProviderFactory _factory;
		private string _connectionString;
		private string _defaultSchemaName;
		private DatabaseType _dbType;

		/// <summary>
		/// Create a new user settings manager
		/// </summary>
		/// <param name="factory">The database provider to use</param>
		/// <param name="connectionString">The initial connection string for the database</param>
		/// <param name="defaultSchema">The default schema to assume for unnamed tables</param>
		public UserSettingsManager(DbProviderFactory factory, string connectionString, string defaultSchema, DatabaseType dbType)
		{
			// Turning off the initializer means Entity Framework never creates or migrates the
			// schema, so the user settings table must already exist in the target database.
			Database.SetInitializer<UserSettingsContext>(new NullDatabaseInitializer<UserSettingsContext>());
			
			_factory = factory;
			_connectionString = connectionString;
			_defaultSchemaName = defaultSchema;
			_dbType = dbType;
		}

		/// <summary>
		/// Get a database context that can be queried for user settings
		/// </summary>
		protected UserSettingsContext GetDatabase()
		{
			// A new connection is made for every context, so each caller's using block owns and
			// disposes its own connection.
			var conn = _factory.CreateConnection();
			conn.ConnectionString = _connectionString;
			return UserSettingsContext.GetContext(conn, _defaultSchemaName, _dbType);
		}

		/// <summary>
		/// Save the provided settings for the provided user
		/// </summary>
		/// <param name="user">The user to save the user settings for</param>
		/// <param name="settings">The user settings to save</param>
		public void SaveSettingsForUser(string user, UserSettings settings)
		{
			using (var db = GetDatabase())
			{
				var settingsRow = converter(settings);
				// User names match case-insensitively, so "Alice" and "alice" update the same row
				// rather than adding a second one.
				var existing = db.UserSettings.FirstOrDefault(it => it.UserName.ToLower() == user.ToLower());
				if (existing == null)
				{
					db.UserSettings.Add(settingsRow);
				}
				else
				{
					// SetValues copies every scalar value from the converted object onto the
					// tracked row, keeping the stored spelling of the user name, which is the key.
					settingsRow.UserName = existing.UserName;
					db.Entry(existing).CurrentValues.SetValues(settingsRow);
				}
				db.SaveChanges();
			}
		}

		/// <summary>
		/// Get the settings for the provided user
		/// </summary>
		/// <param name="user">The user to get user settings for</param>
		/// <returns>The user settings</returns>
		public UserSettings GetSettingsForUser(string user)
		{
			using (var db = GetDatabase())
			{
				var result = db.UserSettings.FirstOrDefault(it => it.UserName.ToLower() == user.ToLower());
				if (result == null)
				{
					// The first read for an unknown user stores a default row with the name
					// lower-cased, so the default row and a row saved first through
					// SaveSettingsForUser may differ in case.
					var settings = new UserSettings() { Username = user.ToLower(), EmailAlertsDisabled = false};
					db.UserSettings.Add(converter(settings));
					db.SaveChanges();
					return settings;
				}
				return converter(result);
			}
		}
		
		// Internal logic to convert our database representation of user settings to an internal
		// representation
		private UserSettings converter(UserSettingsDb f)
		{
			var t = new UserSettings();
			// Matching properties are copied first, and then the user name and JSON are set by
			// hand, because those two members have different names on the two types.
			f.CopyPropertiesTo(t);
			t.Username = f.UserName;
			// Settings held in the JSON column are restored on top of the copied properties, so
			// they win where both hold a value.
			t.RestoreConfig(f.UserSettingsJson);
			
			return t;
		}

		// Internal logic to convert our internal user settings representation to the database
		// representation
		private UserSettingsDb converter(UserSettings f)
		{
			var t = new UserSettingsDb();
			f.CopyPropertiesTo(t);
			t.UserName = f.Username;
			t.UserSettingsJson = f.SerializeConfig();

			return t;
		}
		
		/// <summary>
		/// Validates the input database connection
		/// </summary>
		/// <returns></returns>
		public string ValidateConnection()
		{
			using (var db = GetDatabase())
			{
				return db.ValidateConnection();
			}
		}
	}
}
