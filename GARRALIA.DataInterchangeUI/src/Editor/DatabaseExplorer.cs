/*
 * Shows the parent editor's transfer definition as a multi-selection tree and turns menu, keyboard
 * and mouse actions into edits of that definition. The definition owned by _parent is the single
 * model. Handlers read _parent.TransferDef when they run, change its databases, tables,
 * attributes, spatial transforms or filter templates, and then call RefreshContents (or refresh
 * one node) so the tree is rebuilt from the changed model. Several edits then also run
 * _parent.ValidateSolution. Selection flows the other way: each selection change sends the
 * selected nodes' property objects to the parent's properties pane, and FindAndSelect maps a model
 * object back to its node. InitializeComponent builds the tree and menus and wires every menu item
 * to these handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CodersLab.Windows.Controls;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Properties;
using GARRALIA.GeoDb;
using GARRALIA.Project.Selection;
using GARRALIA.Util;
using WeifenLuo.WinFormsUI.Docking;
using Point = System.Drawing.Point;

namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// HideOnClose is set in InitializeComponent, so closing the docked window hides it instead of
    /// disposing it, and the tree and its state survive until the window is shown again.
    /// </summary>
    public class DatabaseExplorer : DockContentInheritableUtils, ITreeviewSelectionForm
    {
        /// <summary>
        /// Editor container that owns the transfer definition and the other panes. Handlers read
        /// TransferDef through it each time instead of caching it, so a definition swapped in by
        /// the container is used on the next action.
        /// </summary>
        internal IEditorContainer _parent;

        /// <summary>
        /// Owns the image list and every context menu strip created in InitializeComponent; Dispose
        /// releases them through this container.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Uses the multi-selection mode set in InitializeComponent. Handlers therefore loop over
        /// SelectedNodes and type-test each node rather than reading one selected node.
        /// </summary>
        internal CodersLab.Windows.Controls.TreeView _treeView;
        /// <summary>
        /// Filled from the form's resource stream, with keys 0 to 9 assigned in
        /// InitializeComponent; the tree's default image index is 0.
        /// </summary>
        internal ImageList _imageList;
        internal ToolStripMenuItem _propertiesToolStripMenuItem1;
        internal ToolStripMenuItem propertiesToolStripMenuItem2;
        internal ToolStripMenuItem _newConnectionToolStripMenuItem;
        /// <summary>
        /// These strips are built here but not attached to the tree or form in this class. Their
        /// internal or wider access lets other types in the assembly reach them.
        /// </summary>
        protected internal ContextMenuStrip _databaseContextMenuStrip;
        protected internal ContextMenuStrip _tableContextMenuStrip;
        protected internal ContextMenuStrip _availableTableContextMenuStrip;
        protected internal ContextMenuStrip _databasesContextMenuStrip;
        internal ToolStripMenuItem _newConnectionToolStripMenuItem1;
        internal ToolStripMenuItem _removeDatabaseToolStripMenuItem;
        internal ToolStripMenuItem addAttributeToolStripMenuItem;
        internal ToolStripMenuItem addToolStripMenuItem;
        internal ContextMenuStrip _attributeContextMenuStrip;
        internal ToolStripMenuItem propertiesToolStripMenuItem3;
        /// <summary>
        /// Starts disabled in InitializeComponent; the attribute menu's Opening handler recomputes
        /// its state every time the menu opens.
        /// </summary>
        internal ToolStripMenuItem _removeAttributeToolStripMenuItem3;
        internal ContextMenuStrip _rasterDatasetContextMenuStrip;
        internal ToolStripMenuItem propertiesToolStripMenuItem6;
        internal ToolStripMenuItem _validateToolStripMenuItem;
        internal ToolStripMenuItem _propertiesToolStripMenuItem;
        internal ToolStripMenuItem _pruneToolStripMenuItem;
        protected internal ContextMenuStrip _transferDefContextMenuStrip;
        internal ToolStripMenuItem _addAccessDbToolStripMenuItem;
        internal ToolStripMenuItem _addPersonalGeoDbToolStripMenuItem;
        internal ToolStripMenuItem _addViaConnectionToolStripMenuItem;
        internal ToolStripMenuItem _accessDatabaseToolStripMenuItem;
        internal ToolStripMenuItem _personalGeoDatabaseToolStripMenuItem;
        internal ToolStripMenuItem _viaConnectionToolStripMenuItem;
        internal ToolStripMenuItem _selectTablesToolStripMenuItem;
        internal ContextMenuStrip _tablesContextMenuStrip;
        internal ToolStripMenuItem _selectTablesToolStripMenuItem1;
        internal ToolStripMenuItem _copyDatabaseSettingsToolStripMenuItem;
        internal ToolStripMenuItem selectTablesToolStripMenuItem;
        internal ContextMenuStrip _openContextMenuStrip;
        internal ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem uncacheSchemaToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private ToolStripMenuItem _removeSpatialXFormToolStripMenuItem;
        protected internal ContextMenuStrip _spatialXformContextMenuStrip;
        private ToolStripMenuItem _addDatabaseSpatialXFormToolStripMenuItem;
        private ToolStripMenuItem _tableAddSpatialXFormToolStripMenuItem;
        private ToolStripMenuItem _addTransferDefSpatialXFormToolStripMenuItem;
        private ToolStripMenuItem _tableRemoveCPNamePrefixToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem _tablePreviewDataToolStripMenuItem;
        private ToolStripMenuItem addToolStripMenuItem1;
        private ToolStripMenuItem aOIFilterTemplateToolStripMenuItem;
        private ToolStripMenuItem regularExpressionFilterTemplateToolStripMenuItem;
        private ToolStripMenuItem staticDropdownFilterTemplateToolStripMenuItem;
        private ToolStripMenuItem dynamicDropdownFilterTemplateToolStripMenuItem;
        private ToolStripMenuItem dateTimeFilterTemplateToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        public ContextMenuStrip _filterTemplatesContextMenuStrip;
        public ContextMenuStrip _filterTemplateContextMenuStrip;
        private ToolStripMenuItem _databaseDereferenceMissingTablesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem _selectAttributesMenuItem;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Holds the "Selected: N" text that the selection handler rewrites on every change.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusItemsSelected;

        /// <summary>
        /// InitializeComponent must run first because RefreshContents uses _treeView, and _parent
        /// must be set before RefreshContents because it reads _parent.TransferDef.
        /// </summary>
        internal DatabaseExplorer(IEditorContainer parent)
        {
            InitializeComponent();
            _parent = parent;
            RefreshContents();
        }

        
        /// <summary>
        /// Rebuilds the whole tree from _parent.TransferDef. With no definition the tree is left
        /// empty, with no root node.
        /// </summary>
        public override void RefreshContents()
        {
            // The expansion and selection state is captured before the nodes are cleared and
            // reapplied after they are rebuilt. Without this, every refresh would collapse the
            // tree the user was working in. Restore runs even when no root node was added.
            TreeViewState treeState = new TreeViewState(_treeView);

            _treeView.Nodes.Clear();

            if (_parent.TransferDef != null)
            {
                // The tree has one root. Other handlers address it as Nodes[0] and treat its
                // children as the solution-level nodes, such as the databases node and the filter
                // templates node.
                _treeView.Nodes.Add(new TransferDefNode(this));
            }

            treeState.Restore(_treeView);
        }

        /// <summary>
        /// PerformClick raises Click only for an enabled item. Nothing in this class disables the
        /// attribute search item, so Ctrl+F works whichever node is selected.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+F opens the attribute search. Returning true stops the key from reaching other
            // handlers.
            if (keyData == (Keys.F | Keys.Control))
            {
                _selectAttributesMenuItem.PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        #region Tree management

        /// <summary>
        /// Only NodeBase nodes get the extra BeforeExpand step; plain TreeNode instances expand
        /// with no further work.
        /// </summary>
        private void _treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node is NodeBase)
                ((NodeBase)e.Node).BeforeExpand();
        }

        /// <summary>
        /// Walks the subtree recursively and returns true on the first descendant found in
        /// SelectedNodes. A leaf node returns false, which ends the recursion.
        /// </summary>
        private bool hasCheckedChildren(TreeNode node)
        {
            if (node.Nodes.Count == 0)
                return false;
            // The children are enumerated twice: first to test every direct child, then to
            // recurse, so a match one level down is found before any deeper search starts.
            IEnumerable<TreeNode> children = node.Nodes.Cast<TreeNode>();
            if (children.Any(n => _treeView.SelectedNodes.Contains(n)))
                return true;
            return children.Any(hasCheckedChildren);
        }

        /// <summary>
        /// Collapsing is refused while any descendant at any depth is selected. This keeps the
        /// multi-selection visible, so commands act only on nodes the user can see.
        /// </summary>
        private void _treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Example: with a table selected under a database, collapsing the database is refused
            // because the table is a direct child. Collapsing the root is also refused, because
            // the recursion into the database node finds the table.
            if (hasCheckedChildren(e.Node))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// This empty handler is still subscribed in InitializeComponent, so the subscription and
        /// the method must be removed together.
        /// </summary>
        private void _treeView_Click(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Opens the attribute search dialog and replaces the tree selection with every attribute
        /// node whose text matches the entered search text.
        /// </summary>
        private void _selectAttributesMenuItem_Click(object sender, EventArgs e)
        {
            string searchText;
            bool useWholeWord;

            SelectAttributesForm form = new SelectAttributesForm();
            form.ShowDialog();

            searchText = form.SearchText;
            useWholeWord = form.UseWholeWord;

            // Only the returned SearchText decides whether the search runs. An empty or null text
            // ends it with the selection unchanged.
            if (string.IsNullOrEmpty(searchText))
                return;

            // Navigation here relies on the display texts "Solution" and "Databases". If a node is
            // renamed, the search silently finds nothing. The walk only goes database, then table,
            // then attribute; attributes nested any deeper are not searched.
            TreeNode sol = _treeView.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == "Solution");
            if (sol == null)
                return;
            TreeNode dbs = sol.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == "Databases");
            if (dbs == null)
                return;
            IEnumerable<TreeNode> dbns = dbs.Nodes.Cast<TreeNode>();

            // Matches from all databases are gathered first, so the selection is replaced in a
            // single pass after the walk.
            List<AttributeNode> answers = new List<AttributeNode>();
            foreach (TreeNode dbn in dbns)
            {
                IEnumerable<TreeNode> tbls = dbn.Nodes.Cast<TreeNode>();
                foreach (TreeNode tbln in tbls)
                {
                    // OfType skips any child of a table node that is not an AttributeNode.
                    IEnumerable<AttributeNode> attris = tbln.Nodes.OfType<AttributeNode>();
                    // Whole-word mode compares the entire node text, case-insensitively, in the
                    // current culture. Otherwise any substring matches. For example, searching
                    // "ID" matches "ParcelID" only in substring mode.
                    IEnumerable<AttributeNode> results = attris.Where(n => useWholeWord
                        ? n.Text.Equals(searchText, StringComparison.CurrentCultureIgnoreCase)
                        : n.Text.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
                    answers.AddRange(results);
                }
            }
            // select these nodes in the treeview.
            _treeView.SelectedNodes.Clear();
            // When nothing matched, this loop adds nothing, and the Clear above leaves the
            // selection empty.
            foreach (AttributeNode node in answers)
            {
                _treeView.SelectedNodes.Add(node);
            }
            _treeView.ExpandToSelectedNodes();
        }

        /// <summary>
        /// Collects the PropertyObject of each selected NodeBase node and sends that list to the
        /// properties pane. Nodes that are not NodeBase add nothing to the list but are still
        /// counted in the status label. For example, selecting one table node and one plain node
        /// gives one property object and "Selected: 2". The event args are not read.
        /// </summary>
        private void _treeView_SelectionChanged(object sender, TreeViewEventArgs e)
        {
            List<object> props = new List<object>();

            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                if (node is NodeBase)
                {
                    props.Add((node as NodeBase).PropertyObject);
                }
            }

            // Other tree views are cleared first, so the properties pane shows only this tree's
            // selection.
            _parent.DeselectOtherTreeViews(this);

            // With nothing selected, an empty list is passed, and "Selected: 0" is shown.
            _parent.OpenProperties(props);
            int numSelected = _treeView.SelectedNodes.Count;
            toolStripStatusItemsSelected.Text = @"Selected: " + numSelected;
        }

        private void _validateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _parent.ShowValidationResults();
            _parent.ValidateSolution();
        }
        /// <summary>
        /// Only brings the properties pane forward. Its contents were already set by the selection
        /// handler, which is why double-click and the several Properties menu items can all share
        /// this method.
        /// </summary>
        private void _propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _parent.ShowProperties();
        }

        /// <summary>
        /// Confirmation text used only by the prune handler.
        /// </summary>
        private const string
            WARNING_MSG =
                "Warning, this will remove all transfer settings for databases and layers that are not currently present.\nAre you sure you want to proceed?";

        private void _pruneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes leaves the definition untouched.
            if (
                MessageBox.Show(WARNING_MSG, MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                DialogResult.Yes)
                return;

            // Prune works by round-tripping the transfer definition through XML: Save(doc, true)
            // writes it out, and Load then rebuilds it from that element. Anything dropped by the
            // save is therefore gone after the reload. The root element must be named
            // "TransferDefinition", or SelectSingleNode returns null and Load receives null.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(_parent.TransferDef.Save(doc, true));
            _parent.TransferDef.Load((XmlElement)doc.SelectSingleNode("TransferDefinition"));
            MessageBox.Show("Prune complete.", MESSAGE_BOX_TITLE, MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        #region Database context menus

        /// <summary>
        /// Removes every selected database from the definition after one confirmation; selected
        /// nodes that are not DatabaseNode are skipped.
        /// </summary>
        private void removeDatabase_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove the selected database(s)?", FormInheritableUtils.MESSAGE_BOX_TITLE,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                return;

            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                if (!(node is DatabaseNode)) continue;
                DatabaseNode dn = (DatabaseNode)node;
                _parent.TransferDef.RemoveDatabase(dn.Db);
            }
            ((NodeBase)_treeView.Nodes[0].Nodes[0]).RefreshContents();
            _parent.RefreshRoles();
        }

        private void _addAccessDbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Local database files can be added only to a StandaloneTransferDef. The menu entries
            // themselves are enabled only for GenericTransferDef (see the Opening handlers).
            if (!(_parent.TransferDef is StandaloneTransferDef))
                return;
            UIRunFunction(delegate
            {
                if (_parent.TransferDef == null)
                    return;

                OpenFileDialog dlg = new OpenFileDialog();
                // The same "AddDatabaseInitialDir" key is read and written by the Personal GeoDb
                // handler, so both dialogs open in the folder last used by either one.
                dlg.InitialDirectory = UiState.GetStateItem(this, "AddDatabaseInitialDir");
                dlg.Title = "Please select a database to add.";
                dlg.Filter = "Access Database (*.mdb, *.mde, *.accdb)|*.mdb;*.mde;*.accdb";
                dlg.Multiselect = false;
                dlg.ValidateNames = true;

                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                // The folder is saved as soon as the dialog returns OK and before AddDatabase
                // runs, so it is remembered even if adding the database fails.
                UiState.SaveStateItem(this, "AddDatabaseInitialDir", Path.GetDirectoryName(dlg.FileName));
                ((StandaloneTransferDef)_parent.TransferDef).AddDatabase(dlg.FileName, DatabaseClass.AdoDotNet);

                ((NodeBase)_treeView.Nodes[0].Nodes[0]).RefreshContents();
            });
        }

        private void _attributeContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            bool enabled = true;

            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                // Each pass overwrites enabled, so only the last selected node decides the result.
                // With no selection, enabled stays true.
                enabled = (node is AttributeNode) && ((AttributeNode)node).Attr is TempAttribute;
            }

            _removeAttributeToolStripMenuItem3.Enabled = enabled;
        }

        private void _databaseContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Adding and removing databases are enabled only for a GenericTransferDef. Copy
            // Settings needs exactly one selected node of any type; for example, two selected
            // databases disable it.
            _newConnectionToolStripMenuItem1.Enabled = (_parent.TransferDef is GenericTransferDef);
            _removeDatabaseToolStripMenuItem.Enabled = (_parent.TransferDef is GenericTransferDef);
            _copyDatabaseSettingsToolStripMenuItem.Enabled = (_treeView.SelectedNodes.Count == 1);
        }

        private void _databasesContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            _newConnectionToolStripMenuItem.Enabled = (_parent.TransferDef is GenericTransferDef);
        }

        private void _addPersonalGeoDbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(_parent.TransferDef is StandaloneTransferDef))
                return;
            UIRunFunction(delegate
            {
                if (_parent.TransferDef == null)
                    return;

                OpenFileDialog dlg = new OpenFileDialog();
                dlg.InitialDirectory = UiState.GetStateItem(this, "AddDatabaseInitialDir");
                dlg.Title = @"Please select a database to add to the solution.";
                dlg.Filter = @"Personal GeoDatabase (*.mdb)|*.mdb";
                dlg.Multiselect = false;
                dlg.ValidateNames = true;

                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                UiState.SaveStateItem(this, "AddDatabaseInitialDir", Path.GetDirectoryName(dlg.FileName));
                ((StandaloneTransferDef)_parent.TransferDef).AddDatabase(dlg.FileName, DatabaseClass.ArcGIS);

                ((NodeBase)_treeView.Nodes[0].Nodes[0]).RefreshContents();
            });
        }

        /// <summary>
        /// Adds a database from the connection string entered in the AddConnection dialog, using
        /// the ArcGIS class. Unlike the file-based adds, it rebuilds the whole tree afterwards.
        /// </summary>
        private void _addViaConnectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(_parent.TransferDef is GenericTransferDef))
                return;

            UIRunFunction(delegate
                          {
                              AddConnection frm = new AddConnection();
                              if (frm.ShowDialog() != DialogResult.OK) return;
                              ((GenericTransferDef) _parent.TransferDef).AddDatabase(frm.ConnectionString,
                                                                                     DatabaseClass.ArcGIS);
                              RefreshContents();
                          });
        }

        private void _selectTablesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
                          {
                              // The table editor receives the whole transfer definition, not just
                              // the selected database.
                              TableListEditor form = new TableListEditor(_parent.TransferDef);
                              // Any result other than Cancel refreshes the tree, the roles and the
                              // forms explorer.
                              if (form.ShowDialog() != DialogResult.Cancel)
                              {
                                  RefreshContents();
                                  _parent.RefreshRoles();
                                  _parent.RefreshFormsExplorer();
                              }
                          });
        }

        #endregion

        private void _copyDatabaseSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item is enabled only when exactly one node is selected, so index 0 is the
            // node the user chose.
            if (!(_treeView.SelectedNodes[0] is DatabaseNode))
                return;

            // The dialog receives the definition and the selected database; the tree is rebuilt
            // only when it returns OK.
            CopyDatabaseSettings form = new CopyDatabaseSettings(_parent.TransferDef, ((DatabaseNode)_treeView.SelectedNodes[0]).Db);
            if (form.ShowDialog() == DialogResult.OK)
                RefreshContents();
        }

        private void _treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // When no nodes are being dragged, nothing starts. Only a drag whose first item is a
            // table begins, and it uses the copy effect.
            NodesCollection nodes = e.Item as NodesCollection;

            if (nodes.Count == 0)
                return;

            if (nodes[0] is TableNode)
                DoDragDrop(e.Item, DragDropEffects.Copy);
        }

        /// <summary>
        /// Each selected NodeBase node calls the properties handler once, so three selected tables
        /// bring the pane forward three times. Other nodes open an explorer chosen by their display
        /// text.
        /// </summary>
        private void _treeView_DoubleClick(object sender, EventArgs e)
        {
            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                if (node is NodeBase)
                {
                    _propertiesToolStripMenuItem_Click(sender, e);
                    continue;
                }

                // Nodes that are not NodeBase are identified by their display text.
                switch (node.Text)
                {
                    case "Forms Libraries":
                        _parent.ShowFormsExplorer();
                        break;

                    case "UI & Display":
                        _parent.ShowRoleExplorer();
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike the double-click handler, nodes are not filtered by type here: any selected node
        /// whose text is one of these two strings opens its explorer, NodeBase or not.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                switch (node.Text)
                {
                    case "Forms Libraries":
                        _parent.ShowFormsExplorer();
                        break;

                    case "UI & Display":
                        _parent.ShowRoleExplorer();
                        break;
                }
            }
        }

        private void uncacheSchemaToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Takes a database object and finds the associated treenode in the solution explorer.
        /// </summary>
        public void FindAndSelect(object dbObject)
        {
            TreeNode result = null;
            // The branches are tested in this order, so an object that matches several of these
            // types is searched only as the first one matched.
            if (dbObject is TransferDef)
            {
                // The root is selected directly and result stays null, so the shared block at the
                // end does not run for a definition.
                _treeView.SelectedNodes.Clear();
                _treeView.SelectedNodes.Add(_treeView.Nodes[0]);
            }
            else if (dbObject is Database)
            {
                // Databases are looked up as children of a DatabasesNode under the root. The break
                // leaves only the inner loop; the outer loop keeps scanning the remaining root
                // children.
                foreach (TreeNode rootNode in _treeView.Nodes[0].Nodes)
                {
                    if (rootNode is DatabasesNode)
                    {
                        foreach (TreeNode dbn in rootNode.Nodes)
                        {
                            if (dbn is DatabaseNode && ((DatabaseNode)dbn).Db == dbObject)
                            {
                                result = dbn;
                                break;
                            }
                        }
                    }
                }
            }
            else if (dbObject is ITable)
            {
                // The found flag carries the inner break out through the database loop, since C#
                // break exits only one loop.
                bool found = false;
                foreach (TreeNode rootNode in _treeView.Nodes[0].Nodes)
                {
                    if (rootNode is DatabasesNode)
                    {
                        foreach (TreeNode dbn in rootNode.Nodes)
                        {
                            foreach (TreeNode tn in dbn.Nodes)
                            {
                                if (tn is TableNode && ((TableNode)tn).Tbl == dbObject)
                                {
                                    result = tn;
                                    found = true;
                                    break;
                                }
                            }
                            if (found)
                                break;
                        }
                    }
                }
            }
            else if (dbObject is IAttribute)
            {
                // Attributes sit three levels below the databases node: database, then table, then
                // attribute, and each level checks found to stop.
                bool found = false;
                foreach (TreeNode rootNode in _treeView.Nodes[0].Nodes)
                {
                    if (rootNode is DatabasesNode)
                    {
                        foreach (TreeNode dbn in rootNode.Nodes)
                        {
                            foreach (TreeNode tn in dbn.Nodes)
                            {
                                foreach (TreeNode attrn in tn.Nodes)
                                {
                                    if (attrn is AttributeNode && ((AttributeNode)attrn).Attr == dbObject)
                                    {
                                        result = attrn;
                                        found = true;
                                        break;
                                    }
                                }

                                if (found)
                                    break;
                            }

                            if (found)
                                break;
                        }
                    }
                }
            }
            else if (dbObject is IRasterLayer)
            {
                bool found = false;
                foreach (TreeNode rootNode in _treeView.Nodes[0].Nodes)
                {
                    if (rootNode is DatabasesNode)
                    {
                        foreach (TreeNode dbn in rootNode.Nodes)
                        {
                            foreach (TreeNode tn in dbn.Nodes)
                            {
                                // Only RasterDatasetNode children of a database node are compared.
                                // The casts at 569 assume every child
                                // of the databases node is a DatabaseNode.
                                if (tn is RasterDatasetNode && ((RasterDatasetNode)tn).Raster == dbObject)
                                {
                                    result = tn;
                                    found = true;
                                    break;
                                }
                            }

                            if (found)
                                break;
                        }
                    }
                }
            }
            else if (dbObject is XformSpec)
            {
                bool found = false;
                //transferdef
                foreach (TreeNode tn in _treeView.Nodes[0].Nodes)
                {
                    // Search order is definition level first, then database, then table. The first
                    // owner whose SpatialTransformation is this exact object wins.
                    if (tn is SpatialTransformationNode && ((SpatialTransformationNode)tn).TransformationOwner.SpatialTransformation == dbObject)
                    {
                        result = tn;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    //check database level
                    foreach (TreeNode rootNode in _treeView.Nodes[0].Nodes)
                    {
                        if (rootNode is DatabasesNode)
                        {
                            foreach (TreeNode dbn in rootNode.Nodes)
                            {
                                if (((DatabaseNode)dbn).Db.SpatialTransformation == dbObject)
                                {
                                    // The match is the database node's first child, so the code
                                    // treats a database's transform node as child index 0.
                                    result = dbn.Nodes[0];
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!found)
                {
                    //check table level
                    foreach (TreeNode rootNode in _treeView.Nodes[0].Nodes)
                    {
                        if (rootNode is DatabasesNode)
                        {
                            foreach (TreeNode dbn in rootNode.Nodes)
                            {
                                foreach (TreeNode tn in dbn.Nodes)
                                {
                                    if (tn is TableNode && ((TableNode)tn).Tbl.SpatialTransformation == dbObject)
                                    {
                                        // As at the database level, the transform node is taken to
                                        // be the table node's first child.
                                        result = tn.Nodes[0];
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (dbObject is FilterTemplate)
            {
                FilterTemplate template = (FilterTemplate)dbObject;
                bool found = false;
                foreach (TreeNode node in _treeView.Nodes[0].Nodes)
                {
                    if (!(node is FilterTemplatesNode)) continue;
                    foreach (TreeNode filterTemplateNode in node.Nodes)
                    {
                        if (!(filterTemplateNode is FilterTemplateNode)) continue;
                        // A FilterTemplatesNode may hold other node types; only FilterTemplateNode
                        // children are compared.
                        FilterTemplateNode ftn = (FilterTemplateNode)filterTemplateNode;
                        if (ftn.FilterTemplate != template) continue;
                        result = filterTemplateNode;
                        found = true;
                        break;
                    }

                    if (found)
                        break;
                }
            }

            // When nothing is found, the current selection is left unchanged.
            if (result != null)
            {
                // The new single selection replaces whatever was selected before, and its
                // ancestors are expanded.
                _treeView.SelectedNodes.Clear();
                _treeView.SelectedNodes.Add(result);
                _treeView.ExpandToSelectedNodes();
            }
        }


        /// <summary>
        /// Shared by the Add Spatial Transform items on the database, table and definition menus.
        /// Only a Cancel result aborts, and selected nodes that do not implement
        /// ISpatialXformableNode are left unchanged.
        /// </summary>
        private void _addSpatialXFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                SpatialXformSelector form = new SpatialXformSelector();

                if (form.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    // Each node receives its own clone, so no two owners share one transform
                    // instance.
                    if (node is ISpatialXformableNode)
                    {
                        ((ISpatialXformableNode) node).SpatialXformable.SpatialTransformation =
                            form.SelectedTransformation.Clone();
                    }
                }

                RefreshContents();
            });
        }

        /// <summary>
        /// Suggests the most common table-name prefix ending in '_' among the selected tables, lets
        /// the user edit it, then strips the entered text from each selected table name that starts
        /// with it.
        /// </summary>
        private void _tableRemoveCPNamePrefixToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                // Keys use the default culture-aware, case-sensitive string comparer, so "AB_" and
                // "ab_" are counted as separate prefixes.
                SortedList<string, int> prefixList = new SortedList<string, int>();
                int maxCount = 0;

                //find potential prefixes
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    if (!(node is TableNode)) continue;
                    TableNode tn = (TableNode)node;
                    // A name counts only if it contains '_' and at least two characters follow the
                    // first one. For "AB_x", the underscore is at index 2 and the length 4 is not
                    // greater than 4, so it is skipped. "AB_xy" yields the prefix "AB_".
                    if (tn.Tbl.CPName.IndexOf('_') < 0 || tn.Tbl.CPName.Length <= tn.Tbl.CPName.IndexOf('_') + 2)
                        continue;
                    // Remove keeps the text up to and including the first underscore; for "AB_xy",
                    // it keeps "AB_".
                    string prefix = tn.Tbl.CPName.Remove(tn.Tbl.CPName.IndexOf('_') + 1);
                    if (!prefixList.ContainsKey(prefix))
                        prefixList.Add(prefix, 0);
                    prefixList[prefix] = prefixList[prefix] + 1;
                    if (prefixList[prefix] > maxCount)
                        maxCount = prefixList[prefix];
                }

                // The suggested prefix is the one with the highest count. SortedList.IndexOfValue
                // returns the first index holding that count, so ties go to the alphabetically
                // first prefix. For example, with "AB_x", "AB_y" and "C_z", the counts are AB_=2
                // and C_=1, so "AB_" is suggested. If no name qualifies, the suggestion is empty.
                string trimString = "";
                if (prefixList.Count > 0)
                    trimString = prefixList.Keys[prefixList.IndexOfValue(maxCount)];

                //ask user
                TextEntryForm textDialog = new TextEntryForm("Please enter the text you'd like to trim", trimString);
                // Any result other than OK ends the command with no names changed. The entered
                // text is used even when it differs from the suggestion.
                if (textDialog.ShowDialog() != DialogResult.OK) return;

                //trim 
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    if (!(node is TableNode)) continue;
                    TableNode tn = (TableNode)node;
                    // The prefix is matched case-insensitively, and exactly its length is cut from
                    // the front. Names that do not start with the entered text are left unchanged.
                    if (tn.Tbl.CPName.StartsWith(textDialog.SelectedText, StringComparison.CurrentCultureIgnoreCase))
                        tn.Tbl.CPName = tn.Tbl.CPName.Substring(textDialog.SelectedText.Length);
                }
            });
        }

        private void _tablePreviewDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                if (node is TableNode)
                {
                    // Each selected table opens its own preview form, identified by the database
                    // name and table name strings rather than by the table object.
                    DataPreview dp = new DataPreview(_parent, ((TableNode)node).Tbl.Database.Name, ((TableNode)node).Tbl.Name);
                    _parent.ShowForm(dp);
                }
            }
        }

        /// <summary>
        /// Clears the transform of each selected transform node's owner and rebuilds the tree;
        /// other selected nodes are ignored.
        /// </summary>
        private void _removeSpatialXFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    if (node is SpatialTransformationNode)
                    {
                        ((SpatialTransformationNode) node).TransformationOwner.SpatialTransformation = null;
                    }
                }

                RefreshContents();
            });
        }


        /// <summary>
        /// do an update every time we re-focus.
        /// </summary>
        private void DatabaseExplorer_Enter(object sender, EventArgs e)
        {
            // Re-running the selection handler on focus republishes the properties and deselects
            // the other trees. The handler's event args are unused, so passing null is allowed.
            _treeView_SelectionChanged(sender, null);
        }

        /// <summary>
        /// Clears only this tree's selection; the model is not touched here.
        /// </summary>
        public void Deselect()
        {
            _treeView.SelectedNodes.Clear();
        }

        /// <summary>
        /// Adds one temp attribute to each selected table and rebuilds the tree. The new index is
        /// one above the table's current MaxIndex, for example 8 when MaxIndex is 7. Each table
        /// uses its own maximum, and every new attribute gets the same fixed display name.
        /// </summary>
        private void addAttributeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    if (!(node is TableNode)) continue;
                    ((TableNode)node).Tbl.Attributes.Add(new TempAttribute(((TableNode)node).Tbl,
                                                                    "Temp attribute", "",
                                                                    ((TableNode)node).Tbl.Attributes.MaxIndex + 1, "Temp Attribute"));
                }

                RefreshContents();
                _parent.ValidateSolution();
            });
        }

        private void _removeAttributeToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    // Only temp attributes can be removed. Real schema attributes are skipped.
                    if ((node is AttributeNode) && ((AttributeNode)node).Attr is TempAttribute)
                        ((AttributeNode)node).Attr.Table.Attributes.Remove(((AttributeNode)node).Attr);
                }
                RefreshContents();
                _parent.ValidateSolution();
            });
        }


        private void _databaseDereferenceMissingTablesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                // The question is asked once, and the action then applies to every selected
                // database node, not just one.
                if (MessageBox.Show("This will remove all references to the missing tables in this database. Are you sure?",
                        "Confirm action", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;

                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    if (node is DatabaseNode)
                        ((DatabaseNode) node).Db.DeReferenceMissingTables();
                }

                RefreshContents();
                _parent.ValidateSolution();
            });
        }

        /// <summary>
        /// Shared by the five filter template items; the sender decides which template type is
        /// added. A sender that matches none of these items adds nothing, but the tree is still
        /// rebuilt and validated.
        /// </summary>
        private void addFilterTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                // The explicit sender comparisons tie this handler to the menu item fields, so a
                // new template item needs both a subscription in InitializeComponent and a branch
                // here.
                if (sender == aOIFilterTemplateToolStripMenuItem)
                {
                    // Only one AOI filter template is allowed per definition. The check compares
                    // exact types, so a subclass would not count toward the limit.
                    if (_parent.TransferDef.FilterTemplates.Exists(t => t.GetType() == typeof(AoiFilterTemplate)))
                    {
                        MessageBox.Show("A .csn can have only one AOI Filter Template configured.",
                                        "Configuration limit", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    _parent.TransferDef.FilterTemplates.Add(new AoiFilterTemplate());
                }
                else if (sender == staticDropdownFilterTemplateToolStripMenuItem)
                {
                    _parent.TransferDef.FilterTemplates.Add(new StaticDropdownFilterTemplate());
                }
                else if (sender == dynamicDropdownFilterTemplateToolStripMenuItem)
                {
                    // The dynamic drop-down template is given the definition it belongs to when it
                    // is created.
                    _parent.TransferDef.FilterTemplates.Add(new DynamicDropDownFilterTemplate
                                                                {
                                                                    TransferDef = _parent.TransferDef
                                                                });
                }
                else if (sender == regularExpressionFilterTemplateToolStripMenuItem)
                {
                    _parent.TransferDef.FilterTemplates.Add(new RegExFilterTemplate());
                }
                else if (sender == dateTimeFilterTemplateToolStripMenuItem)
                {
                    _parent.TransferDef.FilterTemplates.Add(new DateTimeFilterTemplate());
                }

                RefreshContents();
                _parent.ValidateSolution();
            });
        }

        /// <summary>
        /// Removes the template of each selected FilterTemplateNode from the definition, then
        /// rebuilds the tree and revalidates.
        /// </summary>
        private void removeFilterTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    if (!(node is FilterTemplateNode)) continue;
                    // Templates already removed, or no longer in the list, are skipped.
                    if (!_parent.TransferDef.FilterTemplates.Contains(((FilterTemplateNode)node).FilterTemplate))
                        continue;
                    _parent.TransferDef.FilterTemplates.Remove(((FilterTemplateNode)node).FilterTemplate);
                }
                RefreshContents();
                _parent.ValidateSolution();
            });
        }


        /// <summary>
        /// Expands the whole subtree under the "Databases" node, found by its display text under
        /// the root; tables and attributes open along with the databases.
        /// </summary>
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The "Databases" node is looked up under the root node; nothing happens if it is absent.
            if (_treeView.Nodes.Count == 0)
                return;
            TreeNode databasesNode = _treeView.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == "Databases");
            if (databasesNode != null)
                databasesNode.ExpandAll();
        }

        /// <summary>
        /// Collapses each database node under "Databases" one by one. The root and the "Databases"
        /// node itself stay open, so the database list remains visible.
        /// </summary>
        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_treeView.Nodes.Count == 0)
                return;
            TreeNode databasesNode = _treeView.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == "Databases");
            if (databasesNode == null)
                return;
            foreach (TreeNode node in databasesNode.Nodes)
            {
                node.Collapse();
            }
        }

        /// <summary>
        /// Disposes the components container, and with it the image list and the context menus,
        /// before the base dockable form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tree, image list, context menus and status strip, and connects their events
        /// to the handlers above; these subscriptions are the only link between menu items and
        /// handlers. Several items share one handler: the three Add Spatial Transform items, the
        /// Add submenus on the database and databases menus, the five filter template items, and
        /// the Properties items. Layout is suspended on every strip before configuration and
        /// resumed at the end, so each control is laid out only once.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatabaseExplorer));
            _treeView = new CodersLab.Windows.Controls.TreeView();
            _imageList = new ImageList(components);
            _databaseContextMenuStrip = new ContextMenuStrip(components);
            _newConnectionToolStripMenuItem1 = new ToolStripMenuItem();
            _addAccessDbToolStripMenuItem = new ToolStripMenuItem();
            _addPersonalGeoDbToolStripMenuItem = new ToolStripMenuItem();
            _addViaConnectionToolStripMenuItem = new ToolStripMenuItem();
            _removeDatabaseToolStripMenuItem = new ToolStripMenuItem();
            _selectTablesToolStripMenuItem = new ToolStripMenuItem();
            _propertiesToolStripMenuItem1 = new ToolStripMenuItem();
            _copyDatabaseSettingsToolStripMenuItem = new ToolStripMenuItem();
            _addDatabaseSpatialXFormToolStripMenuItem = new ToolStripMenuItem();
            _databaseDereferenceMissingTablesToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            _selectAttributesMenuItem = new ToolStripMenuItem();
            expandAllToolStripMenuItem = new ToolStripMenuItem();
            collapseAllToolStripMenuItem = new ToolStripMenuItem();
            _tableContextMenuStrip = new ContextMenuStrip(components);
            propertiesToolStripMenuItem2 = new ToolStripMenuItem();
            addAttributeToolStripMenuItem = new ToolStripMenuItem();
            uncacheSchemaToolStripMenuItem = new ToolStripMenuItem();
            _tableRemoveCPNamePrefixToolStripMenuItem = new ToolStripMenuItem();
            _tableAddSpatialXFormToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            _tablePreviewDataToolStripMenuItem = new ToolStripMenuItem();
            _availableTableContextMenuStrip = new ContextMenuStrip(components);
            addToolStripMenuItem = new ToolStripMenuItem();
            _databasesContextMenuStrip = new ContextMenuStrip(components);
            _newConnectionToolStripMenuItem = new ToolStripMenuItem();
            _accessDatabaseToolStripMenuItem = new ToolStripMenuItem();
            _personalGeoDatabaseToolStripMenuItem = new ToolStripMenuItem();
            _viaConnectionToolStripMenuItem = new ToolStripMenuItem();
            selectTablesToolStripMenuItem = new ToolStripMenuItem();
            _attributeContextMenuStrip = new ContextMenuStrip(components);
            propertiesToolStripMenuItem3 = new ToolStripMenuItem();
            _removeAttributeToolStripMenuItem3 = new ToolStripMenuItem();
            _rasterDatasetContextMenuStrip = new ContextMenuStrip(components);
            propertiesToolStripMenuItem6 = new ToolStripMenuItem();
            _validateToolStripMenuItem = new ToolStripMenuItem();
            _propertiesToolStripMenuItem = new ToolStripMenuItem();
            _pruneToolStripMenuItem = new ToolStripMenuItem();
            _transferDefContextMenuStrip = new ContextMenuStrip(components);
            _addTransferDefSpatialXFormToolStripMenuItem = new ToolStripMenuItem();
            _tablesContextMenuStrip = new ContextMenuStrip(components);
            _selectTablesToolStripMenuItem1 = new ToolStripMenuItem();
            _openContextMenuStrip = new ContextMenuStrip(components);
            openToolStripMenuItem = new ToolStripMenuItem();
            _spatialXformContextMenuStrip = new ContextMenuStrip(components);
            propertiesToolStripMenuItem = new ToolStripMenuItem();
            _removeSpatialXFormToolStripMenuItem = new ToolStripMenuItem();
            _filterTemplatesContextMenuStrip = new ContextMenuStrip(components);
            addToolStripMenuItem1 = new ToolStripMenuItem();
            aOIFilterTemplateToolStripMenuItem = new ToolStripMenuItem();
            regularExpressionFilterTemplateToolStripMenuItem = new ToolStripMenuItem();
            staticDropdownFilterTemplateToolStripMenuItem = new ToolStripMenuItem();
            dynamicDropdownFilterTemplateToolStripMenuItem = new ToolStripMenuItem();
            dateTimeFilterTemplateToolStripMenuItem = new ToolStripMenuItem();
            _filterTemplateContextMenuStrip = new ContextMenuStrip(components);
            removeToolStripMenuItem = new ToolStripMenuItem();
            statusStrip1 = new StatusStrip();
            toolStripStatusItemsSelected = new ToolStripStatusLabel();
            _databaseContextMenuStrip.SuspendLayout();
            _tableContextMenuStrip.SuspendLayout();
            _availableTableContextMenuStrip.SuspendLayout();
            _databasesContextMenuStrip.SuspendLayout();
            _attributeContextMenuStrip.SuspendLayout();
            _rasterDatasetContextMenuStrip.SuspendLayout();
            _transferDefContextMenuStrip.SuspendLayout();
            _tablesContextMenuStrip.SuspendLayout();
            _openContextMenuStrip.SuspendLayout();
            _spatialXformContextMenuStrip.SuspendLayout();
            _filterTemplatesContextMenuStrip.SuspendLayout();
            _filterTemplateContextMenuStrip.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // _treeView
            // 
            _treeView.Dock = DockStyle.Fill;
            _treeView.FullRowSelect = true;
            _treeView.ImageIndex = 0;
            _treeView.ImageList = _imageList;
            _treeView.Location = new Point(0, 0);
            _treeView.Name = "_treeView";
            _treeView.SelectedImageIndex = 0;
            _treeView.SelectionBackColor = SystemColors.Highlight;
            _treeView.SelectionMode = TreeViewSelectionMode.MultiSelectSameLevel;
            _treeView.Size = new Size(284, 264);
            _treeView.TabIndex = 0;
            _treeView.SelectionChanged += new TreeViewEventHandler(_treeView_SelectionChanged);
            _treeView.BeforeCollapse += new TreeViewCancelEventHandler(_treeView_BeforeCollapse);
            _treeView.BeforeExpand += new TreeViewCancelEventHandler(_treeView_BeforeExpand);
            _treeView.ItemDrag += new ItemDragEventHandler(_treeView_ItemDrag);
            _treeView.Click += new EventHandler(_treeView_Click);
            _treeView.DoubleClick += new EventHandler(_treeView_DoubleClick);
            // 
            // _imageList
            // 
            _imageList.ImageStream = (ImageListStreamer)resources.GetObject("_imageList.ImageStream");
            _imageList.TransparentColor = Color.Transparent;
            _imageList.Images.SetKeyName(0, "ctdf.ico");
            _imageList.Images.SetKeyName(1, "database.png");
            _imageList.Images.SetKeyName(2, "folder.png");
            _imageList.Images.SetKeyName(3, "profile.png");
            _imageList.Images.SetKeyName(4, "FormsLibrary.ico");
            _imageList.Images.SetKeyName(5, "table.png");
            _imageList.Images.SetKeyName(6, "attribute.png");
            _imageList.Images.SetKeyName(7, "DataForm.ico");
            _imageList.Images.SetKeyName(8, "imagery.png");
            _imageList.Images.SetKeyName(9, "Add.ico");
            // 
            // _databaseContextMenuStrip
            // 
            _databaseContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                _newConnectionToolStripMenuItem1, _removeDatabaseToolStripMenuItem, _selectTablesToolStripMenuItem,
                _propertiesToolStripMenuItem1, _copyDatabaseSettingsToolStripMenuItem, _addDatabaseSpatialXFormToolStripMenuItem,
                _databaseDereferenceMissingTablesToolStripMenuItem, toolStripSeparator2, _selectAttributesMenuItem,
                expandAllToolStripMenuItem, collapseAllToolStripMenuItem
            });
            _databaseContextMenuStrip.Name = "_databaseContextMenuStrip";
            _databaseContextMenuStrip.Size = new Size(274, 230);
            _databaseContextMenuStrip.Opening += new CancelEventHandler(_databaseContextMenuStrip_Opening);
            // 
            // _newConnectionToolStripMenuItem1
            // 
            _newConnectionToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[]
            {
                _addAccessDbToolStripMenuItem, _addPersonalGeoDbToolStripMenuItem, _addViaConnectionToolStripMenuItem
            });
            _newConnectionToolStripMenuItem1.Image = Resources.addDatabase;
            _newConnectionToolStripMenuItem1.Name = "_newConnectionToolStripMenuItem1";
            _newConnectionToolStripMenuItem1.Size = new Size(273, 22);
            _newConnectionToolStripMenuItem1.Text = "Add";
            // 
            // _addAccessDbToolStripMenuItem
            // 
            _addAccessDbToolStripMenuItem.Image = Resources.accessDatabase;
            _addAccessDbToolStripMenuItem.Name = "_addAccessDbToolStripMenuItem";
            _addAccessDbToolStripMenuItem.Size = new Size(158, 22);
            _addAccessDbToolStripMenuItem.Text = "Access Db";
            _addAccessDbToolStripMenuItem.Click += new EventHandler(_addAccessDbToolStripMenuItem_Click);
            // 
            // _addPersonalGeoDbToolStripMenuItem
            // 
            _addPersonalGeoDbToolStripMenuItem.Image = Resources.personalGdb;
            _addPersonalGeoDbToolStripMenuItem.Name = "_addPersonalGeoDbToolStripMenuItem";
            _addPersonalGeoDbToolStripMenuItem.Size = new Size(158, 22);
            _addPersonalGeoDbToolStripMenuItem.Text = "Personal GeoDb";
            _addPersonalGeoDbToolStripMenuItem.Click += new EventHandler(_addPersonalGeoDbToolStripMenuItem_Click);
            // 
            // _addViaConnectionToolStripMenuItem
            // 
            _addViaConnectionToolStripMenuItem.Image = Resources.networkData;
            _addViaConnectionToolStripMenuItem.Name = "_addViaConnectionToolStripMenuItem";
            _addViaConnectionToolStripMenuItem.Size = new Size(158, 22);
            _addViaConnectionToolStripMenuItem.Text = "Via. Connection";
            _addViaConnectionToolStripMenuItem.Click += new EventHandler(_addViaConnectionToolStripMenuItem_Click);
            // 
            // _removeDatabaseToolStripMenuItem
            // 
            _removeDatabaseToolStripMenuItem.Image = Resources.removeDatabase;
            _removeDatabaseToolStripMenuItem.Name = "_removeDatabaseToolStripMenuItem";
            _removeDatabaseToolStripMenuItem.Size = new Size(273, 22);
            _removeDatabaseToolStripMenuItem.Text = "Remove";
            _removeDatabaseToolStripMenuItem.Click += new EventHandler(removeDatabase_Click);
            // 
            // _selectTablesToolStripMenuItem
            // 
            _selectTablesToolStripMenuItem.Image = Resources.selectTables;
            _selectTablesToolStripMenuItem.Name = "_selectTablesToolStripMenuItem";
            _selectTablesToolStripMenuItem.Size = new Size(273, 22);
            _selectTablesToolStripMenuItem.Text = "Select Tables";
            _selectTablesToolStripMenuItem.Click += new EventHandler(_selectTablesToolStripMenuItem_Click);
            // 
            // _propertiesToolStripMenuItem1
            // 
            _propertiesToolStripMenuItem1.Image = Resources.properties;
            _propertiesToolStripMenuItem1.Name = "_propertiesToolStripMenuItem1";
            _propertiesToolStripMenuItem1.Size = new Size(273, 22);
            _propertiesToolStripMenuItem1.Text = "Properties";
            _propertiesToolStripMenuItem1.Click += new EventHandler(_propertiesToolStripMenuItem_Click);
            // 
            // _copyDatabaseSettingsToolStripMenuItem
            // 
            _copyDatabaseSettingsToolStripMenuItem.Image = Resources.copyDatabase;
            _copyDatabaseSettingsToolStripMenuItem.Name = "_copyDatabaseSettingsToolStripMenuItem";
            _copyDatabaseSettingsToolStripMenuItem.Size = new Size(273, 22);
            _copyDatabaseSettingsToolStripMenuItem.Text = "Copy Settings from Another Database";
            _copyDatabaseSettingsToolStripMenuItem.Click += new EventHandler(_copyDatabaseSettingsToolStripMenuItem_Click);
            // 
            // _addDatabaseSpatialXFormToolStripMenuItem
            // 
            _addDatabaseSpatialXFormToolStripMenuItem.Name = "_addDatabaseSpatialXFormToolStripMenuItem";
            _addDatabaseSpatialXFormToolStripMenuItem.Size = new Size(273, 22);
            _addDatabaseSpatialXFormToolStripMenuItem.Text = "Add Spatial Transform";
            _addDatabaseSpatialXFormToolStripMenuItem.Click += new EventHandler(_addSpatialXFormToolStripMenuItem_Click);
            // 
            // _databaseDereferenceMissingTablesToolStripMenuItem
            // 
            _databaseDereferenceMissingTablesToolStripMenuItem.Name = "_databaseDereferenceMissingTablesToolStripMenuItem";
            _databaseDereferenceMissingTablesToolStripMenuItem.Size = new Size(273, 22);
            _databaseDereferenceMissingTablesToolStripMenuItem.Text = "De-reference Missing Tables";
            _databaseDereferenceMissingTablesToolStripMenuItem.Click += new EventHandler(_databaseDereferenceMissingTablesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(270, 6);
            // 
            // _selectAttributesMenuItem
            // 
            _selectAttributesMenuItem.Name = "_selectAttributesMenuItem";
            _selectAttributesMenuItem.Size = new Size(273, 22);
            _selectAttributesMenuItem.Text = "Select Attributes";
            _selectAttributesMenuItem.Click += new EventHandler(_selectAttributesMenuItem_Click);
            // 
            // expandAllToolStripMenuItem
            // 
            expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            expandAllToolStripMenuItem.Size = new Size(273, 22);
            expandAllToolStripMenuItem.Text = "Expand All";
            expandAllToolStripMenuItem.Click += new EventHandler(expandAllToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            collapseAllToolStripMenuItem.Size = new Size(273, 22);
            collapseAllToolStripMenuItem.Text = "Collapse All";
            collapseAllToolStripMenuItem.Click += new EventHandler(collapseAllToolStripMenuItem_Click);
            // 
            // _tableContextMenuStrip
            // 
            _tableContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                propertiesToolStripMenuItem2, addAttributeToolStripMenuItem, uncacheSchemaToolStripMenuItem,
                _tableRemoveCPNamePrefixToolStripMenuItem, _tableAddSpatialXFormToolStripMenuItem, toolStripSeparator1,
                _tablePreviewDataToolStripMenuItem
            });
            _tableContextMenuStrip.Name = "_tableContextMenuStrip";
            _tableContextMenuStrip.Size = new Size(203, 142);
            // 
            // propertiesToolStripMenuItem2
            // 
            propertiesToolStripMenuItem2.Image = Resources.properties;
            propertiesToolStripMenuItem2.Name = "propertiesToolStripMenuItem2";
            propertiesToolStripMenuItem2.Size = new Size(202, 22);
            propertiesToolStripMenuItem2.Text = "Properties";
            propertiesToolStripMenuItem2.Click += new EventHandler(_propertiesToolStripMenuItem_Click);
            // 
            // addAttributeToolStripMenuItem
            // 
            addAttributeToolStripMenuItem.Name = "addAttributeToolStripMenuItem";
            addAttributeToolStripMenuItem.Size = new Size(202, 22);
            addAttributeToolStripMenuItem.Text = "Add (Temp) Attribute";
            addAttributeToolStripMenuItem.Click += new EventHandler(addAttributeToolStripMenuItem_Click);
            // 
            // uncacheSchemaToolStripMenuItem
            // 
            uncacheSchemaToolStripMenuItem.Name = "uncacheSchemaToolStripMenuItem";
            uncacheSchemaToolStripMenuItem.Size = new Size(202, 22);
            uncacheSchemaToolStripMenuItem.Text = "Uncache Schema";
            uncacheSchemaToolStripMenuItem.Click += new EventHandler(uncacheSchemaToolStripMenuItem_Click);
            // 
            // _tableRemoveCPNamePrefixToolStripMenuItem
            // 
            _tableRemoveCPNamePrefixToolStripMenuItem.Name = "_tableRemoveCPNamePrefixToolStripMenuItem";
            _tableRemoveCPNamePrefixToolStripMenuItem.Size = new Size(202, 22);
            _tableRemoveCPNamePrefixToolStripMenuItem.Text = "Remove CP Name Prefix";
            _tableRemoveCPNamePrefixToolStripMenuItem.Click += new EventHandler(_tableRemoveCPNamePrefixToolStripMenuItem_Click);
            // 
            // _tableAddSpatialXFormToolStripMenuItem
            // 
            _tableAddSpatialXFormToolStripMenuItem.Name = "_tableAddSpatialXFormToolStripMenuItem";
            _tableAddSpatialXFormToolStripMenuItem.Size = new Size(202, 22);
            _tableAddSpatialXFormToolStripMenuItem.Text = "Add Spatial Transform";
            _tableAddSpatialXFormToolStripMenuItem.Click += new EventHandler(_addSpatialXFormToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(199, 6);
            // 
            // _tablePreviewDataToolStripMenuItem
            // 
            _tablePreviewDataToolStripMenuItem.Name = "_tablePreviewDataToolStripMenuItem";
            _tablePreviewDataToolStripMenuItem.Size = new Size(202, 22);
            _tablePreviewDataToolStripMenuItem.Text = "Preview Data";
            _tablePreviewDataToolStripMenuItem.Click += new EventHandler(_tablePreviewDataToolStripMenuItem_Click);
            // 
            // _availableTableContextMenuStrip
            // 
            _availableTableContextMenuStrip.Items.AddRange(new ToolStripItem[] { addToolStripMenuItem });
            _availableTableContextMenuStrip.Name = "_availableTableContextMenuStrip";
            _availableTableContextMenuStrip.Size = new Size(97, 26);
            // 
            // addToolStripMenuItem
            // 
            addToolStripMenuItem.Name = "addToolStripMenuItem";
            addToolStripMenuItem.Size = new Size(96, 22);
            addToolStripMenuItem.Text = "Add";
            // 
            // _databasesContextMenuStrip
            // 
            _databasesContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                _newConnectionToolStripMenuItem, selectTablesToolStripMenuItem
            });
            _databasesContextMenuStrip.Name = "_databasesContextMenuStrip";
            _databasesContextMenuStrip.Size = new Size(143, 48);
            _databasesContextMenuStrip.Opening += new CancelEventHandler(_databasesContextMenuStrip_Opening);
            // 
            // _newConnectionToolStripMenuItem
            // 
            _newConnectionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                _accessDatabaseToolStripMenuItem, _personalGeoDatabaseToolStripMenuItem, _viaConnectionToolStripMenuItem
            });
            _newConnectionToolStripMenuItem.Image = Resources.addDatabase;
            _newConnectionToolStripMenuItem.Name = "_newConnectionToolStripMenuItem";
            _newConnectionToolStripMenuItem.Size = new Size(142, 22);
            _newConnectionToolStripMenuItem.Text = "Add";
            // 
            // _accessDatabaseToolStripMenuItem
            // 
            _accessDatabaseToolStripMenuItem.Image = Resources.accessDatabase;
            _accessDatabaseToolStripMenuItem.Name = "_accessDatabaseToolStripMenuItem";
            _accessDatabaseToolStripMenuItem.Size = new Size(191, 22);
            _accessDatabaseToolStripMenuItem.Text = "Access Database";
            _accessDatabaseToolStripMenuItem.Click += new EventHandler(_addAccessDbToolStripMenuItem_Click);
            // 
            // _personalGeoDatabaseToolStripMenuItem
            // 
            _personalGeoDatabaseToolStripMenuItem.Image = Resources.personalGdb;
            _personalGeoDatabaseToolStripMenuItem.Name = "_personalGeoDatabaseToolStripMenuItem";
            _personalGeoDatabaseToolStripMenuItem.Size = new Size(191, 22);
            _personalGeoDatabaseToolStripMenuItem.Text = "Personal GeoDatabase";
            _personalGeoDatabaseToolStripMenuItem.Click += new EventHandler(_addPersonalGeoDbToolStripMenuItem_Click);
            // 
            // _viaConnectionToolStripMenuItem
            // 
            _viaConnectionToolStripMenuItem.Image = Resources.networkData;
            _viaConnectionToolStripMenuItem.Name = "_viaConnectionToolStripMenuItem";
            _viaConnectionToolStripMenuItem.Size = new Size(191, 22);
            _viaConnectionToolStripMenuItem.Text = "Via. Connection";
            _viaConnectionToolStripMenuItem.Click += new EventHandler(_addViaConnectionToolStripMenuItem_Click);
            // 
            // selectTablesToolStripMenuItem
            // 
            selectTablesToolStripMenuItem.Image = Resources.selectTables;
            selectTablesToolStripMenuItem.Name = "selectTablesToolStripMenuItem";
            selectTablesToolStripMenuItem.Size = new Size(142, 22);
            selectTablesToolStripMenuItem.Text = "Select Tables";
            selectTablesToolStripMenuItem.Click += new EventHandler(_selectTablesToolStripMenuItem_Click);
            // 
            // _attributeContextMenuStrip
            // 
            _attributeContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                propertiesToolStripMenuItem3, _removeAttributeToolStripMenuItem3
            });
            _attributeContextMenuStrip.Name = "_attributeContextMenuStrip";
            _attributeContextMenuStrip.Size = new Size(128, 48);
            _attributeContextMenuStrip.Opening += new CancelEventHandler(_attributeContextMenuStrip_Opening);
            // 
            // propertiesToolStripMenuItem3
            // 
            propertiesToolStripMenuItem3.Image = Resources.properties;
            propertiesToolStripMenuItem3.Name = "propertiesToolStripMenuItem3";
            propertiesToolStripMenuItem3.Size = new Size(127, 22);
            propertiesToolStripMenuItem3.Text = "Properties";
            propertiesToolStripMenuItem3.Click += new EventHandler(_propertiesToolStripMenuItem_Click);
            // 
            // _removeAttributeToolStripMenuItem3
            // 
            _removeAttributeToolStripMenuItem3.Enabled = false;
            _removeAttributeToolStripMenuItem3.Name = "_removeAttributeToolStripMenuItem3";
            _removeAttributeToolStripMenuItem3.Size = new Size(127, 22);
            _removeAttributeToolStripMenuItem3.Text = "Remove";
            _removeAttributeToolStripMenuItem3.Click += new EventHandler(_removeAttributeToolStripMenuItem3_Click);
            // 
            // _rasterDatasetContextMenuStrip
            // 
            _rasterDatasetContextMenuStrip.Items.AddRange(new ToolStripItem[] { propertiesToolStripMenuItem6 });
            _rasterDatasetContextMenuStrip.Name = "_rasterDatasetContextMenuStrip";
            _rasterDatasetContextMenuStrip.Size = new Size(128, 26);
            // 
            // propertiesToolStripMenuItem6
            // 
            propertiesToolStripMenuItem6.Image = Resources.properties;
            propertiesToolStripMenuItem6.Name = "propertiesToolStripMenuItem6";
            propertiesToolStripMenuItem6.Size = new Size(127, 22);
            propertiesToolStripMenuItem6.Text = "Properties";
            propertiesToolStripMenuItem6.Click += new EventHandler(_propertiesToolStripMenuItem_Click);
            // 
            // _validateToolStripMenuItem
            // 
            _validateToolStripMenuItem.Image = Resources.checkMark;
            _validateToolStripMenuItem.Name = "_validateToolStripMenuItem";
            _validateToolStripMenuItem.Size = new Size(192, 22);
            _validateToolStripMenuItem.Text = "Validate";
            _validateToolStripMenuItem.Click += new EventHandler(_validateToolStripMenuItem_Click);
            // 
            // _propertiesToolStripMenuItem
            // 
            _propertiesToolStripMenuItem.Image = Resources.properties;
            _propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
            _propertiesToolStripMenuItem.Size = new Size(192, 22);
            _propertiesToolStripMenuItem.Text = "Properties";
            _propertiesToolStripMenuItem.Click += new EventHandler(_propertiesToolStripMenuItem_Click);
            // 
            // _pruneToolStripMenuItem
            // 
            _pruneToolStripMenuItem.Image = Resources.scissors;
            _pruneToolStripMenuItem.Name = "_pruneToolStripMenuItem";
            _pruneToolStripMenuItem.Size = new Size(192, 22);
            _pruneToolStripMenuItem.Text = "Prune";
            _pruneToolStripMenuItem.Click += new EventHandler(_pruneToolStripMenuItem_Click);
            // 
            // _transferDefContextMenuStrip
            // 
            _transferDefContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                _validateToolStripMenuItem, _propertiesToolStripMenuItem, _pruneToolStripMenuItem,
                _addTransferDefSpatialXFormToolStripMenuItem
            });
            _transferDefContextMenuStrip.Name = "_transferDefContextMenuStrip";
            _transferDefContextMenuStrip.Size = new Size(193, 92);
            // 
            // _addTransferDefSpatialXFormToolStripMenuItem
            // 
            _addTransferDefSpatialXFormToolStripMenuItem.Name = "_addTransferDefSpatialXFormToolStripMenuItem";
            _addTransferDefSpatialXFormToolStripMenuItem.Size = new Size(192, 22);
            _addTransferDefSpatialXFormToolStripMenuItem.Text = "Add Spatial Transform";
            _addTransferDefSpatialXFormToolStripMenuItem.Click += new EventHandler(_addSpatialXFormToolStripMenuItem_Click);
            // 
            // _tablesContextMenuStrip
            // 
            _tablesContextMenuStrip.Items.AddRange(new ToolStripItem[] { _selectTablesToolStripMenuItem1 });
            _tablesContextMenuStrip.Name = "_tablesContextMenuStrip";
            _tablesContextMenuStrip.Size = new Size(143, 26);
            // 
            // _selectTablesToolStripMenuItem1
            // 
            _selectTablesToolStripMenuItem1.Image = Resources.selectTables;
            _selectTablesToolStripMenuItem1.Name = "_selectTablesToolStripMenuItem1";
            _selectTablesToolStripMenuItem1.Size = new Size(142, 22);
            _selectTablesToolStripMenuItem1.Text = "Select Tables";
            // 
            // _openContextMenuStrip
            // 
            _openContextMenuStrip.Items.AddRange(new ToolStripItem[] { openToolStripMenuItem });
            _openContextMenuStrip.Name = "_openContextMenuStrip";
            _openContextMenuStrip.Size = new Size(104, 26);
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Image = (Image)resources.GetObject("openToolStripMenuItem.Image");
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new Size(103, 22);
            openToolStripMenuItem.Text = "Open";
            openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
            // 
            // _spatialXformContextMenuStrip
            // 
            _spatialXformContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                propertiesToolStripMenuItem, _removeSpatialXFormToolStripMenuItem
            });
            _spatialXformContextMenuStrip.Name = "_spatialXformContextMenuStrip";
            _spatialXformContextMenuStrip.Size = new Size(128, 48);
            // 
            // propertiesToolStripMenuItem
            // 
            propertiesToolStripMenuItem.Image = Resources.properties;
            propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            propertiesToolStripMenuItem.Size = new Size(127, 22);
            propertiesToolStripMenuItem.Text = "Properties";
            // 
            // _removeSpatialXFormToolStripMenuItem
            // 
            _removeSpatialXFormToolStripMenuItem.Image = Resources.Delete;
            _removeSpatialXFormToolStripMenuItem.Name = "_removeSpatialXFormToolStripMenuItem";
            _removeSpatialXFormToolStripMenuItem.Size = new Size(127, 22);
            _removeSpatialXFormToolStripMenuItem.Text = "Remove";
            _removeSpatialXFormToolStripMenuItem.Click += new EventHandler(_removeSpatialXFormToolStripMenuItem_Click);
            // 
            // _filterTemplatesContextMenuStrip
            // 
            _filterTemplatesContextMenuStrip.Items.AddRange(new ToolStripItem[] { addToolStripMenuItem1 });
            _filterTemplatesContextMenuStrip.Name = "_filterTemplatesContextMenuStrip";
            _filterTemplatesContextMenuStrip.Size = new Size(97, 26);
            // 
            // addToolStripMenuItem1
            // 
            addToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[]
            {
                aOIFilterTemplateToolStripMenuItem, regularExpressionFilterTemplateToolStripMenuItem,
                staticDropdownFilterTemplateToolStripMenuItem, dynamicDropdownFilterTemplateToolStripMenuItem,
                dateTimeFilterTemplateToolStripMenuItem
            });
            addToolStripMenuItem1.Name = "addToolStripMenuItem1";
            addToolStripMenuItem1.Size = new Size(96, 22);
            addToolStripMenuItem1.Text = "Add";
            // 
            // aOIFilterTemplateToolStripMenuItem
            // 
            aOIFilterTemplateToolStripMenuItem.Name = "aOIFilterTemplateToolStripMenuItem";
            aOIFilterTemplateToolStripMenuItem.Size = new Size(267, 22);
            aOIFilterTemplateToolStripMenuItem.Text = "AOI Filter Template";
            aOIFilterTemplateToolStripMenuItem.Click += new EventHandler(addFilterTemplateToolStripMenuItem_Click);
            // 
            // regularExpressionFilterTemplateToolStripMenuItem
            // 
            regularExpressionFilterTemplateToolStripMenuItem.Name = "regularExpressionFilterTemplateToolStripMenuItem";
            regularExpressionFilterTemplateToolStripMenuItem.Size = new Size(267, 22);
            regularExpressionFilterTemplateToolStripMenuItem.Text = "Regular Expression Filter Template";
            regularExpressionFilterTemplateToolStripMenuItem.Click += new EventHandler(addFilterTemplateToolStripMenuItem_Click);
            // 
            // staticDropdownFilterTemplateToolStripMenuItem
            // 
            staticDropdownFilterTemplateToolStripMenuItem.Name = "staticDropdownFilterTemplateToolStripMenuItem";
            staticDropdownFilterTemplateToolStripMenuItem.Size = new Size(267, 22);
            staticDropdownFilterTemplateToolStripMenuItem.Text = "Static Drop-down Filter Template";
            staticDropdownFilterTemplateToolStripMenuItem.Click += new EventHandler(addFilterTemplateToolStripMenuItem_Click);
            // 
            // dynamicDropdownFilterTemplateToolStripMenuItem
            // 
            dynamicDropdownFilterTemplateToolStripMenuItem.Name = "dynamicDropdownFilterTemplateToolStripMenuItem";
            dynamicDropdownFilterTemplateToolStripMenuItem.Size = new Size(267, 22);
            dynamicDropdownFilterTemplateToolStripMenuItem.Text = "Dynamic Drop-down Filter Template";
            dynamicDropdownFilterTemplateToolStripMenuItem.Click += new EventHandler(addFilterTemplateToolStripMenuItem_Click);
            // 
            // dateTimeFilterTemplateToolStripMenuItem
            // 
            dateTimeFilterTemplateToolStripMenuItem.Name = "dateTimeFilterTemplateToolStripMenuItem";
            dateTimeFilterTemplateToolStripMenuItem.Size = new Size(267, 22);
            dateTimeFilterTemplateToolStripMenuItem.Text = "DateTime Filter Template";
            dateTimeFilterTemplateToolStripMenuItem.Click += new EventHandler(addFilterTemplateToolStripMenuItem_Click);
            // 
            // _filterTemplateContextMenuStrip
            // 
            _filterTemplateContextMenuStrip.Items.AddRange(new ToolStripItem[] { removeToolStripMenuItem });
            _filterTemplateContextMenuStrip.Name = "filterTemplateContextMenuStrip";
            _filterTemplateContextMenuStrip.Size = new Size(118, 26);
            // 
            // removeToolStripMenuItem
            // 
            removeToolStripMenuItem.Image = Resources.Delete;
            removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            removeToolStripMenuItem.Size = new Size(117, 22);
            removeToolStripMenuItem.Text = "Remove";
            removeToolStripMenuItem.Click += new EventHandler(removeFilterTemplateToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusItemsSelected });
            statusStrip1.Location = new Point(0, 242);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(284, 22);
            statusStrip1.TabIndex = 12;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusItemsSelected
            // 
            toolStripStatusItemsSelected.Name = "toolStripStatusItemsSelected";
            toolStripStatusItemsSelected.Size = new Size(63, 17);
            toolStripStatusItemsSelected.Text = "Selected: 0";
            // 
            // DatabaseExplorer
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 264);
            Controls.Add(statusStrip1);
            Controls.Add(_treeView);
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            HideOnClose = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "DatabaseExplorer";
            ShowHint = DockState.DockLeft;
            TabText = "Solution Explorer";
            Text = "Solution Explorer";
            Enter += new EventHandler(DatabaseExplorer_Enter);
            _databaseContextMenuStrip.ResumeLayout(false);
            _tableContextMenuStrip.ResumeLayout(false);
            _availableTableContextMenuStrip.ResumeLayout(false);
            _databasesContextMenuStrip.ResumeLayout(false);
            _attributeContextMenuStrip.ResumeLayout(false);
            _rasterDatasetContextMenuStrip.ResumeLayout(false);
            _transferDefContextMenuStrip.ResumeLayout(false);
            _tablesContextMenuStrip.ResumeLayout(false);
            _openContextMenuStrip.ResumeLayout(false);
            _spatialXformContextMenuStrip.ResumeLayout(false);
            _filterTemplatesContextMenuStrip.ResumeLayout(false);
            _filterTemplateContextMenuStrip.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
