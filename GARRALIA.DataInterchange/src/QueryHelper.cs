/*
 * Resolves database, table and attribute names against the exported part of the current transfer
 * definition, and checks the text of two query dialects against those names. Every lookup reads
 * TransferDef through the supplied delegate, so no result is kept between calls. Table names are
 * "database.table" strings in which either part may be "*"; a "*" part is filled in from a
 * "current" table name, and most list-based overloads resolve each name with FindTable and drop
 * the ones that do not resolve. ValidateQuery normalizes whitespace, keeps a map back to original
 * character positions, splits the where part on " and ", and returns QueryError entries instead of
 * throwing. The projection and attribute checks reuse TableNamesInQuery and FindTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
	/// <summary>
	/// Holds only the delegate, so the helper follows changes to the transfer definition without
	/// being rebuilt.
	/// </summary>
	public class QueryHelper
	{
		/// <summary>
		/// Used to retreive the current transfer definition, to allow the
		/// query helper to stay up to date.
		/// </summary>
		private RetrieveTransferDefDelegate _transferDefDelegate;

		/// <summary>
		/// The delegate is stored here, not called. It is called on every read of TransferDef, so
		/// it must stay callable for as long as the helper is used.
		/// </summary>
		public QueryHelper(RetrieveTransferDefDelegate transferDefDelegate)
		{
			_transferDefDelegate = transferDefDelegate;
		}

		/// <summary>
		/// The transfer definition associated with this query helper.  This 
		/// will always retrieve the latest transfer definition.
		/// </summary>
		public TransferDef TransferDef
		{
			// Called on every read. FindTable, FindDatabase and FindRelativeTableNames each read
			// it once per call.
			get { return _transferDefDelegate(); }
		}

		/// <summary>
		/// Finds the database based upon given fully qualified database name.  If "*" is given, will
		/// attempt to find the database based upon the given current fully qualified database name.
		/// </summary>
		/// <param name="fqDbName"></param>
		/// <param name="currentFqDbName"></param>
		/// <returns></returns>
		public Database FindDatabase(string fqDbName, string currentFqDbName)
		{
			// Only a lone "*" (after trimming) switches to the current name. Partial patterns such
			// as "db*" are passed on as literal names.
			if (fqDbName.Trim() == "*")
			{
				return FindDatabase(currentFqDbName);
			}

			return FindDatabase(fqDbName);
		}

		public Database FindDatabase(string fqDbName)
		{
			// Only ExportDatabases is searched, with surrounding spaces removed. When several
			// databases match, the first one returned by Find wins, and no match gives null.
			IDatabaseCollection exportDbs = TransferDef.ExportDatabases.Find(fqDbName.Trim());

			if(exportDbs.Count == 0) return null;
			else return exportDbs[0];
		}

		/// <summary>
		/// Finds a table based upon the given fqTableName.  If "*.*" is given, will 
		/// attempt to find the table based upon the given current fqTableName.
		/// </summary>
		/// <param name="fqTableName"></param>
		/// <returns></returns>
		public ITable FindTable(string fqTableName)
		{
			// Passing "*.*" as the pattern makes both parts come from the given name. A plain
			// "db.table", with or without brackets, is therefore resolved without any current
			// table.
			return FindTable("*.*", fqTableName);
		}

		/// <summary>
		/// Performs a search based on given fully qualified table name and current fully
		/// qualified table name.  Given fully qualified table name may be partially
		/// given using wildcard characters, in this case the current fully qualified
		/// table name is used.  Returns null on no results.
		/// </summary>
		/// <param name="fqTableName"></param>
		/// <param name="fqCurrentTableName"></param>
		/// <returns></returns>
		public ITable FindTable(string fqTableName, string fqCurrentTableName)
		{
			// A null current name is treated as empty, so a wildcard pattern then fails at the
			// check below instead of throwing.
			if (fqCurrentTableName == null) fqCurrentTableName = "";

			// Brackets and spaces are stripped from the two ends only, so "[*.roads]" becomes
			// "*.roads" while any inner brackets stay.
			fqTableName = fqTableName.Trim("[] ".ToCharArray());
			fqCurrentTableName = fqCurrentTableName.Trim("[] ".ToCharArray());

			// Whitespace is normalized before splitting. Anything without exactly one dot, such as
			// "db.schema.table" or "roads", gives null.
			string[] parts = NormalizeQuerySpaces(fqTableName).Split('.');

			if (parts.Length != 2) return null;

			// A "*" anywhere in the name needs a current name containing a dot to fill from;
			// without one the lookup gives null.
			if (fqTableName.Contains("*"))
			{
				if (string.IsNullOrEmpty(fqCurrentTableName) || !fqCurrentTableName.Contains("."))
				{
					return null;
				}
			}

			string[] currentParts = fqCurrentTableName.Split('.');

			// Each part is replaced on its own, and only when it is exactly "*". Pattern "*.roads"
			// with current "main.parcels" gives database "main" and table "roads"; pattern
			// "main.*" keeps the current table name "parcels".
			string dbName = parts[0].Trim() == "*" ? currentParts[0] : parts[0];
			string tableName = parts[1].Trim() == "*" ? currentParts[1] : parts[1];

			// Only databases and tables flagged for export are searched. Names are compared
			// case-insensitively under the current culture, and the first match in collection
			// order is returned.
			foreach (Database db in TransferDef.Databases)
			{
				if (db.Export && db.CPName.Equals(dbName, StringComparison.CurrentCultureIgnoreCase))
				{
					foreach (ITable table in db.Tables)
					{
						if (table.Export && table.CPName.Equals(tableName, StringComparison.CurrentCultureIgnoreCase))
						{
							return table;
						}
					}	
				}
			}

			return null;
		}

		/// <summary>
		/// Every name is resolved against the same current table. Names that do not resolve are
		/// dropped silently and duplicates are kept, so the result can be shorter than the input or
		/// hold one table twice.
		/// </summary>
		public List<ITable> FindTables(IEnumerable<string> fqTableNames, string fqCurrentTableName)
		{
			List<ITable> tables = new List<ITable>();

			foreach (string tableName in fqTableNames)
			{
				ITable table = FindTable(tableName, fqCurrentTableName);

				if (table != null)
				{
					tables.Add(table);
				}
			}

			return tables;
		}

		/// <summary>
		/// Turns each current table into its qualified name, then resolves the single pattern
		/// relative to each of those names.
		/// </summary>
		public List<ITable> FindTables(string fqTableName, IEnumerable<ITable> currentTables)
		{
			return FindTables(fqTableName, TablesToNameList(currentTables));
		}

		/// <summary>
		/// The reverse of the first overload: one pattern, many current tables. "[*.roads]" with
		/// currents "a.x" and "b.y" yields a.roads and b.roads when both exist. A pattern without a
		/// wildcard yields the same table once for each current table.
		/// </summary>
		public List<ITable> FindTables(string fqTableName, IEnumerable<string> fqCurrentTables)
		{
			List<ITable> tables = new List<ITable>();

			foreach (string name in fqCurrentTables)
			{
				ITable table = FindTable(fqTableName, name);

				if (table != null)
				{
					tables.Add(table);
				}
			}

			return tables;
		}

		/// <summary>
		/// Converts an enumeration of tables to an enumeration of fully qualified table names.
		/// </summary>
		/// <param name="tables"></param>
		/// <returns></returns>
		public List<string> TablesToNameList(IEnumerable<ITable> tables)
		{
			return TablesToNameListStatic(tables);
		}

		/// <summary>
		/// Converts an enumeration of tables to an enumeration of fully qualified table names.
		/// </summary>
		/// <param name="tables"></param>
		/// <returns></returns>
		public static List<string> TablesToNameListStatic(IEnumerable<ITable> tables)
		{
			// Uses QualifiedCPName; the order follows the input enumeration.
			List<string> names = new List<string>();

			foreach (ITable table in tables)
			{
				names.Add(table.QualifiedCPName);
			}

			return names;
		}

		/// <summary>
		/// Finds the common export attribute names (by name only) across the given fully qualified
		/// table names.
		/// </summary>
		/// <param name="fqTableNames"></param>
		/// <returns></returns>
		public List<string> FindCommonAttributeNames(IEnumerable<string> fqTableNames, string fqCurrentTableName)
		{
			// Names that do not resolve are left out before the intersection, so an unresolved
			// name does not empty the result.
			return FindCommonAttributeNames(FindTables(fqTableNames, fqCurrentTableName));
		}

		public List<string> FindCommonAttributeNames(IEnumerable<ITable> tables)
		{
			// Keys are compared without regard to case, so "Width" and "WIDTH" count as one name,
			// and the output comes out sorted. This first pass builds the union of every table's
			// non-spatial export attribute names.
			SortedList common = CollectionsUtil.CreateCaseInsensitiveSortedList();

			foreach (ITable table in tables)
			{
				foreach (IAttribute attribute in table.ExportAttributes)
				{
					// ignore the attachment (spatial) attributes
					if (attribute.SpatialAttributeType == SpatialAttributeType.None && !common.ContainsKey(attribute.CPName))
					{
						common.Add(attribute.CPName, null);
					}
				}

				// The "$$feature" entry is not taken from the table's attributes. It is added on
				// the table type alone, as soon as any table is not Text.
				if (table.Type != GeoDbTableType.Text && !common.ContainsKey("$$feature"))
				{
					common.Add("$$feature", null);
				}
			}

			// Second pass: a name is uncommon when some table lacks it among its export
			// attributes, but "$$feature" is exempt for non-Text tables. Example: Text table A(x,
			// y) and non-Text table B(x, z) give the union {$$feature, x, y, z}. A removes
			// $$feature and z, B removes y, and the result is [x].
			SortedList uncommon = CollectionsUtil.CreateCaseInsensitiveSortedList();

			foreach (ITable table in tables)
			{
				foreach (string attributeName in common.Keys)
				{
					if (!uncommon.ContainsKey(attributeName))
					{
						if (!table.ExportAttributes.ContainsCP(attributeName))
						{
							if (attributeName != "$$feature" || table.Type == GeoDbTableType.Text)
							{
								uncommon.Add(attributeName, null);
							}
						}
					}
				}
			}

			// Removal waits until both loops are done, so the list enumerated in the second pass
			// is never changed while it is being enumerated.
			foreach (string name in uncommon.Keys)
			{
				common.Remove(name);
			}

			List<string> names = new List<string>();

			// Copies the keys in their sorted, case-insensitive order. An empty table input gives
			// an empty list.
			foreach (string name in common.Keys)
			{
				names.Add(name);
			}

			return names;
		}

		public List<string> FindAllAttributeNames(IEnumerable<string> fqTableNames, string fqCurrentTableName)
		{
			return FindAllAttributeNames(FindTables(fqTableNames, fqCurrentTableName));
		}

		/// <summary>
		/// Same union as the first pass of FindCommonAttributeNames, but without the intersection.
		/// The result is every non-spatial export attribute name from any table, plus "$$feature"
		/// when any table is not Text, sorted case-insensitively.
		/// </summary>
		public List<string> FindAllAttributeNames(IEnumerable<ITable> tables)
		{
			SortedList common = CollectionsUtil.CreateCaseInsensitiveSortedList();

			foreach (ITable table in tables)
			{
				foreach (IAttribute attribute in table.ExportAttributes)
				{
					// ignore the attachment (spatial) attributes
					if (attribute.SpatialAttributeType == SpatialAttributeType.None && !common.ContainsKey(attribute.CPName))
					{
						common.Add(attribute.CPName, null);
					}
				}

				if (table.Type != GeoDbTableType.Text && !common.ContainsKey("$$feature"))
				{
					common.Add("$$feature", null);
				}
			}

			List<string> names = new List<string>();

			foreach (string name in common.Keys)
			{
				names.Add(name);
			}

			return names;
		}

		public static bool AllTablesInSameDatabase(IEnumerable<ITable> tables)
		{
			return AllTablesInSameDatabase(TablesToNameListStatic(tables));
		}

		/// <summary>
		/// Compares the text before the first dot with an ordinal, case-sensitive Equals, so
		/// "Main.a" and "main.b" count as different databases. An empty input returns true, and any
		/// name without a dot returns false at once.
		/// </summary>
		public static bool AllTablesInSameDatabase(IEnumerable<string> fqTableNames)
		{
			string dbName = null;

			foreach (string name in fqTableNames)
			{
				if (!name.Contains("."))
				{
					return false;
				}

				if (dbName == null)
				{
					dbName = name.Remove(name.IndexOf('.'));
				}

				if (!dbName.Equals(name.Remove(name.IndexOf('.'))))
				{
					return false;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Finds the table names relative to the source tables given.  i.e. all tables in the 
		/// source tables' databases and all tables in the other tables' databases as 
		/// [*.tablename] if in the source table list.
		/// </summary>
		/// <param name="fqSourceTableNames"></param>
		/// <returns></returns>
		public List<string> FindRelativeTableNames(IEnumerable<ITable> fqSourceTableNames)
		{
			return FindRelativeTableNames(TablesToNameList(fqSourceTableNames));
		}

		/// <summary>
		/// Finds the table names relative to the source tables given.  i.e. all tables in the 
		/// source tables' databases and all tables in the other tables' databases as 
		/// [*.tablename] if in the source table list.
		/// </summary>
		/// <param name="fqSourceTableNames"></param>
		/// <returns></returns>
		public List<string> FindRelativeTableNames(IEnumerable<string> fqSourceTableNames)
		{
			bool sameDatabase = AllTablesInSameDatabase(fqSourceTableNames);

			string dbName = null;

			if (sameDatabase)
			{
				foreach (string sourceName in fqSourceTableNames)
				{
					// Takes the database part of the first source name as the shared database; the
					// break leaves the remaining sources unread.
					dbName = sourceName.Remove(sourceName.IndexOf('.'));
					break;
				}
			}

			// The sorted list removes duplicates and orders the result. Example: sources db1.a and
			// db1.b, with export databases db1 {a, b} and db2 {c}, give *.a, *.b, db1.a, db1.b and
			// db2.c in the list's sort order.
			SortedList<string, object> names = new SortedList<string, object>();

			foreach (Database db in TransferDef.ExportDatabases)
			{
				// The source tables' database is taken as the reference, or the first export
				// database when there are no source tables. Only its tables also get
				// the "*.table" form, which is added only when the sources share one database.
				if(sameDatabase && dbName == null)
				{
					dbName = db.CPName;
				}

				foreach (ITable table in db.ExportTables)
				{
					// Names are built from CPName values, the form FindTable accepts. The "*."
					// form resolves relative to whichever current table is used later.
					string name = db.CPName + '.' + table.CPName;
					string switchedName = "*." + table.CPName;

					if (sameDatabase && !names.ContainsKey(switchedName) && dbName.Equals(db.CPName, StringComparison.CurrentCultureIgnoreCase))
					{
						names.Add(switchedName, null);
					}

					if (!names.ContainsKey(name))
					{
						names.Add(name, null);
					}
				}
			}

			List<string> lNames = new List<string>();
			lNames.AddRange(names.Keys);
			return lNames;
		}

		/// <summary>
		/// Determines if the given attribute name/path exists in each of the 
		/// tables with the given table names.  Allows for fully qualified
		/// table names to determine which tables to search in.  (The base 
		/// tables are those tables given in the fqTableNames parameter.)
		/// </summary>
		/// <param name="name"></param>
		/// <param name="fqTableNames"></param>
		/// <returns></returns>
		public bool AttributeExistsInAllTables(string name, IEnumerable<string> fqTableNames)
		{
			// No current table is passed, so wildcard names such as "*.roads" resolve to nothing
			// and drop out. If no table resolves, the other overload returns true.
			return AttributeExistsInAllTables(name, FindTables(fqTableNames, null));
		}

		/// <summary>
		/// Determines if the given attribute name/path exists in each of the 
		/// given tables.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="tables"></param>
		/// <returns></returns>
		public bool AttributeExistsInAllTables(string name, IEnumerable<ITable> tables)
		{
			// A null name fails. An empty table list passes every check below and returns true.
			if (name == null) return false;

			// "$$feature" needs no attribute; it exists in all tables exactly when none of them is
			// a Text table.
			if (name.Equals("$$feature", StringComparison.CurrentCultureIgnoreCase))
			{
				foreach (ITable t in tables)
				{
					if (t.Type == GeoDbTableType.Text)
					{
						return false;
					}
				}
			}
			else
			{
				foreach (ITable t in tables)
				{
					// Any other name must be an export attribute of every table, and the first
					// attribute found under that name must not be spatial.
					if (!t.ExportAttributes.ContainsCP(name) || t.ExportAttributes.FindFirst(name).SpatialAttributeType != SpatialAttributeType.None)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Checks if the attribute name given is in any of the given tables.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="fqTableNames"></param>
		/// <returns></returns>
		public bool AttributeExistsInAnyTable(string name, IEnumerable<string> fqTableNames, string currentTableName)
		{
			string tableName = null;
			string attributeName = null;

			// A dotted name must have exactly two dots, "database.table.attribute"; a name with
			// one dot or with more than two is rejected. The table part may use "*" and is
			// resolved relative to currentTableName.
			if (name.Contains("."))
			{
				string[] parts = name.Split('.');
				if (parts.Length != 3) return false;

				tableName = (parts[0] + "." + parts[1]).Trim();
				attributeName = parts[2];
			}
			else
			{
				attributeName = name;
			}

			// Query tables are resolved relative to the same current table, and names that do not
			// resolve are left out.
			List<ITable> tables = FindTables(fqTableNames, currentTableName);

			if (tableName != null)
			{
				ITable table = FindTable(tableName, currentTableName);

				// A qualified attribute counts only when its resolved table is among the query's
				// resolved tables, as found by List.Contains.
				if (table == null || !tables.Contains(table))
				{
					return false;
				}

				// "$$feature" on a non-Text table is accepted without looking at attributes. Any
				// other attribute must exist and must not be spatial.
				if (attributeName.Equals("$$feature", StringComparison.CurrentCultureIgnoreCase)
					&& table.Type != GeoDbTableType.Text)
				{
					return true;
				}

				return table.ExportAttributes.ContainsCP(attributeName) && table.ExportAttributes.FindFirst(attributeName).SpatialAttributeType == SpatialAttributeType.None;
			}

			if (name.Equals("$$feature", StringComparison.CurrentCultureIgnoreCase))
			{
				foreach (ITable t in tables)
				{
					if (t.Type == GeoDbTableType.Text)
					{
						return true;
					}
				}

				return false;
			}

			// An unqualified name is accepted when any query table lists it among its export
			// attributes.
			foreach (ITable t in tables)
			{
				if (t.ExportAttributes.ContainsCP(name))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Quickly checks if a query is a valid standard query.
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public bool IsValidQuery(string query, IEnumerable<string> currentFqTableNames, QueryClass type)
		{
			// Valid means ValidateQuery produced no errors; the error list itself is discarded.
			return this.ValidateQuery(query, currentFqTableNames, type).Count == 0;
		}

		/// <summary>
		/// Quickly checks if a query is a valid standard query.
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public bool IsValidQuery(string query, IEnumerable<ITable> currentTables, QueryClass type)
		{
			return this.ValidateQuery(query, currentTables, type).Count == 0;
		}

		public List<QueryError> ValidateQuery(string query, IEnumerable<ITable> currentTables, QueryClass type)
		{
			List<string> currentTableNames = new List<string>();

			foreach (ITable table in currentTables)
			{
				// Builds each name as Database.CPName, a dot, then the table CPName, which is the
				// form FindTable expects for current tables.
				currentTableNames.Add(table.Database.CPName + "." + table.CPName);
			}

			return ValidateQuery(query, currentTableNames, type);
		}

		/// <summary>
		/// Validates a query, returns a list of errors.
		/// </summary>
		/// <param name="query"></param>
		/// <param name="currentFqTableNames"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public List<QueryError> ValidateQuery(string query, IEnumerable<string> currentFqTableNames, QueryClass type)
		{
			// Dispatches on the dialect. Both validators collect errors rather than throw, and an
			// unknown class gives one error spanning the whole query.
			switch (type)
			{
			case QueryClass.Logical:
				return ValidateLogicalQuery(query, currentFqTableNames);
			case QueryClass.Standard:
				return ValidateStandardQuery(query, currentFqTableNames);
			default:
				return new List<QueryError> { new QueryError(0, query.Length, "Unknown query type: " + type) };
			}
		}

		/// <summary>
		/// Expects "SELECT * FROM [db.table], ... WHERE clause AND clause ...". Parsing works on a
		/// lower-cased copy with normalized whitespace. offset tracks the position in that copy,
		/// and offsetMap turns it back into a position in the original query for each QueryError.
		/// Unlike the logical validator, an empty query counts as an error.
		/// </summary>
		private List<QueryError> ValidateStandardQuery(string query, IEnumerable<string> currentTables)
		{
			List<QueryError> errors = new List<QueryError>();

			if (string.IsNullOrEmpty(query)) { errors.Add(new QueryError(0, 0, "Query is empty")); return errors; }

			int offset = 0;

			try
			{
				#region Check start of query and table list

				ushort[] offsetMap;
				// Lower-casing makes every later keyword test ("where ", " and ", "feet_of ")
				// case-insensitive.
				string work = NormalizeQuerySpaces(query, out offsetMap).ToLower();

				if (!work.StartsWith("select * from ", StringComparison.CurrentCultureIgnoreCase))
				{
					errors.Add(new QueryError(0, 0, "Query must start with \"SELECT * FROM \""));
					return errors;
				}

				// The normalized copy has single spaces, so the prefix here is always exactly 14
				// characters long.
				work = work.Substring("SELECT * FROM ".Length);
				offset += "SELECT * FROM ".Length;

				// The table list ends at the first " where"; without one, the whole remainder is
				// the list.
				string tableList = work.Contains(" where") ? work.Remove(work.IndexOf(" where")) : work;

				// Table names come from TableNamesInQuery with their brackets kept, so each
				// entry's own brackets can be checked. Both the names and tableList are
				// lower-cased, so each entry's position is found with IndexOf in tableList.
				List<string> tables = TableNamesInQuery(query, false);

				foreach (string table in tables)
				{
					if (string.IsNullOrEmpty(table.Trim())) continue;

					// Each entry must be bracketed and contain exactly one dot. Both checks may
					// report on the same entry.
					if (table[0] != '[' || table[table.Length - 1] != ']')
					{
						errors.Add(new QueryError(offsetMap[offset + tableList.IndexOf(table)], table.Length, "Improperly formatted table name: " + table + ". All tables must be enclosed in brackets ([*.table])"));
					}

					if (table.LastIndexOf('.') < 0 || table.IndexOf('.') != table.LastIndexOf('.'))
					{
						errors.Add(new QueryError(offsetMap[offset + tableList.IndexOf(table)], table.Length, "Improperly formatted table name: " + table + ". All tables must be fully qualified ([database.table])"));
					}

					// Entries of three characters or fewer, such as "[]" or "[a]", skip the
					// lookup. Otherwise the name without brackets is resolved relative to each
					// current table, and one error is added for each current table where it fails.
					if (table.Length > 3)
					{
						foreach (string currentTable in currentTables)
						{
							if (this.FindTable(table.Substring(1, table.Length - 2), currentTable) == null)
							{
								errors.Add(new QueryError(offsetMap[offset + tableList.IndexOf(table)], table.Length, "Table not found relative to current table: " + table + ". (Current table: " + currentTable + ")"));
							}
						}
					}
				}

				// Drops the table list, then moves offset past it and past any spaces before the
				// where keyword.
				work = work.Substring(tableList.Length);
				offset += tableList.Length;
				offset += work.Length - work.TrimStart().Length;
				work = work.TrimStart();

				// The list was cut at " where", so a remainder that does not start with "where "
				// is stray text. An empty remainder means the query has no where clause, which is
				// valid.
				if (!work.StartsWith("where "))
				{
					if (work.Trim() != "")
					{
						errors.Add(new QueryError(offsetMap[offset], work.Length, "Un-parseable text following table list."));
					}

					// No where clause is valid
					return errors;
				}

				work = work.Substring("where ".Length);
				offset += "where ".Length;

				#endregion

				#region Validate Where Clauses

				// whereOffset marks the start of the clause text, and each clause's own offset
				// from there is stored with it. Example: "[a.b.c] = 1 and [a.b.d] = 2" gives
				// "[a.b.c] = 1" at 0 and "[a.b.d] = 2" at 16 (11 characters plus the 5 of " and
				// ").
				int whereOffset = offset;

				List<KeyValuePair<string, int>> whereClauses = new List<KeyValuePair<string, int>>();

				int orOffset = 0;

				while (work.IndexOf(" and ") >= 0)
				{
					whereClauses.Add(new KeyValuePair<string,int>(work.Remove(work.IndexOf(" and ")), orOffset));
					orOffset += work.IndexOf(" and ") + " and ".Length;
					work = work.Substring(work.IndexOf(" and ") + " and ".Length);
				}

				whereClauses.Add(new KeyValuePair<string,int>(work, orOffset));

				foreach (KeyValuePair<string, int> pair in whereClauses)
				{
					string whereClause = pair.Key;
					orOffset = pair.Value;

					// The left-hand side must start with "[" and contain "]". Otherwise the error
					// covers the clause up to its first space (or the whole clause), and the
					// clause is skipped.
					if (whereClause.IndexOf(']') < 0 || whereClause.Trim()[0] != '[')
					{
						int length = whereClause.IndexOf(' ');

						if (length < 0)
						{
							length = whereClause.Length;
						}

						errors.Add(new QueryError(offsetMap[whereOffset + orOffset], length, "Attributes on the LHS of a where clause must be fully qualified. ([*.Table.Attribute])\n"));
						continue;
					}

					// Takes the text between the leading "[" and the first "]", for example
					// "*.roads.width".
					string attributeFqName = whereClause.Remove(whereClause.IndexOf(']')).Substring(1);

					// Checked against the query's own table list, relative to each current table,
					// with one error for each current table where the attribute is missing.
					foreach (string currentTable in currentTables)
					{
						if (!this.AttributeExistsInAnyTable(attributeFqName, tables, currentTable)) errors.Add(new QueryError(offsetMap[whereOffset + orOffset], attributeFqName.Length + 2, "Attribute " + attributeFqName + " not found."));
					}

					// wClause keeps the space that follows "]", which is why every operator test
					// includes a leading space.
					string wClause = whereClause.Substring(whereClause.IndexOf(']') + 1);
					if (wClause.StartsWith(" = ") || wClause.StartsWith(" != ") || wClause.StartsWith(" <= ") || wClause.StartsWith(" >= ") ||
						wClause.StartsWith(" > ") || wClause.StartsWith(" < ") || wClause.StartsWith(" <> "))
					{
						// Substring(3) removes " = " entirely but leaves one space after a
						// two-character operator, which TrimStart then drops: " != 5" gives "5".
						// The position passed on is the value's first occurrence within the
						// clause.
						string rhsValue = wClause.Substring(3).TrimStart();
						errors.AddRange(ValidateRHSValue(rhsValue, offsetMap[whereOffset + orOffset + whereClause.IndexOf(rhsValue)], tables, currentTables, false));
					}
					else if (wClause.StartsWith(" within_aoi") || wClause.StartsWith(" overlaps_aoi"))
					{
						// Only whitespace may follow "_aoi"; any other text is reported over the
						// whole clause.
						if (!string.IsNullOrEmpty((wClause + " ").Substring(wClause.IndexOf("_aoi") + "_aoi".Length).Trim()))
						{
							errors.Add(new QueryError(offsetMap[whereOffset + orOffset], whereClause.Length, "Unexpected text following AOI query."));
						}
					}
					else if (wClause.StartsWith(" within "))
					{
						// Expected shape after " within ": a value, a unit (feet_of or meters_of),
						// then either a second value or current_position, as in '"100" feet_of
						// current_position'.
						string restOfRightSide = wClause.Substring(wClause.IndexOf(" within ") + " within ".Length);

						if (!restOfRightSide.Contains(" "))
						{
							errors.Add(new QueryError(offsetMap[whereOffset + orOffset], whereClause.Length, "Could not parse within query.  Expected: value [FEET_OF|METERS_OF] value"));
							continue;
						}

						// The first value ends at the first space and is validated on its own. If
						// it fails, the rest of the clause is skipped.
						string rhs = restOfRightSide.Remove(restOfRightSide.IndexOf(' '));

						List<QueryError> errs = ValidateRHSValue(rhs, offsetMap[whereOffset + orOffset + attributeFqName.Length + 2 + " within ".Length], tables, currentTables, false);
						errors.AddRange(errs);
						if (errs.Count > 0) continue;

						// Skipping one character, then everything up to the next space, moves past
						// the first value to the unit: '"100" feet_of current_position' becomes
						// "feet_of current_position".
						restOfRightSide = restOfRightSide.Substring(1);

						restOfRightSide = restOfRightSide.Substring(restOfRightSide.IndexOf(' ')).TrimStart();

						if (!restOfRightSide.StartsWith("feet_of ") && !restOfRightSide.StartsWith("meters_of "))
						{
							errors.Add(new QueryError(offsetMap[whereOffset + orOffset], whereClause.Length, "Expected: FEET_OF or METERS_OF"));
							continue;
						}

						// Drops the unit. What remains is either the keyword current_position,
						// which must stand alone, or a second value.
						restOfRightSide = restOfRightSide.Substring(restOfRightSide.IndexOf(' ')).TrimStart();

						if (restOfRightSide.StartsWith("current_position", StringComparison.CurrentCultureIgnoreCase))
						{
							if (!restOfRightSide.Trim().Equals("current_position", StringComparison.CurrentCultureIgnoreCase))
							{
								errors.Add(new QueryError(offsetMap[whereOffset + orOffset], whereClause.Length, "Unexpected text following CURRENT_POSITION: " + restOfRightSide.Substring("current_position".Length)));
							}

							continue;
						}

						// The second value is the last text in the clause, so its position is
						// counted back from the clause's end.
						errs = ValidateRHSValue(restOfRightSide, offsetMap[whereOffset + orOffset + whereClause.Length - restOfRightSide.Length], tables, currentTables, false);
						errors.AddRange(errs);
						if (errs.Count > 0) continue;
					}
					else if (wClause.StartsWith("nearest") || wClause.StartsWith("nearest_within"))
					{
						// Either keyword is always reported as an error; no form of NEAREST is
						// accepted.
						errors.Add(new QueryError(offsetMap[whereOffset + orOffset], whereClause.Length, "NEAREST and NEAREST_WITHIN queries are not implemented.\n"));
					}
					else
					{
						errors.Add(new QueryError(offsetMap[whereOffset + orOffset], whereClause.Length, "Unknown comparison: " + wClause + "\n"));
					}
				}

				#endregion
			}
			catch (Exception e)
			{
				// Any exception during parsing becomes one error spanning the whole query, so
				// callers still receive a list.
				errors.Add(new QueryError(0, query.Length, "Unexpected error parsing query: " + e.ToString()));
			}

			return errors;
		}

		/// <summary>
		/// Validates conditions of the form "{temp} op value" or "|field| op value" joined by " and
		/// ", with no SELECT part. An empty query gives no errors. Each " and " is located with
		/// ParseHelpers.IndexOfUnquoted.
		/// </summary>
		private List<QueryError> ValidateLogicalQuery(string query, IEnumerable<string> currentTables)
		{
			List<QueryError> errors = new List<QueryError>();

			if (string.IsNullOrEmpty(query)) return errors;

			try
			{
				ushort[] offsetMap;
				string work = NormalizeQuerySpaces(query, out offsetMap).ToLower();

				List<KeyValuePair<string, int>> whereClauses = new List<KeyValuePair<string, int>>();

				int orOffset = 0;

				while (ParseHelpers.IndexOfUnquoted(work, " and ") >= 0)
				{
					whereClauses.Add(new KeyValuePair<string, int>(work.Remove(ParseHelpers.IndexOfUnquoted(work, " and ")), orOffset));
					orOffset += ParseHelpers.IndexOfUnquoted(work, " and ") + " and ".Length;
					work = work.Substring(ParseHelpers.IndexOfUnquoted(work, " and ") + " and ".Length);
				}

				whereClauses.Add(new KeyValuePair<string, int>(work, orOffset));

				foreach (KeyValuePair<string, int> pair in whereClauses)
				{
					// Clauses are trimmed, and an empty one is reported and skipped.
					string wClause = pair.Key.Trim();
					orOffset = pair.Value;

					if (string.IsNullOrEmpty(wClause))
					{
						errors.Add(new QueryError(orOffset, 0, "Invalid / empty condition."));
						continue;
					}

					string attributeName;

					// The first character decides the kind of left-hand attribute: a "{...}" name
					// must exist in all current tables, a "|...|" name is not looked up, and
					// anything else is an error.
					switch (wClause[0])
					{
					case '{':
						if (wClause.IndexOf('}') < 0)
						{
							errors.Add(new QueryError(orOffset, wClause.Length, "Attributes on LHS must be fully qualified (Missing '}')"));
							continue;
						}

						attributeName = wClause.Remove(wClause.IndexOf('}')).Substring(1);

						if (!this.AttributeExistsInAllTables(attributeName, currentTables))
						{
							errors.Add(new QueryError(orOffset, attributeName.Length + 2, "Attribute " + attributeName + " not found in all assigned tables."));
						}

						break;
					case '|':
						if (wClause.IndexOf('|') < 0)
						{
							errors.Add(new QueryError(orOffset, wClause.Length, "Attributes on LHS must be fully qualified (Missing '|')"));
							continue;
						}

						// Takes the text between the opening "|" and the next "|".
						attributeName = wClause.Remove(wClause.IndexOf('|', 1)).Substring(1);
						break;
					default: errors.Add(new QueryError(orOffset, wClause.Length, "Required: attribute.")); continue;
					}

					// When the attribute name plus its two delimiters make up the whole clause, no
					// operator follows.
					if (wClause.Length == attributeName.Length + 2)
					{
						errors.Add(new QueryError(orOffset, wClause.Length, "Expected: operator"));
						continue;
					}

					// Example: "{t} = 5" has attributeName "t", so operation starts at index 3 and
					// is " = 5".
					string operation = wClause.Substring(attributeName.Length + 2);

					if (operation.StartsWith(" = ") || operation.StartsWith(" != ") || operation.StartsWith(" <= ") || operation.StartsWith(" >= ") ||
						operation.StartsWith(" > ") || operation.StartsWith(" < ") || operation.StartsWith(" <> "))
					{
						{
							string rhsValue = operation.Substring(3).TrimStart();
							// Logical right-hand values are validated with no query tables and
							// with logicalQuery set, which rejects "[...]" attributes.
							errors.AddRange(ValidateRHSValue(rhsValue, offsetMap[orOffset + wClause.IndexOf(rhsValue)], null, currentTables, true));
						}
					}
					else
					{
						errors.Add(new QueryError(offsetMap[orOffset], wClause.Length, "Unknown logical query operator: " + operation + "\n"));
					}
				}
			}
			catch (Exception e)
			{
				errors.Add(new QueryError(0, query.Length, "Unexpected error parsing query." + e.ToString()));
			}

			return errors;
		}

		/// <summary>
		/// Sorts a right-hand value by its first character: a double quote starts a constant, "[" a
		/// query attribute, "{" a temporary attribute and "|" a current-record attribute; anything
		/// else is an error. Only the closing character, and for "[" and "{" whether the attribute
		/// exists, are checked.
		/// </summary>
		private List<QueryError> ValidateRHSValue(string rhsValue, int offset, IEnumerable<string> queryTables, IEnumerable<string> currentTables, bool logicalQuery)
		{
			rhsValue = rhsValue.Trim();

			List<QueryError> errors = new List<QueryError>();

			char first = rhsValue[0];
			char last = rhsValue[rhsValue.Length - 1];
			// constant is the text between the first character and the first occurrence of the
			// last character, so "{abc}" gives "abc". It is used only in the temporary-attribute
			// lookup.
			string constant = (rhsValue.IndexOf(last) > 0) ? rhsValue.Substring(1, rhsValue.IndexOf(last) - 1) : rhsValue;

			switch (first)
			{
			case '"':
				#region Constant
				if (last != '"') errors.Add(new QueryError(offset, rhsValue.Length, "RHS value not properly closed: " + rhsValue));
				break;

				#endregion

			case '[':
				#region Attribute Name
				if (logicalQuery)
				{
					errors.Add(new QueryError(offset, rhsValue.Length, "Logical queries only allow current record and temporary attributes."));
					break;
				}

				if (last != ']') errors.Add(new QueryError(offset, rhsValue.Length, "RHS value not properly closed: " + rhsValue));

				foreach (string currentTable in currentTables)
				{
					// Brackets and spaces are trimmed from both ends before the lookup in the
					// query tables, which runs once per current table; each miss adds its own
					// error.
					if (!this.AttributeExistsInAnyTable(rhsValue.Trim("[] ".ToCharArray()), queryTables, currentTable))
					{
						errors.Add(new QueryError(offset, rhsValue.Length, "RHS attribute " + rhsValue + " not found in any table."));
					}
				}
				break;

				#endregion

			case '{':
				#region Temporary Attribute
				if (last != '}') errors.Add(new QueryError(offset, rhsValue.Length, "RHS value not properly closed: " + rhsValue));

				// Temporary attributes must exist in every current table and are looked up by the
				// name inside the braces.
				if (!this.AttributeExistsInAllTables(constant, currentTables))
				{
					errors.Add(new QueryError(offset, rhsValue.Length, "RHS attribute " + rhsValue + " not found in all tables."));
				}
				break;

				#endregion

			case '|':
				#region Current record attribute

				if (last != '|') errors.Add(new QueryError(offset, rhsValue.Length, "RHS value not properly closed: " + rhsValue));
				break;

				#endregion

			default:
				#region Unknown
				errors.Add(new QueryError(offset, rhsValue.Length, "Expected: Attribute or constant value."));
				break;

				#endregion
			}

			return errors;
		}

		/// <summary>
		/// Checks if the given attribute name is a valid name for the given query.
		/// </summary>
		/// <param name="fqAttributeName"></param>
		/// <param name="query"></param>
		/// <returns></returns>
		public bool IsValidQueryProjectionAttribute(string fqAttribute, string query, string fqCurrentTableName)
		{
			return this.IsValidQueryProjectionAttribute(fqAttribute, query, fqCurrentTableName, false);
		}

		/// <summary>
		/// Kinds of projection recognized by ProjectionAggregateType from the start of a projection
		/// string; None means a plain attribute.
		/// </summary>
		public enum AggregateType
		{
			None,
			ProjectedMeasure,
			Offset,
			Bearing,
			Count,
			Sum,
			Average,
			Min,
			Max
		}

		/// <summary>
		/// Matches case-insensitive prefixes after trimming, and the first match wins. Only the
		/// prefix is checked, so "Sum(" with a malformed argument is still reported as Sum.
		/// </summary>
		public AggregateType ProjectionAggregateType(string fqAttribute)
		{
			fqAttribute = fqAttribute.Trim();
			if (fqAttribute.StartsWith("{$$feature}.ProjectedMeasure(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.ProjectedMeasure;
			}
			if (fqAttribute.StartsWith("{$$feature}.Offset(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Offset;
			}
			if (fqAttribute.StartsWith("{$$feature}.Bearing(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Bearing;
			}
			if (fqAttribute.StartsWith("Count(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Count;
			}
			if (fqAttribute.StartsWith("Sum(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Sum;
			}
			if (fqAttribute.StartsWith("Average(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Average;
			}
			if (fqAttribute.StartsWith("Min(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Min;
			}
			if (fqAttribute.StartsWith("Max(", StringComparison.CurrentCultureIgnoreCase))
			{
				return AggregateType.Max;
			}

			return AggregateType.None;
		}

		/// <summary>
		/// Checks if the given attribute name is a valid name for the given query.
		/// </summary>
		/// <param name="fqAttributeName"></param>
		/// <param name="query"></param>
		/// <returns></returns>
		public bool IsValidQueryProjectionAttribute(string fqAttribute, string query, string fqCurrentTableName, bool allowAggregates)
		{
			fqAttribute = fqAttribute.Trim();

			// Aggregates are refused unless allowed. The argument must start after the first "(",
			// its first ")" must be the last character, and it must be bracketed; a lone "*" is
			// accepted as "[*]". Example: "Sum([*.roads.length])" yields "*.roads.length".
			if (ProjectionAggregateType(fqAttribute) != AggregateType.None)
			{
				if (!allowAggregates) return false;

				AggregateType type = ProjectionAggregateType(fqAttribute);

				if (fqAttribute.IndexOf('(') < 0 || fqAttribute.IndexOf('(') + 1 >= fqAttribute.Length) return false;

				string paren = fqAttribute.Substring(fqAttribute.IndexOf('(') + 1);

				if (paren.IndexOf(')') < 0 || paren.IndexOf(')') != paren.Length - 1) return false;

				paren = paren.Remove(paren.Length - 1);

				if (paren == "*") paren = "[*]";

				if (!paren.StartsWith("[") || !paren.EndsWith("]")) return false;

				paren = paren.Substring(1, paren.Length - 2);

				switch (type)
				{
				case AggregateType.ProjectedMeasure:
				case AggregateType.Offset:
				case AggregateType.Bearing:
					// ProjectedMeasure, Offset and Bearing need an argument ending in ".$$feature"
					// and a current table that resolves and is not Text. They then go on to the
					// plain-attribute check at the end.
					if (!paren.EndsWith(".$$feature", StringComparison.CurrentCultureIgnoreCase)) return false;
					if (FindTable(fqCurrentTableName) == null || FindTable(fqCurrentTableName).Type == GeoDbTableType.Text) return false;
					break;

				case AggregateType.Sum:
				case AggregateType.Average:
				case AggregateType.Min:
				case AggregateType.Max:
					// Sum, Average, Min and Max need the argument to resolve to an attribute whose
					// type is not one of the text, date, time or boolean kinds listed; any other
					// type is accepted.
					IAttribute attribute = FindAttribute(paren, query, fqCurrentTableName);

					if (attribute == null) return false;

					switch (attribute.MidaLiaDataType)
					{
						case GeoDbAttributeType.Boolean:
						case GeoDbAttributeType.Char:
						case GeoDbAttributeType.Date:
						case GeoDbAttributeType.Logical:
						case GeoDbAttributeType.String:
						case GeoDbAttributeType.Time:
						case GeoDbAttributeType.Timestamp:
						case GeoDbAttributeType.Varchar:
							return false;
					}

					return true;

				case AggregateType.Count:
					// "Count(*)" is always valid. Any other Count argument goes on to the
					// plain-attribute check.
					if (paren.Equals("*")) return true;
					break;
				}

				// The argument is checked as a plain attribute with aggregates turned off, so a
				// nested aggregate is rejected.
				return IsValidQueryProjectionAttribute(paren, query, fqCurrentTableName, false);
			}

			return FindAttribute(fqAttribute, query, fqCurrentTableName) != null;
		}

		/// <summary>
		/// Determines if the given fully qualified attribute name is within the 
		/// portions of the query that are the in the table list.
		/// 
		/// Should return the proper attribute (compensates for field name collisions).
		/// </summary>
		/// <param name="name"></param>
		/// <param name="query"></param>
		/// <returns></returns>
		public IAttribute FindAttribute(string fqAttribute, string query, string fqCurrentTableName)
		{
			// Table names are taken from the query with brackets removed and lower-cased, and the
			// attribute's table part must match one of them as written. With "SELECT * FROM
			// [*.Roads]", "*.Roads.Width" matches through "*.roads", but "main.Roads.Width" does
			// not, even if "*.roads" resolves to main.roads.
			List<string> table_names = TableNamesInQuery(query, true);

			string[] parts = fqAttribute.Split('.');

			// Only "database.table.attribute" is accepted. A "*" in the table part is resolved
			// relative to fqCurrentTableName.
			if (parts.Length != 3) return null;

			string table_name = (parts[0] + '.' + parts[1]).ToLower();

			if (!table_names.Contains(table_name)) return null;

			ITable table = FindTable(table_name, fqCurrentTableName);
			if (table == null) return null;

			// The lookup goes through ContainsCP and FindFirst, so only export attributes are
			// found; spatial ones are not excluded here.
			if (!table.ExportAttributes.ContainsCP(parts[2])) return null;

			return table.ExportAttributes.FindFirst(parts[2]);
		}

		/// <summary>
		/// Only works with standard queries.
		/// </summary>
		/// <param name="query"></param>
		/// <param name="stripBraces"></param>
		/// <returns></returns>
		public static List<string> TableNamesInQuery(string query, bool stripBraces)
		{
			// Returns an empty list for anything that, after normalization, does not start with
			// "select * from ". The list runs up to the first " where" and is split on commas.
			// stripBraces removes brackets and spaces from each entry; otherwise only whitespace
			// is trimmed. All names are lower-cased.
			string work = NormalizeQuerySpaces(query).ToLower();

			if (!work.StartsWith("select * from ", StringComparison.CurrentCultureIgnoreCase)) return new List<string>();

			work = work.Substring("SELECT * FROM ".Length);

			string tableList = work.Contains(" where") ? work.Remove(work.IndexOf(" where")) : work;

			List<string> table_names = new List<string>();

			string[] tables = tableList.Split(',');

			foreach (string table in tables)
			{
				if (stripBraces) table_names.Add(table.Trim("[] ".ToCharArray()));
				else table_names.Add(table.Trim());
			}

			return table_names;
		}

		/// <summary>
		/// Normalizes typical query spaces, also returns a mapping of positions (original -> normalized)
		/// as an out value.
		/// </summary>
		/// <param name="query"></param>
		/// <param name="originalOffsetMap"></param>
		/// <returns></returns>
		public static string NormalizeQuerySpaces(string query, out ushort[] originalOffsetMap)
		{
			// Null or empty input is returned as it is (null stays null), with an empty map.
			if (string.IsNullOrEmpty(query)) { originalOffsetMap = new ushort[0]; return query; }

			// Positions are stored as ushort, so longer text cannot be mapped and is rejected.
			if (query.Length > ushort.MaxValue)
			{
				throw new IndexOutOfRangeException("String too long.");
			}

			// The map has one slot per normalized character. A space is skipped when it comes
			// first or follows another space, so each kept character records its original index.
			// Example: "a  b" normalizes to "a b" with map [0, 1, 3].
			string casedNormalized = NormalizeQuerySpaces(query).ToLower();
			// TrimEnd keeps trailing spaces from writing past the end of the map.
			string convertedSpaces = query.Replace('\n', ' ').Replace('\t', ' ').Replace('\r', ' ').TrimEnd();

			originalOffsetMap = new ushort[casedNormalized.Length];

			for (ushort i = 0, q = 0; i < convertedSpaces.Length; i++)
			{
				if (convertedSpaces[i] == ' ' && (i == 0 || convertedSpaces[i - 1] == ' ')) continue;
				originalOffsetMap[q++] = i;
			}

			return NormalizeQuerySpaces(query);
		}

		/// <summary>
		/// Corrects any misformatting (non-space characters at end of
		/// tables lists removed, etc..
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public static string NormalizeQuerySpaces(string query)
		{
			// Null becomes empty. CR, LF and tabs turn into spaces, runs of spaces collapse to
			// one, and the ends are trimmed: "a\t\r\n b " gives "a b".
			if (query == null) return "";

			query = query.Replace("\r", " ");
			query = query.Replace("\n", " ");
			query = query.Replace("\t", " ");

			// Repeats because one Replace pass only halves a run: four spaces become two, then
			// one.
			while (query.Contains("  "))
			{
				query = query.Replace("  ", " ");
			}

			return query.Trim();
		}

		/// <summary>
		/// Class representing a query error.
		/// </summary>
		public class QueryError
		{
			/// <summary>
			/// Position relative to start of the query (0 based).
			/// </summary>
			public int Position;

			/// <summary>
			/// Length of the error in characters.
			/// </summary>
			public int Length;

			/// <summary>
			/// Description of the error.
		    /// </summary>
			public string Error;

			/// <summary>
			/// Stores the values as given. The empty-query error uses length 0, marking a point
			/// rather than a span.
			/// </summary>
			public QueryError(int position, int length, string error)
			{
				this.Position = position;
				this.Length = length;
				this.Error = error;
			}

			/// <summary>
			/// Returns only the message; position and length are left out.
			/// </summary>
			public override string ToString()
			{
				return Error;
			}
		}
	}
}
