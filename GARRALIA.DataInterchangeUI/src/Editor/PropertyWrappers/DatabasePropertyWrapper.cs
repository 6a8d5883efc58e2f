/*
 * Database wrapper whose dropdown-provider answers refuse free text and mark no values, so
 * ObjectConverter offers only the listed entries and adds no prefix.
 */
using System.Windows.Forms;
using System.ComponentModel;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
	partial class DatabasePropertyWrapper : RuntimePropertyWrapper,IDropDownListProvider
	{
		internal GARRALIA.DataInterchange.Base.Database _db;
		internal IEditorContainer _editor;

		#region IDropDownListProvider Members
		public bool AllowTextEntry(string propertyName)
		{
			return false;
		}

		public virtual bool MarkValue(string propertyName, object value)
		{
			return false;
		}

		#endregion
	}
}
