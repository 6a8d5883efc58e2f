/*
 * Connects to a geodatabase workspace through ArcObjects and adapts it to the library's database
 * model. Each instance owns a dedicated thread: the constructor opens the workspace there, and
 * members that touch COM objects re-run themselves on it when called from elsewhere. Tables are
 * listed, loaded as RelatedTable objects with their saved XML settings, and joined by the domain
 * and subtype lookup tables gathered while scanning. BuildTransferSet collects object IDs to
 * export, and merges run inside the edit session opened by StartTransaction. Static helpers
 * convert connection strings, map workspace factory class IDs, and cache a WGS84 coordinate system
 * per thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Data;

using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Threading;
using static GARRALIA.Util.Configuration;
using GARRALIA.GeoDb;
using GARRALIA.Maplib.Raster;
using GARRALIA.Project;
using GARRALIA.DataInterchange.Base;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesRaster;

namespace GARRALIA.DataInterchange.ArcGIS
{
    /// <summary>
    /// Base class for arcobjects databases, implements IDatabase and IDisposable
    /// </summary>
    public partial class ArcDatabase : Database, IArcGisLicensedDatabase, IDatabaseRelationships, IDatabaseTransactions
    {

		/// <summary>
		/// Kinds reported by UnderyingDbType; Invalid covers any workspace it cannot classify.
		/// </summary>
		public enum GeoDatabaseType 
        { 
            Access,
            File,
            Oracle,
            SqlServer,
            Informix,
            DB2,
            Invalid
        }

        /// <summary>
        /// Runs this database's ArcObjects calls. A member called from another thread invokes its
        /// work here and waits for the result.
        /// </summary>
        public readonly DedicatedThread ArcObjectsThread;

        /// <summary>
        /// The opened workspace; released on dispose.
        /// </summary>
        protected IWorkspace _workspace;
        /// <summary>
        /// Null when the workspace cannot be edited, in which case the constructor switches merging
        /// off.
        /// </summary>
        protected IWorkspaceEdit _workspaceEdit;
        /// <summary>
        /// Settings passed to Load. Table settings are looked up among its "Table" children by
        /// name.
        /// </summary>
        protected XmlElement _databaseSettings;

        #region Properties

        private const string PROVIDER_ACCESS = "Access";
        private const string PROVIDER_FILE = "FileGdb";
        private const string PROVIDER_SDE = "SDE";

        public static Guid TypeToClassID(EsriDbType type)
        {
            // Maps each known provider to its workspace factory class ID. Unknown, and any value
            // not listed, get a new random Guid on each call, which matches no factory; values not
            // listed are also logged.
            switch (type)
            {
                case EsriDbType.Access:
                    return new Guid("{DD48C96A-D92A-11D1-AA81-00C04FA33A15}");

                case EsriDbType.FileGdb:
                    return new Guid("{71FE75F0-EA0C-4406-873E-B7D53748AE7E}");

                case EsriDbType.SDE:
                    return new Guid("{D9B4FA40-D6D9-11D1-AA81-00C04FA33A15}");

                case EsriDbType.Shape:
                    return new Guid("{A06ADB96-D95C-11D1-AA81-00C04FA33A15}");

                case EsriDbType.RasterFolder:
                    return new Guid("{4c91d963-3390-11d2-8d25-0000f8780535}");

                case EsriDbType.Unknown:
                    return Guid.NewGuid();
            }

            Logger.LogError("Invalid EsriDbType:" + type);
            return Guid.NewGuid();
        }

        public static EsriDbType TypeFromClassID(Guid classID)
        {
            // Reverse mapping by comparing against each known class ID. Anything else is logged
            // and reported as Unknown; Unknown's own ID cannot match because it is random each
            // time.
            if (classID.Equals(TypeToClassID(EsriDbType.Access)))
            {
                return EsriDbType.Access;
            }
            else if (classID.Equals(TypeToClassID(EsriDbType.FileGdb)))
            {
                return EsriDbType.FileGdb;
            }
            else if (classID.Equals(TypeToClassID(EsriDbType.SDE)))
            {
                return EsriDbType.SDE;
            }
            else if (classID.Equals(TypeToClassID(EsriDbType.Shape)))
            {
                return EsriDbType.Shape;
            }
            else if (classID.Equals(TypeToClassID(EsriDbType.RasterFolder)))
            {
                return EsriDbType.RasterFolder;
            }

            Logger.LogError("Unknown ESRI workspace factory class ID: " + classID.ToString());
            return EsriDbType.Unknown;
        }

        /// <summary>
        /// Creates the factory by CLSID through COM. A type with no registered factory, such as
        /// Unknown with its random Guid, fails here rather than later. Mono has no COM: creating the
        /// type it gives for any CLSID aborts the process, so there it fails as an unregistered class.
        /// </summary>
        protected static IWorkspaceFactory WorkspaceFactoryFactory(EsriDbType dbType)
        {
            if (Type.GetType("Mono.Runtime") != null)
                throw new COMException("Retrieving the COM class factory for component with CLSID " + ArcDatabase.TypeToClassID(dbType).ToString("B") + " failed: class not registered (ArcGIS is not installed).", unchecked((int)0x80040154));
            return (IWorkspaceFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(ArcDatabase.TypeToClassID(dbType)));
        }

        /// <summary>
        /// Creates a database from its saved settings.
        /// </summary>
        public static ArcDatabase Create(TransferDef transferDef, XmlElement databaseSettings)
        {
            // Settings are mandatory. Provider is read first, and Type is used when Provider is
            // absent or empty.
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("Database settings cannot be null.");
            }

            string provider = databaseSettings.GetAttribute("Provider");
            if (String.IsNullOrEmpty(provider))
            {
                provider = databaseSettings.GetAttribute("Type");
            }
            // Parsing ignores case, so Provider="filegdb" selects FileGdb; an unrecognised name
            // throws.
            EsriDbType type = (EsriDbType)Enum.Parse(typeof(EsriDbType), provider, true);

            bool encrypted = false;
            // A missing or unparsable EncryptConnectionString leaves the string treated as plain
            // text.
            if (databaseSettings.HasAttribute("EncryptConnectionString"))
            {
                Boolean.TryParse(databaseSettings.GetAttribute("EncryptConnectionString"), out encrypted);
            }

            string connectionString = databaseSettings.GetAttribute("ConnectionString");
            if (encrypted)
            {
                connectionString = DecryptConnectionString(connectionString);
            }

            ArcDatabase database = Create(databaseSettings.GetAttribute("Name"), transferDef, type, connectionString);
            // Records whether the connection string was stored encrypted.
            database.StoreConnectionStringEncrypted = encrypted;
            return database;
        }

        public static ArcDatabase Create(string name, TransferDef transferDef, EsriDbType type, string connectionString)
        {
            // Passes no settings, so no saved table configuration is loaded.
            return Create(name, transferDef, type, connectionString, null);
        }

        public static ArcDatabase Create(string name, TransferDef transferDef, EsriDbType type, string connectionString, XmlElement databaseSettings)
        {
            ArcDatabase database;
            // SDE connections get the versioned subclass; all other providers get this class.
            if (type == EsriDbType.SDE)
            {
                database = new ArcVersionedDatabase(name, transferDef, type, connectionString);
            }
            else
            {
                database = new ArcDatabase(name, transferDef, type, connectionString);
            }

            if (databaseSettings != null)
            {
                // Settings are applied only after the constructor has opened the workspace.
                database.Load(databaseSettings);
            }

            return database;
        }

        private EsriDbType _type;

        private string _connectionString;
        /// <summary>
        /// Connection string
        /// </summary>
        public override string ConnectionString
        {
            // The setter only stores the text; the workspace is not reopened.
            get { return _connectionString; }
            set { _connectionString = value; }
        }

		/// <summary>
		/// Returns a value indicating the database architecture
		/// </summary>
		public override DatabaseClass Architecture
		{
			get { return DatabaseClass.ArcGIS; }
		}

        /// <summary>
        /// Gets the maximum identifier (attribute or table) name length
        /// </summary>
        /// <value></value>
        public override int MaxIdentifierLength
        {
            get
            {
                return 30;
            }
        }

        public override bool ConnectionIsOk
        {
            get
            {
                // True when the table list can be read, false on any exception.
                try
                {

                    // Try to load AvailableRootLevelTables;
                    TableList tblList = this.AvailableRootLevelTables;

                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The workspace's delimited-identifier characters, placed around table query names; null
        /// when the workspace has no SQL syntax.
        /// </summary>
        protected string _sqlPrefix = null;
        protected string _sqlSuffix = null;

        /// <summary>
        /// Default constructor, Creates and connects to the database.  Throws an
        /// exception if the database cannot be connected to.
        /// </summary>
        /// <param name="name">Database Name</param>
        /// <param name="type">database type</param>
        /// <param name="connectionString">connection string for the database to be used.
        /// This connection string is specific to each database type.  For access databases,
        /// the connection string is the full file path of the database.  Other database types
        /// do not support automatic data mining.</param>
        internal ArcDatabase(string name, TransferDef transferDef, EsriDbType type, string connectionString) :
            this(name, transferDef, type, connectionString,
            DatabaseCapabilities.SupportsSpatialSelection |
            DatabaseCapabilities.SupportsMerging)
        {
        }

        /// <summary>
        /// Coded-value domains referenced by loaded tables, one per name. AddDomainTables turns
        /// each into a DomainTable, and Dispose releases them.
        /// </summary>
        protected internal List<IDomain> _referencedDomains = new List<IDomain>();
        /// <summary>
        /// Subtype lookup tables built while scanning; AddDomainTables adds them to the database.
        /// </summary>
        protected internal List<ITable> _subtypeDomainTables = new List<ITable>();
        /// <summary>
        /// Cleared when the workspace cannot be edited; Validate then rejects merge settings.
        /// </summary>
        private bool _supportsMerging = true;
        /// <summary>
        /// Dataset name enumeration that FindDatasetType creates on first use and reuses
        /// afterwards.
        /// </summary>
        private ESRI.ArcGIS.Geodatabase.IEnumDatasetName _dsNames = null;
        /// <summary>
        /// Subset enumerations of feature datasets, cached by dataset name for FindDatasetType.
        /// </summary>
        private SortedList<string, IEnumDatasetName> _featureDatasets = new SortedList<string, IEnumDatasetName>();

        internal ArcDatabase(  string name, TransferDef transferDef, EsriDbType type, string connectionString,    DatabaseCapabilities capabilities    )
            : base(name, transferDef, capabilities)
        {
		
            DedicatedThreadTask threadTask = null;

            // The thread is created before anything else so the workspace can be opened on it.
            ArcObjectsThread = new DedicatedThread("AO Thread for DB: " + name);

            try
            {

                _type = type;
                _connectionString = connectionString;
                
                // The opening work runs as one task on the dedicated thread, and the constructor
                // continues after Invoke.
                ArcObjectsThread.Invoke(threadTask ?? (threadTask = new DedicatedThreadTask(delegate
                {

                    IWorkspaceFactory workspaceFactory = WorkspaceFactoryFactory(type);

                    IPropertySet properties = PropertySetFromConnectionString(connectionString);

               
                    try
                    {

                        // ## check connection properties for user & password
                        SortedList<string, string> connProps = ConnectionStringToComponents(connectionString);
                        if (workspaceFactory.WorkspaceType == esriWorkspaceType.esriRemoteDatabaseWorkspace )
                        {

                            // DBMS authentication_mode does not require url property.

                            if ((connProps.ContainsKey("Authentication_Mode") && "DBMS".Equals(connProps["Authentication_Mode"]))
                                || (connProps.ContainsKey("User") && !String.IsNullOrEmpty(connProps["User"])))
                            {
                                if (connProps.ContainsKey("Password") && String.IsNullOrEmpty(connProps["Password"]))
                                {
                                    throw new Exception("Both username and password are required for an ArcSDE connection.");
                                }
                            }
 
                        }

                        _workspace = workspaceFactory.Open(properties, 0);

                    }
                    catch (COMException e)
                    {
                        // The error code is read as unsigned so it can be compared with the
                        // hexadecimal literal. This code gets a message about the database path;
                        // any other COM error or exception gets a generic message.
                        uint ec = (uint)e.ErrorCode;

                        if (ec == 0x80040213)
                        {
                            throw new CouldNotOpenConnectionException("Could not open workspace connection, if this is a personal geodatabase please verify the path is correct.", e);
                        }

                        throw new CouldNotOpenConnectionException("Could not open workspace connection", e);

                    }
                    catch (Exception e)
                    {
                        throw new CouldNotOpenConnectionException("Could not open workspace connection", e);
                    }

                    // Editable workspaces keep their edit interface for merges; others become
                    // export-only.
                    if (_workspace is ESRI.ArcGIS.Geodatabase.IWorkspaceEdit)
                    {
                        _workspaceEdit = (IWorkspaceEdit)_workspace;
                    }
                    else
                    {
                        _supportsMerging = false;
                        TransferConfiguration = TransferFlags.Export;
                    }

                    CPName = Name;       // Must be done before scanning to avoid duplicate table names.


                    // Read once, so every RelatedTable built later can delimit its query name.
                    if (_workspace is ESRI.ArcGIS.Geodatabase.ISQLSyntax)
                    {
                        ESRI.ArcGIS.Geodatabase.ISQLSyntax sqlSyntax = (ESRI.ArcGIS.Geodatabase.ISQLSyntax)_workspace;
                        _sqlPrefix = sqlSyntax.GetSpecialCharacter(ESRI.ArcGIS.Geodatabase.esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
                        _sqlSuffix = sqlSyntax.GetSpecialCharacter(ESRI.ArcGIS.Geodatabase.esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
                    }

                })));
            

            
            }
            catch(Exception)
            {
                // A failed connection disposes the partly built database, including its thread,
                // before rethrowing.
                Dispose();
                throw;
            }

        }
		
	
        protected override void Dispose(bool disposing)
		{
			// The base cleanup runs first. Then the workspace and every referenced domain are
			// released, with errors ignored. The thread is disposed only when disposing is true.
			if (!_isDisposed)
			{
				base.Dispose (disposing);

				try
				{
					if (_workspace != null)
					{
						Marshal.FinalReleaseComObject(_workspace);
						_workspace = null;
					}

					foreach (IDomain domain in _referencedDomains)
					{
						Marshal.FinalReleaseComObject(domain);
					}

					_referencedDomains.Clear();
				}
				catch { }

				if (disposing)
				{
					ArcObjectsThread.Dispose();
				}
			}
		}

        public static string[] AvailableProviders
        {
            get
            {
                // Provider names offered to callers. They match EsriDbType names, so each one
                // parses in Create.
                return new string[]{PROVIDER_ACCESS, PROVIDER_FILE, PROVIDER_SDE};
            }
        }

       public new static ConnectionProperty[] ConnectionPropertiesForProvider(string provider)
        {
            // Describes the connection fields each provider needs; an unknown provider gets none.
            // INSTANCE and VERSION come with default values for SDE.
            switch(provider)
            {
                case ArcDatabase.PROVIDER_ACCESS:
                    return new ConnectionProperty[] { new ConnectionProperty("DATABASE", true) };

                case ArcDatabase.PROVIDER_SDE:
                    {
                        // These two properties have their choices listed on request by
                        // connectionProperty_EnumerableValuesRequested.
                        ConnectionProperty authMode = new ConnectionProperty("AUTHENTICATION_MODE");
                        authMode.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(connectionProperty_EnumerableValuesRequested);

                        ConnectionProperty version = new ConnectionProperty("VERSION", "sde.DEFAULT");
                        version.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(connectionProperty_EnumerableValuesRequested);

                        return new ConnectionProperty[] {   new ConnectionProperty("SERVER"), 
                                                            new ConnectionProperty("DATABASE"),
                                                            new ConnectionProperty("INSTANCE", "5151"),
                                                            new ConnectionProperty("USER"),
                                                            new ConnectionProperty("PASSWORD", false, true, false),
                                                            version,
                                                            authMode
                                                        };
                    }


                case ArcDatabase.PROVIDER_FILE:
                    return new ConnectionProperty[] { new ConnectionProperty("DATABASE", false, false, true) };
            }

            return new ConnectionProperty[] { };
        }

        private static List<string> connectionProperty_EnumerableValuesRequested(ConnectionProperty ths, string connectionString)
        {
            // Supplies the choices for enumerable connection properties: an empty entry and "OSA"
            // for authentication mode, and the server's version names for VERSION. Other property
            // names get an empty list.
            List<string> returnList = new List<string>();

            switch (ths.Name)
            {
                case "AUTHENTICATION_MODE":
                    {
                        returnList.Add("");
                        returnList.Add("OSA");
                        break;
                    }

                case "VERSION":
                    {
                        IEnumVersionInfo versions = null;
                        try
                        {
                            IWorkspaceFactory factory = WorkspaceFactoryFactory(EsriDbType.SDE);

                            // ## connectionString might contain VERSION... If it does, use "default" instaed.
                            if (connectionString.ToUpper().Contains(";VERSION"))
                            {
                                string stringPrefix = connectionString.Remove(connectionString.IndexOf(";VERSION"));
                                string stringSuffix = connectionString.Substring(connectionString.IndexOf(";VERSION") + 1);
                                
                                if (stringSuffix.Contains(";"))
                                {
                                    stringSuffix = stringSuffix.Substring(stringSuffix.IndexOf(';'));
                                }
                                else
                                {
                                    stringSuffix = "";
                                }

                                connectionString = stringPrefix + stringSuffix;
                            }

                            // ## we need to connect with a default version, then read other versions.
                            connectionString = connectionString + "VERSION=DEFAULT;";

                            IPropertySet propSet = PropertySetFromConnectionString(connectionString);
                            IVersionedWorkspace workspace = (IVersionedWorkspace)factory.Open(propSet, 0);

                            versions = workspace.Versions;
                            IVersionInfo version;
                            while ((version = versions.Next()) != null)
                            {
                                returnList.Add(version.VersionName);
                            }
                        }
                        catch { /* don't crash, we'll get it on the next attempt */ }
                        finally
                        {
                            // After any failure, the list holds the versions read so far, possibly
                            // none; the enumeration is released in finally.
                            if (versions != null)
                            {
                                Marshal.FinalReleaseComObject(versions);
                            }
                        }
                        break;
                    }

            }

            return returnList;
        }

        #region
        /// <summary>
        /// Creates a connection string (suitable for passing to
        /// the constructor) given the corresponding key-value pairs
        /// using the customary delimiter (;).
        /// </summary>
        /// <param name="propertySet"></param>
        /// <returns></returns>
        public static string PropertySetToConnectionString(IPropertySet propertySet)
        {
            // Byte-array values are stored as "ENCODED_BINARY|" followed by Base64 so they survive
            // as text. Components go through a SortedList, so keys come out sorted and a repeated
            // key throws.
            object bnames, bvals;
            propertySet.GetAllProperties(out bnames, out bvals);
            string[] names = (string[])bnames; object[] vals = (object[])bvals;

            SortedList<string, string> componentList = new SortedList<string, string>();

            for (int i = 0; i < names.Length; i++)
            {
                if (vals[i].GetType() == typeof(Byte[]))
                {
                    componentList.Add(names[i], "ENCODED_BINARY|" + Convert.ToBase64String((byte[])(vals[i])));
                }
                else
                {
                    componentList.Add(names[i], vals[i].ToString());
                }
            }

            return ConnectionStringFromComponents(componentList);
        }

        /// <summary>
        /// Create an IPropertySet interface from a GARRALIA-style connection
        /// string (not the same as an OLEConnectionString)
        /// </summary>
        /// <param name="connectionString">A complete connection
        /// string (see ESRI documentation for specifics)
        /// </param>
        /// <returns>An IPropertySet that can be passed to
        /// oIWorkspaceFactory.Open() to open the workspace</returns>
        public static IPropertySet PropertySetFromConnectionString(string connectionString)
        {
            IPropertySet properties = new ESRI.ArcGIS.esriSystem.PropertySet();

            // The reverse of PropertySetToConnectionString: values with the "ENCODED_BINARY|"
            // marker are decoded from Base64, so "ENCODED_BINARY|AQI=" becomes the bytes 1 and 2;
            // all other values are set as strings.
            SortedList<string, string> componentList = ConnectionStringToComponents(connectionString);

            foreach (KeyValuePair<string, string> kvp in componentList)
            {
                if (kvp.Value.StartsWith("ENCODED_BINARY|"))
                {
                    string subValue = kvp.Value.Substring("ENCODED_BINARY|".Length);
                    properties.SetProperty(kvp.Key, Convert.FromBase64String(subValue));
                }
                else
                {
                    properties.SetProperty(kvp.Key, kvp.Value);
                }
            }

            return properties;
        }

        /// <summary>
        /// Creates a user readable name for a workspace.
        /// </summary>
        public static string DatabaseNameFromWorkspace(IWorkspace workspace)
        {
            // A null workspace gives null.
            if (workspace == null)
            {
                return null;
            }

            string name;
            switch (workspace.Type)
            {
                case esriWorkspaceType.esriFileSystemWorkspace:
                    // A path ending in a separator names a raster folder, so "C:\data\rasters\"
                    // gives "Raster folder: rasters".
                    if (workspace.PathName.EndsWith("\\") || workspace.PathName.EndsWith("//"))
                    {
                        name = "Raster folder: " + Path.GetFileNameWithoutExtension(workspace.PathName.TrimEnd("/\\".ToCharArray()));
                    }
                    else
                    {
                        name = "Folder: " + Path.GetFileNameWithoutExtension(workspace.PathName);
                    }
                    break;

                case esriWorkspaceType.esriLocalDatabaseWorkspace:
                    // A local geodatabase is named by the file or folder name of its DATABASE
                    // property.
                    name = Path.GetFileName((string)workspace.ConnectionProperties.GetProperty("DATABASE"));
                    break;

                case esriWorkspaceType.esriRemoteDatabaseWorkspace:
                    object bnames, bvals;
                    workspace.ConnectionProperties.GetAllProperties(out bnames, out bvals);
                    object[] names = (object[])bnames; object[] vals = (object[])bvals;

                    Dictionary<string, string> properties = new Dictionary<string, string>();
                    for (int i = 0; i < names.Length; i++)
                    {
                        properties.Add(names[i].ToString(), vals[i].ToString());
                    }

                    name = "";
                    // Remote names join SERVER, INSTANCE and DATABASE with dots, as in
                    // "gis1.5151.prod"; without DATABASE only the first two are used. Otherwise
                    // every property value except the password is joined with dots, with URL
                    // values in brackets.
                    if (properties.ContainsKey("SERVER") && properties.ContainsKey("INSTANCE") && properties.ContainsKey("DATABASE"))
                    {
                        name = (string)workspace.ConnectionProperties.GetProperty("SERVER");
                        name = name + "." + (string)workspace.ConnectionProperties.GetProperty("INSTANCE");
                        name = name + "." + (string)workspace.ConnectionProperties.GetProperty("DATABASE");
                    }
                    else if (properties.ContainsKey("SERVER") && properties.ContainsKey("INSTANCE"))
                    {
                        name = (string)workspace.ConnectionProperties.GetProperty("SERVER");
                        name = name + "." + (string)workspace.ConnectionProperties.GetProperty("INSTANCE");
                    }
                    else
                    {
                        foreach (KeyValuePair<string, string> kvp in properties)
                        {
                            switch (kvp.Key.ToUpper())
                            {
                                case "PASSWORD":
                                    continue;
                                case "URL":
                                    name = name + "[" + kvp.Value + "].";
                                    continue;
                            }

                            name = name + kvp.Value + ".";
                        }
                    }

                    name = name.TrimEnd(new char[] { '.' });
                    break;

                default:
                    throw new ArgumentException("Unsupported Workspace Type");
            }

            // An empty result falls back to the workspace path.
            if (name == null || name.Length == 0)
            {
                name = workspace.PathName;
            }

            return name;
        }
        #endregion

        public ArcDatabase.GeoDatabaseType UnderyingDbType
        {
            get
            {
                // A disposed database throws rather than touch a released workspace.
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                GeoDatabaseType returnType = GeoDatabaseType.Invalid;

                // Classification always runs on the dedicated thread. A branch that returns early
                // keeps its type; every other path ends as Invalid.
                ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate
                {

                        switch (_workspace.Type)
                        {
                            case esriWorkspaceType.esriFileSystemWorkspace:
                                returnType = GeoDatabaseType.Invalid;
                                break;
                            case esriWorkspaceType.esriLocalDatabaseWorkspace:
                                // Local workspaces are told apart by provider name, Access or
                                // FileGdb.
                                switch (Provider)
                                {
                                    case PROVIDER_ACCESS: returnType = GeoDatabaseType.Access; return;
                                    case PROVIDER_FILE: returnType = GeoDatabaseType.File; return;
                                    default: returnType = GeoDatabaseType.Invalid; break;
                                }
                                break;
                            case esriWorkspaceType.esriRemoteDatabaseWorkspace:
                                // should be one of SDE SQL Server, SDE Oracle, SDE Informix, or SDE DB2
                                ISQLSyntax sqlSyntax = (ISQLSyntax)_workspace;
                                IEnumBSTR sqlReservedWords = sqlSyntax.GetKeywords();
                                string word;

                                try
                                {
                                    while ((word = sqlReservedWords.Next()) != null)
                                    {
                                        switch (word)
                                        {
                                            case "ACCESS": returnType = GeoDatabaseType.Oracle; return; 
                                            case "AUTHORIZATION": returnType = GeoDatabaseType.SqlServer; return; 
                                        }
                                    }
                                }
                                finally
                                {
                                    Marshal.FinalReleaseComObject(sqlReservedWords);
                                }

                                break;
                        }

                        returnType = GeoDatabaseType.Invalid;
                }));

                return returnType;
            }
        }


        public IWorkspace Workspace
        {
            get { return _workspace; }
        }
		
        /// <summary>
        /// Returns a TableList containing layer/table names in the geodatabase.
        /// </summary>
        public override TableList AvailableRootLevelTables
        {
            get
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }
     
                TableList returnList = new TableList();

                // Called from another thread, the property is read on the dedicated thread and
                // that list is returned.
                if (!ArcObjectsThread.IsCurrentThread) 
                {
                    ArcObjectsThread.Invoke(
                        new DedicatedThreadTask(delegate { returnList = AvailableRootLevelTables; }));

                    return returnList; 
                }

                if (_workspace == null)
                {
                    throw new InvalidOperationException("ArcDatabase::AvailableRootLevelTables: Null workspace");
                }

                // Enumerates every dataset name. The contents of feature datasets are flattened
                // into the result.
                IEnumDatasetName datasetNames = _workspace.get_DatasetNames(esriDatasetType.esriDTAny);
                if (datasetNames == null)
                {
                    return returnList;
                }

                returnList.AddRange(GetAvailableRootLevelTables(datasetNames));

                if (datasetNames != null)
                {
                    Marshal.FinalReleaseComObject(datasetNames);
                }

                return returnList;
            }
        }

        private TableList GetAvailableRootLevelTables(IEnumDatasetName datasetNames)
        {
            // Walks a dataset name enumeration into a flat table list, recursing into feature
            // datasets.
            if (_isDisposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
       
            TableList returnList = new TableList();

            IDatasetName name;
            while ((name = datasetNames.Next()) != null)
            {
                esriDatasetType type;
                try
                {
                    // Names whose type cannot be read are skipped.
                    type = name.Type;
                }
                catch
                {
                    continue;
                }

                switch (type)
                {
                    case esriDatasetType.esriDTFeatureDataset:

                        IEnumDatasetName subsetNames = null;
                        try
                        {
                            // The contents of a feature dataset are added as if they sat at the
                            // root. A failure is logged, and the rest of the listing continues.
                            subsetNames = name.SubsetNames;

                            returnList.AddRange(GetAvailableRootLevelTables(subsetNames));
                            if (subsetNames != null)
                            {
                                Marshal.FinalReleaseComObject(subsetNames);
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogError("Could not read subsets for: " + name.Name + ".\r\n" + e.ToString());
                        }

                        break;

                    case esriDatasetType.esriDTFeatureClass:
                    case esriDatasetType.esriDTTable:
                        // Feature classes and tables are listed once per name. Raster datasets and
                        // catalogs are added without that check, and other kinds are left out.
                        if (!returnList.Contains(RelatedTable.GetTableNameFromDataset(name)))
                        {
                            returnList.Add(new TableListItem(RelatedTable.GetTableNameFromDataset(name)));
                        }
                        break;

                    case esriDatasetType.esriDTRasterDataset:
                    case esriDatasetType.esriDTRasterCatalog:
                        returnList.Add(new TableListItem(RelatedTable.GetTableNameFromDataset(name)));
                        break;
                    default:
                        break;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns a TableList containing the names of tables that are related
        /// to the specified layer.  Optimum call to find the names of
        /// derived tables.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override TableList GetChildrenForTable(string name)
        {
            // Lists by name the tables linked to the named table through its relationship classes.
            // An unknown name, or a workspace without feature access, gives an empty list.
            if (_isDisposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
        
            TableList returnList = new TableList();

            if (!ArcObjectsThread.IsCurrentThread)
            {

                ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate
                {
                    returnList = GetChildrenForTable(name);
                }));

                return returnList;
            }

            if (!(_workspace is IFeatureWorkspace))
            {
                return returnList;
            }

            IObjectClass objectClass;

            try
            {
                objectClass = (IObjectClass)((IFeatureWorkspace)_workspace).OpenTable(name);
            }
            catch
            {
                return returnList;
            }

            IEnumRelationshipClass relationshipClasses = objectClass[esriRelRole.esriRelRoleAny];

            if (relationshipClasses == null)
            {
                return returnList;
            }
            
            IRelationshipClass relClass;
            while ((relClass = relationshipClasses.Next()) != null)
            {
                string returnTableName = null;

                // The other end of each relationship is listed once. For a relationship class from
                // the table to itself, the origin test matches first and the table lists itself.
                if (((IDataset)relClass.OriginClass).BrowseName == ((IDataset)objectClass).BrowseName)
                {
                    IDataset dataset = relClass.DestinationClass as IDataset;
                    if (dataset != null)
                    {
                        returnTableName = RelatedTable.GetTableNameFromDataset(dataset);
                    }
                }
                else if (((IDataset)relClass.DestinationClass).BrowseName == ((IDataset)objectClass).BrowseName)
                {   
                    IDataset dataset = relClass.OriginClass as IDataset;
                    if (dataset != null)
                    {
                        returnTableName = RelatedTable.GetTableNameFromDataset(dataset);
                    }
                }
                else
                {
                    // A relationship class that names the table at neither end throws.
                    throw new Exception("Should not be here.");
                }

                if (!returnList.Contains(returnTableName))
                {
                    returnList.Add(new TableListItem(returnTableName));
                }
            }

            return returnList;
        }
    

        /// <summary>
        /// Loads tables from the database
        /// </summary>
        /// <param name="tables">a tablelist containing the names of the tables
        /// to be loaded (usually loaded from the project file)
        /// </param>
        /// 
        protected override void LoadTables(TableList tables)
        {
            // The base loads first. Any listed names still absent are then loaded as RelatedTable
            // objects, using the "Table" elements of the saved settings.
            base.LoadTables(tables);
            RecursiveLoadAsRelatedTables(tables, _databaseSettings != null ? _databaseSettings.SelectNodes("Table") : null);
        }

        private void RecursiveLoadAsRelatedTables(TableList tables, XmlNodeList tableSettings)
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
         
            foreach (TableListItem tableListItem in tables)
            {
                try
                {
                    // Names the base already loaded are skipped, so each table is built once.
                    if (base.Tables.Contains(tableListItem.Name))
                    {
                        continue;
                    }

                    XmlElement tableSetting = null;

                    ESRI.ArcGIS.Geodatabase.ITable table;
                    try
                    {
                        table = ((IFeatureWorkspace)_workspace).OpenTable(tableListItem.Name);

                        switch (((IDataset)table).Type)
                        {
                            case esriDatasetType.esriDTFeatureClass:
                            case esriDatasetType.esriDTTable:

                                // Settings are matched by Name, ignoring case. Without a match the
                                // table is scanned with default settings.
                                if (tableSettings != null)
                                {
                                    foreach (XmlNode node in tableSettings)
                                    {
                                        if (node is XmlElement)
                                        {
                                            if (((XmlElement)node).GetAttribute("Name").Equals(tableListItem.Name, StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                tableSetting = (XmlElement)node;
                                                break;
                                            }
                                        }
                                    }
                                }

                                ITable rTable;
                                try
                                {
                                    rTable = new RelatedTable((IDataset)table, this, tableSetting);
                                }
                                catch(Exception e)
                                {
                                    // A table that cannot be built is logged and skipped, but its
                                    // children are still visited.
                                    Logger.LogError("Could not create ArcDatabase.Table: " + tableListItem.Name, e);
                                    break;
                                }

                                base.AddTable(rTable);

                                break;

                            case esriDatasetType.esriDTRelationshipClass:

                                // Relationship classes are also loaded as RelatedTable and read as
                                // tables.
                                IRelationshipClass rClass = (IRelationshipClass)table;

                                if (tableSettings != null)
                                {
                                    foreach (XmlNode node in tableSettings)
                                    {
                                        if (node is XmlElement)
                                        {
                                            if (((XmlElement)node).GetAttribute("Name").Equals(tableListItem.Name, StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                tableSetting = (XmlElement)node;
                                                break;
                                            }
                                        }
                                    }
                                }

                                try
                                {
                                    rTable = new RelatedTable((IDataset)rClass, this, tableSetting);
                                }
                                catch (Exception e)
                                {
                                    Logger.LogError("Could not create ArcDatabase.Table: " + tableListItem.Name, e);
                                    break;
                                }

                                base.AddTable(rTable);

                                break;

                            default:

                                // Other dataset kinds are only logged, together with the type
                                // FindDatasetType reports for the name.
                                Logger.LogError("GARRALIA.DataInterchange.ArcGIS could not load layer: " + tableListItem.Name
                                    + ".  Item type returned: " + FindDatasetType(tableListItem.Name) + ".");

                                break;
                        }

                        // Child entries are loaded the same way, with the same settings nodes.
                        RecursiveLoadAsRelatedTables(tableListItem.Children, tableSettings);
                    }
                    catch (Exception e)
                    {
                        // A name the workspace cannot open is logged and skipped. Anything the
                        // outer handler catches is reported through RaiseLoadError.
                        Logger.LogError("Warning: missing table in database " + Name + " (" + tableListItem.Name + ").", e);
                        continue;
                    }
                }
                catch (Exception e)
                {
                    RaiseLoadError(tableListItem.Name, e.ToString());
                }
            }
        }

        private esriDatasetType FindDatasetType(string browseName)
        {
            // Returns the dataset type for a name by searching the whole workspace; esriDTAny
            // means not found.
            esriDatasetType returnValue = esriDatasetType.esriDTAny;

            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(
                       new DedicatedThreadTask(delegate { returnValue = FindDatasetType(browseName); }));

                return returnValue;
            }

            if (_dsNames == null)
            {
                // The name enumeration is created once and reused by later lookups.
                _dsNames = _workspace.get_DatasetNames(esriDatasetType.esriDTAny);
            }

            returnValue = FindDatasetType(browseName, _dsNames);

            return returnValue;
        }

        private esriDatasetType FindDatasetType(string browseName, IEnumDatasetName dsNames)
        {
            esriDatasetType returnValue = esriDatasetType.esriDTAny;

            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(
                       new DedicatedThreadTask(delegate { returnValue = FindDatasetType(browseName, dsNames); }));

                return returnValue;
            }

            // The shared enumeration is rewound before each search.
            dsNames.Reset();

            IDatasetName name;
            while ((name = dsNames.Next()) != null)
            {
                if (name.Type == esriDatasetType.esriDTFeatureDataset)//feature dataset
                {
                    // Each feature dataset's subset enumeration is cached on first visit and
                    // searched recursively; a match inside it ends the search.
                    if (!_featureDatasets.ContainsKey(name.Name))
                    {
                        _featureDatasets.Add(name.Name, name.SubsetNames);
                    }

                    IEnumDatasetName featClassNames = _featureDatasets[name.Name];

                    esriDatasetType subsetResult = FindDatasetType(browseName, featClassNames);
                    if (subsetResult == esriDatasetType.esriDTAny)
                    {
                        continue;
                    }
                    else
                    {
                        returnValue = subsetResult;
                        break;
                    }
                }

                // Names are compared ignoring case. A feature dataset whose own name matches is
                // reported as a feature dataset only when none of its members matched.
                if (name.Name.Equals(browseName, StringComparison.CurrentCultureIgnoreCase))
                {
                    returnValue = name.Type;
                    break;
                }
            }

            return returnValue;
        }

        public void AddDomainTables()
        {
            // Adds lookup tables for the domains and subtypes collected while scanning, so it must
            // run after the tables are loaded. A domain table is skipped when a table of that name
            // exists; a subtype table is skipped when that same table object is already present.
            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(new DedicatedThreadTask(AddDomainTables));
                return;
            }

            foreach (IDomain domain in _referencedDomains)
            {
                DomainTable domainTable = new DomainTable(domain, this);
                if (!base.Tables.Contains(domainTable.Name))
                {
                    base.AddTable(domainTable);
                }
            }

            foreach (ITable table in _subtypeDomainTables)
            {
                if (!base.Tables.Contains(table))
                {
                    base.AddTable(table);
                }
            }
        }

        public XmlElement GetTableSettingsFromDatabaseSettings(IDataset dataset)
        {
            // Returns the saved "Table" element whose Name exactly equals the dataset's table
            // name, or null. Unlike table loading, case matters here.
            XmlNodeList tableSettings = null;
            if (_databaseSettings != null)
            {
                tableSettings = _databaseSettings.SelectNodes("Table");
            }

            if (tableSettings != null)
            {
                foreach (XmlNode node in tableSettings)
                {
                    if (node is XmlElement)
                    {
                        if (((XmlElement)node).GetAttribute("Name") == RelatedTable.GetTableNameFromDataset(dataset))
                        {
                            return (XmlElement)node;
                        }
                    }
                }
            }

            return null;
        }

	
        public override bool SupportsTableCaching
        {
            get { return false; }
        }

        public override bool SupportsCustomGuidCase
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// Called to create a transferSet instance.  Called in the base class's
        /// BuildTransferSet method.
        /// </summary>
        /// <returns></returns>
        protected override TransferSet BuildTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayerTables)
        {
            // Builds the export set. Tables with explicitly selected keys go first. Then each
            // exported Table adds its own rows, except tables cropped by layer, which are deferred
            // to cropByLayerTables.
            TransferSet transferSet = new TransferSet();

            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(new DedicatedThreadTask(
                    delegate { transferSet = BuildTransferSet(h, args, cropByLayerTables); }));

                return transferSet;
            }


            // ## Add tables with explicitly selected keys
            if (args.SelectedKeys != null)
            {
                foreach (TableTransferList transferList in args.SelectedKeys)
                {
                    // Selected keys of RelatedTable types are used unless the table selects by
                    // where clause. Keys that are already object IDs are taken as given.
                    if (transferList.Table is RelatedTable && transferList.Table.SelectionType != SelectionType.WhereClause)
                    {
                        if (  transferList.KeyAttribute.Name == ((RelatedTable)transferList.Table)._esriTable.OIDFieldName  )
                        {
                            transferSet.Add(transferList);             
                        }
                        else
                        {
                            // Other keys are turned into object IDs with an IN query on the key
                            // column.
                            TableTransferList newTransferList = new TableTransferList(transferList.Table,
                                                                                      transferList.Table.Attributes[((RelatedTable)transferList.Table)._esriTable.OIDFieldName],
                                                                                      null);
                            IDataset dataset = (IDataset)((RelatedTable)transferList.Table)._esriTable;
                            ISQLSyntax sqlSyntax = (ISQLSyntax)(dataset.Workspace);
                            string FUNCtoLOWER = "";

                            // The workspace must support IN; otherwise selecting by a non-OID key
                            // fails the whole build.
                            bool hasSqlIn = (sqlSyntax.GetSupportedPredicates() & (int)esriSQLPredicates.esriSQLPredicates_In) == (int)esriSQLPredicates.esriSQLPredicates_In;
                            // A Guid key stored in a string field is compared in lower case on
                            // both sides.
                            bool keyColIsGuid = transferList.Table.KeyAttribute.DataType == typeof(System.Guid) &&
                                                ((RelatedTable)transferList.Table)._esriTable.Fields.get_Field(
                                                ((RelatedTable)transferList.Table)._esriTable.Fields.FindField(transferList.Table.KeyAttribute.Name)).Type == esriFieldType.esriFieldTypeString;
                             
                            if (!hasSqlIn)
                            {
                                throw new Exception("Table: " + base.Name + "\nCould not select data by non-oid field " + transferList.KeyAttribute.Name + ".  Data source does not support SQL IN syntax.");
                            }
                            
                            if(keyColIsGuid)
                            {
                                FUNCtoLOWER = sqlSyntax.GetFunctionName(esriSQLFunctionName.esriSQL_LOWER);
                            }

                            string whereClause = "";

                            if (transferList.Count == 0)
                            {
                                // An empty key list becomes "0 = 1", which matches no row.
                                whereClause = "0 = 1";
                            }
                            else if (keyColIsGuid)
                            {
                                whereClause = FUNCtoLOWER + "(" +  transferList.Table.KeyAttribute.QueryName + ") IN (";
                            }
                            else
                            {
                                whereClause = transferList.Table.KeyAttribute.QueryName + " IN (";
                            }

                            // Null keys are skipped. Text keys are quoted with embedded quotes
                            // doubled, and logical keys are cut to their first character. Keys "A"
                            // and "O'Neil" on a text column give CODE IN ('A', 'O''Neil').
                            foreach (object transferOid in transferList.KeysToTransfer)
                            {
                                if (transferOid == null)
                                {
                                    continue;
                                }

                                if (keyColIsGuid)
                                {

                                    whereClause += "'" + transferOid.ToString().ToLower().Replace("'", "''") + "', ";

                                }
                                else
                                {
                                    switch (transferList.Table.KeyAttribute.MidaLiaDataType)
                                    {
                                        case GeoDbAttributeType.Double:
                                        case GeoDbAttributeType.Decimal:
                                            whereClause += transferOid.ToString() + ", ";
                                            break;

                                        case GeoDbAttributeType.Logical:
                                            whereClause += "'" + transferOid.ToString().Substring(0, 1).Replace("'", "''") + "', ";
                                            break;

                                        case GeoDbAttributeType.Char:
                                        case GeoDbAttributeType.Memo:
                                        case GeoDbAttributeType.Guid:
                                        case GeoDbAttributeType.UniqueIdentifier:
                                            whereClause += "'" + transferOid.ToString().Replace("'", "''") + "', ";
                                            break;

                                        default:
                                            whereClause += transferOid.ToString() + ", ";
                                            break;
                                    }
                                }
                            }

                            if (transferList.Count != 0)
                            {
                                // The trailing ", " is trimmed before the parenthesis is closed.
                                whereClause = whereClause.TrimEnd(" ,".ToCharArray()) + ")";
                            }

                            IQueryFilter query = new QueryFilter();
                            query.WhereClause = whereClause;
                            // The matching OIDs take the place of the original keys in the set.
                            ICursor cursor = ((RelatedTable)transferList.Table)._esriTable.Search(query, true);

                            IRow row;
                            try
                            {
                                while ((row = cursor.NextRow()) != null)
                                {
                                    newTransferList.AddKeyValue(row.OID);
                                }
                            }
                            catch (Exception e)
                            {
                                throw new Exception("Could not get transfer records for midaliaTable: " + base.Name, e);
                            }

                            transferSet.Add(newTransferList);
                        }
                    }
                }
            }


            // ## Add exportable tables into the set
            int qq = 0;
            foreach (ITable table in base.ExportTables)
            {
                if (table is Table)
                {
                    // Attachment exports take only attachment tables and data-only exports only
                    // the others; other export types take both.
                    if (     (args.ExportType == TransferDefExportType.Attachment && !table.IsAttachmentTable) 
                          || (args.ExportType == TransferDefExportType.DataOnly && table.IsAttachmentTable) 
                        )
                    {
                        continue;
                    }

                    Table midaLiaTable = (Table)table;

                    switch (table.SelectionType)
                    {
                        case SelectionType.All:
                        case SelectionType.IntersectsAoi:
                        case SelectionType.Selected:
                        case SelectionType.WhereClause:

                            // Progress counts the Table instances that reached this point against
                            // all export tables; the second such table out of four gives 50.
                            h.FireUpdate("Building Transfer Set\r\nAdding midaliaTable " + midaLiaTable.Name, 
                                ((++qq) * 100 / (base.ExportTables.Count)));

                            midaLiaTable.AddToTransferSet(h, args, transferSet);
                            break;
                        case SelectionType.IntersectsLayer:
                            // Tables cropped by layer wait until the crop layers' OIDs are known.
                            cropByLayerTables.Add(midaLiaTable);
                            break;
                    }
                }
                else if (table is Database.StaticTable || table is DomainTable)
                {
                    // Static and domain tables export all their rows, so they get an empty key
                    // list.
                    transferSet.Add(new TableTransferList(table, table.KeyAttribute, new object[]{}));
                }
                // ## When exporting tables only, add related tables to queue for transfer
                else if (table is RelatedTable && !transferSet.Contains(table))
                {
                    // Other related tables not yet in the set get an empty list, so they are
                    // present even when no relationship reached them.
                    transferSet.Add(new TableTransferList(table, table.KeyAttribute, new object[]{}));
                }
            }

            return transferSet;
        }

        protected override void AddCropByLayersToTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers, TransferSet transferSet)
        {
            // Only Table instances that belong to this database are processed.
            foreach (ITable table in cropByLayers)
            {
                if (table.Database == this && table is Table)
                {
                    ((Table)table).AddToTransferSet(h, args, transferSet);
                }
            }
        }


        /// <summary>
        /// Executes a stored procedure.  Parameters with null values are omitted and will take
        /// the procedure's default value.
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="parameters"></param>
        public override void ExecuteStoredProcedure(string procedureName, SortedList<string, object> parameters)
        {
            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(new DedicatedThreadTask(
                    delegate { ExecuteStoredProcedure(procedureName, parameters); }));
                return;
            }

            // The workspace must support SQL execution.
            if (!((IWorkspaceProperties2)_workspace)[esriWorkspacePropertyGroupType.esriWorkspacePropertyGroup, 0].IsSupported)
            {
                throw new InvalidOperationException("SQL not supported by database: '" + base.QueryName+ "'");
            }

            string sql;
            // The statement form depends on the DBMS. Parameters come from a SortedList, so the
            // positional forms pass values in key order, and keys must sort in the procedure's
            // parameter order.
            switch (((IDatabaseConnectionInfo2)_workspace).ConnectionDBMS)
            {
                case esriConnectionDBMS.esriDBMS_Informix:
                case esriConnectionDBMS.esriDBMS_DB2:

                    // Informix and DB2 use "call p (1, 2)", and "call p ()" when no parameter has
                    // a value.
                    sql = string.Format("call {0} (", procedureName);

                    foreach (KeyValuePair<string, object> kvp in parameters)
                    {
                        if (kvp.Value != null)
                        {
                            // Values are inserted with ToString and no quoting, so a string
                            // argument must already carry its SQL quotes.
                            sql += kvp.Value.ToString() + ", ";
                        }
                    }
                    sql = sql.TrimEnd(" ,".ToCharArray());

                    sql += ")";

                    break;

                case esriConnectionDBMS.esriDBMS_Oracle:

                    // The Oracle branch wraps the call in a block: "BEGIN p (1, 2); END;".
                    sql = string.Format("BEGIN {0} (", procedureName);

                    foreach (KeyValuePair<string, object> kvp in parameters)
                    {
                        if (kvp.Value != null)
                        {
                            sql += kvp.Value.ToString() + ", ";
                        }
                    }
                    sql = sql.TrimEnd(" ,".ToCharArray());

                    sql += "); END;";

                    break;

                case esriConnectionDBMS.esriDBMS_SQLServer:

                    // The SQL Server form passes named arguments, separated by ", ".
                    sql = procedureName + " ";

                    // Keys are used as parameter names exactly as given, so keys "@a" and "@b"
                    // give "p @a = 1, @b = 2".
                    foreach (KeyValuePair<string, object> kvp in parameters)
                    {
                        if (kvp.Value != null)
                        {
                            sql += kvp.Key + " = " + kvp.Value.ToString() + ", ";
                        }
                    }
                    sql = sql.TrimEnd(" ,".ToCharArray());

                    break;

                default:
                    // Other DBMS kinds are refused.
                    throw new InvalidOperationException("Unknown underlying database type, cannot execute stored procedure.");

            }

            _workspace.ExecuteSQL(sql);
            return;
        }

        /// <summary>
        /// Editor is required as soon as any one loaded table requires it; otherwise Reader is
        /// enough.
        /// </summary>
        public ArcGisLicenseLevel RequiredLicenseLevel
        {
            get
            {
                foreach (ITable table in Tables)
                {
                    if (table is RelatedTable && (((RelatedTable)table).RequiredLicenseLevel == ArcGisLicenseLevel.Editor))
                    {
                        return ArcGisLicenseLevel.Editor;
                    }
                }

                return ArcGisLicenseLevel.Reader;
            }
        }

        public XmlElement DatabaseSettings
        {
            get
            {
                if (_databaseSettings == null)
                {
                    return null;
                }

                // A clone is returned so callers cannot change the stored settings.
                return (XmlElement)(_databaseSettings.Clone());
            }
        }

        public override void Load(XmlElement savedData)
        {
            // Null settings are ignored entirely, and earlier settings are kept.
            if (savedData == null)
            {
                return;
            }
            // Stored before the base load, because table loading reads table settings from this
            // field.
            _databaseSettings = savedData;


            base.Load(savedData);
        }

        public bool WorkspaceIsBeingEdited
        {
            get
            {
                if (!ArcObjectsThread.IsCurrentThread)
                {
                    bool value = false;
                    ArcObjectsThread.Invoke(new DedicatedThreadTask(
                        delegate { value = WorkspaceIsBeingEdited; }));
                    return value;
                }

                if (_workspaceEdit == null)
                {
                    // A non-editable workspace is never being edited.
                    return false;
                }

                return _workspaceEdit.IsBeingEdited();
            }
        }
        #endregion

        public override string Provider
        {
            get 
            {
                // The enum name, such as "FileGdb", which UnderyingDbType compares with the
                // provider constants.
                return _type.ToString();
            }
        }

        public override GARRALIA.Util.Validation.ValidationResult Validate()
        {
            GARRALIA.Util.Validation.ValidationResult result = base.Validate();

            // Merging is refused for non-editable workspaces.
            if (!_supportsMerging && this.Merge)
            {
                result.AddFailedMessage("Database: " + this.Name + " does not support merging.  Please set transfer type to 'Export' or 'None'.",
                    "Transfer Configuration", this);
            }

            return result;
        }

        /// <summary>
        /// One coordinate system per managed thread, so each thread uses its own COM object.
        /// </summary>
        private static readonly SortedList<int, IGeographicCoordinateSystem> _llwgs84 = new SortedList<int, IGeographicCoordinateSystem>();

        public static IGeographicCoordinateSystem LLWgs84
        {
            get
            {
                // Created on each thread's first use, and its false origins and units are set at
                // that time.
                if (!_llwgs84.ContainsKey(System.Threading.Thread.CurrentThread.ManagedThreadId))
                {
                    lock (_llwgs84)
                    {
                        ISpatialReferenceFactory2 factory = (ISpatialReferenceFactory2)new SpatialReferenceEnvironment();
                        _llwgs84.Add(System.Threading.Thread.CurrentThread.ManagedThreadId, factory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984));
                        _llwgs84[System.Threading.Thread.CurrentThread.ManagedThreadId].SetFalseOriginAndUnits(-10000, -10000, 100000);
                        _llwgs84[System.Threading.Thread.CurrentThread.ManagedThreadId].SetZFalseOriginAndUnits(-1000, 100000);
                        _llwgs84[System.Threading.Thread.CurrentThread.ManagedThreadId].SetMFalseOriginAndUnits(0d, 100000);
                    }
                }

                return _llwgs84[System.Threading.Thread.CurrentThread.ManagedThreadId];

            }
        }

        #region IDatabaseDependencies Members

        public List<RelationshipInfo> GetRelationships()
        {
            // Relationships for the whole database cannot be listed.
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        public List<RelationshipInfo> GetRelationships(IAttribute attribute)
        {
            // Attributes from another database are rejected; attributes of tables other than
            // RelatedTable have no relationships.
            if (attribute.Table.Database != this)
            {
                throw new InvalidOperationException("Attribute must belong to the database.");
            }

            if (!(attribute.Table is RelatedTable))
            {
                return new List<RelationshipInfo>();
            }

            List<RelationshipInfo> returnList = new List<RelationshipInfo>();

            RelatedTable table = (RelatedTable)attribute.Table;

            // ## if this is the subtype attribute, create a constraint relationship 
            // to the subtype table and return.

            if (attribute == table.SubtypeAttribute)
            {                
                // The subtype attribute is constrained by the subtype table, with the stored code
                // as value and the name as display.
                StaticTable subtypeTable = table.SubTypeDomains[attribute];

                returnList.Add(new ConstraintRelationshipInfo(
                    attribute, 
                    subtypeTable.Attributes["StoreValue"],
                    subtypeTable.Attributes["DisplayValue"]
                ));
            }
            // ## subtype attributes have constraints involving subtypeAttribute
            else if (table.SubTypeDomains.ContainsKey(attribute))  
            {
                // A field whose domain varies by subtype is constrained by its dependent table.
                // The query limits that table to rows whose SubTypeValue equals the row's subtype
                // attribute.
                StaticTable subtypeTable = table.SubTypeDomains[attribute];

                ConstraintRelationshipInfo info = new ConstraintRelationshipInfo(
                    attribute,
                    subtypeTable.Attributes["StoreValue"],
                    subtypeTable.Attributes["DisplayValue"] );

                info.Query = "SELECT * FROM [*."+subtypeTable.CPName+"] " +
                    "WHERE [*."+subtypeTable.CPName+"."+subtypeTable.Attributes["SubTypeValue"]+"] = {"+
                    table.SubtypeAttribute.CPName+"}";

                returnList.Add(info);
            }
            // ## non-subtype attributes might rely on domain tables
            else if (table.Domains.ContainsKey(attribute) && table.Domains[attribute].Count == 1)
            {
                // A field with exactly one domain is constrained by that domain's table, which
                // AddDomainTables must already have added. Fields with several domains get no
                // domain constraint.
                string tableName = table.DomainStrings[attribute][0];
                ITable referencedTable = base.Tables[tableName];

                returnList.Add( new ConstraintRelationshipInfo(
                       attribute,
                       referencedTable.Attributes["StoreValue"],
                       referencedTable.Attributes["DisplayValue"]
                       ));
            }


            // Origin keys this attribute refers to become constraints that use the same attribute
            // for value and display. Foreign keys that refer to this attribute become plain
            // relationships.
            foreach (IAttribute combo in ArcDatabase.RelatedTable.FindRelatedAttributes(attribute, ArcDatabase.RelatedTable.FindRelatedAttributeType.Combo))
            {
                returnList.Add( new ConstraintRelationshipInfo(
                    attribute,
                    combo,
                    combo
                    ));
            }


            foreach (IAttribute attr in ArcDatabase.RelatedTable.FindRelatedAttributes(attribute, ArcDatabase.RelatedTable.FindRelatedAttributeType.Summary))
            {
                returnList.Add( new RelationshipInfo(
                    attribute,
                    attr
                    ));
            }

            return returnList;

        }

        #endregion

        #region IDatabaseTransactions Members

        public virtual void StartTransaction(System.Data.IsolationLevel isolationLevel)
        {
            // The isolation level is not used. Editing starts without undo and redo, and a
            // workspace that does not enter editing raises an error.
            _workspaceEdit.StartEditing(false);
            
            if (!_workspaceEdit.IsBeingEdited())
            {
                throw new Exception("Unable to start editing database.");
            }
        }

        public virtual void RevertTransaction()
        {
            // Ends the edit session and discards its edits.
            _workspaceEdit.StopEditing(false);
        }

        public virtual void CommitTransaction()
        {
            // Ends the edit session and saves its edits.
            _workspaceEdit.StopEditing(true);
        }

        #endregion
    }
}
