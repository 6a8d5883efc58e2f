/*
 * Base of every database source in a transfer definition. It holds the database's tables and
 * raster layers and handles their XML persistence, validation and change tracking. It also runs
 * the export and merge steps that walk those tables. Export runs through the ExportDbase async
 * wrapper, which calls each exported table's own export in turn; merge visits tables in merge
 * order and hands each matching GeoDb table to Table.MergeDbTable. Connection strings are split,
 * escaped and rebuilt with a backslash convention and may be saved DES-encrypted, and files in the
 * database's temporary directory are embedded in the saved XML and rewritten on load. Subclasses
 * provide the table lists, connection details and transfer-set building.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Project;
using GARRALIA.Project.Selection;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;
using Encryption;

namespace GARRALIA.DataInterchange.Base
{
	public abstract partial class Database : TransferMergeItem, IPersistable, IValidate, IComparable, IDisposable, ISpatialXformable
	{
		#region XML Static Strings

		/// <summary>
		/// Names Save writes for the database element and its connection settings.
		/// </summary>
		public const String XML_ELEMENT_NAME = "Database";
		public const String XML_ENCRYPT_CONNECTION_STRING = "EncryptConnectionString";
		public const String XML_CONNECTION_STRING = "ConnectionString";
		public const String XML_DATABASE_ARCHITECTURE = "Architecture";
		public const String XML_DATABASE_PROVIDER = "Provider";

		// This is just a literal passphrase used to encrypt the connection string.
		// Plain text connection strings are not allowed in the final version of the package.gdb.
		private const String CONNECTION_STRING_ENCRYPTION_KEY = "CONNECTION_STRING_PASSPHRASE_PLACEHOLDER";

		#endregion

		#region Fields (5) 

		/// <summary>
		/// Names of the tables chosen for this database; null means no list is loaded yet, which
		/// makes Load build one.
		/// </summary>
		protected internal TableList _includedTables;
		protected DatabaseCapabilities _capabilities;
		internal TransferDef _transferDef;
		protected internal bool _cacheTables;
		protected XformSpec _spatialTransformation;

		private bool _encryptConnectionString;

		protected Boolean _isDisposed;

		/// <summary>
		/// Wraps ExportDbaseImp for asynchronous export with progress and cancellation; created in
		/// the constructor.
		/// </summary>
		internal readonly AsyncMethodWrapper<Int32, ExportDbaseArgs> ExportDbase;

		#endregion Fields 

		#region Properties (29) 

		/// <summary>
		/// 
		/// </summary>
		public abstract TableList AvailableRootLevelTables { get; }

		/// <summary>
		/// 
		/// </summary>
		public abstract DatabaseClass Architecture { get; }

		/// <summary>
		/// 
		/// </summary>
		public abstract String Provider { get; }

		/// <summary>
		/// 
		/// </summary>
		public abstract int MaxIdentifierLength { get; }
		/// <summary>
		/// 
		/// </summary>
		public abstract Boolean SupportsTableCaching { get; }

		/// <summary>
		/// 
		/// </summary>
		public abstract String ConnectionString { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public abstract Boolean SupportsCustomGuidCase { get; }

		protected internal abstract TransferSet BuildTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers);

		protected internal abstract void AddCropByLayersToTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers, TransferSet transferSet);

		/// <summary>
		/// Scratch directory whose files Save embeds in the XML and Load writes back.
		/// </summary>
		private TempDir _fileDirectory = new TempDir();

		public override String QualifiedQueryName
		{
			get { return this.QueryName; }
		}

		public override IComparable ComparableParent
		{
			get { return this.TransferDef; }
		}

		/// <summary>
		/// The base reports no child tables for any name; the method is virtual so a subclass can
		/// supply them.
		/// </summary>
		public virtual TableList GetChildrenForTable(String name)
		{
			return new TableList();
		}

		public List<String> SchemaNames
		{
			get
			{
				// A schema is the part of a table name before its last dot: "dbo.Parcels" gives
				// "dbo", "a.b.c" gives "a.b", and a name without a dot gives "". Each schema is
				// listed once, in the order first seen.
				List<String> schemaNames = new List<String>();
				foreach (ITable t in this.Tables)
				{
					String schemaName = "";
					if (t.Name.Contains("."))
						schemaName = t.Name.Remove(t.Name.LastIndexOf('.'));
					if (!schemaNames.Contains(schemaName))
						schemaNames.Add(schemaName);
				}
				return schemaNames;
			}
		}

		public TableList IncludedTables
		{
			get
			{
				if (_includedTables == null)
					return new TableList();
				return _includedTables.Clone();
			}
		}

		/// <summary>
		/// A null list installs an empty one and leaves _tables as it is; a real list replaces the
		/// included tables and empties _tables.
		/// </summary>
		protected internal virtual void LoadTables(TableList tables)
		{
			if (tables == null)
			{
				_includedTables = new TableList();
				return;
			}
			_includedTables = tables;
			_tables.Clear();
		}

		public DatabaseCapabilities Capabilities
		{
			get { return _capabilities; }
		}

		public TransferDef TransferDef
		{
			get { return _transferDef; }
		}

		public TempDir FileDirectory
		{
			get { return _fileDirectory; }
		}

		#region DataManagement

		private ITableCollectionInternal _tables = new TableCollection();
		protected IRasterLayerCollectionInternal _rasterLayers = new RasterLayerCollection();

		public virtual Boolean CacheTables
		{
			get { return _cacheTables; }
			set
			{
				_cacheTables = value;
				// Turning caching off asks every table to drop its cached schema; turning it on
				// only changes the flag.
				if (!_cacheTables)
				{
					foreach (ITable t in _tables)
						t.UncacheSchema();
				}
			}
		}
		public ITableCollection Tables
		{
			get { return _tables; }
		}
		/// <summary>
		/// Table names must be unique within a database; a duplicate throws ArgumentException
		/// before anything is added.
		/// </summary>
		protected void AddTable(ITable table)
		{
			if (this.Tables.Contains(table.Name))
				throw new ArgumentException("Table by this name already part of Database");
			_tables.Add(table);
		}

		/// <summary>
		/// The export and merge views are new collections built on each call, filtered by each
		/// table's own flag.
		/// </summary>
		public ITableCollection ExportTables
		{
			get
			{
				ITableCollectionInternal exportTables = new TableCollection();
				foreach (ITable t in _tables)
				{
					if (t.Export)
						exportTables.Add(t);
				}
				return exportTables;
			}
		}

		public ITableCollection MergeTables
		{
			get
			{
				ITableCollectionInternal mergeTables = new TableCollection();
				foreach (ITable t in _tables)
				{
					if (t.Merge)
						mergeTables.Add(t);
				}
				return mergeTables;
			}
		}

		public List<ITable> TablesInMergeOrder
		{
			get
			{
				SortedList<long, ITable> ret = new SortedList<long, ITable>();
				foreach (ITable t in this.Tables)
				{
					if (!t.Merge)
						continue;

					// The sort key is MergeOrder × 10000, raised by one while taken, so equal
					// orders keep the sequence of Tables. Two tables with MergeOrder 2 get keys
					// 20000 and 20001, and one with MergeOrder 3 gets 30000 and follows both.
					// Tables not set to merge are left out.
					long order = t.MergeOrder * 10000;

					while (ret.ContainsKey(order)) order++;

					ret.Add(order, t);
				}

				return new List<ITable>(ret.Values);
			}
		}
		#endregion

		public IRasterLayerCollection RasterLayers
		{
			get { return _rasterLayers; }
		}

		/// <summary>
		/// Exported Raster Layers.
		/// </summary>
		public IRasterLayerCollection ExportRasterLayers
		{
			get
			{
				RasterLayerCollection exRasterLayers = new RasterLayerCollection();
				foreach (IRasterLayer rl in _rasterLayers)
				{
					if (rl.Export)
						exRasterLayers.Add(rl);
				}
				return exRasterLayers;
			}
		}

		public XformSpec SpatialTransformation
		{
			get { return _spatialTransformation; }
			set { _spatialTransformation = value; }
		}

		public XformSpec SpatialTransformationToApply
		{
			// Falls back to the TransferDef's transformation when the database has none of its
			// own.
			get { return _spatialTransformation ?? _transferDef.SpatialTransformation; }
		}

		public virtual Boolean StoreConnectionStringEncrypted
		{
			get { return _encryptConnectionString; }
			set { _encryptConnectionString = value; }
		}

		/// <summary>
		/// Reverses EncryptConnectionString by Base64-decoding the text, then decrypting it with
		/// the same DES provider and the class's fixed passphrase. Text that is not valid Base64
		/// makes Convert.FromBase64String throw FormatException.
		/// </summary>
		protected internal static String DecryptConnectionString(String encryptedString)
		{
			Symmetric sym = new Symmetric(Symmetric.Provider.DES, true);
			Data encrypedData = new Data(Convert.FromBase64String(encryptedString));
			Data passphrase = new Data(CONNECTION_STRING_ENCRYPTION_KEY);
			Data decryptedData = sym.Decrypt(encrypedData, passphrase);
			return decryptedData.Text;
		}

		/// <summary>
		/// The Base64 result is what Save writes as the ConnectionString value when encryption is
		/// on.
		/// </summary>
		public static String EncryptConnectionString(String connectionString)
		{
			Symmetric sym = new Symmetric(Symmetric.Provider.DES, true);
			Data dataToEncrypt = new Data(connectionString);
			Data passphrase = new Data(CONNECTION_STRING_ENCRYPTION_KEY);
			Data encryptedData = sym.Encrypt(dataToEncrypt, passphrase);
			return encryptedData.Base64;
		}
		public List<StoredProcedureDefinition> AfterMergeStoredProcedures
		{
			get;
			private set;
		}

		/// <summary>
		/// Each definition's string parameters are copied into a sorted name-to-value list and
		/// passed to ExecuteStoredProcedure, one procedure at a time in the given order. A repeated
		/// parameter name makes SortedList.Add throw.
		/// </summary>
		public void RunStoredProcedures(IEnumerable<StoredProcedureDefinition> storedProcedures)
		{
			foreach (StoredProcedureDefinition storedProcedure in storedProcedures)
			{
				SortedList<string, object> parameters = new SortedList<string, object>();
				foreach (KeyValuePair<string, string> param in storedProcedure.Parameters) { parameters.Add(param.Key, param.Value); }
				ExecuteStoredProcedure(storedProcedure.StoredProcedureName, parameters);
			}
		}

		/// <summary>
		/// Does nothing in the base; it is virtual so a subclass can run the procedure.
		/// </summary>
		public virtual void ExecuteStoredProcedure(string procedureName, SortedList<string, object> parameters)
		{
		}
		#endregion Properties 

		/// <summary>
		/// 
		/// </summary>
		/// <param name="name"></param>
		/// <param name="transferDef"></param>
		/// <param name="capabilities"></param>
		public Database(String name, TransferDef transferDef, DatabaseCapabilities capabilities)
			: base(name, "[" + name + "]")
		{
			// QueryName is the name in square brackets ("Survey" gives "[Survey]"). It is also
			// this database's QualifiedQueryName and the prefix of each table's qualified query
			// name.
			this.ExportDbase = new AsyncMethodWrapper<Int32, ExportDbaseArgs>(this.ExportDbaseImp);

			this._transferDef = transferDef;
			this._capabilities = capabilities;
			this.AfterMergeStoredProcedures = new List<StoredProcedureDefinition>();
		}

		#region Public Methods

		~Database()
		{
			Dispose(false);
		}
		/// <summary>
		/// Base implementation of IDisposable. Looks like this should be changed...
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose method that should be called by all disposable subclasses. These subclasses
		/// should override this method and call base.Dispose after handling local resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(Boolean disposing)
		{
			if (!this._isDisposed)
			{
				this._isDisposed = true;

				// Only an explicit Dispose disposes the tables and raster layers; the finalizer
				// path just sets the flag, because other managed objects may already have been
				// finalized.
				if (disposing)
				{
					foreach (Table t in _tables)
						t.Dispose();
					foreach (RasterLayer rl in _rasterLayers)
						rl.Dispose();
				}
			}
		}
		protected void RaiseLoadError(string errorObject, string errorMessage)
		{
			_transferDef.RaiseLoadError(errorObject, errorMessage);
		}

		/// <summary>
		/// Utility method to convert a connection string to a sorted list of key / value pairs.
		/// Handles escaped characters and removes quotes around entry values.
		/// </summary>
		/// <param name="escapedConnectionString"></param>
		/// <returns></returns>
		public static SortedList<String, String> ConnectionStringToComponents(String escapedConnectionString)
		{
			// Keys compare ignoring case, and a key that appears again later in the string
			// replaces the earlier value.
			SortedList<String, String> comboList = new SortedList<string,string>(StringComparer.CurrentCultureIgnoreCase);

			// Split on all unescaped semi-colons
			List<String> strList = new List<string>();
			String startStr = escapedConnectionString;
			// Splits at each semicolon not escaped by a backslash, rescanning the rest of the
			// string from its start after every cut (i = -1, then i++). "Server=a;Password=p\;q"
			// gives "Server=a" and "Password=p\;q". An empty trailing piece is dropped.
			for (int i = 0; i < startStr.Length; i++)
			{
				// If the character is a semi-colon and it's not escaped, it is a connection string separator.
				if (startStr[i] == ';' && !IsEscaped(startStr, i))
				{
					strList.Add(startStr.Remove(i));
					startStr = startStr.Substring(i + 1);
					i = -1;
				}
			}
			if (!String.IsNullOrEmpty(startStr))
				strList.Add(startStr);

			// Populate the list
			foreach (var component in strList)
			{
				// Each piece splits at its first '=', and pieces without one are dropped. The
				// value's escapes are undone (\\ to \, \" to ", \; to ; and \= to =), so
				// "Password=p\;q" yields key "Password" and value "p;q".
				int firstEquals = component.IndexOf('=');
				if (firstEquals >= 0 && component.Length >= (firstEquals + 1))
				{
					String val = component.Substring(firstEquals + 1).Replace("\\\\","\\").Replace("\\\"","\"").Replace("\\;",";").Replace("\\=","=");
					if (comboList.ContainsKey(component.Remove(firstEquals)))
						comboList.Remove(component.Remove(firstEquals));
					comboList.Add(component.Remove(firstEquals), val);
				}
			}
			return comboList;
		}

		/// <summary>
		/// Helper method to turn a dictionary of components into a connection string.
		/// Handles escaping of key values and removal of superfluous quotes.
		/// </summary>
		/// <param name="components"></param>
		/// <returns></returns>
		public static String ConnectionStringFromComponents(SortedList<String, String> components)
		{
			// Inverse of ConnectionStringToComponents: each pair ends with ';'. Pairs with a null
			// value are left out, and keys are not escaped. {Password: "p;q"} gives
			// "Password=p\;q;".
			String conn = "";

			foreach (KeyValuePair<string, string> kvp in components)
			{
				var val = kvp.Value;

				if (null != val)
				{
					//backslash must be processed first because it's also the escape character
					if (val.Contains("\\")) val = val.Replace("\\", "\\\\");
					if (val.Contains("\"")) val = val.Replace("\"", "\\\"");
					if (val.Contains(";")) val = val.Replace(";", "\\;");
					if (val.Contains("=")) val = val.Replace("=", "\\=");
					conn += kvp.Key + "=" + val + ";";
				}
			}
			return conn;
		}

		#endregion Public Methods 

		#region Protected Static Methods

		private static Boolean IsPlainFileName(String fileName)
		{
			// Accepts only a bare file name. Empty, ".", ".." and any name that Path.GetFileName
			// would shorten, because it has directory parts, are rejected.
			if (String.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
				return false;
			return Path.GetFileName(fileName) == fileName;
		}

		private static Boolean IsEscaped(String str, int index)
		{
			// Counts the backslashes directly before index; an odd count means the character is
			// escaped. In a\;b the semicolon has one backslash before it and is escaped; in a\\;b
			// it has two and is a separator.
			int count = 0;
			for (int i = index; --i >= 0 && str[i]=='\\'; )
				count++;
			return count % 2 != 0;
		}

		public String UnescapedConnectionString
		{
			get { return UnescapeConnectionString(this.ConnectionString); }
		}



		/// <summary>
		/// Parses the string and joins the unescaped values back as key=value; pairs, sorted by
		/// key, without escaping them again.
		/// </summary>
		public static string UnescapeConnectionString(string connectionString)
		{
			var components = ConnectionStringToComponents(connectionString);

			var unescapedConnectionString = "";
			foreach (var component in components)
			{
				unescapedConnectionString += component.Key + "=" + component.Value + ";";
			}

			return unescapedConnectionString;
		}
		#endregion

		public override String ToString()
		{
			return _name;
		}

		/// <summary>
		/// Makes sure the project has a GeoDb database named after this CPName, then exports each
		/// exported table that the transfer set contains, one after another. Progress from a table
		/// reaches this handle offset by the records exported so far. Cancelling this export
		/// cancels the table export in progress.
		/// </summary>
		private Int32 ExportDbaseImp(AsyncMethodWrapperHandle<Int32, ExportDbaseArgs> h, ExportDbaseArgs args)
		{
			GARRALIA.GeoDb.Project project = args.Project;
			TransferSet transferSet = args.TransferSet;

			if (project.FindDatabase(CPName) == null)
				project.AddDatabase(CPName);
			DBase database = project.FindDatabase(CPName);
			new GARRALIA.GeoDb.Symbology(database.NativePtr);

			Int32 numRecordsExported = 0;
			List<ITable> tables = this.ExportTables.Where(table => transferSet.Contains(table)).ToList();

			foreach (ITable table in tables)
			{
				var instanceId = Guid.NewGuid();

				table.ExportToDbTable.ProgressChanged += delegate(ProgressChangedEventArgs e)
				{
					if (e.InstanceID == instanceId)
						h.FireUpdate(e.Message, e.ProgressPercentage + numRecordsExported);
				};

				h.Cancelled += delegate
				{
					table.ExportToDbTable.Cancel(instanceId);
				};

				table.ExportToDbTable.InvokeAsync(new ExportTableArgs(transferSet[table], database), instanceId);
				numRecordsExported += table.ExportToDbTable.EndInvokeAsync(instanceId);

				// On cancellation the whole export returns 0, even if earlier tables already wrote
				// records.
				if (h.IsCancelled)
					return 0;
			}

			return numRecordsExported;
		}

		#region Protected Methods

		internal void MergeDBase(TransferDefMergeResult result, GARRALIA.GeoDb.Project project, Boolean ppMerge, FullyQualifiedAttributeValue[] constantMergeValues, DBase database)
		{
			// Tables are merged in TablesInMergeOrder. Those with no merge attributes are skipped
			// silently, and those with no GeoDb table of the same CP name are logged and skipped.
			foreach (ITable t in this.TablesInMergeOrder)
			{
				if (t.MergeAttributes.Count == 0)
					continue;
				result.AddToLog("\r\nSearching for " + GARRALIA.Util.Configuration.OEM.ShortName + " table \"" + t.CPName + "\"(" + t.QueryName + ")");
				var table = database.FindTable(t.CPName);

				if (table == null)
				{
					result.AddToLog("No table found...skipping.");
					continue;
				}
				result.AddToLog("Table found.");
				t.MergeDbTable(result, project, ppMerge, constantMergeValues, table);
			}
		}

		#endregion Protected Methods 

		#region IPersistable Members

		public virtual System.Xml.XmlElement Save(XmlDocument document)
		{
			XmlElement dbElement = document.CreateElement(Database.XML_ELEMENT_NAME);
			dbElement.SetAttribute("Name", this._name);
			dbElement.SetAttribute("CPName", this._cpName);

			// With encryption on, the connection string is written encrypted together with the
			// EncryptConnectionString flag; otherwise it is written as plain text and the flag is
			// absent.
			if (StoreConnectionStringEncrypted)
			{
				dbElement.SetAttribute(Database.XML_ENCRYPT_CONNECTION_STRING, Boolean.TrueString);
				dbElement.SetAttribute(Database.XML_CONNECTION_STRING, Database.EncryptConnectionString(this.ConnectionString));
			}
			else
			{
				dbElement.SetAttribute(Database.XML_CONNECTION_STRING, this.ConnectionString);
			}

			dbElement.SetAttribute(Database.XML_DATABASE_ARCHITECTURE, this.Architecture.ToString());
			dbElement.SetAttribute(Database.XML_DATABASE_PROVIDER, this.Provider);

			dbElement.SetAttribute("TransferConfiguration", this.TransferConfigurationString);
			dbElement.SetAttribute("CacheTables", this.CacheTables.ToString());

			if(_spatialTransformation != null)
				dbElement.AppendChild(_spatialTransformation.Save(document));

			// On Load this element is found and installed as an empty list, instead of falling
			// back to AvailableRootLevelTables.
			if (_includedTables != null)
				dbElement.AppendChild(_includedTables.Save(document));
			else
				// An empty table list indicates skip tables. If the database file is opened without scanning.
				dbElement.AppendChild(document.CreateElement("TableList"));

			foreach (ITable t in _tables)
			{
				if (!(t is IPersistable))
					continue;
				IPersistable it = (IPersistable)t;

				XmlElement tableElement;
				tableElement = it.Save(document);

				if (tableElement != null)
					dbElement.AppendChild(tableElement);
			}

			foreach (IRasterLayer rl in _rasterLayers)
			{
				if (!(rl is IPersistable))
					continue;
				IPersistable it = (IPersistable)rl;

				XmlElement rasterElement;
				rasterElement = it.Save(document);

				if (rasterElement != null)
					dbElement.AppendChild(rasterElement);
			}

			// handle the temp directory stuff
			if (Directory.Exists(this.FileDirectory.Path))
			{
				// Each temp file becomes a File element named after the part of its path after the
				// last backslash. Its text content is stored through
				// CustomConversions.StringToBase64String and decoded on Load with
				// Convert.FromBase64String.
				foreach (string fileName in Directory.GetFiles(this.FileDirectory.Path))
				{
					XmlElement fileElement = document.CreateElement("File");
					dbElement.AppendChild(fileElement);
					String[] name = fileName.Split('\\');
					fileElement.SetAttribute("Name", name[name.Length - 1]);
					fileElement.InnerText = CustomConversions.StringToBase64String(File.ReadAllText(fileName));
				}
			}

			if (this.AfterMergeStoredProcedures.Count > 0)
			{
				XmlElement afterMergeStoredProceduresElement = document.CreateElement("AfterMergeStoredProcedures");
				foreach (StoredProcedureDefinition storedProcedureDefinition in this.AfterMergeStoredProcedures)
				{
					afterMergeStoredProceduresElement.AppendChild(storedProcedureDefinition.Save(document));
				}
				dbElement.AppendChild(afterMergeStoredProceduresElement);
			}

			return dbElement;
		}

		internal virtual void Load(XmlElement savedData, bool forceTableReload)
		{
			// Clearing _includedTables makes Load rebuild the table list from the XML or from
			// AvailableRootLevelTables.
			if (forceTableReload) _includedTables = null;
			this.Load(savedData);
		}
		public virtual void Load(XmlElement savedData)
		{
			if (null == savedData)
				return;

			// Stored procedures are cleared first so that repeated loads do not pile up
			// definitions.
			AfterMergeStoredProcedures.Clear();

			// attributes
			foreach (XmlAttribute da in savedData.Attributes)
			{
				switch (da.Name)
				{
					case "CPName":
						this.CPName = da.Value;
						break;
					case "TransferConfiguration":
						this.TransferConfigurationString = da.Value;
						break;
					case "CacheTables":
						this.CacheTables = Convert.ToBoolean(da.Value);
						break;
				}
			}

			// Load the default table list from the metadata table (and create _includedTables)
			// unless a table list is defined in the data directory. Load tables in the data
			// directory only if defined. (This allows the design studio to set a project where
			// the databases don't have package table lists. This can be used for forms libraries, etc.
			// where just defining scan list in the design studio is insufficient.)
			if (null == _includedTables)
			{
				XmlNode tl = savedData.SelectSingleNode("TableList");
				if (null == tl)
					LoadTables(this.AvailableRootLevelTables);
				else
				{
					TableList tableList = new TableList();
					tableList.Load((XmlElement)tl);
					LoadTables(tableList);
				}
			}
			// Overwrite the files in the temp directory for this database
			XmlNodeList nodeList = savedData.SelectNodes("File");
			foreach (XmlNode node in nodeList)
			{
				if (node is XmlElement)
				{
					XmlElement element = (XmlElement)node;
					String fileName = element.GetAttribute("Name");
					// A File element whose name is not a bare file name is reported through
					// RaiseLoadError and skipped.
					if (!IsPlainFileName(fileName))
					{
						RaiseLoadError(fileName, "Invalid file name in database file list.");
						continue;
					}
					String str = element.InnerText;
					// The decoded bytes overwrite any file of the same name in the temp directory.
					Byte[] bytes = Convert.FromBase64String(str);
					File.WriteAllBytes(this.FileDirectory.Path + fileName, bytes);
				}
			}

			foreach (XmlElement element in savedData.ChildNodes)
			{
				switch (element.Name)
				{
					case "Table":
						String tableName = element.GetAttribute("Name");
						// Table and RasterLayer elements only update objects already in the
						// collections, matched by Name; other names are ignored.
						if (_tables.Contains(tableName))
						{
							IPersistable table = (IPersistable)this.Tables[tableName];
							table.Load(element);
						}
						break;
					case "RasterLayer":
						String rasterLayerName = element.GetAttribute("Name");
						if (_rasterLayers.Contains(rasterLayerName))
						{
							IPersistable rasterLayer = (IPersistable)this.RasterLayers[rasterLayerName];
							rasterLayer.Load(element);
						}
						break;
					case "XformSpec":
						_spatialTransformation = new XformSpec();
						_spatialTransformation.Load(element);
						break;
					case "AfterMergeStoredProcedures":
						foreach (XmlElement storedProcedureElement in element.ChildNodes)
						{
							switch (storedProcedureElement.Name)
							{
								case "StoredProcedureDefinition":
									StoredProcedureDefinition storedProcedureDefinition = new StoredProcedureDefinition();
									storedProcedureDefinition.Load(storedProcedureElement);
									this.AfterMergeStoredProcedures.Add(storedProcedureDefinition);
									break;
							}
						}
						break;
				}
			}
		}

		#endregion

		#region IValidate Members

		public override Boolean IsChangedFromAutoScan
		{
			get
			{
				if (this._isChangedFromAutoScan)
					return true;

				foreach (ITable table in _tables)
					if (table.IsChangedFromAutoScan)
						return true;

				foreach (IRasterLayer layer in _rasterLayers)
					if (layer.IsChangedFromAutoScan)
						return true;

				return false;
			}
		}

		public IEnumerable<string> MissingTables
		{
			get
			{
				// Names in the included table list that are neither tables nor raster layers of
				// this database; with no list, nothing is missing.
				if (_includedTables == null)
					return new string[0];

                List<string> tables = new List<string>();
				foreach (String t in _includedTables.GetAllTablesInList())
				{
					if (!this.Tables.Contains(t) && !this.RasterLayers.Contains(t))
						tables.Add(t);
				}
				return tables;
			}
		}

		/// <summary>
		/// Removing every missing name with RecursiveRemove clears the missing-tables failure that
		/// Validate reports.
		/// </summary>
		public void DeReferenceMissingTables()
		{
			foreach (string t in MissingTables)
				_includedTables.RecursiveRemove(t);
		}

		public virtual ValidationResult Validate()
		{
			// A TransferConfiguration of None returns an empty result. Otherwise the
			// transformation, missing tables, the CP name and every table and raster layer are
			// checked, and an exception in the last three checks is reported as a failure.
			ValidationResult result = new ValidationResult();

			// In some cases, we need to suppress validation
			if(this.TransferConfiguration == TransferFlags.None)
				return result;

			if (SpatialTransformation != null && !SpatialTransformation.IsValid())
				result.AddFailedMessage(SpatialTransformation.ValidationErrors(), "Proj4CfsDefn", SpatialTransformation);

			if (MissingTables.Count() > 0)
				result.AddFailedMessage("Tables are missing -- if no longer needed select 'derefrence missing tables' on the database to remove them.", "Missing tables", this);

			try
			{
				if (this._cpName != CustomConversions.GetCPAllowedName(_cpName))
					result.AddFailedMessage("Invalid " + GARRALIA.Util.Configuration.OEM.ShortName + " Name: " + _cpName, PropertyStrings.MIDALIA_NAME, this);

				foreach (ITable table in this._tables)
					result.AddChild(((IValidate)table).Validate());

				foreach (IRasterLayer layer in this._rasterLayers)
					result.AddChild(layer.Validate());
			}
			catch (Exception e)
			{
				result.AddFailedMessage("Exception during validation: " + e.ToString(),null,this);
			}

			return result;
		}

		#endregion

		#region IComparable Members

		public override int CompareTo(Object obj)
		{
			// Null or non-Database objects give -1, and only the same instance gives 0. Distinct
			// databases compare by name ignoring case, with equal names giving 1, so "survey" and
			// "Survey" never compare equal.
			if (obj == null || !(obj is Database))
				return -1;
			else if (((Database)obj) == this)
				return 0;
			else
			{
				var comparer = new System.Collections.CaseInsensitiveComparer();
				int order = comparer.Compare(this.Name, ((Database)obj).Name);
				return (order == 0 ? 1 : order);
			}
		}

		#endregion

		protected static String ObjectToQueryValueString(IAttribute attribute, Object value)
		{
			// Formats a value as a query literal: null becomes NULL, and numbers use ToString.
			// Text, boolean and date types are quoted with single quotes doubled, so O'Brien
			// becomes 'O''Brien'. Other attribute types throw InvalidCastException.
			if (value == null)
				return "NULL";
			switch (attribute.MidaLiaDataType)
			{
				case GeoDbAttributeType.Double:
				case GeoDbAttributeType.Integer32:
				case GeoDbAttributeType.Int64:
				case GeoDbAttributeType.Long:
				case GeoDbAttributeType.Single:
					return value.ToString();

				case GeoDbAttributeType.String:
				case GeoDbAttributeType.Memo:
				case GeoDbAttributeType.Boolean:
				case GeoDbAttributeType.Date:
				case GeoDbAttributeType.DateTime:
					return '\'' + value.ToString().Replace("'", "''") + '\'';

				default:
					throw new InvalidCastException("Cannot convert to query value string type: "
						+ attribute.MidaLiaDataType.ToString());
			}

		}

		public virtual Boolean ConnectionIsOk { get { return true; } }


		/// <summary>
		/// If the user selects an export list that has a table with a particular
		/// required-filter then they MUST fill out the filter.
		/// </summary>
		public virtual RequiredSelectionCriteria RequiredSelectionCriteria
		{
			get
			{
				// Combines the criteria of every exported table through
				// RequiredSelectionCriteria.Merge.
				RequiredSelectionCriteria reqSelCriteria = new RequiredSelectionCriteria();
				foreach (ITable table in this.ExportTables)
					reqSelCriteria.Merge(table.RequiredSelectionCriteria);

				return reqSelCriteria;
			}
		}

		/// <summary>
		/// These interfaces add Add, Remove and, for tables, Clear to the collection interfaces
		/// that the public properties return.
		/// </summary>
		protected internal interface IRasterLayerCollectionInternal : IRasterLayerCollection, IEnumerable<IRasterLayer>, System.Collections.IEnumerable
		{
			void Add(IRasterLayer rasterLayer);
			void Remove(string name);
		}

		protected internal interface ITableCollectionInternal : ITableCollection, IEnumerable<ITable>, System.Collections.IEnumerable
		{
			void Add(ITable table);
			void Remove(string name);
			void Clear();
		}

	}
}
