/*
 * Exposes a role's name as a single property-grid entry called Name, made read-only for the role
 * named Default. Writing it renames the role and asks the editor to refresh its role list.
 */
using System;
using System.ComponentModel;
using GARRALIA.DataInterchange;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
	class RoleWrapper : RuntimePropertyWrapper
	{
		private IEditorContainer _editor;
		private Role _role;

		public RoleWrapper(Role role, IEditorContainer editor)
		{
			_role = role;
			_editor = editor;
			PropertyDef roleNamePropDef = new PropertyDef("Name", typeof(string));
			if (_role.Name == "Default")
				roleNamePropDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
			Properties.Add(roleNamePropDef);
			GetValue += new PropertyDefEventHandler(ProcessGetValue);
			SetValue += new PropertyDefEventHandler(ProcessSetValue);
		}

		private void ProcessSetValue(object sender, PropertyDefEventArgs e)
		{
			// Empty, single-space and "(none)" input becomes null before it is assigned as the
			// name.
			if (e.Value is string && (string)e.Value == "" || (string)e.Value == " " || (string)e.Value == "(none)")
				e.Value = null;
			switch (e.Property.Name)
			{
				case "Name":
					_role.Name = (string)e.Value;
					_editor.RefreshRoles();
					break;
			}
		}

		private void ProcessGetValue(object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case "Name":
					e.Value = _role.Name;
					break;
			}
		}
	}
}
