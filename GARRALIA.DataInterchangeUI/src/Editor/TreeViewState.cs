/*
 * Captures a multi-select tree view's root nodes, selection and top node before a refresh and
 * reapplies them to the rebuilt nodes afterwards.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CodersLab.Windows.Controls;

namespace GARRALIA.DataInterchangeUI.Editor
{
	/// <summary>
	/// This class deals with save the data interchange tree view's state, so it can be restored, when
	/// it is refreshed.
	/// </summary>
	public class TreeViewState
	{
		/// <summary>
		/// Holds the old node objects themselves, which Restore compares against the newly built
		/// ones.
		/// </summary>
		private List<TreeNode> _nodes;
		private List<TreeNode> _selectedNodes;
		private TreeNode _topNode;

		public TreeViewState(CodersLab.Windows.Controls.TreeView treeView)
		{
			_nodes = new List<TreeNode>();
			foreach(TreeNode node in treeView.Nodes)
			{
				_nodes.Add(node);
			}

			_selectedNodes = new List<TreeNode>();
			foreach(TreeNode node in treeView.SelectedNodes)
			{
				_selectedNodes.Add(node);
			}
			_topNode = treeView.TopNode;
		}

		public void Restore(CodersLab.Windows.Controls.TreeView treeView)
		{
			treeView.SelectedNodes.Clear();
			// Every new root is paired with every old root, and whatever nodes
			// ExpandAndReturnSelected returns are added to the selection.
			foreach(TreeNode node in treeView.Nodes)
			{
				foreach(TreeNode oldNode in _nodes)
				{
					if (node is NodeBase && oldNode is NodeBase)
					{
						TreeNode[] selectedNodes = ((NodeBase)node).ExpandAndReturnSelected((NodeBase)oldNode, _selectedNodes.AsReadOnly()).ToArray();
						foreach(TreeNode selectedNode in selectedNodes)
						{
							treeView.SelectedNodes.Add(selectedNode);
						}
					}
				}
			}
			// Only new root nodes are searched, so a top node deeper in the tree leaves the scroll
			// position unchanged.
			if(_topNode is NodeBase)
			{
				foreach(TreeNode node in treeView.Nodes)
				{
					if (node is NodeBase && ((NodeBase)node).IsSame(_topNode))
					{
						treeView.TopNode = node;
						break;
					}
				}
			}
		}
	}
}
