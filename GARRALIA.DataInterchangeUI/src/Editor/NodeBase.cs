/*
 * Defines the base for the editor's tree nodes. Subclasses rebuild their children in
 * RefreshContents and expose an object to edit through PropertyObject. IsSame matches nodes by
 * type, text and matching parents. ExpandAndReturnSelected uses that match to walk a rebuilt tree
 * against the old one, re-expanding nodes and collecting the new equivalents of selected nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
	internal abstract class NodeBase : TreeNode
	{
		public abstract void RefreshContents();

		public virtual void BeforeExpand()
		{
		}

		public virtual Object PropertyObject
		{
			get { return null; }
		}

		/// <summary>
		/// Nodes match when they have the same runtime type and Text. If both have parents and this
		/// parent is a NodeBase, the parents must also match, checked recursively up to the root,
		/// so equally named tables in different databases differ.
		/// </summary>
		public virtual Boolean IsSame(TreeNode node)
		{
			if (node == null)
				throw new ArgumentNullException("Node cannot be null.\nNodeBase::IsSame()\nNode Text: " + Text);

			if (Parent != null && node.Parent != null && Parent is NodeBase && !((NodeBase) Parent).IsSame(node.Parent))
				return false;

			return (GetType() == node.GetType() && Text == node.Text);
		}

		public void SelectNode(TreeNode node)
		{
			if (TreeView != null && TreeView is CodersLab.Windows.Controls.TreeView)
				((CodersLab.Windows.Controls.TreeView) TreeView).SelectNodeAndUnselectAccordingToSelectionMode(node);
		}

		/// <summary>
		/// Pairs every child with every child of oldNode, and IsSame returns an empty list for
		/// mismatched pairs. The result is this node, if oldNode was selected, plus all matching
		/// selected descendants.
		/// </summary>
		public List<NodeBase> ExpandAndReturnSelected(NodeBase oldNode, ReadOnlyCollection<TreeNode> selectedNodes)
		{
			if (!IsSame(oldNode))
				return new List<NodeBase>();

			List<NodeBase> selected = new List<NodeBase>();

			if (oldNode.IsExpanded)
				Expand();

			if (selectedNodes != null && selectedNodes.Contains(oldNode))
				selected.Add(this);

			foreach (TreeNode node in Nodes)
			{
				foreach (TreeNode oldEquivalent in oldNode.Nodes)
				{
					if (node is NodeBase && oldEquivalent is NodeBase)
						selected.AddRange(((NodeBase) node).ExpandAndReturnSelected((NodeBase) oldEquivalent, selectedNodes));
				}
			}

			return selected;
		}
	}
}
