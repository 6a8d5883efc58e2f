/*
 * Modal dialog showing each database of a TransferDef as a check box tree of its tables, writing
 * the checked selection back on OK. Database nodes load their root tables and saved selections
 * when built, while table nodes hold one placeholder child and fetch real children from the
 * database on first expansion. Checking propagates up to ancestors and unchecking down to
 * descendants.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public class TableListEditor : FormInheritableUtils
	{
		private GARRALIA.DataInterchange.Base.TransferDef _transferDef;
		private TreeView _relationshipTreeView;
		private Button _okButton;
		private Button _cancelButton;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem _selectAllTablesToolStripMenuItem;
		private IContainer components;
		private bool _modified;

		private TreeNode selectedNode;

		public TableListEditor(TransferDef transferDef)
		{
			InitializeComponent();

			UIRunFunction(() =>
			{
				_transferDef = transferDef;
				// Default result, so closing the dialog by any route other than a modified OK
				// reports Cancel.
				DialogResult = DialogResult.Cancel;

				if (transferDef != null)
				{
					foreach (Database database in transferDef.Databases)
					{
						_relationshipTreeView.Nodes.Add(new TableListDatabaseNode(database));
					}
				}
			});
		}

		private void _relationshipTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			UIRunFunction(() =>
			{
				// Database nodes are skipped because their children are filled in their
				// constructor; HasDug stops a table from being reloaded and losing its checks.
				if ((e.Node is TableListItemNode == false)) return;
				if (((TableListItemNode)e.Node).HasDug == false)
				{
					((TableListItemNode)e.Node).Dig();
				}
			});
		}

		private void _relationshipTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			UIRunFunction(() =>
				{
					// Expanding a checked database shows its tables; checking a table leaves its
					// children as they are, while unchecking one clears its whole subtree.
					if ((e.Node is TableListDatabaseNode) && (e.Node.IsExpanded == false))
					{
						e.Node.Expand();
					}
					CheckParent(e.Node);
					UnCheckChildren(e.Node);
					_modified = true;
				});
		}

		/// <summary>
		/// Ticking a second-level table also ticks its parent table and then the database.
		/// </summary>
		private void CheckParent(TreeNode node)
		{
			if(node != null && node.Parent != null && node.Checked)
			{
				node.Parent.Checked = true;
				CheckParent(node.Parent);
			}
		}

		private void UnCheckChildren(TreeNode node)
		{
			if(node != null && !node.Checked)
			{
				foreach(TreeNode childNode in node.Nodes)
				{
					childNode.Checked = false;
					UnCheckChildren(childNode);
				}
			}
		}
		
		private void _okButton_Click(object sender, EventArgs e)
		{
			UIRunFunction(() =>
			{
				// Without any check change the dialog returns Cancel and TableTransferList is left
				// untouched.
				if (_modified)
				{
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					this.DialogResult = DialogResult.Cancel;
					return;
				}
				if (_transferDef == null) return;
				SortedList<Database, TableList> tableListBySource = new SortedList<Database, TableList>();
				// Every root was added as a TableListDatabaseNode, so this cast holds;
				// SortedList.Add throws if two roots share one Database key.
				foreach (TableListDatabaseNode node in _relationshipTreeView.Nodes)
				{
					tableListBySource.Add(node.Database, node.ConvertToTableList());
				}

				_transferDef.TableTransferList = tableListBySource;
			});
		}

		private void _relationshipTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Remembers the clicked node for the context menu, whose Select All item appears only
			// for database nodes.
			_selectAllTablesToolStripMenuItem.Visible = e.Node is TableListDatabaseNode;
			selectedNode = e.Node;
		}

		private void _selectAllTablesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (selectedNode == null) return;

			// Checks direct children only; each change runs AfterCheck, which also checks their
			// ancestors.
			foreach(TreeNode node in selectedNode.Nodes)
			{
				node.Checked = true;
			}

		}

		private void _cancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._relationshipTreeView = new System.Windows.Forms.TreeView();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._selectAllTablesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _relationshipTreeView
			// 
			this._relationshipTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._relationshipTreeView.CheckBoxes = true;
			this._relationshipTreeView.ContextMenuStrip = this.contextMenuStrip1;
			this._relationshipTreeView.Location = new System.Drawing.Point(12, 12);
			this._relationshipTreeView.Name = "_relationshipTreeView";
			this._relationshipTreeView.Size = new System.Drawing.Size(418, 352);
			this._relationshipTreeView.TabIndex = 0;
			this._relationshipTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this._relationshipTreeView_AfterCheck);
			this._relationshipTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this._relationshipTreeView_NodeMouseClick);
			this._relationshipTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this._relationshipTreeView_BeforeExpand);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._selectAllTablesToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(160, 26);
			// 
			// _selectAllTablesToolStripMenuItem
			// 
			this._selectAllTablesToolStripMenuItem.Name = "_selectAllTablesToolStripMenuItem";
			this._selectAllTablesToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
			this._selectAllTablesToolStripMenuItem.Text = "Select All Tables";
			this._selectAllTablesToolStripMenuItem.Click += new System.EventHandler(this._selectAllTablesToolStripMenuItem_Click);
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._okButton.Location = new System.Drawing.Point(139, 370);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "Ok";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			this._okButton.UseVisualStyleBackColor = true;
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(220, 370);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 2;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// TableListEditor
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(442, 401);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._relationshipTreeView);
			this.Name = "TableListEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Layer and Table Selector";
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}

	class CommonNode : TreeNode
	{
		public CommonNode() {}
		public CommonNode(string text) : base(text) {}

		/// <summary>
		/// Builds a nested TableList from checked children only, recursing through each child's own
		/// ConvertToTableList; a never-expanded table yields an empty list, since its hidden
		/// placeholder stays unchecked.
		/// </summary>
		public TableList ConvertToTableList()
		{
			TableList list = new TableList();
			
			foreach (TreeNode node in Nodes)
			{
				if (!node.Checked) continue;

				TableListItemNode itemNode = (TableListItemNode)node;
				list.Add(new TableListItem(itemNode.Item.Name, itemNode.ConvertToTableList()));
			}

			return list;
		}
	}

	class TableListItemNode : CommonNode
	{
		public readonly TableListItem Item;
		public bool HasDug = false;

		public TableListItemNode(TableListItem item) : base(item.Name)
		{
			Item = item;
			// Placeholder gives the node an expand glyph before its children are loaded; Dig
			// removes it.
			this.Nodes.Add("$$$PLACEHOLDER$$$");
		}

		public void ApplyItemSettings(TableListItem item)
		{
			// Names match ignoring case under the current culture; a mismatch leaves the node
			// unchanged.
			if (item.Name.Equals(Item.Name, StringComparison.CurrentCultureIgnoreCase) == false) return;
			this.Checked = true;

			if (item.Children.Count == 0) return;

			Dig();

			foreach (TreeNode node in Nodes)
			{
				TableListItemNode temp = (TableListItemNode)node;
				if (item.Children.Contains(temp.Item.Name))
				{
					temp.ApplyItemSettings(item.Children[temp.Item.Name]);
				}
			}
		}

		/// <summary>
		/// Must run while the node sits beneath a TableListDatabaseNode, because the upward walk
		/// finds the Database asked for children; clearing first drops the placeholder and any
		/// earlier children with their checks.
		/// </summary>
		public void Dig()
		{
			HasDug = true;
			Nodes.Clear();
			TreeNode node = Parent;
			// Go find the database node
			for (; !(node is TableListDatabaseNode) && (node != null); node = node.Parent) { };
			TableListDatabaseNode tableListNode = (TableListDatabaseNode)node;
			foreach (TableListItem item in tableListNode.Database.GetChildrenForTable(Item.Name))
			{
				Nodes.Add(new TableListItemNode(item));
			}
		}
	}

	class TableListDatabaseNode : CommonNode
	{
		public readonly Database Database;
		public bool HasDug = false;

		public TableListDatabaseNode(Database database) : base(database.Name)
		{
			Database = database;
			
			foreach (TableListItem rootTable in database.AvailableRootLevelTables)
			{
				TableListItemNode node = new TableListItemNode(rootTable);
				Nodes.Add(node);
				// A database is checked as soon as any of its root tables appears in the saved
				// selection.
				if (database.IncludedTables.Contains(rootTable.Name))
				{
					Checked = true;
					node.ApplyItemSettings(database.IncludedTables[rootTable.Name]);
				}
			}
		}
	}
}
