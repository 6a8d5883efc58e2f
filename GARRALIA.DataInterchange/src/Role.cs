using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using GARRALIA.Util;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange
{
   	/// <summary>
	/// A role defines which parts of a transfer definition should be seen by a cade partner 
	/// and whether they should have read or read/write access to the tables included in the 
	/// transfer definition. A role has a name and a password.
	/// One or more databases can be added to a role, 
	/// but only one instance of a specific database is allowed per role. 
	/// For each database, one or more tables can be added. The same general rule applies 
	/// to adding tables as applies to adding databases to roles - only one instance of
	/// a database table can be added per database role. Since a table cannot be added 
	/// to a role without selecting the parent database for that table that helper 
	/// method is exposed here as well for conveniance. The Role object keeps track of
	/// the parent Database.
	/// </summary>
    public class Role : IPersistable, System.Collections.Generic.IEnumerable<DatabaseRole>, System.Collections.IEnumerable, IValidate
	{
        public const string DEFAULT_NAME = "Default";
        #region Public constants
        public const string XML_ELEMENT_NAME = "Role";
        public const string OPTION_SET_XML_ELEMENT_NAME = "OptionSet";

		#endregion
		#region Protected members
        protected TransferDef _transferDef;
		protected string _name;
		protected string _password;
        /// <summary>
        /// Keys are database names upper-cased with ToUpper, so "Parcels" and "PARCELS" share one
        /// entry; every lookup must upper-case the same way.
        /// </summary>
        protected Dictionary<string, DatabaseRole> _databaseRoles = new Dictionary<string, DatabaseRole>();
        protected XmlDocument _optionSet;
		#endregion
		#region Public Properties
        [Browsable(false)]
        public Database[] Databases
        {
            get
            {
                // Names whose database is no longer in the transfer definition are skipped, so
                // this array can be shorter than DatabaseNames.
                List<Database> dbs = new List<Database>();
                foreach (string name in _databaseRoles.Keys)
                {
                    if (_transferDef.Databases.Contains(name))
                    {
                        dbs.Add(_transferDef.Databases[name]);
                    }
                }
                return dbs.ToArray();
            }
        }
        [Browsable(false)]
        public string[] DatabaseNames
        {
            get
            {
                List<string> names = new List<string>();
                // These are the upper-cased dictionary keys, not the databases' own spelling.
                foreach (string name in _databaseRoles.Keys)
                {
                    names.Add(name);
                }
                return names.ToArray();
            }
        }
        [Browsable(false)]
        public TransferDef TransferDef
        {
            get { return _transferDef; }
        }
        /// <summary>
        /// Name of this role. It must be unique (ignoring case) among
        /// all role names of the transfer definition. 
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Trimmed before the duplicate check, so " Admin " and "admin" collide. A null
                // value throws here.
                value = value.Trim();
                foreach (Role role in TransferDef.Roles)
                {
                    // Skipping this role lets a rename that only changes case, for example "admin"
                    // to "Admin", go through.
                    if (object.ReferenceEquals(role, this))
                    {
                        continue;
                    }
                    if (role.Name.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        throw new InvalidOperationException("Duplicate role name: " + value);
                    }
                }
                _name = value;
            }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
		#endregion
		#region Constructors
		public Role(TransferDef transferDef, string name)
        {
            if (transferDef == null || name == null)
            {
                throw new ArgumentNullException("Argument cannot be null");
            }
            _transferDef = transferDef;
			_name = name;
		}
        public Role(TransferDef transferDef, string name, string password)
        {
            if (transferDef == null || name == null)
            {
                throw new ArgumentNullException("Argument cannot be null");
            }
            _transferDef = transferDef;
			_name = name;
			_password = password;
		}
		#endregion
		#region Public Methods
        /// <summary>
        /// Adding a database that is already present returns the existing DatabaseRole, so its
        /// tables are kept and no duplicate is created.
        /// </summary>
        public DatabaseRole Add(Database database)
        {
            if (Contains(database))
            {
                return _databaseRoles[database.Name.ToUpper()];
            }
            DatabaseRole dbr = new DatabaseRole(database, this);
            _databaseRoles.Add(database.Name.ToUpper(), dbr);
            return dbr;
        }
		/// <summary>
		/// Remove the specified database from the role. This will remove all tables
		/// from this database that are also assigned to this role - for database roles.
		/// </summary>
		/// <param name="database">Database to remove from this role.</param>
        public void Remove(Database database)
        {
            if (!Contains(database))
            {
                throw new ArgumentException("Cannot remove database from role. Database: " + database.Name +
                    " is not found in role: " + _name);
            }
            // Removing the key drops the whole DatabaseRole, and with it every table role held for
            // that database.
            _databaseRoles.Remove(database.Name.ToUpper());
        }
        public DatabaseRole this[Database database]
        {
            get
            {
                if (!Contains(database))
                {
                    throw new ArgumentException("Database: " + database.Name + " is not found in role: " + _name);
                }
                return _databaseRoles[database.Name.ToUpper()];
            }
        }
        /// <summary>
        /// Returns null if the DatabaseRole is not found at the specified index.
        /// </summary>
        /// <param name="index">Index of the desired DatabaseRole.</param>
        public DatabaseRole this[int index]
        {
            get
            {
                int i = 0;
                foreach (DatabaseRole role in _databaseRoles.Values)
                {
                    if (i++ == index)
                    {
                        return role;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Checks whether a database with the same name (ignoring case) has been
        /// added to this role.
        /// </summary>
        /// <param name="database">Database object you are looking for.</param>
        /// <returns>True if the database has been added to this role.</returns>
        public bool Contains(Database database)
        {
            // A null database or one without a name counts as absent instead of throwing, so
            // Remove and the indexers report it as not found.
            if (database == null || database.Name == null)
            {
                return false;
            }
            return _databaseRoles.ContainsKey(database.Name.ToUpper());
        }
        /// <summary>
        /// Adding a table also adds its parent database if needed, so the database rule for tables
        /// always holds.
        /// </summary>
        public TableRole Add(ITable table)
        {
            DatabaseRole role;
            if (!Contains(table.Database))
            {
                role = Add(table.Database);
            }
            else
            {
                role = _databaseRoles[table.Database.Name.ToUpper()];
            }
            return role.Add(table);
        }
		/// <summary>
		/// Remove the specified table from the role for its parent database parent.
		/// </summary>
		/// <param name="table">Table to remove form the role.</param>
        public void Remove(ITable table)
        {
            if (!Contains(table.Database))
            {
                throw new ArgumentException("Cannot remove table from role. Table database: " + table.Database.Name +
                    " is not found in role: " + _name);
            }
            DatabaseRole role = _databaseRoles[table.Database.Name.ToUpper()];
            role.Remove(table);
        }
        public TableRole this[ITable table]
        {
            get
            {
                if (!Contains(table.Database))
                {
                    throw new ArgumentException("Cannot get table from role. Table database: " + table.Database.Name +
                        " is not found in role: " + _name);
                }
                // The database check comes first, so a table whose database is missing throws here
                // instead of at the inner indexer.
                return this[table.Database][table];
            }
        }
        /// <summary>
        /// Checks the table references based only on the table name.
        /// </summary>
        /// <param name="table">Table to look for.</param>
        /// <returns>True if the table has been added to this role.</returns>
        public bool Contains(ITable table)
        {
            if (!Contains(table.Database))
            {
                return false;
            }
            return _databaseRoles[table.Database.Name.ToUpper()].Contains(table);
        }

        public override string ToString()
        {
            return _name;
        }
        /// <summary>
        /// Clone this object.
        /// </summary>
        /// <param name="toName">The name of the new cloned role.</param>
        /// <returns>The cloned role.</returns>
        public Role Clone(string toName)
        {
            // The password is carried over. Each DatabaseRole is cloned against the new role, so
            // the two roles can change apart. The new name is not checked for duplicates here.
            Role clone = new Role(TransferDef, toName, _password);
            foreach (DatabaseRole dbr in _databaseRoles.Values)
            {
                clone._databaseRoles.Add(dbr.Database.Name.ToUpper(), dbr.Clone(clone));
            }
            return clone;
        }
		#endregion
        #region IPersistable Members

        [Browsable(false)]
        public XmlDocument OptionSet
        {
            get { return _optionSet; }
            set { _optionSet = value; }
        }

        public System.Xml.XmlElement Save(XmlDocument document)
        {
            XmlElement node = document.CreateElement(XML_ELEMENT_NAME);
            // Name is written upper-cased so it matches in any case, and PrintedName keeps the
            // spelling shown to users.
            node.SetAttribute("Name", _name.ToUpper());
            node.SetAttribute("PrintedName", _name);
            node.SetAttribute("Password", _password);
            foreach (DatabaseRole db in _databaseRoles.Values)
            {
                node.AppendChild(db.Save(document));
            }
            if (_optionSet != null)
            {
                XmlElement optionSelection = document.CreateElement(OPTION_SET_XML_ELEMENT_NAME);
                node.AppendChild(optionSelection);
                // The option set is stored as text inside the element, so it comes back through
                // XmlDocumentFromString on load.
                optionSelection.InnerText = GARRALIAConvert.XmlDocumentToString(_optionSet);
            }
            return node;
        }

        public void Load(System.Xml.XmlElement savedData)
        {
            foreach (XmlNode node in savedData.Attributes)
            {
                switch (node.Name)
                {
                    // If the stored name differs only in case, the current spelling is kept. A
                    // PrintedName attribute, when present, still sets _name whatever order the
                    // attributes come in.
                    case "Name":
                        //attempt to preserve proper capitalization
                        if (_name.Equals(node.Value, StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }
                        _name = node.Value;
                        break;
                    case "PrintedName":
                        _name = node.Value;
                        break;
                    case "Password":
                        _password = node.Value;
                        break;
                }
            }
            foreach (XmlNode node in savedData.ChildNodes)
            {
                if (!(node is XmlElement))
                {
                    continue;
                }
                switch (node.Name)
                {
                    case "Database":
                        string dbName = ((XmlElement)node).GetAttribute("Name");
                        // Database elements naming a database that is not in the transfer
                        // definition are dropped without notice.
                        if (_transferDef.Databases.Contains(dbName))
                        {
                            Database database = _transferDef.Databases[dbName];
                            if (!Contains(database))
                            {
                                // The same database can appear twice in the XML; both elements
                                // load into one DatabaseRole.
                                _databaseRoles.Add(database.Name.ToUpper(), new DatabaseRole(database, this));
                            }
                            DatabaseRole dbRole = _databaseRoles[database.Name.ToUpper()];
                            dbRole.Load((XmlElement)node);
                        }
                        break;
                    case OPTION_SET_XML_ELEMENT_NAME:
                        _optionSet = GARRALIAConvert.XmlDocumentFromString(node.InnerText);
                        break;
                }
            }
        }

        #endregion

        #region IEnumerable Members
        public IEnumerator<DatabaseRole> GetEnumerator()
        {
            return _databaseRoles.Values.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _databaseRoles.Values.GetEnumerator();
        }

        #endregion


        #region IValidate Members

        /// <summary>
        /// The result only collects child results and adds nothing of its own, so a role with no
        /// databases validates empty.
        /// </summary>
        public ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            foreach (DatabaseRole database in _databaseRoles.Values)
            {
                result.AddChild(database.Validate());
            }
            return result;
        }

        #endregion
    }
}
