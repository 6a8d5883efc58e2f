using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchange.AdoNet;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchange.ArcGisServer;

namespace GARRALIA.DataInterchange
{
	/// <summary>
	/// Represents a TransferDefinition instance stored in a CTDF xml file.
	/// </summary>
	public abstract class GenericTransferDef : TransferDef, IConnectionStringInfo
	{
		#region Constructors

		/// <summary>
		/// Create a TransferDef by loading it from a given CTDF.
		/// </summary>
		/// <param name="ctdfFile"></param>
		/// <param name="connectionStringCallback">A function that will be invoked when a connection string blows up.</param>
		/// <param name="loadErrors"></param>		
		public GenericTransferDef(XmlDocument ctdfFile, UpdateConnectionStringEventHandler connectionStringCallback, out string loadErrors)
		{
			// Wrap the result in a try, throw out anything if we can't finish loading it.
			try
			{

				// Load errors raised by the base class are collected here instead of thrown, so
				// one bad database does not stop the rest of the file from loading; each error is
				// separated by a blank line.
				string loadErrorsLocal = "";
				LoadError += new LoadErrorEventHandler(delegate(string source, string error)
				{
					loadErrorsLocal += "An error occured loading '" + source + "'.\r\n" + error + "\r\n\r\n";
				});

				// Only a root element named TransferDefinition is accepted; anything else returns
				// early with a format message and no databases added.
				XmlElement transferDefElement = (XmlElement)ctdfFile.SelectSingleNode("TransferDefinition");

				if (transferDefElement == null)
				{
					loadErrors = "Improperly formatted " + Util.Configuration.OEM.ShortName + " Solution";
					return;
				}


				//load it if it's a version we know how to load.
				Version version = new Version(transferDefElement.GetAttribute("Version"));

				// Files below major version 3 are skipped without error, and loadErrors is still
				// set to the collected text, which is empty.
				if (version.Major >=3)
				{
					// Load runs twice: first so attributes such as the license level are applied
					// before any database is opened, then again after the databases exist so
					// settings that refer to their tables can resolve.
					Load(transferDefElement);

					XmlNodeList databaseNodes = transferDefElement.SelectNodes("Database");

					foreach (XmlNode db in databaseNodes)
					{
						if (db is XmlElement) AddDatabase((XmlElement)db, connectionStringCallback);
					}

					Load(transferDefElement);
				}
				loadErrors = loadErrorsLocal;
			}
			catch
			{
				// A partly loaded definition may already hold open databases or a checked-out
				// license, so it is disposed before the exception is passed on.
				Dispose();
				throw;
			}
		}
		public GenericTransferDef()
		{            
		}		

		#endregion
		/// <summary>
		/// All database classes supported by this transfer def.
		/// </summary>
		public virtual string[] Architectures
		{
			get
			{
				List<string> options = new List<string>();
				options.AddRange(Enum.GetNames(typeof(DatabaseClass)));

				// The ArcGIS class is offered only when an ArcGIS license is checked out, because
				// adding such a database without one fails.
				if (ArcGisLicenseManager.CheckedOutLicenseLevel == ArcGisLicenseLevel.None)
					options.Remove(DatabaseClass.ArcGIS.ToString());

				// DotNetProvider is still read from old files but is hidden here; AddDatabase from
				// XML rewrites it as AdoDotNet.
				options.Remove(DatabaseClass.DotNetProvider.ToString());
				options.Remove(DatabaseClass.Unknown.ToString());

				return options.ToArray();
			}
		}

		#region Connection String Info
		/// <summary>
		/// All available provider names for specified database class.
		/// </summary>
		/// <param name="dbClass">Database class (ex. 'ArcGIS')</param>
		/// <returns></returns>
		public static string[] GetProviders(string dbClass)
		{
			// Enum.Parse is case-sensitive and throws ArgumentException for any name that is not a
			// DatabaseClass member.
			DatabaseClass databaseClass = (DatabaseClass)Enum.Parse(typeof(DatabaseClass), dbClass);

			switch (databaseClass)
			{
				case DatabaseClass.AdoDotNet:
				case DatabaseClass.DotNetProvider:
					List<string> options = new List<string>();
					options.AddRange(Enum.GetNames(typeof(AdoNetDbType)));

					// DirectConnection and ArcSde are ADO.NET types that are not offered as user
					// choices, so they are removed from the list.
					if (options.Contains(AdoNetDbType.DirectConnection.ToString()))
						options.Remove(AdoNetDbType.DirectConnection.ToString());

                    if (options.Contains(AdoNetDbType.ArcSde.ToString()))
                        options.Remove(AdoNetDbType.ArcSde.ToString());
					
                    return options.ToArray();
				case DatabaseClass.ArcGIS:
					// ArcObjects assemblies may be missing at runtime; a FileLoadException then
					// yields null rather than an error.
					try { return ArcDatabase.AvailableProviders; }
					catch (FileLoadException) { return null; }
				case DatabaseClass.RestEndpoint:
					return FeatureServiceDatabase.AvailableProviders;
				case DatabaseClass.XML:
					return FolderDatabase.AvailableProviders;
				case DatabaseClass.Unknown:
				default:
					return null;
			}
		}

        /// <summary>
        /// The properties required for a connection string to the target database.
        /// </summary>
        /// <param name="dbClass">Class of target database (AdoDotNet, ArcGIS, etc).</param>
        /// <param name="provider">Provider for target database (AdoDotNet, OleDb, ODBC, Esri, etc).</param>
        /// <returns></returns>
        public static ConnectionProperty[] GetConnectionStringProperties(string dbClass, string provider)
        {
            DatabaseClass databaseClass = (DatabaseClass)Enum.Parse(typeof(DatabaseClass), dbClass);

			switch (databaseClass)
			{
				case DatabaseClass.AdoDotNet:
				case DatabaseClass.DotNetProvider:
					return AdoNetDatabase.ConnectionPropertiesForProvider(provider);
				case DatabaseClass.ArcGIS:
					try { return ArcDatabase.ConnectionPropertiesForProvider(provider); }
					catch (FileLoadException) { return null; }
				case DatabaseClass.RestEndpoint:
					return FeatureServiceDatabase.GetConnectionStringProperties(provider);
				case DatabaseClass.XML:
					return FolderDatabase.GetConnectionStringProperties(provider);
				case DatabaseClass.Unknown:
				default:
					// An unknown class returns an empty array, not null, unlike GetProviders.
					return new ConnectionProperty[] { };
			}
        }
        #endregion Connection String Info

		/// <summary>
		/// Add a database that we can write data to.
		/// </summary>
		/// <param name="pathName"></param>
		/// <param name="architecture"></param>
		/// <returns></returns>
		public new Database AddDatabase(string pathName, DatabaseClass architecture)
		{
			Database targetDb;

			switch (architecture)
			{
				case DatabaseClass.ArcGIS:
					// Only personal geodatabases (.mdb) can be created from a path; the comparison
					// is case-sensitive, so ".MDB" is rejected.
					if (Path.GetExtension(pathName) == ".mdb")
					{
						targetDb = ArcDatabase.Create(
						Path.GetFileNameWithoutExtension(pathName), this, EsriDbType.Access, "DATABASE=" + pathName);
					}
					else
						throw new ArgumentException("Unsupported database extension: " + Path.GetExtension(pathName));
					break;
				case DatabaseClass.AdoDotNet:
					// Access files are accepted by extension only; the check is case-sensitive.
					if (Path.GetExtension(pathName) == ".mdb" || Path.GetExtension(pathName) == ".mde" || Path.GetExtension(pathName) == ".accdb")
					{
						targetDb = AdoNetDatabase.Create(this, pathName);
					}
					else
						throw new ArgumentException("Unsupported database extension: " + Path.GetExtension(pathName));
					break;
				case DatabaseClass.DotNetProvider:
				default: throw new UnexpectedException("?");
			}

			base.AddDatabase(targetDb);
			return targetDb;
		}

		/// <summary>
		/// Attempts to connect to the data using the AddDatabase methods..
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="architecture"></param>
		/// <param name="provider"></param>
		/// <param name="success">True if the attempt was successful.</param>
		/// <param name="errorString">When success is false, the string containing the error.</param>
		public void TestDatabaseConnection(string connectionString, string architecture, string provider, out bool success, out string errorString)
		{
			Database testDb = null;
			try
			{
				// A random GUID name keeps the test database from clashing with a real database
				// name in this definition.
				string tempName = Guid.NewGuid().ToString();
				testDb = AddDatabase(tempName, connectionString, architecture, provider);
				// try to get tables
				object tables = testDb.AvailableRootLevelTables;
				success = true;
				errorString = null;
			}
			catch (Exception ex)
			{
				success = false;
				errorString = Util.ExceptionFormatter.Format(ex);
			}
			finally
			{
				// The test database is always removed, whether or not the connection worked, so
				// testing never changes the definition.
				if (testDb != null)
					this.RemoveDatabase(testDb);
			}
		}

		/// <summary>
		/// Add a database pointing at the given connection string.
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="architecture"></param>
		/// <param name="provider"></param>
		public Database AddDatabase(string name, string connectionString, string architecture, string provider)
		{
			// All null arguments are named together in a single exception, for example "Connection
			// String, Provider".
			if (connectionString == null || architecture == null || provider == null)
			{
				string args = "";
				if (connectionString == null)
					args += "Connection String";
				if (architecture == null)
				{
					if (args.Length > 0) args += ", ";
					args += "Architecture";
				}
				if (provider == null)
				{
					if (args.Length > 0) args += ", ";
					args += "Provider";
				}
				throw new ArgumentNullException(args);
			}

			DatabaseClass databaseClass = (DatabaseClass)Enum.Parse(typeof(DatabaseClass), architecture);

			switch (databaseClass)
			{
				case DatabaseClass.AdoDotNet:
				case DatabaseClass.DotNetProvider:
					// The provider string must match an AdoNetDbType name exactly, or Enum.Parse
					// throws.
					AdoNetDatabase newAdoNetDb = AdoNetDatabase.Create(this, (AdoNetDbType)Enum.Parse(typeof(AdoNetDbType), provider), name, connectionString, false);
					base.AddDatabase(newAdoNetDb);
					return newAdoNetDb;
				case DatabaseClass.ArcGIS:
					ArcDatabase newArcDb = ArcDatabase.Create(name, this, (EsriDbType)Enum.Parse(typeof(EsriDbType), provider), connectionString);
					base.AddDatabase(newArcDb);
					return newArcDb;
				case DatabaseClass.XML:
					FolderDatabase newXmlDb = new FolderDatabase(this, name, connectionString);
					base.AddDatabase(newXmlDb);
					return newXmlDb;
				case DatabaseClass.RestEndpoint:
					FeatureServiceDatabase newRestDb = new FeatureServiceDatabase(name, this, connectionString);
					base.AddDatabase(newRestDb);
					return newRestDb;
				case DatabaseClass.Unknown:
				default: throw new ArgumentException("Unknown database class.");
			}
		}

		/// <summary>
		/// Add a database specified in a GIS:Database XML element node.
		/// </summary>
		/// <param name="dbConfiguration">The GIS:Database element node.</param>
        /// <param name="updateConnectionStringCallback">A function that will be invoked if the resulting database is unable to connect, in order to obtain a new connection string.</param>
		protected internal Database AddDatabase(XmlElement dbConfiguration, UpdateConnectionStringEventHandler updateConnectionStringCallback)
		{
			Database addedDatabase = null;
			DatabaseClass architecture = CustomConversions.DatabaseClassStringToDatabaseClass(dbConfiguration.GetAttribute("Architecture"));
			try
			{
				switch (architecture)
				{
					case DatabaseClass.ArcGIS:
                        // Checked before the database is created, so a missing license gives a
                        // clear message instead of an ArcObjects failure.
                        if (ArcGisLicenseManager.CheckedOutLicenseLevel == ArcGisLicenseLevel.None)
                            throw new ArcGISLicenseException("Could not load solution.  It requires an available ArcGIS license. If running Studio in standalone mode, check Esri License Checkout Behavior in Edit menu.", null);
                        addedDatabase = ArcDatabase.Create(this, dbConfiguration);
						AddDatabase(addedDatabase);
						break;
                    case DatabaseClass.DotNetProvider:
                        // The legacy DotNetProvider class is upgraded in the XML itself, so the
                        // next save writes AdoDotNet.
                        architecture = DatabaseClass.AdoDotNet;
						dbConfiguration.SetAttribute("Architecture", DatabaseClass.AdoDotNet.ToString());
						goto case DatabaseClass.AdoDotNet;
					case DatabaseClass.AdoDotNet:
						var adoNetDb = AdoNetDatabase.Create(this, dbConfiguration);
						AddDatabase(adoNetDb);
						addedDatabase = adoNetDb;
						break;
					case DatabaseClass.XML:
						FolderDatabase newXmlDb = new FolderDatabase(this, dbConfiguration);
						AddDatabase(newXmlDb);
						addedDatabase = newXmlDb;
						break;
					case DatabaseClass.RestEndpoint:
						var newRestDb = FeatureServiceDatabase.Create(this, dbConfiguration);
						AddDatabase(newRestDb);
						addedDatabase = newRestDb;
						break;
					default: throw new ArgumentException("Unknown dbase class.");
				}
			}
			catch (CouldNotOpenConnectionException)
			{
                // With no callback, a failed connection is passed straight to the caller.
                if (updateConnectionStringCallback != null)
                {
                    bool abort = false;
                    string connectionString = dbConfiguration.GetAttribute("ConnectionString");
                    bool encryptConnectionString = false;
                    string encrypted = dbConfiguration.GetAttribute("EncryptConnectionString");
                    bool.TryParse(encrypted, out encryptConnectionString);
                    // The callback has to see plain text, so an encrypted string is decrypted
                    // first and encrypted again before being written back.
                    if (encryptConnectionString) //coming from CTDF we need to decrypt the connection string
                        connectionString = DecryptConnectionString(connectionString);
                    //if both provider and type are defined, give preference to provider
                    string provider = dbConfiguration.GetAttribute("Provider");
                    // Provider takes priority; Type is the fallback for elements that only carry
                    // the older attribute.
                    if (String.IsNullOrEmpty(provider))
                        provider = dbConfiguration.GetAttribute("Type");

                    string dbName = dbConfiguration.GetAttribute("Name");

                    updateConnectionStringCallback(this, dbName, architecture, provider, ref connectionString, out abort);


                    // throw keeps the original CouldNotOpenConnectionException and stack when the
                    // user cancels.
                    if (abort)
                        throw;
                    else
                    {
                        if (encryptConnectionString) //we need to encrypt before we put it back in xml
                            connectionString = Database.EncryptConnectionString(connectionString);
                        dbConfiguration.SetAttribute("ConnectionString", connectionString);
                        // Retrying with the edited XML calls the callback again on each failure,
                        // so this repeats until it connects or the user cancels.
                        addedDatabase = AddDatabase(dbConfiguration, updateConnectionStringCallback);
                    }
                }
                else throw;
			}
			return addedDatabase;
		}

		/// <summary>
		/// Change the ConnectionString of the given Database loaded by this TransferDefintion.  
		/// </summary>
		/// <param name="database"></param>
		/// <param name="newConnectionString"></param>
		public void UpdateConnectionString(Database database, string newConnectionString)
		{
			// Set the connection string in the database.
			database.ConnectionString = newConnectionString;

			// Save the database.
			XmlDocument document = new XmlDocument();
			// The database and definition state are captured before removal, so settings that
			// refer to this database can be restored by Load.
			XmlElement databaseElement = (database as IPersistable).Save(document);

			// Stash the TransferDef state
			XmlElement transferDef = Save(document);

			// Remove existing database.
			try { RemoveDatabase(database); }
			catch { }

			// Add a new database from the saved state.  (Connection string is now correct.)
			AddDatabase(databaseElement, null);

			// Reload tranfer def.			
			Load(transferDef);
		}

		string[] IConnectionStringInfo.Architectures { get { return this.Architectures; } }
		string[] IConnectionStringInfo.GetProviders(string dbClass) { return GenericTransferDef.GetProviders(dbClass); }
		ConnectionProperty[] IConnectionStringInfo.GetConnectionStringProperties(string dbClass, string provider) { return GenericTransferDef.GetConnectionStringProperties(dbClass, provider); }
	}
}
