/*
 * Builds a docked editor that shows a role's UI option settings as a tree laid over a master
 * definition, and writes back only what differs from that master. The constructor parses an
 * embedded master XML into an OptionSet tree, overlays the role's stored set onto it, and mirrors
 * the tree into TreeNodes whose Tag is the OptionSet. Selecting nodes hands each node's property
 * wrapper to the editor container, and grid edits change the OptionSet fields through that
 * wrapper. On the container's Persist event the tree is diffed against a fresh parse of the
 * master, and the result replaces the role's OptionSet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using GARRALIA.DataInterchange;
using WeifenLuo.WinFormsUI.Docking;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public partial class OptionSetEditor : DockContentInheritableUtils
	{
		private IEditorContainer _editor;
		private GARRALIA.DataInterchange.Role _role;
		/// <summary>
		/// Parsed master definition, kept so ExtractOptionSet can build an unedited baseline tree
		/// to compare against.
		/// </summary>
		private XmlDocument _masterOptionSet;
		/// <summary>
		/// Root of the editable tree. It starts as the master and then carries the role's overrides
		/// and any grid edits.
		/// </summary>
		private OptionSet _node;

		internal OptionSetEditor(IEditorContainer editor, GARRALIA.DataInterchange.Role role)
		{
			InitializeComponent();
			_editor = editor;
			_role = role;
			this.Text = "UI Editor - " + _role.Name;
			this.TabText = "UI - " + _role.Name;
			// Load the master definition...
			_masterOptionSet = new XmlDocument();
			// The manifest resource name must match the embedded OptionSet.xml exactly for the
			// master definition to load.
			_masterOptionSet.Load(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.OptionSet.xml"));
			// The role's stored set is applied only when its root element is named OptionSet;
			// otherwise the tree keeps the master values.
			_node = new OptionSet(_masterOptionSet);
			// Now load the current options set on the role...
			if (role.OptionSet != null && role.OptionSet.DocumentElement.Name == "OptionSet")
			{
				OptionSet setNode = new OptionSet(role.OptionSet);
				// A recursive Set copies values down through matching children and flags leaves
				// that the stored set repeated at their master value, so those leaves survive the
				// next diff.
				_node.Set(setNode, true);
			}

			TreeNode firstNode = TreeNodeFromOptionNode(_node);
			_treeView.Nodes.Add(firstNode);
			// From here on, every Persist raised by the container overwrites the role's OptionSet
			// with the current diff.
			_editor.Persist += new PersistDataEventHandler(_editor_Persist);
		}
		private void _editor_Persist()
		{
			// This is null when nothing differs, which clears the role's stored set.
			_role.OptionSet = ExtractOptionSet();
		}
		/// <summary>
		/// Recursively mirrors the OptionSet tree. Tag holds the OptionSet itself, so selection and
		/// grid edits reach the model object directly, and Text and Name both come from ToString.
		/// </summary>
		private static TreeNode TreeNodeFromOptionNode(OptionSet osNode)
		{
			TreeNode newNode = new TreeNode(osNode.ToString());
			newNode.Name = osNode.ToString();
			newNode.Tag = osNode;
			newNode.ImageIndex = osNode.ImageIndex;
			foreach (OptionSet child in osNode.Children)
				newNode.Nodes.Add(TreeNodeFromOptionNode(child));
			return newNode;
		}
		private XmlDocument ExtractOptionSet()
		{
			// A fresh parse is used rather than _node, so the comparison is made against untouched
			// master values.
			OptionSet masterSet = new OptionSet(_masterOptionSet);
			XmlDocument outputDocument = new XmlDocument();
			// Diff returns null when no node in the tree differs or is forced.
			XmlElement outputNode = _node.Diff(outputDocument, masterSet);
			if (outputNode != null)
			{
				outputDocument.AppendChild(outputNode);
				return outputDocument;
			}
			else
				return null;
		}

      private void _treeView_SelectionChanged(object sender, TreeViewEventArgs e)
		{
			List<object> selectedObjects = new List<object>();
			// Every Tag is an OptionSet placed by TreeNodeFromOptionNode, so the cast holds for
			// nodes built here; each access to PropertyWrapper creates a new wrapper.
			foreach (TreeNode node in _treeView.SelectedNodes)
				selectedObjects.Add(((OptionSet)node.Tag).PropertyWrapper);

			_editor.OpenProperties(selectedObjects);
		}
		private void _propertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_editor.ShowProperties();
		}
	}

	#region OptionSet
	/// <summary>
	/// This class is intended to be a non-gui dependent class that represents the configuration of the various
	/// options that can exist in a DataInteCustomRuntime.xml file.
	/// </summary>
	internal class OptionSet
	{
		public readonly string ElementName;
		public readonly string Name;
		/// <summary>
		/// Raw stored value. For enums this is the EnumValue Index key, not the display name.
		/// </summary>
		public string _value;
		/// <summary>
		/// Value attribute as first parsed. The wrapper uses it as the Setting default and to
		/// decide whether Force Output is read-only.
		/// </summary>
		public readonly string _defaultValue;
		/// <summary>
		/// The four Used flags record which attributes the source element carried. ToXml writes
		/// only those attributes, and the wrapper shows only those properties.
		/// </summary>
		private bool _nameUsed;
		private bool _isVisibleUsed;
		private bool _isEnabledUsed;
		private bool _valueUsed;
		/// <summary>
		/// When true, Differs reports this node as changed even if its values equal the master, so
		/// Diff writes it out.
		/// </summary>
		private bool _forceOutput;

		public OptionSet(XmlDocument document) : this(document.DocumentElement) { }

		public bool IsVisible = true;
		public bool IsEnabled = true;

		public List<OptionSet> Children = new List<OptionSet>();
		/// <summary>
		/// Maps EnumValue Index to Name. Keys are sorted by the default string comparer, so "10"
		/// sorts before "2".
		/// </summary>
		public SortedList<string, string> ValueLookup = new SortedList<string, string>();

		/// <summary>
		/// Parses one element: known attributes fill fields, EnumValue children fill ValueLookup,
		/// and any other child element becomes a child OptionSet. Unknown attributes are ignored,
		/// bool.Parse throws on text other than true or false, and a repeated EnumValue Index makes
		/// Add throw.
		/// </summary>
		public OptionSet(XmlElement node)
		{
			ElementName = node.Name;
			foreach (XmlAttribute attribute in node.Attributes)
			{
				switch (attribute.Name)
				{
					case "Name":
						Name = attribute.Value;
						_nameUsed = true;
						break;
					case "IsVisible":
						IsVisible = bool.Parse(attribute.Value);
						_isVisibleUsed = true;
						break;
					case "IsEnabled":
						IsEnabled = bool.Parse(attribute.Value);
						_isEnabledUsed = true;
						break;
					case "Value":
						this._value = attribute.Value;
						_defaultValue = _value;
						_valueUsed = true;
						break;
				}
			}
			XmlElement optionNode;
			foreach (XmlNode child in node.ChildNodes)
				if (child is XmlElement)
				{
					optionNode = (XmlElement)child;
					if (optionNode.Name =="EnumValue")
					{
						ValueLookup.Add(optionNode.GetAttribute("Index"), optionNode.GetAttribute("Name"));
					}
					else
					{
						Children.Add(new OptionSet(optionNode));
					}
				}
		}
		public OptionSet(OptionSet node) : this(node,false)
		{
		}
		/// <summary>
		/// Copies the fields and the enum lookup; children are copied only when deep is true.
		/// </summary>
		public OptionSet(OptionSet node, bool deep)
		{
			ElementName = node.ElementName;
			Name = node.Name;
			IsVisible = node.IsVisible;
			IsEnabled = node.IsEnabled;
			_value = node._value;
			_nameUsed = node._nameUsed;
			_isVisibleUsed = node._isVisibleUsed;
			_isEnabledUsed = node._isEnabledUsed;
			_valueUsed = node._valueUsed;
			foreach (KeyValuePair<string,string> kvp in node.ValueLookup)
			{
				ValueLookup.Add(kvp.Key,kvp.Value);
			}
			if (deep)
			{
				foreach (OptionSet set in node.Children)
					Children.Add(new OptionSet(set, true));
			}
		}

		/// <summary>
		/// Index into the editor's image list, chosen by element name. Any unlisted name gets 3.
		/// </summary>
		public int ImageIndex
		{
			get 
			{
				switch (ElementName)
				{
					case "OptionSet":
						return 0;
					case "UserInterface":
					case "Dialog":
						return 1;
					case "MenuBar":
					case "Menu":
						return 2;
					case "OptionGroup":
						return 5;
					case "Enum":
					case "Option":
						return 4;
				}
				return 3;
			}
		}

		public void Set(OptionSet node)
		{
			Set(node, false);
		}
		/// <summary>
		/// Overlays another node's visibility, enabled state and value onto this one. When the
		/// incoming node is a leaf with the same three values (for example master Value "1" and
		/// stored Value "1"), the stored set named it explicitly, so _forceOutput keeps it in the
		/// next diff; Set never clears the flag. Children are paired by display string, and each
		/// pair recurses.
		/// </summary>
		public void Set(OptionSet setFromNode, bool recursive)
		{
			if (IsVisible == setFromNode.IsVisible &&
				 IsEnabled == setFromNode.IsEnabled &&
				 _value == setFromNode._value
				 && setFromNode.Children.Count == 0)
				// If the node being compared has children, we force output when we encounter
				// the children.
				this._forceOutput = true;
			this.IsVisible = setFromNode.IsVisible;
			this.IsEnabled = setFromNode.IsEnabled;
			this._value = setFromNode._value;
			if (!recursive)
				return;
			foreach (OptionSet thisChild in Children)
				foreach (OptionSet setFromNodeChild in setFromNode.Children)
					if (thisChild.ToString() == setFromNodeChild.ToString())
						thisChild.Set(setFromNodeChild, true);
		}
		public bool Differs(OptionSet node)
		{
			return Differs(node, false);
		}
		/// <summary>
		/// True when this node's three values differ from compNode's or it is forced. With
		/// recursive set, it is also true when a child differs from the first child of compNode
		/// that has the same display string. Children with no match in compNode are not examined.
		/// </summary>
		public bool Differs(OptionSet compNode, bool recursive)
		{
			bool differs = IsVisible != compNode.IsVisible ||
								IsEnabled != compNode.IsEnabled ||
								_value != compNode._value ||
								_forceOutput;
			if (recursive && !differs)
				foreach (OptionSet thisChildNode in this.Children)
					foreach (OptionSet compChildNode in compNode.Children)
						if (thisChildNode.ToString() == compChildNode.ToString())
						{
							differs |= thisChildNode.Differs(compChildNode, true);
							break;
						}
			return differs;
		}
		/// <summary>
		/// Builds the smallest XML holding the changes: this element with its used attributes, then
		/// the Diff of each child that differs from its same-named counterpart. Ancestors of a
		/// changed node are emitted so its path is kept, unchanged siblings are left out, and the
		/// result is null when nothing differs.
		/// </summary>
		public XmlElement Diff(XmlDocument outputDocument, OptionSet compOptionSetNode)
		{
			XmlElement outputNode = null;
			if (Differs(compOptionSetNode, true))
			{
				outputNode = ToXml(outputDocument);
				foreach (OptionSet thisChildNode in Children)
					foreach (OptionSet compChildNode in compOptionSetNode.Children)
						if (thisChildNode.ToString() == compChildNode.ToString() &&
                    thisChildNode.Differs(compChildNode, true))
						{
							outputNode.AppendChild(thisChildNode.Diff(outputDocument, compChildNode));
							break;
						}
			}

			return outputNode;
		}

		/// <summary>
		/// Maps between the raw key and the display name. For example, EnumValue Index="1"
		/// Name="Large" stores "1": the getter returns "Large", and setting "Large" stores "1".
		/// Text that is not found in the lookup is kept as given in either direction.
		/// </summary>
		public string Value
		{
			get
			{
				if (_value == null)
					return null;
				if (ValueLookup.ContainsKey(_value))
					return ValueLookup[_value];
				return _value;
			}
			set
			{
				if (value == null)
				{
					_value = null;
					return;
				}
				if (ValueLookup.ContainsValue(value))
				{
					_value = ValueLookup.Keys[ValueLookup.IndexOfValue(value)];
					return;
				}
				this._value = value;
			}
		}
		/// <summary>
		/// Enum display names in key order, boxed as objects for the dropdown.
		/// </summary>
		public List<object> ValueList
		{
			get
			{
				List<object> ret = new List<object>();
				
				foreach (string val in ValueLookup.Values)
				{
					ret.Add(val);
				}
				return ret;
			}
		}
		public PropertyWrappers.RuntimePropertyWrapper PropertyWrapper
		{
			get 
			{
				return new OptionSetPropertyWrapper(this);
			}
		}

		/// <summary>
		/// Builds the label used both for display and for matching nodes. A space goes before each
		/// character that equals its upper case, then the result is trimmed, so "MenuBar" with Name
		/// "File" gives "Menu Bar (File)". "Enum" shows as "Option", and "Option Set" never gets
		/// the name appended.
		/// </summary>
		public override string ToString()
		{
			string ret = "";
			foreach (char c in this.ElementName)
			{
				if (c == char.ToUpper(c))
					ret += " " + c;
				else
					ret += c;
			}
			ret = ret.Trim();
			if (ret == "Enum") ret = "Option";
			if (!string.IsNullOrEmpty(this.Name) && ret != "Option Set")
				return ret + " (" + Name + ")";
			return ret;
		}
		public XmlElement ToXml(XmlDocument document)
		{
			return ToXml(document, false);
		}
		/// <summary>
		/// Writes only the attributes that were present in the source, using their current values.
		/// Booleans are written as "True" or "False".
		/// </summary>
		public XmlElement ToXml(XmlDocument document, bool deep)
		{
			XmlElement outputNode = document.CreateElement(ElementName);
			if (_nameUsed)
				outputNode.SetAttribute("Name", Name);
			if (_isEnabledUsed)
				outputNode.SetAttribute("IsEnabled", IsEnabled.ToString());
			if (_isVisibleUsed)
				outputNode.SetAttribute("IsVisible", IsVisible.ToString());
			if (_valueUsed)
				outputNode.SetAttribute("Value", _value);
			if (deep)
				foreach (OptionSet child in this.Children)
					outputNode.AppendChild(child.ToXml(document, true));
			return outputNode;
		}

		#region Property Wrapper
		/// <summary>
		/// Presents one OptionSet in the property grid as named PropertyDefs, reading and writing
		/// the node through the GetValue and SetValue events.
		/// </summary>
		private class OptionSetPropertyWrapper : RuntimePropertyWrapper, PropertyUIEditors.IDropDownListProvider
		{
			OptionSet _node;
         int iForceOutputPropertyIndex;
         int iForceOutputReadOnlyAttributeIndex;

			#region IDropDownListProvider Members
			/// <summary>
			/// Returns the same list for every property name.
			/// </summary>
			public object[] GetList(string propertyName)
			{
				return _node.ValueList.ToArray();
			}

			public bool AllowTextEntry(string propertyName)
			{
				return false;
			}

			public virtual bool MarkValue(string propertyName, object value)
			{
				return false;
			}

			#endregion

			public OptionSetPropertyWrapper(OptionSet node)
			{
				this._node = node;
				GetValue += new PropertyDefEventHandler(OptionSetPropertyWrapper_GetValue);
				SetValue += new PropertyDefEventHandler(OptionSetPropertyWrapper_SetValue);
				RefreshProperties();
			}
			/// <summary>
			/// Rebuilds the property list from scratch. It runs again after Setting changes,
			/// because the Force Output read-only state depends on the value.
			/// </summary>
			public void RefreshProperties()
			{
            this.Properties.Clear();
            PropertyDef readOnlyDef;

            readOnlyDef = new PropertyDef("Option Type", typeof(string));
            readOnlyDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            this.Properties.Add(readOnlyDef);

				if (_node._nameUsed)
				{
               readOnlyDef = new PropertyDef("Name", typeof(string), "Misc", "", _node.Name);
               readOnlyDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
               this.Properties.Add(readOnlyDef);
				}
				if (_node._isVisibleUsed)
					Properties.Add(new PropertyDef("Is Visible",  typeof(bool), "Settings", "", true));
				if (_node._isEnabledUsed)
					Properties.Add(new PropertyDef("Is Enabled", typeof(bool), "Settings", "", true));
				if (_node._valueUsed)
				{
               if (_node.ElementName == "Enum")
                  Properties.Add(new PropertyDef("Setting", typeof(string), "Misc", "", _node._defaultValue, "", typeof(PropertyUIEditors.ObjectConverter)));
               else
                  Properties.Add(new PropertyDef("Setting", typeof(string), "Misc", "The value to be written to the option set.  To force a value back to its default value set \"Force Output\" to true.", _node._defaultValue));
				}

            // The index is kept so that a read-only attribute can be attached to this entry.
            iForceOutputPropertyIndex = Properties.Add(new PropertyDef("Force Output", typeof(bool), "Misc", "Forces setting a default value in an option set.  This property is only enabled when the setting for the option is its default value.  In most cases leave this value set to false.", false));
            // Force Output is locked when the value already differs from the parsed default, since
            // the node will be written anyway; for example, default "1" and current "2" make it
            // read-only.
            bool forceRddOnly = (_node._defaultValue != _node._value);
            if (forceRddOnly)
               Properties[iForceOutputPropertyIndex].Attributes = new Attribute[] { new ReadOnlyAttribute(forceRddOnly) };
			}
			private void OptionSetPropertyWrapper_SetValue(object sender, PropertyDefEventArgs e)
			{
				switch (e.Property.Name)
				{
					case "Is Visible":
						_node.IsVisible = (bool)e.Value;
						break;
					case "Is Enabled":
						_node.IsEnabled = (bool)e.Value;
						break;
               case "Setting":
						// Goes through the Value setter, so an enum display name is stored as its
						// key.
						_node.Value = (string)e.Value;
                  RefreshProperties();
                  RaiseRefreshPropertyView();
						break;
					case "Force Output":
						_node._forceOutput = (bool)e.Value;
						break;
				}
			}

			private void OptionSetPropertyWrapper_GetValue(object sender, PropertyDefEventArgs e)
			{
				switch (e.Property.Name)
				{
					case "Option Type":
						e.Value = _node.ElementName;
						break;
					case "Name":
						e.Value = _node.Name;
						break;
					case "Is Visible":
						e.Value = _node.IsVisible;
						break;
					case "Is Enabled":
						e.Value = _node.IsEnabled;
						break;
					case "Setting":
						e.Value = _node.Value;
						break;
					case "Force Output":
						e.Value = _node._forceOutput;
						break;
				}
			}
      }
		#endregion
	}
	#endregion
}
