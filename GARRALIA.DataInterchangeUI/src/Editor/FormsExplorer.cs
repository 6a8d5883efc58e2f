/*
 * A dock panel showing the forms libraries of the parent's transfer definition as a multi-select
 * tree. RefreshContents rebuilds the top-level library nodes and restores the expansion and
 * selection saved before the rebuild. A selection change gathers the property objects of the
 * selected nodes, clears the other explorers' selections, opens the objects in the properties
 * panel, and previews the format when exactly one format-bearing node is selected. The
 * context-menu commands act on the first selected node. Each command checks that node's type
 * first, then makes its change through the parent's TransferDef or the node, and refreshes the
 * affected views.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
	/// <summary>
	/// Dock panel with the solution's forms libraries as a tree: library, form, format, tab and
	/// control nodes. Selecting nodes opens their properties; selecting a format, tab or control
	/// previews it. The context menus add libraries, forms and controls and delete nodes.
	/// </summary>
	public class FormsExplorer : DockContentInheritableUtils, ITreeviewSelectionForm
	{
		/// <summary> The editor container that is parent to this window. </summary>
		internal IEditorContainer _parent;

		/// <summary>
		/// Several nodes can be selected, but only at one tree level, so multi-node commands act on
		/// siblings.
		/// </summary>
		internal CodersLab.Windows.Controls.TreeView _treeView;
		internal ContextMenuStrip _formsLibrariesContextMenuStrip;
		internal ContextMenuStrip _formsLibraryContextMenuStrip;
		internal ContextMenuStrip _formContextMenuStrip;
		internal ContextMenuStrip _formFormatContextMenuStrip;
		internal ContextMenuStrip _tabContextMenuStrip;
		internal ContextMenuStrip _controlContextMenuStrip;

		internal FormsExplorer(IEditorContainer parent)
		{
			_parent = parent;
			Text = TabText = "Forms Explorer";
			_treeView = new CodersLab.Windows.Controls.TreeView { Dock = DockStyle.Fill, HideSelection = false, SelectionMode = CodersLab.Windows.Controls.TreeViewSelectionMode.MultiSelectSameLevel };
			_treeView.SelectionChanged += _treeView_SelectionChanged;
			// Lets each NodeBase act before its children are shown.
			_treeView.BeforeExpand += delegate(object sender, TreeViewCancelEventArgs e) { if (e.Node is NodeBase) ((NodeBase)e.Node).BeforeExpand(); };

			_formsLibrariesContextMenuStrip = new ContextMenuStrip();
			_formsLibrariesContextMenuStrip.Items.Add("Add Forms Library", null, delegate { AddFormsLibrary(); });
			// Only this strip is attached to the tree here. The other strips are internal fields
			// and are not attached in this class.
			_treeView.ContextMenuStrip = _formsLibrariesContextMenuStrip;

			_formsLibraryContextMenuStrip = new ContextMenuStrip();
			_formsLibraryContextMenuStrip.Items.Add("Add Form", null, delegate { AddForm(); });
			_formsLibraryContextMenuStrip.Items.Add("Remove Forms Library", null, delegate { RemoveFormsLibrary(); });
			_formsLibraryContextMenuStrip.Items.Add("Properties", null, delegate { _parent.ShowProperties(); });

			_formContextMenuStrip = NodeMenu(false);
			_formFormatContextMenuStrip = NodeMenu(true);
			// Inserting at index 1 puts Add Tab after Add Control and before Delete.
			_formFormatContextMenuStrip.Items.Insert(1, new ToolStripMenuItem("Add Tab", null, delegate { AddTab(); }));
			_tabContextMenuStrip = NodeMenu(true);
			_controlContextMenuStrip = NodeMenu(true);

			Controls.Add(_treeView);
			RefreshContents();
		}

		/// <summary>A node's menu: optionally the control types to add, then Delete and Properties.</summary>
		private ContextMenuStrip NodeMenu(bool addControls)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			if (addControls)
			{
				ToolStripMenuItem add = new ToolStripMenuItem("Add Control");
				// There is one submenu item per value of the enum. Its text is the value name with
				// every "INPUT_" removed.
				foreach (FenraVio.INPUT_CONTROL_TYPE type in Enum.GetValues(typeof(FenraVio.INPUT_CONTROL_TYPE)))
				{
					// A per-iteration copy, so each item's handler adds the type it was built for.
					FenraVio.INPUT_CONTROL_TYPE controlType = type;
					add.DropDownItems.Add(type.ToString().Replace("INPUT_", ""), null, delegate { AddControl(controlType); });
				}
				menu.Items.Add(add);
			}
			menu.Items.Add("Delete", null, delegate { DeleteSelected(); });
			menu.Items.Add("Properties", null, delegate { _parent.ShowProperties(); });
			return menu;
		}

		/// <summary>Rebuilds the tree from the solution, keeping expansion and selection.</summary>
		public override void RefreshContents()
		{
			UIRunFunction(delegate
			{
				// The view state is captured before the nodes are cleared and restored after they
				// are re-added. With no TransferDef, the tree is left empty.
				TreeViewState viewState = new TreeViewState(_treeView);
				_treeView.Nodes.Clear();
				if (_parent.TransferDef != null)
				{
					foreach (FormsLibrary library in _parent.TransferDef.FormsLibraries)
						_treeView.Nodes.Add(new FormsLibraryNode(this, library));
				}
				viewState.Restore(_treeView);
			});
		}

		/// <summary>The wrappers of the libraries shown.</summary>
		internal FormsLibraryWrapper[] Forms
		{
			get
			{
				// Built from the library nodes currently in the tree, so a library added to
				// TransferDef appears only after a refresh.
				List<FormsLibraryWrapper> wrappers = new List<FormsLibraryWrapper>();
				foreach (TreeNode node in _treeView.Nodes)
					if (node is FormsLibraryNode)
						wrappers.Add(((FormsLibraryNode)node).FormsLibraryWrapper);
				return wrappers.ToArray();
			}
		}

		internal FormsLibraryWrapper FindWrapper(FormsLibrary library)
		{
			// Compares the library objects by reference and returns null when no shown library
			// matches.
			foreach (FormsLibraryWrapper wrapper in Forms)
				if (wrapper.FormsLibrary == library)
					return wrapper;
			return null;
		}

		/// <summary>Selects the form node named formName in the library named libraryName.</summary>
		internal void FindAndSelectForm(string libraryName, string formName)
		{
			foreach (TreeNode libNode in _treeView.Nodes)
			{
				// Names must match exactly. The first matching library and form are used, and
				// nothing happens when none match.
				if (!(libNode is FormsLibraryNode) || ((FormsLibraryNode)libNode).FormsLibraryWrapper.FormsLibrary.Name != libraryName)
					continue;
				foreach (TreeNode formNode in libNode.Nodes)
				{
					if (formNode is FormNode && ((FormNode)formNode).Form.FormName == formName)
					{
						// The library is expanded first so the selected form node is visible.
						libNode.Expand();
						((NodeBase)formNode).SelectNode(formNode);
						return;
					}
				}
			}
		}

		public void Deselect()
		{
			_treeView.SelectedNodes.Clear();
		}

		/// <summary>Arrow keys pressed in the preview move through the tree.</summary>
		internal void TabToControl(Keys keyData)
		{
			_treeView.Focus();
			// The key goes to the tree, which now has focus. Any key other than Up is sent as
			// Down.
			SendKeys.Send(keyData == Keys.Up ? "{UP}" : "{DOWN}");
		}

		private void _treeView_SelectionChanged(object sender, TreeViewEventArgs e)
		{
			UIRunFunction(delegate
			{
				// Nodes that are not NodeBase are left out of the properties panel.
				List<object> objects = new List<object>();
				foreach (TreeNode n in _treeView.SelectedNodes)
					if (n is NodeBase)
						objects.Add(((NodeBase)n).PropertyObject);
				// The other explorers are cleared before the properties change, so only one
				// explorer holds a selection.
				_parent.DeselectOtherTreeViews(this);
				_parent.OpenProperties(objects);

				// A preview happens only for exactly one selected format-bearing node whose format
				// wrapper is not null.
				if (_treeView.SelectedNodes.Count == 1 && _treeView.SelectedNodes[0] is IFindFormatNode)
				{
					FormFormatWrapper format = ((IFindFormatNode)_treeView.SelectedNodes[0]).FormFormatWrapper;
					if (format != null)
						_parent.PreviewForm(format.CustomForm);
				}
			});
		}

		private TreeNode SelectedNode
		{
			// The first selected node, or null when nothing is selected. Commands act on this node
			// alone.
			get { return _treeView.SelectedNodes.Count > 0 ? _treeView.SelectedNodes[0] : null; }
		}

		private void AddFormsLibrary()
		{
			if (_parent.TransferDef == null)
				return;
			UIRunFunction(delegate
			{
				// The suggested name counts on from the number of libraries, so with two libraries
				// it is "FormsLibrary3".
				TextEntryForm dlg = new TextEntryForm("Please enter the name of the new forms library", "FormsLibrary" + (_parent.TransferDef.FormsLibraries.Count + 1));
				// A cancelled dialog or an empty name adds nothing.
				if (dlg.ShowDialog(this) != DialogResult.OK || string.IsNullOrEmpty(dlg.SelectedText))
					return;
				_parent.TransferDef.FormsLibraries.Add(FormsLibraryWrapper.CreateNewFormsLibrary(dlg.SelectedText));
				RefreshContents();
				// The role explorer is refreshed too, because libraries are also shown there.
				_parent.RefreshRoles();
			});
		}

		private void RemoveFormsLibrary()
		{
			FormsLibraryNode node = SelectedNode as FormsLibraryNode;
			if (node == null)
				return;
			UIRunFunction(delegate
			{
				_parent.TransferDef.FormsLibraries.Remove(node.FormsLibraryWrapper.FormsLibrary);
				RefreshContents();
				_parent.RefreshRoles();
			});
		}

		private void AddForm()
		{
			FormsLibraryNode node = SelectedNode as FormsLibraryNode;
			if (node == null)
				return;
			UIRunFunction(delegate
			{
				// Suggests "Form" followed by the library's form count plus one.
				TextEntryForm dlg = new TextEntryForm("Please enter the name of the new form", "Form" + (node.FormsLibraryWrapper.Forms.Count + 1));
				if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.SelectedText))
				{
					node.FormsLibraryWrapper.AddForm(dlg.SelectedText);
					// Only this library's node is refreshed, not the whole tree.
					node.RefreshContents();
				}
			});
		}

		private void AddTab()
		{
			IFindFormatNode node = SelectedNode as IFindFormatNode;
			// Ignored unless the first selected node belongs to a format.
			if (node == null || node.FormFormatWrapper == null)
				return;
			UIRunFunction(delegate { node.FormFormatWrapper.AddTab(); });
		}

		private void AddControl(FenraVio.INPUT_CONTROL_TYPE type)
		{
			IAddControlNode node = SelectedNode as IAddControlNode;
			if (node == null)
				return;
			UIRunFunction(delegate
			{
				node.AddControl(type);
				// The preview is refreshed so the new control appears.
				_parent.RefreshFormPreview();
			});
		}

		private void DeleteSelected()
		{
			// Only deletable nodes in the selection are collected, and the rest are ignored. If
			// none remain, nothing happens.
			List<CutableNodeBase> nodes = new List<CutableNodeBase>();
			foreach (TreeNode n in _treeView.SelectedNodes)
				if (n is CutableNodeBase)
					nodes.Add((CutableNodeBase)n);
			if (nodes.Count == 0)
				return;
			UIRunFunction(delegate
			{
				foreach (CutableNodeBase n in nodes)
					n.Delete();
				// The preview is refreshed once, after all the deletions.
				_parent.RefreshFormPreview();
			});
		}

		protected override string GetPersistString()
		{
			// DockPanel uses this string in a saved layout to identify the panel, so it is the
			// full type name.
			return GetType().ToString();
		}
	}
}
