/*
 * Groups IncludedTableSetting entries by database name and reads and writes them as XML.
 * IncludedTableMap keeps one list of settings per database in a SortedList. Add creates a
 * database's list on first use, and Find and Contains search only the top level of that list. Save
 * writes a RelationshipScanMap element holding Database elements, and Load reads that layout back.
 * Load_3_1 reads an older flat layout of entries instead. Each IncludedTableSetting is a tree node
 * with a name, an include flag and child settings, and it saves only its included children,
 * recursively.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace GARRALIA.DataInterchange.Base
{
	public class IncludedTableMap : IPersistable, IEnumerable<KeyValuePair<string, List<IncludedTableSetting>>>
	{
        public const string XML_ELEMENT_NAME = "RelationshipScanMap";

        /// <summary>
        /// Keys are sorted by the default string comparer, so enumeration and Save visit databases
        /// in that order; each list keeps its settings in insertion order.
        /// </summary>
        private SortedList<string, List<IncludedTableSetting>> _internalList;
 
		public IncludedTableMap()
		{
            _internalList = new SortedList<string, List<IncludedTableSetting>>();
		}

		/// <summary>
		/// Adding the same table twice keeps both entries, and Find then returns the earlier one.
		/// </summary>
		public void Add(string databaseName, IncludedTableSetting map)
		{
            if (! _internalList.Keys.Contains(databaseName))
            {
                _internalList.Add(databaseName, new List<IncludedTableSetting>());
            }
            _internalList[databaseName].Add(map);
		}

        /// <summary>
        /// The argument's items are appended to the stored list; the argument list object itself is
        /// not kept, so later changes to it are not seen here.
        /// </summary>
        public void Add(string databaseName, List<IncludedTableSetting> map)
        {
            if (!_internalList.Keys.Contains(databaseName))
            {
                _internalList.Add(databaseName, new List<IncludedTableSetting>());
            }
            _internalList[databaseName].AddRange(map);
        }

        /// <summary>
        /// Matches TableName exactly with ==, which is case-sensitive, and looks only at top-level
        /// settings, not their Children; it returns null for an unknown database or table.
        /// </summary>
        public IncludedTableSetting Find(string tableName, string databaseName)
        {
            if (! _internalList.ContainsKey(databaseName))
            {
                return null;
            }

            foreach (IncludedTableSetting map in _internalList[databaseName])
            {
                if (map.TableName == tableName)
                {
                    return map;
                }
            }

            return null;
        }

        public bool Contains(string tableName, string databaseName)
        {
            if (!_internalList.ContainsKey(databaseName))
            {
                return false;
            }

            foreach (IncludedTableSetting map in _internalList[databaseName])
            {
                if (map.TableName == tableName)
                {
                    return true;
                }
            }

            return false;
        }

        #region IPersistable Implementation

        /// <summary>
        /// A Database element is written for every key, even when none of its settings is included,
        /// so an empty Database element can appear.
        /// </summary>
        public XmlElement Save(XmlDocument document)
        {
            XmlElement result = document.CreateElement(IncludedTableMap.XML_ELEMENT_NAME);

            XmlElement databaseRoot;

            foreach (KeyValuePair<string, List<IncludedTableSetting>> item in _internalList)
            {
                databaseRoot = document.CreateElement("Database");
                databaseRoot.SetAttribute("Name", item.Key);
                result.AppendChild(databaseRoot);

                foreach (IncludedTableSetting td in item.Value)
                {
                    if (td.Include)
                    {
                        /* only write if necessary */
                        databaseRoot.AppendChild(td.Save(document));
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Each child must be an element, because the foreach casts every node to XmlElement; each
        /// entry is appended to the list for its key, and nothing already held is cleared.
        /// </summary>
        public void Load_3_1(XmlElement savedData)
        {
            string databaseName;
            IncludedTableSetting map;
            foreach (XmlElement tableMapData in savedData.ChildNodes)
            {
                //Database name in version 3.1 is really just the workspace path name
                databaseName = tableMapData.GetAttribute("WorkspacePathName");

                if (!_internalList.Keys.Contains(databaseName))
                {
                    _internalList.Add(databaseName, new List<IncludedTableSetting>());
                }

                map = new IncludedTableSetting();
                map.Load_3_1(tableMapData);
                _internalList[databaseName].Add(map);
            }
        }

        /// <summary>
        /// Appends to any lists already held. Save writes only included settings and Load marks
        /// every loaded setting as included, so a Save and Load round trip leaves only included
        /// entries.
        /// </summary>
        public void Load(XmlElement savedData)
        {
            string databaseName;
            IncludedTableSetting map;

            foreach (XmlElement databaseRoot in savedData.ChildNodes)
            {
                databaseName = databaseRoot.GetAttribute("Name");

                if (!_internalList.Keys.Contains(databaseName))
                {
                    _internalList.Add(databaseName, new List<IncludedTableSetting>());
                }

                foreach (XmlElement tableMapData in databaseRoot.ChildNodes)
                {

                    map = new IncludedTableSetting();
                    map.Load(tableMapData);
                    _internalList[databaseName].Add(map);
                }
            }
        }

        #endregion
        #region IEnumerable<KeyValuePair<string,List<IncludedTableSetting>>> Members

        /// <summary>
        /// Yields the live internal lists in sorted key order, so changing a yielded list changes
        /// the map.
        /// </summary>
        public IEnumerator<KeyValuePair<string, List<IncludedTableSetting>>> GetEnumerator()
        {
            return _internalList.GetEnumerator();
        }

        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _internalList.GetEnumerator();
        }

        #endregion
    }


    /// <summary>
    /// A tree node holding a table name, an include flag and child settings.
    /// </summary>
    public class IncludedTableSetting : IPersistable
    {
        public const string XML_ELEMENT_NAME_3_1 = "RelationshipScanMapEntry";
        public const string XML_ELEMENT_NAME = "Table";

		protected string _tableName;

        public string TableName {
            get { return _tableName; }
            set { _tableName = value; }
        }

        private bool _include = true;

        public bool Include
        {
            get { return _include; }
            set { _include = value; }
        }

        protected List<IncludedTableSetting> _children = new List<IncludedTableSetting>();

        public List<IncludedTableSetting> Children {
            get { return _children; }
            set { _children = value; }
        }

		public IncludedTableSetting ()
		{
		}

		public IncludedTableSetting (string tableName, bool scan)
		{
			_tableName = tableName;
			_include = scan;
		}

		/// <summary>
		/// Compares names case-insensitively under the current culture, unlike
		/// IncludedTableMap.Find, and checks only direct children.
		/// </summary>
		public bool HasChild (string tableName)
		{
			foreach (IncludedTableSetting child in _children)
			{
				if (child._tableName.Equals(tableName, System.StringComparison.CurrentCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		public IncludedTableSetting FindChild (string tableName)
		{
			foreach (IncludedTableSetting child in _children)
			{
				if (child._tableName.Equals(tableName, System.StringComparison.CurrentCultureIgnoreCase))
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// False when there are no children; otherwise true if at least one direct child is
		/// included.
		/// </summary>
		public bool IncludeAnyChildren
		{
			get
			{
				foreach (IncludedTableSetting child in _children)
				{
					if (child._include)
					{
						return true;
					}
				}
				return false;
			}
		}

		#region IPersistable Members

		/// <summary>
		/// The node's own Include flag is not written, so the caller decides whether this node is
		/// saved at all.
		/// </summary>
		public XmlElement Save(XmlDocument document)
		{
			XmlElement result = document.CreateElement(IncludedTableSetting.XML_ELEMENT_NAME);

			result.SetAttribute("Name", _tableName);

			foreach (IncludedTableSetting child in this.Children)
			{
                if (child.Include)
                {
                    result.AppendChild(child.Save(document));
                }
			}

			return result;
		}

        /// <summary>
        /// Convert.ToBoolean throws FormatException unless Scan is "true" or "false" in any case.
        /// Children are read recursively in the same format and appended to the existing children.
        /// </summary>
        public void Load_3_1(XmlElement savedData)
        {
            IncludedTableSetting child;

            foreach (XmlAttribute attributeData in savedData.Attributes)
            {
                switch (attributeData.Name)
                {
                    case "WorkspacePathName":
                        //do nothing
                        break;

                    case "ObjectClassName":
                        //Found v3.1 Name attribute 
                        _tableName = attributeData.Value;
                        break;

                    case "Scan":
                        //Found v3.1 Include
                        _include = System.Convert.ToBoolean(attributeData.Value);
                        break;

                    default:
                        /* ignore attributes we don't understand. It could've come from a later version */
                        break;
                }
            }

            foreach (XmlElement childData in savedData.ChildNodes)
            {
                child = new IncludedTableSetting();
                child.Load_3_1(childData);
                _children.Add(child);
            }
        }

		public void Load(XmlElement savedData)
		{
            foreach (XmlAttribute attributeData in savedData.Attributes)
            {
                switch (attributeData.Name)
                {
                    case "Name":
                        _tableName = attributeData.Value;
                        break;

                    default:
                        /* ignore attributes we don't understand. It could've come from a later version */
                        break;
                }
            }

            /* Always include when loading this version */
            _include = true;
            
            foreach (XmlElement childData in savedData.ChildNodes)
			{
                IncludedTableSetting child = new IncludedTableSetting();
                child.Load(childData);
                _children.Add(child);
			}
		}

		#endregion
    }
}
