// Stand-in for the CodersLab multi-select TreeView (CodersLab.Windows.Controls), which is not served; only the
// members this project calls. A WinForms TreeView that keeps a list of selected nodes (SelectedNodes, drawn in
// SelectionBackColor), selects the node under the mouse for either button, and in the multi-select modes adds
// or removes a node with Ctrl+click (MultiSelectSameLevel only among siblings of the first selected node).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace CodersLab.Windows.Controls
{
	public enum TreeViewSelectionMode
	{
		SingleSelect,
		MultiSelect,
		MultiSelectSameLevel,
	}

	public class TreeView : System.Windows.Forms.TreeView
	{
		private readonly NodesCollection _selectedNodes;

		public TreeView()
		{
			_selectedNodes = new NodesCollection(this);
			SelectionBackColor = SystemColors.Highlight;
		}

		public event TreeViewEventHandler SelectionChanged;

		public TreeViewSelectionMode SelectionMode { get; set; }

		public Color SelectionBackColor { get; set; }

		public NodesCollection SelectedNodes
		{
			get { return _selectedNodes; }
		}

		/// <summary>Selects the node alone: the previous selection is dropped.</summary>
		public void SelectNodeAndUnselectAccordingToSelectionMode(TreeNode node)
		{
			_selectedNodes.Clear();
			_selectedNodes.Add(node);
		}

		/// <summary>A drag carries the selected nodes, not only the node under the mouse.</summary>
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(new ItemDragEventArgs(e.Button, _selectedNodes));
		}

		/// <summary>Expands the parents of every selected node so that all of them can be seen.</summary>
		public void ExpandToSelectedNodes()
		{
			foreach (TreeNode node in _selectedNodes)
				node.EnsureVisible();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			TreeNode node = GetNodeAt(e.Location);
			if (node != null)
			{
				if ((ModifierKeys & Keys.Control) != 0 && SelectionMode != TreeViewSelectionMode.SingleSelect &&
					(SelectionMode == TreeViewSelectionMode.MultiSelect || _selectedNodes.Count == 0 || _selectedNodes[0].Parent == node.Parent))
				{
					if (_selectedNodes.Contains(node))
						_selectedNodes.Remove(node);
					else
						_selectedNodes.Add(node);
				}
				else if (SelectedNode != node || _selectedNodes.Count != 1)
				{
					_selectedNodes.Clear();
					_selectedNodes.Add(node);
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			if (e.Node != null && !_selectedNodes.Contains(e.Node))
			{
				_selectedNodes.Clear();
				_selectedNodes.Add(e.Node);
			}
			base.OnAfterSelect(e);
		}

		internal void Changed(TreeNode node)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, new TreeViewEventArgs(node));
		}
	}

	public class NodesCollection : Collection<TreeNode>
	{
		private readonly TreeView _owner;

		internal NodesCollection(TreeView owner)
		{
			_owner = owner;
		}

		protected override void InsertItem(int index, TreeNode item)
		{
			base.InsertItem(index, item);
			Paint(item, true);
			if (_owner.SelectedNode != item)
				_owner.SelectedNode = item;
			_owner.Changed(item);
		}

		protected override void RemoveItem(int index)
		{
			TreeNode node = this[index];
			Paint(node, false);
			base.RemoveItem(index);
			_owner.Changed(node);
		}

		protected override void ClearItems()
		{
			foreach (TreeNode node in this)
				Paint(node, false);
			base.ClearItems();
		}

		private void Paint(TreeNode node, bool selected)
		{
			node.BackColor = selected ? _owner.SelectionBackColor : Color.Empty;
			node.ForeColor = selected ? SystemColors.HighlightText : Color.Empty;
		}
	}
}
