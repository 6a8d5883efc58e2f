/*
 * Connects the data-interchange layer to Oracle through ODP.NET. The database class cleans the
 * connection string, lists owner-qualified tables and views while hiding system and geodatabase
 * catalog tables, and quotes names for queries. Its nested Table reads column metadata and primary
 * keys from the data dictionary, maps Oracle types to CLR types, and treats the first SDO_GEOMETRY
 * column as the native shape. When writing, shapes are bound as SDO_GEOMETRY UDT parameters; when
 * reading, they are converted back to features. Validation checks the SRID and dimension count
 * against ALL_SDO_GEOM_METADATA, and table names throughout take the form OWNER.TABLE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.DataAccess.Client;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange.AdoNet
{
	internal class OracleDatabase : AdoNetDatabase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OracleDatabase"/> class.
		/// </summary>
		/// <param name="transferDef">The transfer def.</param>
		/// <param name="name">The name.</param>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="connectionStringEncrypted">if set to <c>true</c> [connection string encrypted].</param>
		internal OracleDatabase(TransferDef transferDef, string name,
			string connectionString, bool connectionStringEncrypted)
			: base(transferDef, name, connectionString, connectionStringEncrypted)
		{
			// Every semicolon-separated component that contains "provider" in any case is dropped,
			// and the rest are rejoined with a ";" after each one. For example,
			// "Provider=OraOLEDB;Data Source=db;User Id=u" becomes "Data Source=db;User Id=u;".
			if (_connectionString.ToLower().Contains("provider"))
			{
				string[] connectionStringComponents = _connectionString.Split(';');
				_connectionString = "";
				foreach (string str in connectionStringComponents)
				{
					if (!str.ToLower().Contains("provider"))
					{
						_connectionString = _connectionString + str + ";";
					}
				}
			}
		}

		/// <summary>
		/// These are the connection-string keys offered for Oracle; only Password is built with the
		/// two extra flags.
		/// </summary>
		public static ConnectionProperty[]
			ConnectionPropertiesForProvider
		{
			get { return new[]
			{
				new ConnectionProperty("Data Source"),
				new ConnectionProperty("User Id"),
				new ConnectionProperty("Password", false, true),
				new ConnectionProperty("Integrated Security")
			}; }
		}

		protected internal override System.Data.Common.DbProviderFactory ProviderFactory
		{
			get { return OracleClientFactory.Instance; }
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public override AdoNetDbType Type
		{
			get { return AdoNetDbType.Oracle; }
		}

		/// <summary>
		/// Gets the parameter prefix.
		/// </summary>
		/// <value>The parameter prefix.</value>
		public override string ParameterPrefix
		{
			// Oracle binds named parameters with a colon, as in the ":owner" and ":tableName"
			// placeholders used below.
			get { return ":"; }
		}

		/// <summary>
		/// Creates the table.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="queriableName">Name of the queriable.</param>
		protected override ITable CreateTable(string name, string queriableName)
		{
			return new Table(name, queriableName, this);
		}

		/// <summary>
		/// Both names are lower-cased, so matching ignores case, and diagnostics mode turns off all
		/// filtering. Hidden are the Oracle system schemas, the listed catalog table names in any
		/// schema, names starting with "sde_" or "gdb_", and names ending in "$". For example,
		/// GIS.SDE_LAYERS is hidden while GIS.PARCELS is kept.
		/// </summary>
		private bool ShouldFilterTable(string schema, string table)
		{
			if (Util.Configuration.Instance.DiagnosticsMode) return false;

			schema = schema.ToLower();
			table = table.ToLower();

			switch (schema)
			{
				case "ctxsys":
				case "sys":
				case "mdsys":
				case "xdb":
				case "system":
					return true;
			}
			switch (table)
			{
				case ("spatial_references"):
				case ("states"):
				case ("state_lineages"):
				case ("state_locks"):
				case ("table_locks"):
				case ("table_registry"):
				case ("version"):
				case ("versions"):
				case ("layers"):
				case ("layer_locks"):
				case ("lineages_modified"):
				case ("geometry_columns"):
				case ("column_registry"):
				case ("dbtune"):
				case ("gcdrules"):
				case ("metadata"):
				case ("mvtables_modified"):
				case ("object_locks"):
				case ("process_information"):
				case ("raster_columns"):
				case ("server_config"):
				case ("locators"):
				case ("st_coordinate_systems"):
				case ("st_geometry_columns"):
				case ("st_geometry_index"):
				case ("st_spatial_references"):
				case ("user_st_geom_index_v"):
				case ("user_st_geometry_columns_v"):
				case ("instances"):
				case ("all_st_geometry_columns_v"):
					return true;
			}
			if (table.StartsWith("sde_") || (table.StartsWith("gdb_")) || (table.EndsWith("$")))
			{
				return true;
			}
			return false;
		}

		#region Overrides of Database

		public override TableList AvailableRootLevelTables
		{
			get
			{
				var returnedVal = false;
				// The connection is opened here only if it was closed, and returnedVal records
				// that, so the finally block closes only a connection this getter opened and
				// leaves a caller's open connection as it was.
				if (_connection.State == ConnectionState.Closed)
				{
					try
					{
						_connection.Open();
						returnedVal = true;
					}
					catch (Exception ex)
					{
						throw new CouldNotOpenConnectionException("Could not open _connection to the database.", ex);
					}
				}

				try
				{
					var returnVal = new TableList();
					// Rows carry OWNER and TABLE_NAME; each kept row is listed as
					// "OWNER.TABLE_NAME" and recorded in _tableTypes as a table, overwriting any
					// earlier entry for the same key.
					var tableData = _connection.GetSchema("Tables");
					foreach (DataRow row in tableData.Rows)
					{
						if (ShouldFilterTable(((string)row["OWNER"]), (string)row["TABLE_NAME"])) continue;
						string sOwnerAndTable = (string)row["OWNER"] + @"." + row["TABLE_NAME"];
						returnVal.Add(new TableListItem(sOwnerAndTable));
						if (!_tableTypes.ContainsKey(sOwnerAndTable))
						{
							_tableTypes.Add(sOwnerAndTable, "Table");
						}
						else
						{
							_tableTypes[sOwnerAndTable] = "Table";
						}
					}

					// Views are read after tables, so a view whose OWNER.VIEW_NAME equals a table
					// key leaves "View" in _tableTypes, while both names appear in the returned
					// list.
					tableData = _connection.GetSchema("Views");
					foreach (DataRow row in tableData.Rows)
					{
						if (ShouldFilterTable(((string)row["OWNER"]), (string)row["VIEW_NAME"])) continue;
						string sOwnerAndTable = (string)row["OWNER"] + @"." + row["VIEW_NAME"];
						returnVal.Add(new TableListItem(sOwnerAndTable));
						if (!_tableTypes.ContainsKey(sOwnerAndTable))
						{
							_tableTypes.Add(sOwnerAndTable, "View");
						}
						else
						{
							_tableTypes[sOwnerAndTable] = "View";
						}
					}
					return returnVal;
				}
				finally
				{
					if (returnedVal) _connection.Close();
				}
			}
		}

		/// <summary>
		/// Quotes each dot-separated part of the table name, so that Oracle
		/// resolves the owner and table names case-sensitively.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>The quoted, queriable name.</returns>
		protected override string FindQueriableName(string tableName)
		{
			// For example, GIS.PARCELS first yields "GIS"."PARCELS". with a trailing dot, which
			// the final Trim removes.
			string[] sTableParts = tableName.Split('.');
			string sQueryableName = "";
			foreach (string s in sTableParts)
			{
				sQueryableName = sQueryableName + "\"" + s + "\".";
			}
			return sQueryableName.Trim('.');
		}

		#endregion

		protected internal class Table : AdoNetDatabase.Table
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="Table"/> class.
			/// </summary>
			/// <param name="tableName">Name of the table.</param>
			/// <param name="queryName">Name of the query.</param>
			/// <param name="database">The database.</param>
			protected internal Table(string tableName, string queryName, OracleDatabase database)
				: base(tableName, queryName, database)
			{
			}

			/// <summary>
			/// Builds one attribute per row of the connection's "Columns" schema collection, taking
			/// its ordinal from the current attribute count. It then marks primary-key columns and
			/// picks the shape column.
			/// </summary>
			protected override void AddAttributes()
			{
				var res = (((OracleDatabase)_database)._connection as OracleConnection);

				// The restrictions come from the quoted name with its quotes stripped and split on
				// '.', so "GIS"."PARCELS" restricts the collection by owner GIS and table PARCELS.
				var theSchema = res.GetSchema("Columns", _queryName.Replace("\"", "").Split('.'));
				foreach (DataRow row in theSchema.Rows)
				{
					var newAttrib = new Attribute(this, (string)row["column_name"], "\"" + (string)row["column_name"] + "\"", _attributes.Count, null);

					// isNumber stays true for every type except float, so the precision, length
					// and scale below apply to strings and dates as well; isUnicode marks the
					// national character types, whose length is halved.
					bool isNumber = true, isUnicode = false;
					//Let's find that type, shall we?
					switch ((((string)row["datatype"]).ToLower()))
					{
						case "nvarchar":
						case "nvarchar2":
						case "nchar":
						case "nclob":
							newAttrib.DataType = typeof(string);
							isUnicode = true;
							break;
						case "varchar":
						case "varchar2":
						case "char":
						case "clob":
							newAttrib.DataType = typeof(string);
							break;
						case "number":
							newAttrib.DataType = typeof(decimal);
							break;
						// FLOAT is read as decimal but transferred as text through
						// NumericToString, with a length of 255 and 38 decimal places, so a value
						// such as 1E-12 keeps a plain decimal form.
						case "float":
							newAttrib.DataType = typeof(decimal);
							isNumber = false;
							newAttrib.TypeConversion = AttributeTypeConversion.NumericToString;
							//String form of this shows up something like this
							//Float.ToString()  --> 1E-12
							//Decimal.ToString()  --> 0.000000000001
							((Database.Table.IAttributeInternal)newAttrib).RealDecimalLength = 38;
							newAttrib.Length = 255;
							break;
						case "pls_integer":
						case "binary_integer":
							newAttrib.DataType = typeof(int);
							break;
						case "binary_float":
							newAttrib.DataType = typeof(float);
							break;
						case "binary_double":
							newAttrib.DataType = typeof(double);
							break;
						case "date":
							newAttrib.DataType = typeof(DateTime);
							break;
						case "blob":
							newAttrib.DataType = typeof(byte[]);
							break;
						case "sdo_geometry":
							newAttrib.DataType = typeof(OracleGeometryTypes.SdoGeometry);
							break;
						case "long":
						case "raw":
						case "long raw":
						case "rowid":
						case "urowid":
						case "mlslabel":
						case "timestamp":
						case "bfile":
						case "xmltype":
						// The listed types fall through to the default; those columns get
						// UnsupportedDataType and a TransferConfiguration of 0.
						default:
							newAttrib.DataType = typeof(UnsupportedDataType);
							newAttrib.TransferConfiguration = 0;
							break;
					}
					newAttrib.AllowDBNull = (((string)row["nullable"]) == "Y");
					if (isNumber)
					{
						// Precision wins over length when both are present, and a non-null scale
						// becomes RealDecimalLength.
						if (!row.IsNull("precision"))
						{
							newAttrib.Length = (int)((decimal)row["precision"]);
						}
						else if (!row.IsNull("length"))
						{
							newAttrib.Length = (int)((decimal)row["length"]);
						}
						if (!row.IsNull("scale"))
						{
							((Database.Table.IAttributeInternal)newAttrib).RealDecimalLength = (int)((decimal)row["scale"]);
						}
					}
					// The dictionary length is halved with integer division, so 101 becomes 50.
					if (isUnicode)
					{
						//Length is really twice as big when in unicode...
						newAttrib.Length = (int)System.Math.Floor((double)(newAttrib.Length / 2));
					}
					// These two named columns get a TransferConfiguration of 0 whatever their
					// type, matched ignoring case.
					if ((newAttrib.Name.Equals("SE_CAD_DATA", StringComparison.CurrentCultureIgnoreCase)) || (newAttrib.Name.Equals("SE_ANNO_CAD_DATA", StringComparison.CurrentCultureIgnoreCase)))
					{
						newAttrib.TransferConfiguration = 0;
					}
					newAttrib.NativeType = (((string)row["datatype"]).ToLower());
					_attributes.Add(newAttrib);
				}

				// Joins the constraints to their columns to find the table's primary key. The
				// owner and table are bound from Name split on '.', so Name must contain a dot.
				const string oraclePkColsSqlString =
					"SELECT cols.column_name FROM all_constraints cons, all_cons_columns cols " +
					"WHERE cons.constraint_type = 'P' " +
					"AND cons.constraint_name = cols.constraint_name " +
					"AND cons.owner = cols.owner " +
					"AND cons.owner = :owner " +
					"AND cols.table_name = :tableName ";

				var pkCmd = new OracleCommand(oraclePkColsSqlString, (OracleConnection)_database.Connection);
				pkCmd.Parameters.Add(new OracleParameter("owner", Name.Split('.')[0]));
				pkCmd.Parameters.Add(new OracleParameter("tableName", Name.Split('.')[1]));
				using (OracleDataReader rdr = pkCmd.ExecuteReader())
				{
					while (rdr.Read())
					{
						string str = rdr.GetString(0);
						// Only key columns that exist among the attributes read above are marked
						// primary.
						if (Attributes.Contains(str))
						{
							Attributes[str].KeyType = GeoDb.GeoDbKeyType.Primary;
						}
					}
					// Any SDO_GEOMETRY column switches the table to native storage, and the first
					// such column becomes the shape attribute.
					if (_attributes.FindByType(typeof(OracleGeometryTypes.SdoGeometry)).Count > 0)
					{
						FeatureStorageType = FeatureStorageType.Native;
						ShapeAttribute = _attributes.FindByType(typeof(OracleGeometryTypes.SdoGeometry))[0];
					}
				}
			}

			/// <summary>
			/// Both WKB/WKT functions return the column name unchanged; native shapes are converted
			/// in FeatureToParameters and ReadFeature instead. For the intersects clause, SHAPE and
			/// :p give "SDO_ANYINTERACT(SHAPE,:p) = 'TRUE'". The aggregate wraps the column in
			/// SDOAGGRTYPE with a tolerance of 0.005, and an unlisted function throws
			/// InvalidOperationException.
			/// </summary>
			protected override string BuildSqlSyntax(SpatialFunction function, params string[] attributeNames)
			{
				if ((attributeNames == null) || (attributeNames.Length <= 0))
				{
					throw new ArgumentException("Attribute names is required.");
				}
				switch (function)
				{
					case SpatialFunction.GeometryAsWKBorT:
						return attributeNames[0];
					case SpatialFunction.IntersectsWhereClause:
						if (attributeNames.Length < 2) throw new Exception("IntersectsWhereClause requires at least 2 attributes.");
						return "SDO_ANYINTERACT(" + attributeNames[0] + "," + attributeNames[1] +
							") = 'TRUE'";
					case SpatialFunction.GeometryFromWKBorT:
						return attributeNames[0];
					case SpatialFunction.AggregateGeometry:
						return "SDO_AGGR_UNION(SDOAGGRTYPE(" + attributeNames[0] + ", 0.005))";
				}
				throw new InvalidOperationException("Function not found.");
			}

			public override IAttribute[] ValidShapeAttributes
			{
				get
				{
					// Native storage offers the SDO_GEOMETRY attributes, Binary offers the byte[]
					// attributes, and any other storage type returns an empty array.
					var returnVal = new List<IAttribute>();
					switch (FeatureStorageType)
					{
						case FeatureStorageType.Native:
							returnVal.AddRange(NonSpatialTransferAttributes.FindByType(typeof(OracleGeometryTypes.SdoGeometry)));
							break;
						case FeatureStorageType.Binary:
							returnVal.AddRange(NonSpatialTransferAttributes.FindByType(typeof(Byte[])));
							break;
					}
					return returnVal.ToArray();
				}
			}

			#region Overrides of Database.Table

			public override IDataReader GetDataReader(TableTransferList ttl)
			{
				return new DataReader(this, ttl);
			}

			protected override System.Collections.Generic.List<ParameterSpec> FeatureToParameters(GeoDb.Feature feature)
			{
				var returnVal = new List<ParameterSpec>();
				// In native storage the shape is bound only when the shape attribute is being
				// merged; otherwise the returned list is empty. Other storage types use the base
				// conversion.
				switch (FeatureStorageType)
				{
					case FeatureStorageType.Native:
						if (ShapeAttribute.Merge)
						{
							var param = new OracleParameter();
							param.ParameterName = ShapeAttribute.ParameterName;
							param.Value = new OracleGeometryTypes.SdoGeometry(feature, SpatialTransformationToApply);
							if (param.Value == null)
							{
								param.Value = DBNull.Value;
							}

							// The UDT type name lets ODP.NET bind the SdoGeometry object as
							// Oracle's MDSYS.SDO_GEOMETRY type.
							param.UdtTypeName = "MDSYS.SDO_GEOMETRY";
							returnVal.Add(new ParameterSpec(ShapeAttribute, ShapeAttribute.ParameterName, param));
						}
						break;
					default:
						return base.FeatureToParameters(feature);
				}
				return returnVal;
			}

			public override Util.Validation.ValidationResult Validate()
			{
				var returnVal = base.Validate();

				// These checks run only for native storage with a shape attribute. They open a
				// separate connection from Database.ConnectionString, so the table's own
				// connection state is untouched.
				if (FeatureStorageType == FeatureStorageType.Native && ShapeAttribute != null)
				{
					//Validate SDO_GEOMETRY
					if (ShapeAttribute.DataType != typeof(OracleGeometryTypes.SdoGeometry))
					{
						returnVal.AddFailedMessage("Native storage requires an SDO_Geometry data type.", "Geometry Attribute", this);
					}


					// Validate SRID's and DIMenisions
					using (var Oconn = new Oracle.DataAccess.Client.OracleConnection(Database.ConnectionString))
					{
						Oconn.Open();

						// Both the dictionary side and Name are upper-cased before comparing.
						// If the table has several geometry columns, ExecuteScalar
						// returns the SRID of the first row.
						var odCmd = new Oracle.DataAccess.Client.OracleCommand(@"SELECT SRID FROM ALL_SDO_GEOM_METADATA WHERE UPPER(OWNER || '.' || TABLE_NAME) = :tableName", Oconn);
						odCmd.Parameters.Add(new Oracle.DataAccess.Client.OracleParameter(@":tableName", Name.ToUpperInvariant()));
						object oResult = odCmd.ExecuteScalar();

						if (oResult == null || oResult is DBNull)
						{
							returnVal.AddFailedMessage("Could not determine SRID for layer from Oracle.  Please set the SRID in USER_SDO_GEOM_METADATA in Oracle.", "Geometry Attribute", this);
						}
						else
						{
							try
							{
								// A mismatch fails validation, but a value that cannot be
								// converted to int gives only a warning.
								int oracleSRID = Convert.ToInt32(oResult);
								if (oracleSRID != this.DefaultSrid)
								{
									returnVal.AddFailedMessage("Oracle SRID and layer SRID do not match.  Oracle specifies " + oracleSRID + ", table is set to " + this.DefaultSrid + ".  Update spatial xform.", "Geometry Attribute", this);
								}
							}
							catch
							{
								returnVal.AddWarning("Warning, could not determine SRID for layer from Oracle. (Exception converting to int)", "Geometry Attribute", this);
							}

						}

						// The command is reused, so the :tableName parameter bound above stays in
						// place beside the new :columnName. The count is the number of diminfo
						// entries for the shape column.
						odCmd.CommandText = @"SELECT COUNT(*) FROM ALL_SDO_GEOM_METADATA usgm, TABLE(usgm.diminfo) dim WHERE UPPER(usgm.OWNER || '.' || usgm.TABLE_NAME) = :tableName AND usgm.COLUMN_NAME = :columnName";
						odCmd.Parameters.Add(new Oracle.DataAccess.Client.OracleParameter(@":columnName", ShapeAttribute.Name));
						int iResult = Convert.ToInt32(odCmd.ExecuteScalar());
						// Expected dimensions start at 2 for X and Y and add one each for Z and M,
						// so a Z-only layer expects 3 and a ZM layer expects 4.
						int iAdolyteResult = 2;
						if ((Type & GeoDb.GeoDbTableType.Z) == GeoDb.GeoDbTableType.Z) iAdolyteResult++;
						if ((Type & GeoDb.GeoDbTableType.M) == GeoDb.GeoDbTableType.M) iAdolyteResult++;
						if (iResult != iAdolyteResult)
						{
							returnVal.AddFailedMessage("Layer dimensionality mismatch (Database diminfo defines " + iResult + " dimensions, layer is set to have " + iAdolyteResult + " dimensions.", "Table Type", this);
						}

					}
				}

				return returnVal;
			}
			#endregion

			private class DataReader : AdoNetDatabase.Table.DataReader
			{
				internal DataReader(Table table, TableTransferList tableTransferList)
					: base(table, tableTransferList)
				{
				}

				/// <summary>
				/// Native storage reads the shape column through its select index. A null or DBNull
				/// value gives a null feature, and any conversion error is wrapped in
				/// InvalidDataException; other storage types use the base reader.
				/// </summary>
				protected override GeoDb.Feature ReadFeature()
				{
					switch (Table.FeatureStorageType)
					{
						case FeatureStorageType.Native:
							try
							{
								var o = _entryDataReader.GetValue(_selectIndicies[_table.ShapeAttribute]);
								if (o == null || o is DBNull) return null;
								return (o as OracleGeometryTypes.SdoGeometry).ExportFeature(Table.SpatialTransformationToApply);
							}
							catch (Exception en)
							{
								throw new System.IO.InvalidDataException("Error converting SDO_Geometry to feature.", en);
							}
						default:
							return base.ReadFeature();
					}
				}
			}
		}
	}
}
