/*
 * Holds a transfer definition: the source databases, roles, table z-order, forms libraries, linked
 * projects, filter templates and post-processing settings that control moving data to field
 * projects and back. Save writes all of it as one TransferDefinition XML element, and Load
 * rebuilds the state from such an element. _savedData keeps the last element loaded or saved, and
 * Save merges it into new output, so settings for databases or tables not loaded now survive a
 * round trip. Export validates, switches versioned databases, builds a transfer set, then runs
 * each export database's ExportDbase and writes roles, z-order, links, AOI, forms and fonts into a
 * new project. Merge opens a returned project and lets each merge database merge its data, with a
 * transaction where the database supports one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Project.Properties;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// The Transfer Definition File (CTDF) File
	/// This is one of the main controlling classes in the application
	/// </summary>
	public abstract class TransferDef : IPersistable, IValidate, IComparable, IDisposable, ISpatialXformable
	{
        /// <summary>
        /// Name of the root element that Save creates; the static XML helpers further down look for
        /// the same name as a literal path.
        /// </summary>
        public const string XML_ELEMENT_NAME = "TransferDefinition";

        public abstract string Name { get; }

        #region protected void DecryptConnectionString( string connectionString )
        /// <summary>
        /// Passes straight to the static Database helper, so subclasses decrypt connection strings
        /// the same way every database does.
        /// </summary>
        protected string DecryptConnectionString(string connectionString)
        {
            return Database.DecryptConnectionString(connectionString);
        }


        #region DatabaseTask Delegate and friendlies
        /// <summary>
        /// Any exception thrown by a LoadError subscriber is swallowed, so one failing handler
        /// cannot stop the load that reported the error.
        /// </summary>
        protected internal void RaiseLoadError(string errorObject, string errorMessage)
        {
            try
            {
                LoadError?.Invoke(errorObject, errorMessage);
            }
            catch { }
        }
        #endregion

        #endregion



        #region public event LoadErrorEventHandler LoadError;
        /// <summary>
        /// Raised through RaiseLoadError, which both this class and code in the same assembly can
        /// call while loading.
        /// </summary>
        public event LoadErrorEventHandler LoadError;
        #endregion




        #region public event BeforeSavedEventHandler BeforeSave ;
        /// <summary>
        /// Raised at the very start of Save, before any element is built, so handlers can still
        /// change state that will be written.
        /// </summary>
        public event BeforeSaveEventHandler BeforeSave ;
        #endregion




	    #region public event AfterLoadEventHandler AfterLoad;
	    /// <summary>
	    /// Raised as the last step of Load; it is not raised when Load is given a null element,
	    /// because that path returns early.
	    /// </summary>
	    public event AfterLoadEventHandler AfterLoad;
	    #endregion




        /// <summary>
        /// a guid used for sorting -- because we are random guids
        /// we can just compare the strings.
        /// 
        /// This allows us to guarantee all of them are unique
        /// </summary>
	    private readonly Guid _uniqueComparer = Guid.NewGuid();
		
		/// <summary>
		/// Written only through the internal collection interface (AddDatabase, RemoveDatabase);
		/// the public Databases property exposes the read interface.
		/// </summary>
		protected IDatabaseCollection _databases = new DatabaseCollection();
		/// <summary>
		/// Holds the sorted order of how tables will appear in the client
		/// </summary>
		private readonly List<ITable> _zorder = new List<ITable>();
		/// <summary>
		/// Holds a role named "Default" after construction and after each Load; AddDatabase and
		/// Load add every table to it, and RemoveRole refuses to delete it.
		/// </summary>
		protected List<Role> _roles = new List<Role>();
		/// <summary>
		/// Entries may hold %name% placeholders, which export replaces with filter values and
		/// GetRequiredSelectionCriteria reports as required filters.
		/// </summary>
		protected readonly List<string> _linkedProjects = new List<string>();
		/// <summary>
		/// Defaults for the post-processing accuracy settings; Save writes them as attributes and
		/// Load parses them back, both using the current culture.
		/// </summary>
		protected double _ppRequiredHorizontalAccuracy = 100.0;
		protected double _ppRequiredVerticalAccuracy = 200.0;
		protected double _ppOriginalFeatureMatchTolerance = 1;

        /// <summary>
        /// Only the keys matter; values are stored as null. Lookups ignore case, and Save writes
        /// each key lower-cased.
        /// </summary>
        protected readonly SortedList<string, object> _ignoredValidationWarnings =
            new SortedList<string, object>(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>
		/// Set on the first Dispose call so that later calls, including one from the finalizer, do
		/// nothing.
		/// </summary>
		protected bool _isDisposed;

		/// <summary>
		/// Initializes a new instance of the TransferDef class.
		/// </summary>
		public TransferDef()
		{
			// The Default role must exist before any database is added, because AddDatabase and
			// Load add databases and tables to it by name.
			_roles.Add( new Role( this, "Default" ) );
			_formsLibraries = new FormsLibraryCollection(this);
            FilterTemplates = new List<GARRALIA.Project.Selection.FilterTemplate>();

            // Each wrapper is bound to a virtual Imp method, so a subclass that overrides
            // BuildTransferSetImp, ExportToProjectImp or MergeProjectImp changes what the public
            // wrapper runs.
            BuildTransferSet = new AsyncMethodWrapper<TransferSet, BuildTransferSetArgs>(BuildTransferSetImp);
			ExportToProject  = new AsyncMethodWrapper<GARRALIA.Project.ProjectModel, GARRALIA.Project.SelectionCriteria>(ExportToProjectImp);
			MergeProject     = new AsyncMethodWrapper<GARRALIA.DataInterchange.Base.TransferDefMergeResult, GARRALIA.DataInterchange.Base.TransferDefMergeArguments>(MergeProjectImp);

		}

		/// <summary>
		/// The finalizer passes false, so only the disposed flag is set; the databases are disposed
		/// only on an explicit Dispose call.
		/// </summary>
		~TransferDef()
		{
			Dispose( false );
		}
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		/// <summary>
		/// The flag is set before the databases are disposed, so if one database's Dispose throws,
		/// a repeated call will not try the others again.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if( !_isDisposed )
			{
				_isDisposed = true;
				if( disposing )
				{
					foreach( Database db in _databases )
					{
						db.Dispose();
					}
				}
			}
		}


		public IDatabaseCollection Databases
		{
			get { return _databases; }
		}
		/// <summary>
		/// Database names must be unique; the check uses the collection's Contains by name, and the
		/// duplicate is rejected before anything is added.
		/// </summary>
		protected void AddDatabase( Database database )
		{
			if( Databases.Contains( database.Name ) )
			{
				throw new ArgumentException( "Database by this name already part of TransferDef" );
			}

			((IDatabaseCollectionInternal)Databases).Add( database );
			// The new database and each of its current tables join the Default role; tables the
			// database gains later are picked up by the same loop in Load.
			if( ContainsRole( "Default" ) && !GetRole( "Default" ).Contains( database ) )
			{
				GetRole( "Default" ).Add( database );
			}
			foreach( ITable table in database.Tables )
			{
				if( ContainsRole( "Default" ) && !GetRole( "Default" ).Contains( table ) )
				{
					GetRole( "Default" ).Add( table );
				}
			}
		}
		/// <summary>
		/// Removes the database from the collection, the z-order and every role, and also strips
		/// its elements from _savedData; otherwise the next Save would merge the old Database
		/// element back in through MergeElements.
		/// </summary>
		public void RemoveDatabase( Database database )
		{
            // The list of XmlNodes to remove is calculated before removing them, as removing nodes inside a foreach loop fails.

			if( database.TransferDef != this || !Databases.Contains( database ) )
			{
				throw new ArgumentException( "Cannot remove database, not part of TransferDef." );
			}
			if( _databases.Contains( database ) )
			{
				((IDatabaseCollectionInternal)Databases).Remove( database.Name );
			}
            // Only tables still in the z-order are removed; RemoveFromZOrder would ignore the
            // others anyway.
            foreach( ITable table in database.Tables )
            {
                if( ZOrder.Contains( table ) )
                {
                    RemoveFromZOrder( table );
                }
            }
			// Roles returns an array copy, so removing from a role here does not disturb the loop.
			foreach( Role role in Roles )
			{
                if( role.Contains(database) )
                    role.Remove(database);
			}
            if (_savedData != null)
            {
                var nodesToRemove = new List<XmlNode>();
			    // Names are compared ignoring case, so every saved Database element that differs
			    // from the removed one only in case is also dropped.
			    foreach( XmlNode database_node in _savedData.SelectNodes( "Database" ) )
				{
                    if (database.Name.Equals(database_node.Attributes["Name"].Value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        nodesToRemove.Add(database_node);
                    }
				}

                foreach (XmlNode databaseNode in nodesToRemove)
			    {
                    _savedData.RemoveChild(databaseNode);
			    }
        }
		}





        /// <summary>
        /// Built anew on every read: a database counts only when its Export flag is set and it has
        /// at least one export table or export raster layer. Loops that call this property
        /// repeatedly rebuild the collection each time.
        /// </summary>
        public IDatabaseCollection ExportDatabases
        {
            get
            {
                IDatabaseCollectionInternal db = new DatabaseCollection();
                foreach (Database d in _databases)
                {
                    if (d.Export)
                    {
                        if (d.ExportTables.Count > 0 || d.ExportRasterLayers.Count > 0)
                        {
                            db.Add(d);
                        }
                    }
                }
                return db;
            }
        }

        /// <summary>
        /// Built anew on every read: a database is included only when Merge is set and it has at
        /// least one merge table.
        /// </summary>
        public IDatabaseCollection MergeDatabases
        {
            get
            {
                IDatabaseCollectionInternal db = new DatabaseCollection();
                foreach (Database d in _databases)
                {
                    if (d.Merge && d.MergeTables.Count > 0)
                    {
                        db.Add(d);
                    }
                }
                return db;
            }
        }

        /// <summary>
        /// Sums raster layers over ExportDatabases, so databases with Export set but nothing to
        /// export add zero.
        /// </summary>
        public int NumExportRasterLayers
        {
            get
            {
                int n = 0;
                foreach (Database db in ExportDatabases)
                {
                    n += db.ExportRasterLayers.Count;
                }
                return n;
            }
        }

        /// <summary>
        /// Groups export raster layers by CPName across all exporting databases. The first pass
        /// collects distinct names in first-seen order, the second gathers every layer with that
        /// name. Example: database A exports "Ortho" and "Dem", B exports "Ortho" → two groups,
        /// Ortho with 2 layers then Dem with 1. Validate uses the groups to compare pixel
        /// resolutions.
        /// </summary>
        public List<IRasterLayerCollection> GroupedExportRasterLayers
        {
            get
            {
                List<IRasterLayerCollection> list = new List<IRasterLayerCollection>();
                List<string> names = new List<string>();
                foreach (Database db in Databases)
                {
                    if (db.Export)
                    {
                        foreach (IRasterLayer layer in db.ExportRasterLayers)
                        {
                            if (!names.Contains(layer.CPName))
                            {
                                names.Add(layer.CPName);
                            }
                        }
                    }
                }

                foreach (string name in names)
                {
                    RasterLayerCollection layers = new RasterLayerCollection();
                    foreach (Database db in Databases)
                    {
                        if (db.Export)
                        {
                            layers.AddRange(db.ExportRasterLayers.Find(name));
                        }
                    }
                    if (layers.Count > 0)
                    {
                        list.Add(layers);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Counts export tables over ExportDatabases only.
        /// </summary>
        public int NumExportTables
        {
            get
            {
                int n = 0;
                foreach (Database db in ExportDatabases)
                {
                    n += db.ExportTables.Count;
                }
                return n;
            }
        }

        /// <summary>
        /// Counts merge tables over MergeDatabases only.
        /// </summary>
        public int NumMergeTables
        {
            get
            {
                int n = 0;
                foreach (Database db in MergeDatabases)
                {
                    n += db.MergeTables.Count;
                }
                return n;
            }
        }

        /// <summary>
        /// The getter pairs each database with its current included tables; the SortedList orders
        /// the databases with its default comparer.
        /// </summary>
        public SortedList<Database, TableList> TableTransferList
        {
            get
            {
                SortedList<Database, TableList> tableTransferList = new SortedList<Database, TableList>();
                foreach( Database db in Databases )
                {
                    tableTransferList.Add( db, db.IncludedTables );
                }
                return tableTransferList;
            }
            set
            {
                // The setter first saves the whole definition to a scratch document, reloads
                // tables only for databases whose list actually changed, then loads the saved
                // element again so the stored settings are reapplied to the reloaded tables. The
                // Save call also replaces _savedData.
                XmlDocument doc = new XmlDocument();
                XmlElement ctdf = Save( doc );
                foreach( KeyValuePair<Database, TableList> pair in value )
                {
                    if( !pair.Key.IncludedTables.IsSame( pair.Value ) )
                    {
                        pair.Key.LoadTables( pair.Value );
                    }
                }
                Load( ctdf );
            }
        }

		/// <summary>
		/// Runs in two passes: every database first adds its table lists while sharing
		/// referencedTables, and only then does each database add crop-by-layer records, receiving
		/// the list filled by all databases in the first pass. Cancellation is checked after each
		/// database and returns null.
		/// </summary>
		protected virtual TransferSet BuildTransferSetImp( AsyncMethodWrapperHandle<TransferSet, BuildTransferSetArgs> h, BuildTransferSetArgs args)
        {
            TransferSet ret = new TransferSet();
            List<ITable> referencedTables = new List<ITable>();

                foreach( Database database in _databases )
                {
                    ret.AddRange( database.BuildTransferSet( h, args, referencedTables).TableTransferLists );
                    if( h.IsCancelled )
                    {
                        return null;
                    }
                }
                foreach( Database database in _databases )
                {
                    database.AddCropByLayersToTransferSet( h, args, referencedTables, ret );
                    if( h.IsCancelled )
                    {
                        return null;
                    }
                }

			return ret;
		}


		/// <summary>
		/// Finds a table from a unique internal name given the name in the format:
		///     [&lt;Database Name&gt;].[&lt;Table Name&gt;]
		/// </summary>
		/// <param name="dbtableName">The name of the database and table in C# friendly format for SQL</param>
		/// <returns></returns>
		public ITable FindTableByUniqueInternalName(string dbtableName)
		{
			// Null or one-character input returns null; so does any trimmed name not both starting
			// with '[' and ending with ']'.
			if (dbtableName == null || dbtableName.Length < 2)
				return null;

			dbtableName = dbtableName.Trim();
			if (dbtableName[0] != '[' || dbtableName[dbtableName.Length - 1] != ']')
				return null;

			// Expects exactly one character between "]" and the second "[". Example "[Db].[Tbl]":
			// firstEndBracketPos = 3, startScondBracket = 5, databaseName = Substring(1, 2) =
			// "Db", tableName = Substring(6, 10 - 5 - 2 = 3) = "Tbl". A database name containing
			// "]" cannot be found this way.
			int firstEndBracketPos = dbtableName.IndexOf(']');
			int startScondBracket  = firstEndBracketPos + 2;

			string databaseName = dbtableName.Substring(1, firstEndBracketPos - 1);
			string tableName    = dbtableName.Substring(startScondBracket + 1, dbtableName.Length - startScondBracket - 2);

			// An unknown database or table yields null rather than an exception.
			if (!Databases.Contains(databaseName))
				return null;
			if (!Databases[databaseName].Tables.Contains(tableName))
				return null;

			return Databases[databaseName].Tables[tableName];
        }



        /// <summary>
        /// Order of work: validate, set export versions, build the transfer set, create the
        /// project, export each database, write roles, z-order, links and AOI, save and close the
        /// project, then copy forms and fonts and save the project model. A cancel returns null at
        /// the checked points.
        /// </summary>
        protected virtual GARRALIA.Project.ProjectModel ExportToProjectImp( AsyncMethodWrapperHandle<GARRALIA.Project.ProjectModel, GARRALIA.Project.SelectionCriteria> h, GARRALIA.Project.SelectionCriteria args )
        {
            #region Validation
            #region Validate TransferDef
            // Any validation error stops the export before a database is touched or a directory
            // created.
            if( Validate().NumErrors > 0 )
                throw new InvalidOperationException( "TransferDef does not validate.  Cannot export." );
            #endregion


            #region Validate query values
            // Filter values are substituted into queries and linked project names; a value
            // containing a single quote is rejected outright.
            if (args.FilterValues != null)
            {
                foreach (StringKeyValuePair filter in args.FilterValues)
                {
                    if (filter.Value.Contains('\''))
                        throw new InvalidOperationException("For security reasons, filter values cannot contain single quotes.");
                }
            }
            #endregion
            #endregion



            h.FireUpdate("Beginning transfer", 0);


            #region Set Database Versions From Export Version
            // Only databases that report versioning support are switched. A missing export version
            // throws; unlike merge, export never creates the version.
            foreach (Database database in ExportDatabases)
            {
                if ((database.Capabilities & DatabaseCapabilities.SupportsVersioning) == DatabaseCapabilities.SupportsVersioning)
                {
                    IVersionedDatabase vd = (IVersionedDatabase)database;
                    if (vd.ContainsVersion(vd.ExportVersion))
                    {
                        vd.SwitchVersion(vd.ExportVersion);
                    }
                    else
                    {
                        throw new InvalidOperationException( string.Format( "Database {0} is set to"
                            + " transfer from a version named \"{1}\" which does not exist.  Either"
                            + " create the version or change which version this database is supposed"
                            + " to transfer from.", database.Name, vd.ExportVersion ) );
                    }
                }
            }
            #endregion



            #region Find Records To Transfer
            h.FireUpdate("Building record transfer list", 0);
			// Progress and cancel for the nested BuildTransferSet call are matched by this ID, so
			// progress from other invocations of the same wrapper is ignored and a cancel here
			// cancels only this invocation. The handlers are attached to the wrapper's events on
			// each call.
			Guid instanceID = Guid.NewGuid();
			BuildTransferSet.ProgressChanged += progress =>
			{
				if( !progress.UserState.Equals( instanceID ) )
				{
					return;
				}
                h.FireUpdate(progress.Message, progress.ProgressPercentage);
			};
			h.Cancelled += () =>
			{
				BuildTransferSet.Cancel( instanceID );
			};
			GARRALIA.GeoDb.Rectangle extentsLL;
			// The AOI corners are passed in the order XMin, YMax, XMax, YMin. Without an AOI an
			// all-zero rectangle is used; the AOI step near the end checks IsNull to decide
			// whether to use the data extents instead.
			if( args.LlWgs84Aoi != null )
			{
				extentsLL = new GARRALIA.GeoDb.Rectangle( args.LlWgs84Aoi.XMin, args.LlWgs84Aoi.YMax, args.LlWgs84Aoi.XMax, args.LlWgs84Aoi.YMin );
			}
			else
			{
				extentsLL = new GARRALIA.GeoDb.Rectangle( 0.0, 0.0, 0.0, 0.0 );
			}
            TransferSet selectedKeys = new TransferSet();
            // Each selected key set is resolved by its [db].[table] name; the keys are boxed to
            // object for TableTransferList. A name that does not resolve gives a null table, and
            // reading its Attributes then throws.
            foreach (GARRALIA.Project.SelectedKeyInfo selSet in args.SelectedKeys)
            {
                ITable t = this.FindTableByUniqueInternalName( selSet.UniqueInternalTableName );
                selectedKeys.Add(new TableTransferList(t, t.Attributes[selSet.OIDColumnName], selSet.Keys.Select(s => (object)s)));
            }

            // The result is read back through EndInvokeAsync under the same instance ID straight
            // after starting, so the transfer set exists before any project is created.
            BuildTransferSet.InvokeAsync( new BuildTransferSetArgs( extentsLL, selectedKeys, args.FilterValues, args.ExportType), instanceID );

            TransferSet tl = BuildTransferSet.EndInvokeAsync( instanceID );
            if( h.IsCancelled )
            {
                return null;
            }
            #endregion




            #region Create New Project
            string projectName = args.ExportedProjectName;
            string attachmentProjectName = projectName + " (Attachments)";

            // Attachment exports use the project name with " (Attachments)" appended. The model's
            // Name is then set to the definition's own ProjectName, and Comment is appended to
            // rather than replaced.
            GARRALIA.Project.ProjectModel exportProjectModel = new GARRALIA.Project.ProjectModel( (args.ExportType == GARRALIA.Project.TransferDefExportType.Attachment) ? attachmentProjectName : projectName);
                exportProjectModel.Name = this.ProjectName;
                exportProjectModel.User = args.Username;
                exportProjectModel.Comment += args.ProjectComments;
                exportProjectModel.ExportedDateTime = DateTime.Now;
                exportProjectModel.Ctdf = this.Name;

            GARRALIA.Project.ProjectController projectController = new GARRALIA.Project.ProjectController( exportProjectModel );

                // Directories are created before the GeoDb project, which is created inside the
                // Export directory under the export or attachment name.
                projectController.CreateProjectDirectories();
            string targetDir = projectController.GetDirectory( GARRALIA.Project.GeoDbProjectDirectory.Export );
            GARRALIA.GeoDb.Project exportProject = new GARRALIA.GeoDb.Project();
                exportProject.New( targetDir, (args.ExportType == GARRALIA.Project.TransferDefExportType.Attachment) ? attachmentProjectName : projectName );
            #endregion



            // From here on, any exception reverts the project data if a checkpoint exists and is
            // thrown on; the finally block closes the project on every path, including the cancel
            // return.
            try
            {
            #region Export Dbases
            // Total record count of the transfer set, used to scale per-database progress into one
            // overall percentage.
            int totalNumRecords = tl.TotalNumRecords;
            int numExportedRecords = 0;

                GARRALIA.Util.Async.ProgressChangedEventHandler dbRecordsExportProgress = null;
			    foreach( Database export_database in ExportDatabases )
			    {
                    
                    GARRALIA.Util.Async.CancelledEventHandler cancelledEventHandler = null;
				    instanceID = Guid.NewGuid();
				    exportProject.FindDatabase(export_database.CPName);
				
					// The handler is created once and attached to each database's ExportDbase. It
					// reads the method-level instanceID variable, which is reassigned at the top
					// of each pass, so the same handler follows whichever database is exporting.
					// Percent = (numExportedRecords + e.ProgressPercentage) * 100 /
					// totalNumRecords; example: total 200, 50 already done, event reports 30 → 40.
					// With zero records it reports 100.
					export_database.ExportDbase.ProgressChanged += dbRecordsExportProgress ?? (dbRecordsExportProgress = e => 
				    {
						if( e.InstanceID == instanceID)
						{
                            if (totalNumRecords == 0)
                            {
                                h.FireUpdate(e.Message, 100);
                            }
                            else
                            {
                                h.FireUpdate(e.Message, (numExportedRecords + e.ProgressPercentage) * 100 / totalNumRecords);
                            }
						}
					});
					// A new cancel handler per database, capturing that database, so cancelling
					// the outer operation cancels the export currently in progress.
					h.Cancelled +=  cancelledEventHandler ?? (cancelledEventHandler = () =>
					{
						export_database.ExportDbase.Cancel( instanceID );
					});

					export_database.ExportDbase.InvokeAsync( new Database.ExportDbaseArgs( exportProject, tl ), instanceID );
                    // EndInvokeAsync returns the number of records this database exported, which
                    // advances the base of the progress formula for the next database.
                    numExportedRecords += export_database.ExportDbase.EndInvokeAsync( instanceID );
				    if( h.IsCancelled )
				    {
					    return null;
				    }
			    }
            #endregion



            #region Configure Roles
            h.FireUpdate( "Configuring roles", 0 );
                // The Default role maps to an empty role name. Only named roles are added to the
                // project with their password and with tables whose table and database are both
                // exported; adding the $$Symbology table is tried per database role and failures
                // are ignored. The option set and table properties below are written for every
                // role, Default included.
                foreach( Role role in Roles )
			    {
                    string roleName = role.Name == "Default" ? "" : role.Name;
                    if( roleName != "")
				    {
                        exportProject.AddRole( roleName, role.Password );
					    foreach( DatabaseRole dbrole in role )
					    {
						    foreach( TableRole tablerole in dbrole )
						    {
							    if( tablerole.Table.Export && tablerole.Table.Database.Export )
							    {
								    exportProject.AddTableToRole( roleName, tablerole.Table.Database.CPName, tablerole.Table.CPName );
							    }
						    }
						    try
						    {
							    exportProject.AddTableToRole( roleName, dbrole.Database.CPName, "$$Symbology" );
						    }
						    catch(Exception) {}
					    }
				    }
					if( role.OptionSet != null )
					{
                        exportProject.SetRoleOptionSet( roleName, "OptionSet", GARRALIAConvert.XmlDocumentToString( role.OptionSet ) );
					}

					foreach( DatabaseRole db_role in role )
					{
						// Tables are matched by CPName in the exported project; databases or
						// tables that were not exported are skipped.
						GARRALIA.GeoDb.DBase geodb_db = exportProject.FindDatabase( db_role.Database.CPName );
						if( geodb_db != null )
						{
							foreach( TableRole tableRole in db_role )
							{
								GARRALIA.GeoDb.DbTable geodb_table = geodb_db.FindTable(tableRole.Table.CPName);
								Guid id = (Guid)exportProject.RoleID(roleName);
								if( geodb_table != null )
								{
									GARRALIA.GeoDb.TableProperties tableProperties = geodb_db.GetTableProperties( tableRole.Table.CPName, id );
										tableProperties.FriendlyName = tableRole.FriendlyName;
										if( tableRole.Forms.Count > 0 && tableRole.Forms.FormsLibrary != null)
										{
											tableProperties.DataFormsLibName = tableRole.Forms.FormsLibrary.Name;
											// Eight mask entries are copied by index, so FormsMask
											// must hold at least eight values. Forms are set only
											// when the role has forms and a forms library.
											uint[] formMask = tableRole.Forms.FormsMask;
											tableProperties.SetFormsMask( 0, formMask[0] );
											tableProperties.SetFormsMask( 1, formMask[1] );
											tableProperties.SetFormsMask( 2, formMask[2] );
											tableProperties.SetFormsMask( 3, formMask[3] );
											tableProperties.SetFormsMask( 4, formMask[4] );
											tableProperties.SetFormsMask( 5, formMask[5] );
											tableProperties.SetFormsMask( 6, formMask[6] );
											tableProperties.SetFormsMask( 7, formMask[7] );
											tableProperties.DefaultInputForm = tableRole.Forms.DefaultFormIndex;
										}
										// Flags start from zero and are rebuilt entirely from the
										// role's settings, so no flag read from the project
										// survives.
										tableProperties.Flags = 0;
										if( tableRole.IsVisible )
											tableProperties.Flags |= TableFlags.Visible;
										// ShowLabel is set only when a label attribute exists,
										// since the label needs an attribute name.
										if( tableRole.ShowLabel && tableRole.LabelAttribute != null )
											tableProperties.Flags |= TableFlags.ShowLabel;
										tableProperties.DisplayColor	   = tableRole.DisplayColor;
										tableProperties.DisplayWidth	   = tableRole.DisplayWidth;
										tableProperties.FillPolygons       = tableRole.Filled;
										tableProperties.LineStyle		   = (GeoDbLineStyle)tableRole.LineStyle;
										tableProperties.PolygonFillColor   = tableRole.FillColor;
										tableProperties.ZoomThreshold      = tableRole.DisplayThreshold;
										tableProperties.ZoomLowerThreshold = tableRole.DisplayLowerThreshold;
										if( tableRole.LabelAttribute != null )
										{
											tableProperties.LabelAttribute = tableRole.LabelAttribute.CPName;
										}
										tableProperties.LabelThreshold     = tableRole.LabelThreshold;
										// Every summary slot up to MAX_SUMMARY_ATTRIBUTES is
										// written; an empty slot becomes an empty string. Both
										// SummaryAttributes and SummaryAttributeWidths must have
										// at least that many entries.
										for( int i = 0; i < GeoDbConstants.MAX_SUMMARY_ATTRIBUTES; i++ )
										{
											tableProperties.SetSummaryAttribute(i, tableRole.SummaryAttributes[i] != null ? tableRole.SummaryAttributes[i].CPName : "");
										}
                                        for (int i = 0; i < GeoDbConstants.MAX_SUMMARY_ATTRIBUTES; i++)
                                        {
                                            tableProperties.SetSummaryAttributeWidth(i, tableRole.SummaryAttributeWidths[i]);
                                        }
                                        tableProperties.CaseSensitiveFiltering = tableRole.CaseSensitiveFiltering;
					                    tableProperties.SummaryFilter      = tableRole.SummaryFilter;
										tableProperties.SummaryFilterMax   = tableRole.SummaryFilterMax;
										tableProperties.SummaryFilterType  = tableRole.SummaryFilterType;
										tableProperties.SortColumnIndex    = tableRole.SortColumnIndex;
										tableProperties.SortMode		   = tableRole.SortMode;
										tableProperties.ProximityDistanceUnits = tableRole.ProximityDistanceUnits;
										tableProperties.ProximityDistance      = tableRole.ProximityDistance;
										tableProperties.ShowFilterTab          = tableRole.ShowFilterTab;
										tableProperties.ShowColumnsTab         = tableRole.ShowColumnsTab;
										tableProperties.DefaultSummaryForm     = tableRole.DefaultSummaryForm;
										if( tableRole.MultiSelectable )
											tableProperties.Flags |= TableFlags.MultiQueryableByFilter;
										if( tableRole.MultiSelectableByProximity )
											tableProperties.Flags |= TableFlags.MultiQueryableByProximity;
										if( tableRole.UndergroundAsset)
											tableProperties.Flags |= TableFlags.UndergroundFeature;
										if( tableRole.ReadOnlySchema )
											tableProperties.Flags |= TableFlags.ReadOnlySchema;
										if( tableRole.ReadOnlyData )
											tableProperties.Flags |= TableFlags.ReadOnlyData;
										if( tableRole.SpatialReadOnlyData )
											tableProperties.Flags |= TableFlags.ReadOnlyGeometry;
										if( tableRole.SummaryOnlyCreate )
											tableProperties.Flags |= TableFlags.SummaryOnlyCreate;
											if (tableRole.DisableFeatureDelete)
												tableProperties.Flags |= TableFlags.DisableFeatureDelete;
											if (tableRole.DisableFeatureMove)
												tableProperties.Flags |= TableFlags.DisableFeatureMove;
											if (tableRole.DisableFeatureRotate)
												tableProperties.Flags |= TableFlags.DisableFeatureRotate;



                                        // Summary queries go through the parent project, keyed by
                                        // role ID, database and table name, separately from the
                                        // table properties.
                                        foreach (KeyValuePair<string, string> sq in tableRole.SummaryQueries)
                                        {
											geodb_db.Parent.SetSummaryQuery(id, geodb_db.Name, geodb_table.Name, sq.Key, sq.Value);

                                        }
										if( tableRole.AutoCalcMeasure )
											tableProperties.Flags |= TableFlags.MeasureCalcFromShp;
										// Measure units are applied only when the exported table
										// carries M values; the other measure flags are set
										// whatever HasM is.
										if( geodb_table.HasM )
											tableProperties.MeasureUnits = tableRole.MeasureUnits;
										if( tableRole.Measure3D )
											tableProperties.Flags |= TableFlags.Measure3D;
											if (tableRole.DisplayMeasure)
												tableProperties.Flags |= TableFlags.DisplayMeasure;
											if (tableRole.MeasureIsStation)
												tableProperties.Flags |= TableFlags.MeasureIsStation;
											if (tableRole.MeasureIsDepth)
												tableProperties.Flags |= TableFlags.MeasureIsDepth;
											if (tableRole.MeasureStartsAtZero)
												tableProperties.Flags |= TableFlags.MeasureStartsAtZero;
										// Nothing above is stored until this call writes the
										// properties back for this table and role.
										geodb_db.SetTableProperties( tableRole.Table.CPName, id, tableProperties );
								}
							}
						}
                    }
                }
                #endregion



                #region Set Z-Order
                // Positions count only exported tables, so they stay contiguous: z-order [A
                // exported, B not, C exported] gives A 0 and C 1. The index is incremented as the
                // argument is evaluated, so a table whose change fails still uses up its position.
                int layerIndex = 0;
                    foreach( ITable table in ZOrder )
                    {
                        if( table.Export == true)
                        {
                            try
                            {
                                exportProject.ChangeTableZOrder( table.Database.CPName, table.CPName, layerIndex++ );
                            }
                            catch( Exception ex )
                            {
                                Logger.LogError( "Could not change z-order", ex );
                            }
                        }
                    }
                #endregion



                #region Linked Projects
                // A linked project name containing %key% for a filter key gets that token replaced
                // by the filter value. Example: "Area_%region%" with region=North becomes
                // "Area_North". Only the first matching key is replaced; names without a match are
                // linked as written.
                foreach( string linkedProject in this.LinkedProjects )
                {
                    string linkedProjectName = "";
                    if( args.FilterValues != null )
                    foreach( StringKeyValuePair kp in args.FilterValues )
                    {
                        string pattern = string.Format( "%{0}%", kp.Key );
                        if( linkedProject.IndexOf( pattern, StringComparison.OrdinalIgnoreCase ) >= 0 )
                        {
                            // The pattern is escaped and the replacement comes from a match
                            // evaluator, so regex characters in the key and $ sequences in the
                            // value are taken literally; case is ignored.
                            linkedProjectName = System.Text.RegularExpressions.Regex.Replace( linkedProject, System.Text.RegularExpressions.Regex.Escape( pattern ), m => kp.Value, System.Text.RegularExpressions.RegexOptions.IgnoreCase );
                            break;
                        }
                    }
                    if( !string.IsNullOrEmpty( linkedProjectName ) )
                    {
                        exportProject.AddProjectLink( linkedProjectName );
                    }
                    else
                    {
                        exportProject.AddProjectLink( linkedProject );
                    }
                }

				// A data-only export links the attachment project, unless that name is already one
				// of the linked projects and so was linked above.
				if (args.ExportType == GARRALIA.Project.TransferDefExportType.DataOnly)
				{
					if( !this.LinkedProjects.Contains( attachmentProjectName ))
						exportProject.AddProjectLink( attachmentProjectName  );
				}
                #endregion


                #region Aoi
				// An AOI the project rejects with InvalidOperationException, or an absent one,
				// falls back to the project's data extents.
				if( extentsLL != null && !extentsLL.IsNull )
				{
				try
				{
					exportProject.Aoi = extentsLL;
				}
                catch(InvalidOperationException)
                {
                    exportProject.AoiToExtents();
                }
				}
                else
				{
					exportProject.AoiToExtents();
				}
                #endregion


                #region Save
				exportProject.Save();
                #endregion
			}
				catch
				{
					if( exportProject.DataCheckPointed )
					{
						exportProject.RevertData();
					}
					throw;
				}
				finally
				{
            exportProject.Close();
				}


            #region Copy Forms
                // Runs after the project is closed and outside the revert block. Paths are built
                // by concatenation, so targetDir and FormsSubDirectory must carry their own
                // trailing separators.
                foreach( FormsLibrary formLib in FormsLibraries )
                {
                    File.WriteAllText( targetDir + projectController.FormsSubDirectory + formLib.Name + ".sfb", formLib.Text );
                }
            #endregion



            #region Copy Fonts
                // Symbol fonts are looked up in the system Fonts folder by name; only the file
                // name part is kept for the target, existing files are not overwritten, and
                // HasFonts is set when any source font exists. Any failure is logged and the
                // export continues.
                try
                {
                    foreach( Database db in ExportDatabases )
                    {
                        foreach( ITable table in db.ExportTables )
                        {
                            if( table.SymbolProperties.FontFileName != null && table.SymbolProperties.FontFileName.Length > 0 )
                            {
                                string fontPath = Environment.GetEnvironmentVariable( "SystemRoot" ) + "\\Fonts\\" + table.SymbolProperties.FontFileName;
                                if( File.Exists( fontPath ) )
                                {
                                    exportProjectModel.HasFonts = true;
                                    string destFile = targetDir + projectController.FontsSubDirectory + Path.GetFileName( table.SymbolProperties.FontFileName );
                                    if( !File.Exists( destFile ) )
                                    {
                                        File.Copy( fontPath, destFile );
                                    }
                                }
                            }
                        }
                    }
                }
                catch( Exception e )
                {
                    Logger.LogError( "Could not copy fonts to project.", e );
                }
            #endregion


                // The project model is marked exported and saved only after the project and its
                // side files are written.
                exportProjectModel.RequestedAoi = args.LlWgs84Aoi;
                exportProjectModel.IsExported = true;
            
                projectController.Save();

                return exportProjectModel;
		}


		/// <summary>
		/// Merges a returned field project into the merge databases. Each database runs in its own
		/// transaction when it supports them. A failure rolls back only the current database (earlier
		/// ones stay committed), is logged and thrown on, so the caller shows it; the result message
		/// and project state are then not written.
		/// </summary>
		protected virtual TransferDefMergeResult MergeProjectImp( AsyncMethodWrapperHandle<TransferDefMergeResult, TransferDefMergeArguments> h, TransferDefMergeArguments args )
		{
            #region Validate
			// Unlike export, which checks the error count, merge checks ValidationFailed.
			if( Validate().ValidationFailed )
			{
				throw new InvalidOperationException( "Validation failed." );
			}
            #endregion



			GARRALIA.Project.ProjectModel pm = args.Project;
			bool isPostProcess = args.IsPostProcessMerge;
			GARRALIA.Project.ProjectController pc = null; // writes back to the database later.
			pc = new GARRALIA.Project.ProjectController(pm);

			TransferDefMergeResult result = new TransferDefMergeResult( pm.Name, pm.ID );
            #region Setting database version for merge
            // Versioned merge databases are switched to their merge version, which is created when
            // missing, and each switch is logged.
            foreach (Database database in MergeDatabases)
            {
                if ((database.Capabilities & DatabaseCapabilities.SupportsVersioning) == DatabaseCapabilities.SupportsVersioning)
                {
                    IVersionedDatabase vd = (IVersionedDatabase)database;

                    if (!vd.ContainsVersion(vd.MergeVersion))
                    {
                        vd.CreateVersion(vd.MergeVersion);
                    }
                    vd.SwitchVersion(vd.MergeVersion);
                    result.AddToLog("Set database version for database: " + database.QueryName + " to '" + vd.MergeVersion + "'");
                }
            }
            #endregion

			// Constant values from the caller come first; then the project ID is added for every
			// database and table ("*", "*") under the metadata ID attribute's CPName.
			List<FullyQualifiedAttributeValue> constantValues = new List<FullyQualifiedAttributeValue>( );
			if( args.ConstantMergeValues != null )
			{
				constantValues.AddRange( args.ConstantMergeValues );
			}
			FullyQualifiedAttributeValue maintProvidedID = new FullyQualifiedAttributeValue(
				"*", "*",
				MetadataAttributeInfo.GetMetadataAttributeInfo( GARRALIA.GeoDb.MetadataAttribute.MetadataAttribute_Id ).CPName,
				pm.ID);
				constantValues.Add( maintProvidedID );
			FullyQualifiedAttributeValue[] constantValueList = constantValues.ToArray();

            result.AddToLog("Beginning Merge:\r\nTimestamp: {0}\r\nComputer: {1}\r\nCurrent User: {2}\r\n", DateTime.Now.ToString(), Environment.MachineName, Environment.UserDomainName + "\\" + Environment.UserName);


            # region Find the project
			string dir = "";
			// A post-process merge reads the PostProcess directory; a normal merge reads
			// <ProjectCacheDirectory>\<project ID>\Return.
			if( isPostProcess )
				dir = pc.GetDirectory( isPostProcess ? GARRALIA.Project.GeoDbProjectDirectory.PostProcess : GARRALIA.Project.GeoDbProjectDirectory.Retrieve);
			else
                dir = System.IO.Path.Combine(Configuration.Instance.ProjectCacheDirectory, pm.ID.ToString(), "Return");
            // If that directory does not exist, the cache root is used instead. An existing but
            // empty directory throws FileNotFoundException without trying the fallback.
            try
            {
                if (Directory.GetDirectories(dir).Length == 0)
                    throw new FileNotFoundException("There are no files in the GeoDb retrevial root path:\r\n" + dir);
            }
            catch (DirectoryNotFoundException)
            {
                dir = Configuration.Instance.ProjectCacheDirectory;
                if (Directory.GetDirectories(dir).Length == 0)
                    throw new FileNotFoundException("There are no files in the GeoDb retrevial root path:\r\n" + dir);
            }
            #endregion

            GARRALIA.GeoDb.Project t_geoDbProject = new GARRALIA.GeoDb.Project();
            t_geoDbProject.Open(dir, pm.CPName, "");
            // Declared outside the loop so the catch can roll back the database in progress; it is
            // cleared after each commit so a later failure never rolls back a committed database.
            IDatabaseTransactions transaction = null;
			try
			{
				try
				{
                foreach( Database database in MergeDatabases )
                {
                    transaction = null;

                    if( database.MergeTables.Count >0 )
                    {
                        result.AddToLog( "Searching for " + GARRALIA.Util.Configuration.OEM.ShortName + " database \"" + database.CPName + "\"(" + database.QueryName + ")" );
                        // A merge database with no matching database in the returned project is
                        // logged and skipped, not treated as a failure.
                        GARRALIA.GeoDb.DBase geoDb = t_geoDbProject.FindDatabase( database.CPName );
                        if( geoDb == null )
                        {
                            result.AddToLog( "No database found...skipping." );
                            continue;
                        }
                        result.AddToLog( "Database found." );

                        // Only databases implementing IDatabaseTransactions get a transaction;
                        // others are merged directly.
                        transaction = database as IDatabaseTransactions;
                        if (transaction != null)
                        {
                            transaction.StartTransaction(System.Data.IsolationLevel.Unspecified);
                        }
						database.MergeDBase( result, t_geoDbProject, isPostProcess, constantValueList, geoDb );
                        if( transaction != null )
                        {
                            transaction.CommitTransaction();
                            transaction = null;
                        }
                    }
                }
				
                // Skipped when a database fails, since the catch is outside the loop. The
                // remaining databases are then not merged, and the catch throws the failure on.
                t_geoDbProject.Save();
				}
				catch(Exception e)
				{
                    Logger.LogError("Error merging project:\r\n", e);
					if ( transaction != null )
					{
                        transaction.RevertTransaction();
                        transaction = null;
                    }
					throw;
				}
			}
			finally
			{
				// Errors from Close are swallowed so they cannot replace an exception already
				// being thrown from the merge.
				try{t_geoDbProject.Close();} catch{}
			}

                // Stored procedures run after a merge that did not throw, also when rows failed.
                foreach (Database database in MergeDatabases)
                {
                    database.RunStoredProcedures(database.AfterMergeStoredProcedures);
                }

                // Example: 12 records with 10 merged gives "Errors during merge. 10 of 12 records
                // merged."; equal counts give the success message.
                if (result.NumRecords == result.NumRecordsMerged)
                {
                    result.Message = string.Format("Project merged successfully.  {0} records merged.", result.NumRecordsMerged);
                }
                else
                {
                    result.Message = string.Format("Errors during merge.  {0} of {1} records merged.  See log for details.",
                        result.NumRecordsMerged, result.NumRecords);
                }
                // The result is recorded as a post-process merge or a normal merge, then
                // post-processability is recalculated and the model saved.
                if (isPostProcess)
				{
					pc.SetPostProcessMerged( result );
				}
				else
				{
					pc.SetMerged( result );
				}
				pc.UpdateModelIsPostProcessable();
				pc.Save();
				return result;
		}


		/// <summary>
		/// Imports the XML file into the Retrieve directory of a new model named "Unknown", then
		/// runs the merge synchronously through MergeProject as a normal, non-post-process merge.
		/// constantMergeValues must not be null.
		/// </summary>
		public TransferDefMergeResult ImportXml( string xmlFileName, IEnumerable<FullyQualifiedAttributeValue> constantMergeValues )
        {
            GARRALIA.Project.ProjectModel pm = new GARRALIA.Project.ProjectModel("Unknown");
            GARRALIA.Project.ProjectController pc = new GARRALIA.Project.ProjectController(pm);

            GARRALIA.GeoDb.Project geodbProject = new GARRALIA.GeoDb.Project();
            geodbProject.Import(xmlFileName, pc.GetDirectory(GARRALIA.Project.GeoDbProjectDirectory.Retrieve));
            return this.MergeProject.Invoke(new TransferDefMergeArguments() { Project = pm, IsPostProcessMerge = false, ConstantMergeValues = constantMergeValues.ToList() });
        }
		/// <summary>
		/// Read-only view; changes go through SetZPosition, AddToZOrder and RemoveFromZOrder.
		/// </summary>
		public ReadOnlyCollection<ITable> ZOrder
		{
			get{ return _zorder.AsReadOnly(); }
		}
		/// <summary>
		/// Moves a table to index. An index equal to the current one returns at once; negative
		/// throws; an index at or past the end moves the table to the end, and this branch comes
		/// before the membership check, so an absent table is appended there. Otherwise the table
		/// is removed and inserted: [A,B,C,D] with A to 2 → remove gives [B,C,D], insert gives
		/// [B,C,A,D], so A ends at index 2.
		/// </summary>
		public void SetZPosition(ITable table, int index)
		{
			int oldIndex = _zorder.IndexOf(table);
			if (index == oldIndex)
			{
				return;
			}
			else if (index < 0)
			{
				throw new ArgumentException("Invalid index.  Z-index must be greater than 0");
			}
			else if (index >= _zorder.Count)
			{
				_zorder.Remove(table);
				_zorder.Add(table);
				return;
			}
			else if (!_zorder.Contains(table))
			{
				throw new ArgumentException("Table is not part of the Z-Order.");
			}
			else if (index < oldIndex)
			{
				_zorder.Remove(table);
				_zorder.Insert(index, table);
			}
			else if (index > oldIndex)
			{
				_zorder.Remove(table);
				_zorder.Insert(index, table);
			}
		}

		/// <summary>
		/// Appends at the end and ignores duplicates; Load uses it so new non-standalone tables
		/// start last.
		/// </summary>
		internal void AddToZOrder(ITable table)
		{
			if (_zorder.Contains(table))
			{
				return;
			}
			_zorder.Add(table);
		}
		/// <summary>
		/// A table not in the list is ignored.
		/// </summary>
		internal void RemoveFromZOrder(ITable table)
		{
			if (!_zorder.Contains(table))
			{
				return;
			}
			_zorder.Remove(table);
		}


		/// <summary>
		/// Lookup ignores case, so "default" finds the Default role; a missing name throws, which
		/// is why callers check ContainsRole first.
		/// </summary>
		public Role GetRole( string name )
		{
			foreach( Role role in _roles )
			{
				if( role.Name.Equals( name, StringComparison.CurrentCultureIgnoreCase ) )
				{
					return role;
				}
			}
			throw new ArgumentException( "Role not found." );
		}
		public bool ContainsRole( string name )
		{
			foreach( Role role in _roles )
			{
				if( role.Name.Equals( name, StringComparison.CurrentCultureIgnoreCase ) )
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Names are unique ignoring case; the new role starts empty.
		/// </summary>
		public Role AddRole( string name )
		{
			if( ContainsRole( name ) )
			{
				throw new ArgumentException( "A role of this name already exists." );
			}
			Role newRole = new Role( this, name );
			_roles.Add( newRole );
			return newRole;
		}
		/// <summary>
		/// The Default role cannot be removed. Saved Role elements are dropped too so Save's merge
		/// does not restore them; the XPath match is case-sensitive against the upper-cased name,
		/// so only elements stored in upper case are removed.
		/// </summary>
		public void RemoveRole( string name )
		{
			if( !ContainsRole( name ) )
			{
				throw new ArgumentException( "Role not found to delete." );
			}
			if( name.Equals( "Default", StringComparison.CurrentCultureIgnoreCase ) )
			{
				throw new InvalidOperationException( "Cannot delete the default role." );
			}
			Role roleToRemove = null;
			foreach( Role role in _roles )
			{
				if( role.Name.Equals( name, StringComparison.CurrentCultureIgnoreCase ) )
				{
					roleToRemove = role;
					break;
				}
			}
			_roles.Remove( roleToRemove );
			if( _savedData != null )
			{
				foreach( XmlNode roleNode in _savedData.SelectNodes( "Role[@Name=\"" + name.ToUpper() + "\"]" ) )
				{
					roleNode.ParentNode.RemoveChild( roleNode );
				}
			}
		}
		/// <summary>
		/// The copy is made by the source role's Clone under the new name; the destination name
		/// must be unused.
		/// </summary>
		public void CopyRole( string fromName, string toName )
		{
			if( !ContainsRole( fromName ) )
			{
				throw new ArgumentException( "Source role not found." );
			}
			if( ContainsRole( toName ) )
			{
				throw new ArgumentException( "Destination role already exists." );
			}
			Role newRole = GetRole( fromName ).Clone( toName );
			_roles.Add( newRole );
		}
		/// <summary>
		/// Names in role order, Default first after construction or Load.
		/// </summary>
		public string[] RoleNames
		{
			get
			{
				List<String> retVal = new List<string>();
				foreach( Role role in _roles )
				{
					retVal.Add( role.Name );
				}
				return retVal.ToArray();
			}
		}
		/// <summary>
		/// Returns a copy, so callers may add or remove roles while looping over it.
		/// </summary>
		public Role[] Roles
		{
			get
			{
				return _roles.ToArray();
			}
		}
		public bool IsChangedFromAutoScan
		{
			get
			{
				return _isChangedFromAutoScan;
			}
		}

		/// <summary>
		/// Builds a fresh document whose root is the saved element; like any Save call it also
		/// replaces _savedData.
		/// </summary>
		public virtual XmlDocument GetCtdf()
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild( Save( document ) );
			return document;
		}
		public XmlElement SavedData
		{
			get
			{
				return _savedData;
			}
		}

		/// <summary>
		/// Matches the Name attribute exactly, case included; when several elements match, the last
		/// one wins. Returns null without saved data or a match.
		/// </summary>
		public XmlElement GetDatabaseSettingsFromSavedData( Database db )
		{
			if( _savedData == null )
			{
				return null;
			}
			XmlNodeList dbSettings = _savedData.SelectNodes( "Database" );
			XmlElement dbElement = null;
			if( dbSettings != null )
			{
				foreach( XmlNode dbNode in dbSettings )
				{
					if( dbNode is XmlElement && ((XmlElement)dbNode).GetAttribute( "Name" ) == db.Name )
					{
						dbElement = (XmlElement)dbNode;
					}
				}
			}
			return dbElement;
		}

        /// <summary>
        /// Saves without pruning, so elements from the last saved or loaded element are merged in.
        /// </summary>
        public XmlElement Save(XmlDocument document)
        {
            return Save(document, false);
        }



        #region Save
        /// <summary>
        /// Writes attributes, transform, notes, to-do, databases, z-order, forms libraries, roles,
        /// links, temp files and ignored warnings in that order, then merges in the previous
        /// element when allowed, snapshots the result into _savedData and appends filter templates
        /// last.
        /// </summary>
        public virtual XmlElement Save( XmlDocument document, bool pruneCtdf )
			{
				if( BeforeSave != null )
					BeforeSave( this );
				XmlElement _this = document.CreateElement( XML_ELEMENT_NAME );
				// Load reads this back through GetCtdfVersion and refuses newer major or minor
				// versions.
				_this.SetAttribute( "Version", CTDF_VERSION.ToString() );
				_this.SetAttribute( "ProjectName", ProjectName );
				// Numbers and booleans are written with ToString in the current culture, matching
				// the Double.Parse and Convert.ToBoolean calls in Load.
				_this.SetAttribute( "PPRequiredHorizontalAccuracy", PPRequiredHorizontalAccuracy.ToString() );
				_this.SetAttribute( "PPRequiredVerticalAccuracy", PPRequiredVerticalAccuracy.ToString() );
				_this.SetAttribute( "PPOriginalFeatureMatchTolerance", PPOriginalFeatureMatchTolerance.ToString() );
				_this.SetAttribute( "PPRequireFeatureMatch", PPRequireFeatureMatch.ToString() );
				_this.SetAttribute( "Description", Description );
				_this.SetAttribute( "SplitAttachmentProject", SplitAttachmentProject.ToString() );
				if( _spatialTransformation != null )
				{
					_this.AppendChild( _spatialTransformation.Save( document ) );
				}

				// Save Notes
				XmlElement notesElement = document.CreateElement( "Notes" );
				notesElement.InnerText = Notes;
				_this.AppendChild( notesElement );

				// Save ToDo
				XmlElement todoElement = document.CreateElement( "ToDo" );
				todoElement.InnerText = ToDo;
				_this.AppendChild( todoElement );

				// Null databases and databases whose Save returns null are left out.
				foreach( Database db in _databases )
				{
					if( db != null)
                    {
						XmlElement el = ((IPersistable)db).Save( document );
						if( el != null)
                        {
							_this.AppendChild( el );
                        }
                    }
				}
				// Layers are stored by database and table Name, not CPName; Load resolves them by
				// the same names.
				if( _zorder != null )
				{
					XmlElement zorder = document.CreateElement( "Z-Order" );
					_this.AppendChild( zorder );
					foreach( ITable tbl in _zorder )
					{
						XmlElement layerEl = document.CreateElement( "Layer" );
						zorder.AppendChild( layerEl );
						layerEl.SetAttribute( "DatabaseName", tbl.Database.Name );
						layerEl.SetAttribute( "TableName", tbl.Name );
					}
				}

				foreach( FormsLibrary fl in _formsLibraries )
				{
					_this.AppendChild( fl.Save( document ) );
				}

				foreach( Role role in Roles )
				{
					_this.AppendChild( role.Save( document ) );
				}

				foreach( string linkedProject in LinkedProjects )
				{
					XmlElement projEl = document.CreateElement( "LinkedProject" );
					projEl.SetAttribute( "Name", linkedProject );
					_this.AppendChild( projEl );
				}

				// Every file in TempDir is embedded as base64 under its bare file name; reading
				// TempDir creates the directory if none exists yet.
				string[] tempFiles = Directory.GetFiles( TempDir.Path );
				foreach( string file in tempFiles )
				{
					byte[] fileBits = File.ReadAllBytes( file );
					string b64File = Convert.ToBase64String( fileBits );
					XmlElement tempFile = document.CreateElement( "File" );
					tempFile.SetAttribute( "Name", Path.GetFileName( file ) );
					tempFile.InnerText = b64File;
					_this.AppendChild( tempFile );
				}

                // The element is written only when at least one warning is ignored.
                if (_ignoredValidationWarnings.Count > 0)
                {
                    XmlElement ignoredWarnings = document.CreateElement("IgnoredValidationWarnings");
                    foreach (string warning in _ignoredValidationWarnings.Keys)
                    {
                        XmlElement message = document.CreateElement("Value");
                        message.SetAttribute("Message", warning.ToLower());
                        ignoredWarnings.AppendChild(message);
                    }
                    _this.AppendChild(ignoredWarnings);
                }

			    // Old elements are merged in only when the previous element has exactly the
			    // current version string and pruning is off; with a different version or pruneCtdf
			    // set, only the current state is written.
			    if( _savedData != null && !pruneCtdf)
				{
					Version v = new Version( _savedData.GetAttribute( "Version" ) );
					if( v.ToString() == CTDF_VERSION.ToString() )
					{
						MergeElements( _savedData, _this, document );
					}
				}
            // The snapshot is taken before FilterTemplates is appended, so _savedData does not
            // contain that element.
            _savedData = (XmlElement)_this.Clone();

            if (FilterTemplates != null && FilterTemplates.Count > 0)
            {
                XmlElement filterTemplatesNode = document.CreateElement("FilterTemplates");
                foreach (GARRALIA.Project.Selection.FilterTemplate template in FilterTemplates)
                {
                    filterTemplatesNode.AppendChild(template.Save(document));
                }
                _this.AppendChild(filterTemplatesNode);
            }
			return _this;
		}


        #region Class consts
        // Define elements that should only occur once in a CTDF file.  Merging will toss out multiple entries and
        // retain the pre-existing version.
        public static readonly string[] CTDF_SINGLETON_ELEMENTS = new[] { "TableFormsLibrary", "SymbolProperties", "RelationshipScanMap", "TableList" };
        /// <summary>
        /// Read-only copy taken once in the static constructor; MergeElements checks this copy, so
        /// later changes to the public array have no effect.
        /// </summary>
        protected static readonly ReadOnlyCollection<string> _CTDF_SINGLETON_ELEMENTS;

        // Define elements that should be excluded from merging CTDF versions
        public static readonly string[] CTDF_NON_MERGE_ELEMENTS = new[] {
            "RelationshipScanMap",
            "TableList",
            "LinkedProject",
            "IgnoredValidationWarnings",
            "SummaryQuery",
            "FormsLibrary",
            "TempAttribute",
            "XformSpec",
            "FilterTemplates" };
        /// <summary>
        /// Same pattern: MergeElements skips these names and keeps only what the current Save wrote
        /// for them.
        /// </summary>
        protected static readonly ReadOnlyCollection<string> _CTDF_NON_MERGE_ELEMENTS;

        // CTDF version constants
        public static Version CTDF_VERSION = new Version("3.2.0.1");
        #endregion
        #region Class ctor
        /// <summary>
        /// AddRange copies the public arrays, so the read-only lists are fixed when the type is
        /// first used.
        /// </summary>
        static TransferDef()
        {
            List<string> single = new List<string>();
            single.AddRange( CTDF_SINGLETON_ELEMENTS );
            _CTDF_SINGLETON_ELEMENTS = single.AsReadOnly();

            List<string> non_merge = new List<string>();
            non_merge.AddRange( CTDF_NON_MERGE_ELEMENTS );
            _CTDF_NON_MERGE_ELEMENTS = non_merge.AsReadOnly();
        }
        #endregion


        /// <summary>
        /// This function assumes that TransferDef version is 3.1 or higher, nowhere else is the version supported (CTDF_VERSION)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <param name="destDocument"></param>
        protected static void MergeElements( XmlElement source, XmlElement dest, XmlDocument destDocument )
			{
				// Merges children of source into dest, never attributes, so dest's values win. An
				// element not in the non-merge list is copied if dest has none of that name,
				// merged recursively with the dest element of the same Name attribute, or appended
				// when unmatched and not a singleton. Example: saved Database A with tables T1, T2
				// and new Database a with T1 → recurse into A, merge T1, append T2. Elements
				// without Name match each other, since GetAttribute returns "".
				foreach( XmlNode node in source.ChildNodes )
				{
					if( node is XmlElement )
					{
						XmlElement sourceElement = (XmlElement)node;
						XmlNodeList destList = dest.SelectNodes( node.Name );
						if( !_CTDF_NON_MERGE_ELEMENTS.Contains( node.Name ) )
						{
							if( destList.Count == 0 )
							{
								// Simply add child and continue - nothing to merge with
								dest.AppendChild( destDocument.ImportNode( node, true ) );
							}
							else
							{
								// See if we can find an element to merge with
								bool matchFound = false;
								foreach( XmlNode destNode in destList )
								{
									if( destNode is XmlElement
										&& ((XmlElement)destNode).GetAttribute( "Name" ).Equals( sourceElement.GetAttribute( "Name" ), StringComparison.InvariantCultureIgnoreCase ) )
									{
										MergeElements( (XmlElement)node, (XmlElement)destNode, destDocument );
										matchFound = true;
										break;
									}
								}
								// An unmatched singleton is dropped, keeping the copy just written
								// in dest.
								if( !matchFound && !_CTDF_SINGLETON_ELEMENTS.Contains( node.Name ) )
								{
									dest.AppendChild( destDocument.ImportNode( node, true ) );
								}
							}
						}
					}
				}
			}



				public static Version GetCtdfVersion(XmlElement transferDefElement)
            {
				if( transferDefElement.GetAttribute("Version").Split('.').Length > 2 )
				{
					return new Version(transferDefElement.GetAttribute("Version"));
				}
				else
				{
					return new Version("2.2.0.0");
				}
			}
        

        
        /// <summary>
        /// Converts transfer definition pre Version2.3 to Version 2.3 and above
        /// where inclusions are stored as children of "TableList"
        /// </summary>
		private void CopyScanMapToTableList(List<IncludedTableSetting> source, TableList destination)
		{
			
			// Walks the tree recursively; an existing item is reused, so children of repeated
			// names are merged into one item. Example: A with child B, then A with child C → one
			// item A with children B and C.
			foreach( IncludedTableSetting its in source )
			{
				if( !destination.Contains( its.TableName ) )
				{
                    destination.Add(new TableListItem(its.TableName));
				}
				CopyScanMapToTableList(its.Children, destination[its.TableName].Children);
			}
		}
        #endregion



        
		/// <summary>
		/// Public load never forces tables to reload; CopyDatabaseSettings calls the overload with
		/// true.
		/// </summary>
		public virtual void Load( XmlElement savedData )
		{
			Load( savedData, false );
		}
		/// <summary>
		/// savedData is kept as _savedData and edited in place below, so the caller's element
		/// changes too. A null element clears the saved data and returns before anything else is
		/// reset.
		/// </summary>
		protected void Load( XmlElement savedData, bool forceTableReload )
		{

			#region Load TempDir
			_savedData = savedData;
			if( savedData == null )
			{
				return;
			}
			#endregion
			Version ctdfVersion = GetCtdfVersion(savedData);
			// Only major and minor are compared: with 3.2 current, 3.3 and 4.0 are rejected, while
			// 3.2.9 and 2.9 are accepted.
			if (ctdfVersion.Major > CTDF_VERSION.Major)
			{
				throw new CTDFReadException("Newer ctdf version, please update your CDI installation.");
			}
			else if (ctdfVersion.Major == CTDF_VERSION.Major && ctdfVersion.Minor > CTDF_VERSION.Minor)
			{
				throw new CTDFReadException("Newer ctdf version, please update your CDI installation.");
			}
			// Everything but the databases is reset; the databases stay and are reloaded from
			// their elements, and the Default role is added again next.
			FormsLibraries.Clear();
			LinkedProjects.Clear();
			_roles.Clear();
			_zorder.Clear();
            FilterTemplates.Clear();

            // Add default role
			_roles.Add( new Role( this, "Default" ) );


			#region Attributes
			// Remove any existing tempdir- will be recreated in File SaveElements
			_tempDir = null;
			// Unknown attributes are ignored; Double.Parse and Convert.ToBoolean throw on
			// malformed values, ending the load at this point.
			foreach( XmlAttribute att in savedData.Attributes )
			{
				switch( att.Name )
				{
					case "ProjectName":
						ProjectName = att.Value;
						break;
					case "PPRequiredHorizontalAccuracy":
						PPRequiredHorizontalAccuracy = Double.Parse( att.Value );
						break;
					case "PPRequiredVerticalAccuracy":
						PPRequiredVerticalAccuracy = Double.Parse( att.Value );
						break;
					case "PPOriginalFeatureMatchTolerance":
						PPOriginalFeatureMatchTolerance = Double.Parse( att.Value );
						break;
					case "PPRequireFeatureMatch":
						PPRequireFeatureMatch = Convert.ToBoolean( att.Value );
						break;
					case "Description":
						Description = att.Value;
						break;
					case "SplitAttachmentProject":
						SplitAttachmentProject = Convert.ToBoolean( att.Value );
						break;
				}
			}
			#endregion

			#region Forms Library
			XmlNodeList xmlFormsLibraries = savedData.SelectNodes( "FormsLibrary" );
			foreach( XmlElement xmlFormLib in xmlFormsLibraries )
			{
				// Libraries are stored as base64 text; one whose Add throws
				// ArgumentOutOfRangeException is left out and loading goes on.
				FormsLibrary formLib = new FormsLibrary( CustomConversions.Base64StringToString( xmlFormLib.InnerText ) );
				try
				{
					FormsLibraries.Add( formLib );
				}
				catch( ArgumentOutOfRangeException ) { }
			}
			#endregion
			
			#region Temp Files
			XmlNodeList tempFiles = savedData.SelectNodes( "File" );
			foreach( XmlNode node in tempFiles )
			{
				if( node is XmlElement )
				{
					XmlElement element = (XmlElement)node;
					// Path.GetFileName drops any directory part, so the file is written inside
					// TempDir; the path is concatenated, so TempDir.Path must end with a
					// separator.
					string fileName = Path.GetFileName( element.GetAttribute( "Name" ) );
					string rawFile = element.InnerText;

					// Convert string back to binary
					byte[] binFile = Convert.FromBase64String( rawFile );

					// FileMode.Create overwrites a file of the same name.
					FileStream output = new FileStream( TempDir.Path + fileName, FileMode.Create );
					output.Write( binFile, 0, binFile.Length );
					output.Close();
				}
			}
			#endregion

            #region Class-alterations in preparation for CDI 4.0
            // Older elements keep table inclusions in one RelationshipScanMap. Version 3.1 uses
            // its own reader; others use Load. The map is turned into one TableList per database
            // and appended to each Database element that lacks one, then the map element is
            // removed from the loaded XML.
            if (savedData.SelectSingleNode("RelationshipScanMap") != null)
            {
                IncludedTableMap scanMap = new IncludedTableMap();
                if (ctdfVersion.Major == 3 && ctdfVersion.Minor == 1)
                {
                    // So we need to convert a single InlcudedTableMap out to the several TableLists as a child of the Database node
                    scanMap.Load_3_1((XmlElement)savedData.SelectSingleNode("RelationshipScanMap"));
                }
                else
                {
                    scanMap.Load((XmlElement)savedData.SelectSingleNode("RelationshipScanMap"));
                }
                // Convert the map to a SortedList<> of the TableLists
                SortedList<string, TableList> importedDatabases = new SortedList<string, TableList>();
                foreach (KeyValuePair<string, List<IncludedTableSetting>> pair in scanMap)
                {
                    if (!importedDatabases.ContainsKey(pair.Key))
                    {
                        importedDatabases.Add(pair.Key, new TableList());
                    }
                    CopyScanMapToTableList(pair.Value, importedDatabases[pair.Key]);
                }
                // Add conversted TableLists to the database nodes
                foreach (XmlElement databaseElement in savedData.ChildNodes)
                {
                    if (databaseElement.Name != "Database")
                        continue;
                    string imported_db_name = databaseElement.GetAttribute("Name");
                    if (importedDatabases.ContainsKey(imported_db_name) && databaseElement.SelectSingleNode("TableList") == null)
                    {
                        databaseElement.AppendChild(importedDatabases[imported_db_name].Save(databaseElement.OwnerDocument));
                    }
                }
                _savedData.RemoveChild(_savedData.SelectSingleNode("RelationshipScanMap"));
            }
            #endregion
            #region Load Databases
            // Only elements for databases already in the collection are applied; others are
            // ignored but stay in _savedData, so Save keeps them.
            foreach ( XmlElement dbElement in savedData.SelectNodes( "Database" ))
			{
				string dbName = dbElement.GetAttribute( "Name" );
				if( _databases.Contains( dbName ) )
				{
					Database db = _databases[dbName];
                    db.Load(dbElement, forceTableReload);

				}
            }
            #endregion

            // Every table joins the Default role and each non-standalone table is appended to the
            // z-order; the saved Z-Order below then rearranges them.
            foreach( Database db in _databases)
            {
                foreach( ITable table in db.Tables )
                {
                    if( ContainsRole("Default") && !GetRole( "Default" ).Contains( table ) )
                    {
                        GetRole( "Default" ).Add( table );
                    }
                    if( table.Type != GeoDbTableType.Standalone && !ZOrder.Contains(table) )
                    {
                        AddToZOrder(table);
                    }
                }
            }
			

            #region

			// Elements are handled in document order. Saved roles are created when missing and
			// then loaded over the existing role.
			IEnumerator roleEnum = savedData.ChildNodes.GetEnumerator();
            while( roleEnum.MoveNext() )
            {
                XmlElement element = (XmlElement)roleEnum.Current;
                switch (element.Name)
                {
                    case "Role":
                        string roleName = element.GetAttribute("Name");
                        if (!ContainsRole(roleName)) AddRole(roleName);
                        Role role = GetRole(roleName);
                        role.Load(element);
                        break;
                    case "Z-Order":
                        // i advances only for layers found as non-standalone tables, so missing
                        // tables leave no gaps. Example: current [T1,T2,T3], saved [T2, X missing,
                        // T1] → T2 to 0 gives [T2,T1,T3], X skipped, T1 to 1 leaves [T2,T1,T3].
                        int i = 0;
                        XmlNodeList layerElements = element.SelectNodes("Layer");
                        foreach (XmlNode layer in layerElements)
                        {
                            if (!(layer is XmlElement))
                                continue;
                            XmlElement layerElement = (XmlElement)layer;
                            string databaseName = layerElement.GetAttribute("DatabaseName");
                            string tableName = layerElement.GetAttribute("TableName");
                            if (databaseName != null && tableName != null && _databases.Contains(databaseName))
                            {
                                Database db = _databases[databaseName];
                                if (db.Tables.Contains(tableName) && db.Tables[tableName].Type != GeoDbTableType.Standalone)
                                {
                                    this.SetZPosition(db.Tables[tableName], i++);
                                }
                            }
                        }
                        break;

                    case "LinkedProject":
                        // Links are appended in document order; the list was cleared above.
                        LinkedProjects.Add(element.GetAttribute("Name"));
                        break;

                    case "Notes":
                        Notes = element.InnerText;
                        break;

                    case "ToDo":
                        ToDo = element.InnerText;
                        break;
                    // The transform is replaced only when the element exists; without one, the
                    // previous transform stays.
                    case "XformSpec":
                        _spatialTransformation = new XformSpec();
                        _spatialTransformation.Load(element);
                        break;
                    // Messages are added to the existing set without clearing it, skipping ones
                    // already present, compared ignoring case.
                    case "IgnoredValidationWarnings":
                        foreach (XmlElement message in element.ChildNodes)
                        {
                            if (!_ignoredValidationWarnings.ContainsKey(message.GetAttribute("Message")))
                            {
                                _ignoredValidationWarnings.Add(message.GetAttribute("Message"), null);
                            }
                        }
                        break;
                    case "FilterTemplates":
                        foreach (XmlElement filterTemplateNode in element.ChildNodes)
                        {
                            // Processed templates get a back-reference to this definition.
                            var template = GARRALIA.Project.Selection.FilterTemplate.CreateFromXml(filterTemplateNode);
                            if (template is GARRALIA.Project.Selection.ProcessedFilterTemplate)
                            {
                                ((GARRALIA.Project.Selection.ProcessedFilterTemplate)template).TransferDef = this;
                            }
                            this.FilterTemplates.Add(template);
                        }
                        break;
                }
            }
            // At least one AOI filter template is kept, adding an empty one when none was loaded.
            var aoiTemplates = FilterTemplates.Where(f => f is GARRALIA.Project.Selection.AoiFilterTemplate);
            if (aoiTemplates.Count() == 0)
                FilterTemplates.Add(new GARRALIA.Project.Selection.AoiFilterTemplate());

			#endregion

            if (AfterLoad != null)
				AfterLoad( this );
			}

            /// <summary>
            /// Copies one database's settings onto another inside a saved copy of this definition,
            /// then reloads from that copy with forced table reload. The target keeps its own
            /// attributes except TransferConfiguration, which comes from the source. Missing
            /// databases return a message string instead of throwing; otherwise a log of the
            /// changes is returned.
            /// </summary>
            public virtual string CopyDatabaseSettings(string fromDatabase, string fromSchema, string toDatabase, string toSchema)
            {
                string debugInfo = "Copying database settings...\r\n";
                XmlDocument dummyDoc = new XmlDocument();
                XmlElement mySettings = Save(dummyDoc);
                dummyDoc.AppendChild(mySettings);
                XmlElement fromDbNode = GetDatabaseElement(dummyDoc, fromDatabase);
                XmlElement toDbNode = GetDatabaseElement(dummyDoc, toDatabase);
                if (fromDbNode == null)
                    return "Could not find source database: " + fromDatabase;

                if (toDbNode == null)
                    return "Could not find db to apply settings to.";
                fromDbNode = (XmlElement)fromDbNode.CloneNode(true);
                string transferConfig = fromDbNode.Attributes["TransferConfiguration"].Value;
                fromDbNode.Attributes.RemoveAll();
                foreach (XmlAttribute attrib in toDbNode.Attributes)
                {
                    fromDbNode.Attributes.Append((XmlAttribute)attrib.Clone());
                }
                fromDbNode.Attributes["TransferConfiguration"].Value = transferConfig;
                mySettings.ReplaceChild(fromDbNode, toDbNode);

                // Schemas are normalized to end with one dot: "dbo" and "dbo." both become "dbo.".
                // An empty schema means names with no dot at all.
                if (string.IsNullOrEmpty(fromSchema))
                    fromSchema = "";
                else
                    fromSchema = fromSchema.TrimEnd('.') + '.';
                if (string.IsNullOrEmpty(toSchema))
                    toSchema = "";
                else
                    toSchema = toSchema.TrimEnd('.') + '.';
                //Update table names xml
                foreach (XmlNode xmlTableName in fromDbNode.SelectNodes("TableList/TableListItem"))
                {
                    if ((string.IsNullOrEmpty(fromSchema) && !xmlTableName.Attributes["Name"].Value.Contains(".")) ||
                            (!string.IsNullOrEmpty(fromSchema) && xmlTableName.Attributes["Name"].Value.StartsWith(fromSchema, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        xmlTableName.Attributes["Name"].Value = toSchema + xmlTableName.Attributes["Name"].Value.Substring(fromSchema.Length);
                        debugInfo += "\r\nIncluded table: " + xmlTableName.Attributes["Name"].Value;
                    }
                }
                foreach (XmlNode xmlTableSettings in fromDbNode.SelectNodes("Table"))
                {
                    if ((string.IsNullOrEmpty(fromSchema) && !xmlTableSettings.Attributes["Name"].Value.Contains(".")) ||
                            (!string.IsNullOrEmpty(fromSchema) && xmlTableSettings.Attributes["Name"].Value.StartsWith(fromSchema, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        xmlTableSettings.Attributes["Name"].Value = toSchema + xmlTableSettings.Attributes["Name"].Value.Substring(fromSchema.Length);
                        debugInfo += "\r\nCopied settings to table: " + xmlTableSettings.Attributes["Name"].Value;
                    }
                    // Crop layers use [db].[schema.table]; with source Src/dbo. and target
                    // Dst/gis., "[Src].[dbo.Zones]" becomes "[Dst].[gis.Zones]".
                    string layerPrefix = string.Format("[{0}].[{1}", fromDatabase, fromSchema);
                    if ((xmlTableSettings.Attributes["CropLayerName"] != null) &&                                       //Make sure attribute exists
                            (!string.IsNullOrEmpty(xmlTableSettings.Attributes["CropLayerName"].Value)) &&              //Make sure attribute has value
                            (xmlTableSettings.Attributes["CropLayerName"].Value.StartsWith(layerPrefix, StringComparison.CurrentCultureIgnoreCase)))       //Make sure we are on the same db and schema
                    {
                        xmlTableSettings.Attributes["CropLayerName"].Value = string.Format("[{0}].[{1}", toDatabase, toSchema) +
                            xmlTableSettings.Attributes["CropLayerName"].Value.Substring(layerPrefix.Length);
                        debugInfo += "\r\nUpdated crop layer name: " + xmlTableSettings.Attributes["CropLayerName"].Value;

                    }
                }
                // In each role, the target database's entry is replaced by a copy of the source's
                // entry, renamed to the upper-cased target name, with matching table names
                // re-schemed and upper-cased.
                foreach (XmlNode ctdfRole in mySettings.SelectNodes("Role"))
                {
                    XmlNode fromRoleNode = null;
                    XmlNode toRoleNode = null;
                    foreach (XmlElement dbNode in ctdfRole.SelectNodes("Database"))
                    {
                        if (dbNode.Attributes["Name"].Value.Equals(toDatabase, StringComparison.CurrentCultureIgnoreCase))
                        {
                            toRoleNode = dbNode;
                        }
                        else if (dbNode.Attributes["Name"].Value.Equals(fromDatabase, StringComparison.CurrentCultureIgnoreCase))
                        {
                            fromRoleNode = dbNode;
                        }
                    }
                    if (fromRoleNode != null && toRoleNode != null)
                    {
                        debugInfo += "\r\nCopied role: " + toRoleNode.Attributes["Name"].Value;
                        fromRoleNode = fromRoleNode.CloneNode(true);
                        ctdfRole.ReplaceChild(fromRoleNode, toRoleNode);
                        fromRoleNode.Attributes["Name"].Value = toDatabase.ToUpper();
                        foreach (XmlNode xmlTableSettings in fromRoleNode.SelectNodes("Table"))
                        {
                            if ((string.IsNullOrEmpty(fromSchema) && !xmlTableSettings.Attributes["Name"].Value.Contains(".")) ||
                                    (xmlTableSettings.Attributes["Name"].Value.StartsWith(fromSchema, StringComparison.CurrentCultureIgnoreCase)))
                            {
                                xmlTableSettings.Attributes["Name"].Value = (toSchema + xmlTableSettings.Attributes["Name"].Value.Substring(fromSchema.Length)).ToUpper();
                                debugInfo += "\r\nCopied table role settings for table: " + xmlTableSettings.Attributes["Name"].Value;
                            }
                        }
                    }
                }
                XmlNode zorder = mySettings.SelectSingleNode("/Z-Order");
                if (zorder != null)
                {
                    debugInfo += "\r\nCopyied z-order";
                    foreach (XmlNode layerNode in zorder.SelectNodes("Layer"))
                    {
                        if (layerNode.Attributes["DatabaseName"].Value.Equals(fromDatabase, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // A copy of the source layer is appended at the end, while the
                            // original node is retargeted, so the target database takes over the
                            // source's z-position.
                            XmlNode fromLayerNode = layerNode.CloneNode(true);
                            zorder.AppendChild(fromLayerNode);
                            layerNode.Attributes["DatabaseName"].Value = toDatabase;
                            if ((string.IsNullOrEmpty(fromSchema) && !layerNode.Attributes["TableName"].Value.Contains(".")) ||
                                    layerNode.Attributes["TableName"].Value.StartsWith(fromSchema))
                            {
                                layerNode.Attributes["TableName"].Value = toSchema + layerNode.Attributes["TableName"].Value.Substring(fromSchema.Length);
                            }
                        }
                    }
                }

                Load(mySettings, true);
                debugInfo += "\r\n\r\nCopy completed.";
                return debugInfo;
            }



            /// <summary>
            /// Returns the Name of each Database child of the root, in document order.
            /// </summary>
            public static List<string> GetDatabaseNames(XmlDocument ctdf)
            {
                List<string> names = new List<string>();
                foreach (XmlNode node in ctdf.SelectNodes("/TransferDefinition/Database"))
                {
                    if (node is XmlElement)
                        names.Add(((XmlElement)node).GetAttribute("Name"));
                }
                return names;
            }
            /// <summary>
            /// Name compare ignores case; the first match wins, and null means none.
            /// </summary>
            public static XmlElement GetDatabaseElement(XmlDocument ctdf, string databaseName)
            {
                foreach (XmlNode node in ctdf.SelectNodes("/TransferDefinition/Database"))
                {
                    if (node.Attributes["Name"].Value.Equals(databaseName, StringComparison.CurrentCultureIgnoreCase))
                        return (XmlElement)node;
                }

                return null;
            }
            /// <summary>
            /// The schema is everything before the last dot, or "" for an unqualified name.
            /// Example: "db.dbo.Pipes" gives "db.dbo". Each schema is listed once.
            /// </summary>
            public static List<string> GetSchemaNames(XmlElement databaseElement)
            {
                List<string> schemas = new List<string>();
                foreach (XmlNode node in databaseElement.SelectNodes("Table"))
                {
                    string table = node.Attributes["Name"].Value;
                    string schema = "";
                    if (table.Contains("."))
                        schema = table.Remove(table.LastIndexOf('.'));
                    if (!schemas.Contains(schema))
                        schemas.Add(schema);
                }
                return schemas;
            }



        /// <summary>
        /// The live list, so callers adding or removing keys change what Save writes.
        /// </summary>
        public SortedList<string, object> IgnoredValidationWarnings
        {
            get { return _ignoredValidationWarnings; }
        }
        /// <summary>
        /// Collects failures, warnings and information in one result; an exception thrown by any
        /// check becomes a single failed message instead of escaping.
        /// </summary>
        public virtual ValidationResult Validate()
		{
			ValidationResult result = new ValidationResult();
			try
			{
				// The project name must be usable as a file name and may not contain ':', '\' or
				// '/'.
				if( _projectName.IndexOfAny( Path.GetInvalidFileNameChars() ) >= 0
					|| _projectName.IndexOfAny( @":\/".ToCharArray() ) >= 0 )
				{
					result.AddFailedMessage( "Project Name \"" + _projectName + "\" is not valid.", "Project Name", this );
				}
				if( SpatialTransformation != null && !SpatialTransformation.IsValid() )
				{
					result.AddFailedMessage( SpatialTransformation.ValidationErrors(), "Proj4CfsDefn", SpatialTransformation );
				}
				foreach( Database db in _databases )
				{
					result.AddChild( db.Validate() );
				}
                // Within each CPName group, the first layer sets the reference resolution and each
                // later layer fails when (layer − reference) / reference is above the tolerance.
                // Example: reference 0.5, layer 0.6 gives 0.2. An exception while reading
                // MetersPerPixel is reported as a missing projection.
                foreach (var layers in GroupedExportRasterLayers)
                {
                    double commonResolution = -1;
                    foreach( var layer in layers)
                    {
                        try
                        {
                            if (commonResolution == -1)
                                commonResolution = layer.MetersPerPixel;
                            else if ((layer.MetersPerPixel - commonResolution) / commonResolution > Database.RasterLayer.RASTER_PIXEL_RESOLUTION_TOLERANCE_PERCENT)
                            {
                                result.AddFailedMessage(string.Format("Mismatched raster pixel resolution.  Layers exported with CPName '{0}' have differing pixel resolutions.", layer.CPName), PropertyStrings.MIDALIA_NAME, layer);
                            }
                        }
                        catch
                        {
                            result.AddFailedMessage(string.Format("Raster {0} does not have a defined projection.  Cannot export this layer.", layer.Name), "Transfer Configuration", layer);
                        }
                    }
                }
				// Export and merge databases with the same CPName are compared table by table,
				// matched by CPName. Differing table types fail only when neither table is
				// standalone.
				foreach( Database expDb in ExportDatabases )
				{
					IDatabaseCollection mDbs = MergeDatabases.Find( expDb.CPName );
					foreach( Database mergeDb in mDbs )
					{
						foreach( ITable expTable in expDb.ExportTables )
						{
							ITableCollection mTables = mergeDb.MergeTables.Find( expTable.CPName );
							foreach( ITable mTable in mTables )
							{
								if( expTable.Type != mTable.Type && expTable.Type != GeoDbTableType.Standalone && mTable.Type != GeoDbTableType.Standalone )
								{
									string message = string.Format(
										"Inconsistant table type:\r\n"
										+ " Table {0}.{1} is Transferred as a {2} table and is merged back into {3}.{4} as a {5} table.",
										expDb.Name, expTable.Name, expTable.TypeString, mergeDb.Name, mTable.Name, mTable.TypeString );
									result.AddFailedMessage( message, PropertyStrings.MIDALIA_NAME, mTable );
								}
								foreach( IAttribute expAttribute in expTable.ExportAttributes )
								{
									IAttributeCollection aColl = mTable.MergeAttributes.Find( expAttribute.CPName );
									foreach( IAttribute attrib in aColl )
									{
										
										// A type mismatch is reported only when the exported
										// attribute is INT and the merge attribute is FLOAT.
										if( expAttribute.MidaLiaDataType != attrib.MidaLiaDataType
											&& (expAttribute.MidaLiaDataType == GeoDbAttributeType.GeoDbAttributeType_INT
												&& attrib.MidaLiaDataType == GeoDbAttributeType.GeoDbAttributeType_FLOAT ) )
										{
											string message = string.Format( "Inconsistant attribute type:\r\n"
												+ " Attribute [{0}.{1}.{2}] is transferred as a {3} attribute and is merged back into [{4}.{5}.{6}] as a {7} attribute.",
												expDb.Name, expTable.Name, expAttribute.Name, expAttribute.MidaLiaDataType.ToString(), mergeDb.Name, mTable.Name, attrib.Name, attrib.MidaLiaDataType.ToString() );
											result.AddFailedMessage( message, PropertyStrings.MIDALIA_NAME, expAttribute );
										}
										// For INT, FLOAT and STRING attributes, a merge attribute
										// shorter than the exported one fails, since the data
										// would not fit.
										if( expAttribute.MidaLiaDataType == GeoDbAttributeType.GeoDbAttributeType_INT
											|| expAttribute.MidaLiaDataType == GeoDbAttributeType.GeoDbAttributeType_FLOAT
											|| expAttribute.MidaLiaDataType == GeoDbAttributeType.GeoDbAttributeType_STRING )
										{
											if( attrib.Length < expAttribute.Length )
											{
												string message = string.Format(
													"Merge attribute length too short:\r\n"
													+ " Attribute [{0}.{1}.{2}] is transferred with a length of {3} and is merged back into [{4}.{5}.{6}] which has a length of {7}.",
													expDb.Name, expTable.Name, expAttribute.Name, expAttribute.Length, mergeDb.Name, mTable.Name, attrib.Name, attrib.Length );
												result.AddFailedMessage( message, PropertyStrings.MIDALIA_NAME, expAttribute );
											}
										}
									}
								}
							}

						}
					}
				}




				/*
				 * No duplicates
				 */
				List<string> databaseNames = new List<string>();
				// Checked once per distinct export CPName. Tables of the first database with that
				// CPName must have unique CPNames; tables of other databases sharing the CPName
				// are checked against the same set, and only those tables also get a
				// duplicate-attribute check. Example: two databases both exported as "Field", each
				// with a table "Pipes" → duplicate table.
				foreach( Database db in ExportDatabases )
				{
					Dictionary<string, object> exportedTables = new Dictionary<string, object>();
					if( !databaseNames.Contains( db.CPName ) )
					{
						databaseNames.Add( db.CPName );
						foreach( ITable table in db.ExportTables )
						{
							if( exportedTables.ContainsKey( table.CPName ) )
							{
								result.AddFailedMessage( "Duplicate table name: " + table.CPName + ". Change the "
									+ Configuration.OEM.ShortName + "Name of table: " + table.Name + " to something different."
									, PropertyStrings.MIDALIA_NAME, table );
							}
							else
							{
								exportedTables.Add( table.CPName, null );
							}
						}
						var dbs = ExportDatabases.Find( db.CPName);
						foreach( Database otherDb in dbs)
						{
							if( otherDb != db )
							{
								foreach( ITable table in otherDb.ExportTables )
								{
									if( exportedTables.ContainsKey( table.CPName ) )
									{
										result.AddFailedMessage( "Duplicate table name: '" + table.CPName
											+ "' in database '" + otherDb.Name + "'. Change the "
											+ Configuration.OEM.ShortName + "Name of table: '" + table.Name
											+ "' to something different."
											, PropertyStrings.MIDALIA_NAME, table );
									}
									else
									{
										exportedTables.Add( table.CPName, null );
										SortedList<string, object> exportedAtts = new SortedList<string, object>();
										foreach( IAttribute att in table.ExportAttributes )
										{
											if( exportedAtts.ContainsKey( att.CPName ) )
											{
												result.AddFailedMessage( "Duplicate attribute name: '" + att.CPName
													+ "' in table '" + otherDb.Name
													+ "." + table.Name + "'. Change the " + Configuration.OEM.ShortName
													+ "Name of attribute: '" + att.Name + "' to something different."
													, PropertyStrings.MIDALIA_NAME, att );
											}
											else
											{
												exportedAtts.Add( att.CPName, null );
											}
										}
									}
								}
							}
						}
					}
				}
				// We have to do a role vs. roll for modifying properties
				if( ContainsRole("Default"))
				{
					// A non-default role may not make schema or data writable where the Default
					// role marks them read-only.
					Role defaultRole = GetRole( "Default" );
					foreach( Role role in Roles )
					{
						result.AddChild( role.Validate() );
						if( role != defaultRole )
						{
							foreach( DatabaseRole dbRole in role )
							{
								foreach( TableRole tableRole in dbRole )
								{
									if( defaultRole[tableRole.Table].ReadOnlySchema && !tableRole.ReadOnlySchema )
									{
										result.AddFailedMessage( "Role " + role.Name +" has table "+ tableRole.Table.Name + " set to be modifiable schema and the default role has it set to read-only schema."
											, "Read Only Schema", tableRole );
									}
									if( defaultRole[tableRole.Table].ReadOnlyData && !tableRole.ReadOnlyData )
									{
										result.AddFailedMessage( "Role " + role.Name + " has table " + tableRole.Table.Name + " set to be writiable and the default role has it set to read-only data."
											, "Read Only Data", tableRole );
									}
								}
							}
						}
					}
				}
				// Linked project names may not hold invalid file name characters or slashes; % is
				// allowed, so placeholders pass.
				foreach( string linkedProject in LinkedProjects )
				{
					if( linkedProject.IndexOfAny( Path.GetInvalidFileNameChars() ) >= 0
						|| linkedProject.IndexOfAny( @"\/".ToCharArray() ) >= 0 )
					{
						result.AddFailedMessage( "Invalid linked project name: " + linkedProject, "Linked Projects", this );
					}
				}
                if (FilterTemplates != null)
                {
                    foreach (GARRALIA.Project.Selection.FilterTemplate template in FilterTemplates)
                    {
                        result.AddChild(template.Validate());
                    }
                }
                // Each required filter placeholder needs exactly one template with that name: none
                // gives a warning, more than one a failure. The call passes no AOI, so AOI
                // templates have InitialAoi reset to null as a side effect.
                var required = GetRequiredSelectionCriteria("*", null);
                foreach( var filter in required.RequiredFilterValues )
                {
                    var templatesForFilter = FilterTemplates.Where(f => string.Equals(filter, f.FilterPlaceholderName, StringComparison.OrdinalIgnoreCase));
                    int count = templatesForFilter.Count();
                    if (count == 0)
                        result.AddWarning("No filter template defined for filter: " + filter, null, this);
                    else if (count > 1)
                        result.AddFailedMessage("Multiple filter templates defined for filter: " + filter, null, this);
                }
                // The mapping summary is added only when nothing failed.
                if (!result.ValidationFailed)
                {
                    // Round trip table mapping summary mapping
                    StringBuilder sb = new StringBuilder();
                    sb.Append("\r\n\r\n----------------------------------------------\r\nSummarizing Table Mapping.\r\n");
                    sb.Append("Round-trip Tables:");
                    sb.Append("[Source Db].[Source Table]:SelectionType -> [" + Configuration.OEM.ShortName + " Db].["
                        + Configuration.OEM.ShortName + " Table] -> [Destination Db].[Destination Table]:[Merge Key]:Merge Key Exported");
                    sb.Append("\r\nExample:\r\n[DB].[ExistingFeatures]:IntersectsLayer[SelectionPoly] -> [DB].[FieldFeatures] -> [DB].[StagingFeatures]:ID:True\r\n\r\n");

                    foreach (Database expDb in ExportDatabases)
                    {
                        IDatabaseCollection mDbs = MergeDatabases.Find(expDb.CPName);
                        if (mDbs.Count == 0)
                            continue;
                        foreach (ITable expTable in expDb.ExportTables)
                        {
                            // The first merge database with this CPName that has a matching merge
                            // table is used. The last field tells whether the merge key's CPName
                            // is among the exported attributes.
                            int mDbChoice = 0;
                            ITableCollection mTables = mDbs[mDbChoice].MergeTables.Find(expTable.CPName);
                            while (mTables.Count == 0 && mDbChoice < mDbs.Count - 1)
                            {
                                mTables = mDbs[++mDbChoice].MergeTables.Find(expTable.CPName);
                            }
                            if (mTables.Count != 0)
                            {
                                string tableSelType = expTable.SelectionType.ToString();
                                if (expTable.SelectionType == SelectionType.IntersectsLayer)
                                    tableSelType += "[" + expTable.CropLayerName + "]";
                                ITable roundTrip = mTables[0];
                                sb.Append(string.Format("[{0}].[{1}]:{2} -> [{3}].[{4}] -> [{5}].[{6}]:[{7}]:{8}\r\n",
                                    expDb.Name, expTable.Name, tableSelType, expDb.CPName, expTable.CPName, mDbs[mDbChoice].Name, roundTrip.Name, roundTrip.KeyAttribute.Name, expTable.ExportAttributes.Find(roundTrip.KeyAttribute.CPName).Count > 0));
                            }
                        }
                    }
                    // Now for non-merged tables
                    sb.Append("\r\n\r\nNon-Merged Tables:");
                    // The same search as above; tables with no matching merge table anywhere are
                    // listed as not merged.
                    foreach (Database expDb in ExportDatabases)
                    {
                        IDatabaseCollection mDbs = MergeDatabases.Find(expDb.CPName);
                        if (mDbs.Count == 0)
                            continue;
                        foreach (ITable expTable in expDb.ExportTables)
                        {
                            int mDbChoice = 0;
                            ITableCollection mTables = mDbs[mDbChoice].MergeTables.Find(expTable.CPName);
                            while (mTables.Count == 0 && mDbChoice < mDbs.Count - 1)
                            {
                                mTables = mDbs[++mDbChoice].MergeTables.Find(expTable.CPName);
                            }
                            if (mTables.Count == 0)
                            {
                                string tableSelType = expTable.SelectionType.ToString();
                                if (expTable.SelectionType == SelectionType.IntersectsLayer)
                                    tableSelType += "[" + expTable.CropLayerName + "]";
                                sb.Append(string.Format("[{0}].[{1}]:{2} -> [{3}].[{4}]\r\n", expDb.Name, expTable.Name, tableSelType, expDb.CPName, expTable.CPName));
                            }
                        }
                    }

                    result.AddInformation("Round trip table mapping:\r\n"+sb.ToString(), null, this);
                }
            }
			catch( Exception e )
			{
				result.AddFailedMessage( "Exception while validating: "+e.ToString(), null, this );
			}
			return result;
		}




			
			
			#region Property Window
			/// <summary>
			/// The setter trims surrounding whitespace; a null value throws.
			/// </summary>
			public string ProjectName
				{
					get { return _projectName; }
					set { _projectName = value.Trim(); }
				}
            public string Description { get; set; } 
            public string Notes
				{
					get { return _notes; }
					set { _notes = value; }
				}
            public string ToDo
				{
					get { return _todo; }
					set { _todo = value; }
				}
			#endregion





		/*=====================================================================
		 *                          Protected Members
		 * =====================================================================*/
		#region Protected Members
		protected string _notes;
		protected string _todo;

		protected object _transferLock;



		/// <summary>
		/// Last element loaded or saved, kept for merging into the next Save; null until then.
		/// </summary>
		protected XmlElement _savedData = null;
		protected bool _isChangedFromAutoScan = false;

		protected TempDir _tempDir = null; // files in here get saved as base64 encoded
		protected bool _ppRequireFeatureMatch;

		protected string _projectName;
		private FormsLibraryCollection _formsLibraries; /* this does get saved*/

		protected XformSpec _spatialTransformation;
        #endregion
        public XformSpec SpatialTransformation
        {
            get { return _spatialTransformation; }
            set { _spatialTransformation = value; }
        }


		#region Temporary file directory

        /// <summary>
        /// Created on first use; Load clears it so restored temp files go into a fresh directory.
        /// </summary>
        public TempDir TempDir
        {
            get
            {
                if (_tempDir == null)
                {
                    _tempDir = new TempDir();
                }
                return _tempDir;
            }
        }
		#endregion




		/// <summary>
		/// Written by Save and read by Load as a boolean attribute.
		/// </summary>
		private bool _splitAttachmentProject;
		public bool SplitAttachmentProject
		{
            get { return _splitAttachmentProject; }
            set { _splitAttachmentProject = value; }
		}

		public FormsLibraryCollection FormsLibraries
		{
			get{ return _formsLibraries; }
		}




		/// <summary>
		/// True when there are no databases; otherwise stops at the first database whose connection
		/// is not OK.
		/// </summary>
		public virtual bool DatabaseConnectionsAreOk
		{
			get
			{
				foreach( Database db in _databases )
				{
					if( !db.ConnectionIsOk )
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Shows the project name; null when none has been set.
		/// </summary>
		public override string ToString()
		{
			return ProjectName;
		}





		   #region Selection and Filters
		   /// <summary>
		   /// Load and Validate call members on this list, so it must not be set to null.
		   /// </summary>
		   public List<GARRALIA.Project.Selection.FilterTemplate> FilterTemplates { get; set; }


		   /// <summary>
		   /// Gathers the filters a download needs: the first %name% placeholder of each linked
		   /// project name (lower-cased, % trimmed: "Area_%Region%" gives "region"), the export
		   /// databases' criteria, and the filter templates. Processed templates are processed for
		   /// the user; AOI templates have their InitialAoi set from the rectangle or reset to
		   /// null, changing the shared template objects. Normalize runs last.
		   /// </summary>
		   public GARRALIA.Project.RequiredSelectionCriteria GetRequiredSelectionCriteria(string username, object obj_aoi = null)
		   {
			   GARRALIA.GeoDb.Rectangle aoi = null;
			   if (obj_aoi is GARRALIA.GeoDb.Rectangle)
			   {
				   aoi = (GARRALIA.GeoDb.Rectangle)obj_aoi;
			   }
			   var required = new GARRALIA.Project.RequiredSelectionCriteria();
			   System.Text.RegularExpressions.Regex placeholderParser = new System.Text.RegularExpressions.Regex(@"%[A-Za-z0-9_]+%");

			   // Get Selections from Linked Projects
			   foreach (string projectName in this.LinkedProjects)
			   {
				   if (placeholderParser.IsMatch(projectName))
				   {
					   var placeholder = placeholderParser.Match(projectName).Groups[0].Value.Trim("'%".ToCharArray()).ToLower();
					   if( !required.RequiredFilterValues.Contains(placeholder) )
					   {
						   required.RequiredFilterValues.Add(placeholder);
					   }
				   }
			   }

			   // Process Selections from Export Tables
			   foreach (Database db in this.ExportDatabases)
			   {
				   required.Merge(db.RequiredSelectionCriteria);
			   }

			   // Process FilterTemplates
			   foreach (var template in this.FilterTemplates)
			   {
				   if (template is GARRALIA.Project.Selection.ProcessedFilterTemplate)
				   {
					   required.FilterTemplates.Add(((GARRALIA.Project.Selection.ProcessedFilterTemplate)template).ProcessForDownload(username));
				   }
				   else if (template is GARRALIA.Project.Selection.AoiFilterTemplate)
				   {
					   if (aoi != null)
					   {
						   GARRALIA.Util.Envelope iaoi = new GARRALIA.Util.Envelope() { XMax = aoi.MaxX, XMin = aoi.MinX, YMax = aoi.MaxY, YMin = aoi.MinY };
						   GARRALIA.Project.Selection.AoiFilterTemplate aoifilter = new GARRALIA.Project.Selection.AoiFilterTemplate();
						   aoifilter.InitialAoi = iaoi;
						   ((GARRALIA.Project.Selection.AoiFilterTemplate)template).InitialAoi = iaoi;
					   }
					   else
					   {
						   ((GARRALIA.Project.Selection.AoiFilterTemplate)template).InitialAoi = null;
					   }

					   required.FilterTemplates.Add(template);
				   }
				   else
				   {
					   required.FilterTemplates.Add(template);
				   }
			   }

			   required.Normalize();

			   return required;
		   }
		   #endregion

		   #region Properties Window
		   /// <summary>
		   /// The live list; Save and Load read and fill it directly.
		   /// </summary>
		   public List<string> LinkedProjects
		   {
			   get{ return _linkedProjects; }
		   }
		   public double PPRequiredHorizontalAccuracy
		   {
			   get{ return _ppRequiredHorizontalAccuracy; }
			   set{ _ppRequiredHorizontalAccuracy = value; }
		   }
            public double PPRequiredVerticalAccuracy
            {
                get { return _ppRequiredVerticalAccuracy; }
                set { _ppRequiredVerticalAccuracy = value; }
            }
            public double PPOriginalFeatureMatchTolerance
            {
                get { return _ppOriginalFeatureMatchTolerance; }
                set { _ppOriginalFeatureMatchTolerance = value; }
            }
            public bool PPRequireFeatureMatch
            {
                get { return _ppRequireFeatureMatch; }
                set { _ppRequireFeatureMatch = value; }
            }
		   #endregion




		/// <summary>
		/// A null array is ignored; alterations apply in order, and the first failure stops the
		/// rest.
		/// </summary>
		public void AlterProperties( string[] alterations )
		{
			if( alterations == null )
			{
				return;
			}
			foreach( string alteration in alterations )
			{
				AlterProperty( alteration );
			}
		}
		/// <summary>
		/// Null or empty text is ignored; any failure is thrown again as a new Exception that
		/// carries the alteration text.
		/// </summary>
		public void AlterProperty( string alteration )
		{
			if( alteration == null  || alteration.Length == 0 )
			{
				return;
			}
			try
			{
				Util.Class.AlterProperty( this, alteration );
			}
			catch( Exception )
			{
				throw new Exception( "Could not alter property on Transfer Definition, alter alteration: " + alteration );
			}
		}
		/// <summary>
		/// Database, table and attribute names accept "*" for all. An unknown database throws,
		/// while an unknown table or attribute just matches nothing. Without an attribute name the
		/// value becomes the tables' WhereClause: ("*", "Pipes", "", "STATUS='A'") sets it on Pipes
		/// in every database. The value is cast with "as string", so a non-string value clears it.
		/// </summary>
		public void AlterWhereValues( FullyQualifiedAttributeValue[] whereValuesToModify )
		{
			if( whereValuesToModify == null )
			{
				return;
			}
			foreach( FullyQualifiedAttributeValue v in whereValuesToModify )
			{
                


                #region Determine Database(s)
                List<Database> t_databases = new List<Database>();
                if (v.DatabaseName.Trim() == "*")
                {
                    t_databases.AddRange(Databases);
                }
                else if (Databases.Contains(v.DatabaseName))
                {
                    t_databases.Add(Databases[v.DatabaseName]);
                }
                else
                {
                    throw new ArgumentException("Could not apply where modValue, database not found: " + v.DatabaseName);
                }
                #endregion

                #region Determine Table(s)
                List<ITable> t_tables = new List<ITable>();
                foreach (Database db in t_databases)
                {
                    if (v.TableName.Trim() == "*")
                    {
                        t_tables.AddRange(db.Tables);
                    }
                    else if (db.Tables.Contains(v.TableName))
                    {
                        t_tables.Add(db.Tables[v.TableName]);
                    }
                }
                #endregion

                #region Set table where clause
                if (string.IsNullOrEmpty(v.AttributeName))
                {
                    foreach (ITable t in t_tables)
                    {
                        t.WhereClause = v.Value as string;
                    }
                    continue;
                }
                #endregion

                #region Set table attribute where clauses
                List<IAttribute> attribs = new List<IAttribute>();
                foreach (ITable t in t_tables)
                {
                    if (v.AttributeName.Trim() == "*")
                    {
                        attribs.AddRange(t.Attributes);
                    }
                    else if (t.Attributes.Contains(v.AttributeName))
                    {
                        attribs.Add(t.Attributes[v.AttributeName]);
                    }
                }
                foreach (IAttribute att in attribs)
                {
                    att.WhereVal = v.Value as string;
                }
                #endregion
            }
        }

        #region Comparison
        /// <summary>
        /// Null or non-TransferDef objects give -1 and the same instance gives 0. Other instances
        /// compare by their random Guid strings ignoring case, so the order is arbitrary but stable
        /// for each instance's lifetime.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (obj == null || !(obj is TransferDef))
                return -1;
            if (((TransferDef)obj) == this)
                return 0;
            return new System.Collections.CaseInsensitiveComparer().Compare(this._uniqueComparer.ToString(), ((TransferDef)obj)._uniqueComparer.ToString());
        }
        #endregion

        /// <summary>
        /// Inputs for BuildTransferSet: AOI extents, preselected keys, filter values and export
        /// type.
        /// </summary>
        public class BuildTransferSetArgs
        {
            public GARRALIA.GeoDb.Rectangle LlWgs84Extents { get; set; }

            public TransferSet SelectedKeys { get; set; }

            public IDictionary<string, string> FilterValues { get; set; }

            public GARRALIA.Project.TransferDefExportType ExportType { get; set; }

            /// <summary>
            /// Copies the pairs into a dictionary keyed ignoring case; the first value for a
            /// repeated key wins, and a null list leaves it empty.
            /// </summary>
            public BuildTransferSetArgs(GARRALIA.GeoDb.Rectangle llWgs84Extents, TransferSet selectedKeys, IList<GARRALIA.Util.StringKeyValuePair> filterValues, GARRALIA.Project.TransferDefExportType exportType = GARRALIA.Project.TransferDefExportType.Standard)
            {
                this.ExportType = exportType;
                this.LlWgs84Extents = llWgs84Extents;
                this.SelectedKeys = selectedKeys;
                this.FilterValues = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
                if (filterValues != null)
                foreach (var filter in filterValues)
                {
                    if (!FilterValues.ContainsKey(filter.Key))
                        this.FilterValues.Add(filter.Key, filter.Value);
                }
            }

            /// <summary>
            /// Stores the dictionary as given, with its own key comparer.
            /// </summary>
            public BuildTransferSetArgs(GARRALIA.GeoDb.Rectangle llWgs84Extents, TransferSet selectedKeys, IDictionary<string, string> filterValues, GARRALIA.Project.TransferDefExportType exportType)
            {
                this.ExportType = exportType;
                this.LlWgs84Extents = llWgs84Extents;
                this.SelectedKeys = selectedKeys;
                this.FilterValues = filterValues;
            }
        }

        #region Async Methods

        /// <summary>
        /// Assigned once in the constructor; export calls InvokeAsync on it with its own instance
        /// ID.
        /// </summary>
        public readonly AsyncMethodWrapper<TransferSet, TransferDef.BuildTransferSetArgs> BuildTransferSet;

        /// <summary>
        /// Runs ExportToProjectImp and returns the exported project model, or null when cancelled.
        /// </summary>
        public readonly AsyncMethodWrapper<GARRALIA.Project.ProjectModel, GARRALIA.Project.SelectionCriteria> ExportToProject;

        /// <summary>
        /// Runs MergeProjectImp; ImportXml calls it synchronously through Invoke.
        /// </summary>
        public readonly AsyncMethodWrapper<TransferDefMergeResult, TransferDefMergeArguments> MergeProject;

        #endregion
	}
}
