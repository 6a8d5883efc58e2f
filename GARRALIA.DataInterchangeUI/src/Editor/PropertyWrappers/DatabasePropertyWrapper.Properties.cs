/*
 * Shows a Database in the property grid by adding six PropertyDefs to the inherited Properties and
 * answering the wrapper's GetValue and SetValue events by property name. Reads come straight from
 * _db. Writes reach _db only for the encryption and caching flags. A connection string change only
 * makes the editor refresh its databases, since its dialog has already applied the change.
 */
using System;
using System.ComponentModel;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
	/// <summary>
	/// The database's properties in the grid: name, architecture and provider (read only), the
	/// connection string (edited in the connection string dialog), encryption and table caching.
	/// </summary>
	partial class DatabasePropertyWrapper
	{
		public DatabasePropertyWrapper(GARRALIA.DataInterchange.Base.Database db, IEditorContainer editor)
		{
			_db = db;
			_editor = editor;
			PropertyDef prop = new PropertyDef("Name", typeof(string), "General", "The name of the database.");
			prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
			Properties.Add(prop);
			prop = new PropertyDef("Architecture", typeof(string), "General", "The kind of database.");
			prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
			Properties.Add(prop);
			prop = new PropertyDef("Provider", typeof(string), "General", "The data provider used to connect.");
			prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
			Properties.Add(prop);
			// The (string)null cast picks the overload that takes an editor Type and a converter
			// name. The default is null, so any non-null connection string counts as changed.
			Properties.Add(new PropertyDef(PropertyStrings.CONNECTION_STRING, typeof(string), "Connection", "The connection string of the database.", null, typeof(ConnectionStringTypeEditor), (string)null));
			// With a default of true, the grid offers Reset and shows the value as changed
			// whenever it is false.
			Properties.Add(new PropertyDef(PropertyStrings.ENCRYPT_CONNECTION_STRING, typeof(bool), "Connection", "Whether the connection string is stored encrypted in the solution file.", true));
			Properties.Add(new PropertyDef(PropertyStrings.CACHE_TABLES, typeof(bool), "Behavior", "Whether the table schemas are cached in the solution file.", false));
			DefaultProperty = "Name";
			// Without these handlers every read would yield null and every write would be dropped.
			GetValue += new PropertyDefEventHandler(ProcessGetValue);
			SetValue += new PropertyDefEventHandler(ProcessSetValue);
		}

		private void ProcessGetValue(object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case "Name": e.Value = _db.Name; break;
				// Converted to text to match the string type declared for the property.
				case "Architecture": e.Value = _db.Architecture.ToString(); break;
				case "Provider": e.Value = _db.Provider; break;
				case PropertyStrings.CONNECTION_STRING: e.Value = _db.ConnectionString; break;
				case PropertyStrings.ENCRYPT_CONNECTION_STRING: e.Value = _db.StoreConnectionStringEncrypted; break;
				case PropertyStrings.CACHE_TABLES: e.Value = _db.CacheTables; break;
			}
		}

		private void ProcessSetValue(object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				// e.Value is not used here. The connection string is only re-read through the
				// editor refresh.
				case PropertyStrings.CONNECTION_STRING:
					// The dialog has already updated the transfer definition.
					_editor.RefreshDatabases();
					break;
				// The bool cast holds for grid edits and for Reset, whose default is the bool
				// true.
				case PropertyStrings.ENCRYPT_CONNECTION_STRING: _db.StoreConnectionStringEncrypted = (bool)e.Value; break;
				case PropertyStrings.CACHE_TABLES: _db.CacheTables = (bool)e.Value; break;
			}
		}

		/// <summary>
		/// Returns an empty array whatever the property name.
		/// </summary>
		public object[] GetList(string propertyName)
		{
			return new object[0];
		}
	}
}
