using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using GARRALIA.GeoDb.Converter;
using GARRALIA.Util.Validation;
using System.Xml;

namespace GARRALIA.DataInterchange.Base {
    /// <summary>
    /// Data and event collection for a single database in a role.
    /// </summary>
    public class DatabaseRole : IPersistable, IEnumerable<TableRole>, IValidate {
        public const string XML_ELEMENT_NAME = "Database";

        private Role _parentRole;
        private Database _database;
        protected Dictionary<string, TableRole> _tableRoles = new Dictionary<string, TableRole>();

        /// <summary>
        /// Create a new database role, a database role is all of the tables that are in that database
        /// divided up by the definition they have within the role.
        /// </summary>
        /// <param name="database">The database whose tables are involved in this role.</param>
        /// <param name="parentRole">The <see cref="Role">Role</see> that is the parent of this.</param>
        public DatabaseRole(Database database, Role parentRole) {
            _database = database;
            _parentRole = parentRole;
        }

        /// <summary>
        /// The role that has this database.
        /// </summary>
        [Browsable(false)]
        public Role ParentRole { get { return _parentRole; } }

        /// <summary>
        /// The database whose tables are involved in this role.
        /// </summary>
        [Browsable(false)]
        public Database Database { get { return _database; } }

        /// <summary>
        /// Return an array of all the tables that are included in this database role.
        /// </summary>
        [Browsable(false)]
        public ITable[] Tables {
            get {
                List<ITable> result = new List<ITable>();
                foreach (string key in _tableRoles.Keys) {
                    if (_database.Tables.Contains(key))
                        result.Add(_database.Tables[key]);
                }
                return result.ToArray();
            }
        }
  
        /// <summary>
        /// Add a table to this database role.
        /// </summary>
        /// <param name="table">Table to add.</param>
        public TableRole Add(ITable table) {
            if (Contains(table))
                return this[table];
            
            TableRole tr;
            if (ParentRole.Name.Equals("Default", StringComparison.CurrentCultureIgnoreCase))
                tr = new TableRole(table, this);
            else if (!_database.TransferDef.GetRole("Default").Contains(table))
                tr = new TableRole(table, this);
            else tr = _database.TransferDef.GetRole("Default")[_database][table].Clone(this);
            _tableRoles.Add(table.Name.ToUpper(), tr);
            return tr;
        }

        /// <summary>
        /// Remove a table from this database role.
        /// </summary>
        /// <param name="table">Table to remove.</param>
        public void Remove(ITable table) {
            if (!Contains(table))
                throw new ArgumentException("Cannot remove table to role. Table: " + table.Name + " is not found in role: " + _parentRole.Name);
            _tableRoles.Remove(table.Name.ToUpper());
            string buildXPath = string.Format("/{0}[@Name=\"{1}\"]/{2}[@Name='{3}']/{4}[@Name='{5}']",
                Role.XML_ELEMENT_NAME, _parentRole.Name.ToUpper(),
                DatabaseRole.XML_ELEMENT_NAME, _database.Name.ToUpper(),
                TableRole.XML_ELEMENT_NAME, table.Name.ToUpper());
            foreach (XmlNode node in _parentRole.TransferDef.SavedData.SelectNodes(buildXPath))
                node.ParentNode.RemoveChild(node);
        }

        /// <summary>
        /// Return a <see cref="TableRole">TableRole</see> given the table.
        /// </summary>
        public TableRole this[ITable table] {
            get {
                if (!Contains(table))
                    throw new ArgumentException("Table: " + table.Name + " is not found in role: " + _parentRole.Name);
                return _tableRoles[table.Name.ToUpper()];
            }
        }

        /// <summary>
        /// Return a <see cref="TableRole">TableRole</see> given an index.
        /// </summary>
        public TableRole this[int index] {
            get {
                int i = 0;
                foreach (TableRole tr in _tableRoles.Values)
                    if (i++ == index) return tr;
                return null;
            }
        }

        /// <summary>
        /// Returns true if a specific table is presnet in this database role.
        /// </summary>
        /// <param name="table">Table to search for.</param>
        public bool Contains(ITable table) {
            return Contains(table.Name);
        }

        /// <summary>
        /// Returns true if a specific table is presnet in this database role by table name.
        /// </summary>
        /// <param name="table">Table name to search for.</param>
        public bool Contains(string tableName) {
            return _tableRoles.ContainsKey(tableName.ToUpper());
        }
        /// <summary>
        /// Returns true if a specific table is presnet in this database role by CP table name.
        /// </summary>
        /// <param name="table">Table name to search for.</param>
        public bool ContainsCP(string cpTableName) {
            foreach (TableRole tableRole in _tableRoles.Values) {
                if (tableRole.Table.CPName.Equals(cpTableName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }                
            return false;
        }

        /// <summary>
        /// Create an identical Database Role
        /// </summary>
        /// <param name="newParent">Parent role of the new role.</param>
        internal DatabaseRole Clone(Role newParent) {
            DatabaseRole dr = new DatabaseRole(_database, newParent);
            foreach (TableRole tr in this._tableRoles.Values) {
                dr._tableRoles.Add(tr.Table.Name.ToUpper(), tr.Clone(dr));
            }
            return dr;
        }

        public XmlElement Save(XmlDocument document) {
            XmlElement result = document.CreateElement(DatabaseRole.XML_ELEMENT_NAME);
            result.SetAttribute("Name", _database.Name.ToUpper());
            foreach (TableRole tr in _tableRoles.Values) {
                result.AppendChild(tr.Save(document));
            }
            return result;
        }

        public void Load(XmlElement savedData) {
            string tableName;
            ITable table;
            TableRole tr;
            foreach (XmlNode node in savedData.ChildNodes) {
                if (node is XmlElement) {
                    switch (node.Name) {
                        case TableRole.XML_ELEMENT_NAME:
                            tableName = ((XmlElement)node).GetAttribute("Name");
                            if (_database.Tables.Contains(tableName)) {
                                table = _database.Tables[tableName];
                                if (!this.Contains(table)) {
#if DEBUG
                                    System.Diagnostics.Debug.WriteLine("    TableRole: " + table.Name);
#endif
                                    _tableRoles.Add(table.Name.ToUpper(), new TableRole(table, this));
                                }
                                tr = _tableRoles[table.Name.ToUpper()];
                                tr.Load((XmlElement)node);
                            }
                            break;
                    }
                }
            }
        }

        public IEnumerator<TableRole> GetEnumerator() {
            return _tableRoles.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return _tableRoles.Values.GetEnumerator();
        }

        public ValidationResult Validate() {
            ValidationResult result = new ValidationResult();
            foreach (TableRole tableRole in _tableRoles.Values)
                result.AddChild(tableRole.Validate());
            return result;
        }
    }
}
