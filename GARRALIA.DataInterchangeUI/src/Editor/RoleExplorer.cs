using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using GARRALIA.Project;
using GARRALIA.Project.UI;
using CodersLab.Windows.Controls;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.Forms;
using GARRALIA.DataInterchangeUI.Properties;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using WeifenLuo.WinFormsUI.Docking;

namespace GARRALIA.DataInterchangeUI.Editor
{
	/// <summary> Explorer of the transfer definition's roles. </summary>
	public class RoleExplorer : DockContentInheritableUtils, ITreeviewSelectionForm
	{
		/// <summary> The editor container that is parent to this window. </summary>
		internal IEditorContainer _parent;

		/// <summary> The dictionary of open UI editors. </summary>
		private Dictionary<Role, Form> _openUIEditors = new Dictionary<Role, Form>();

		/// <summary> Hover node for the tree drag-move. </summary>
		private TreeNode _hoverNode = null;

		private System.ComponentModel.IContainer components;
		internal CodersLab.Windows.Controls.TreeView _treeView;
		internal System.Windows.Forms.ImageList _imageList;
		internal System.Windows.Forms.ContextMenuStrip _rolesContextMenuStrip;
		internal System.Windows.Forms.ToolStripMenuItem _addRoleToolStripMenuItem;
		internal System.Windows.Forms.ContextMenuStrip _roleContextMenuStrip;
		internal System.Windows.Forms.ToolStripMenuItem addRoleToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem3;
		internal System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem4;
		internal System.Windows.Forms.ContextMenuStrip _roleTableContextMenuStrip;
		internal System.Windows.Forms.ToolStripMenuItem _removeTableToolStripMenuItem4;
		internal System.Windows.Forms.ToolStripMenuItem _propertiesToolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem _generateFormsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _makeHiddenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uISettingsToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem _removeFormToolStripMenuItem;
		internal System.Windows.Forms.ContextMenuStrip _roleFormContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem _setAsDefaultToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator _zorderToolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem _moveUpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _moveDownToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem _editFormToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _unhideToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem assignFormToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip _assignFormsContextMenuStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem _addTableToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator _addTableSeparator;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem1;
		private System.Windows.Forms.ContextMenuStrip _addTableContextMenuStrip;

		/// <summary> Creates a new instance of the role explorer. </summary>
		/// <param name="parent"> The parent editor container. </param>
		internal RoleExplorer( IEditorContainer parent )
		{
			// The tree must exist before RefreshContents fills it.
			this.InitializeComponent();
			_parent = parent;
			RefreshContents();
		}

		/// <summary> RefreshContents() implementation. </summary>
		public override void RefreshContents()
		{
			// The view state is captured before the tree is cleared and restored after the
			// rebuild, so expansion and selection survive a refresh.
			UIRunFunction( delegate()
			{
				// save view state
				TreeViewState viewState = new TreeViewState( _treeView );
				// clear the contents
				_treeView.Nodes.Clear();
				// close any open UI editors
				foreach ( Form f in _openUIEditors.Values )
					f.Close();
				_openUIEditors.Clear();
				// With no transfer definition loaded, the tree stays empty.
				if ( _parent.TransferDef != null )
				{
					foreach ( Role r in _parent.TransferDef.Roles )
						_treeView.Nodes.Add( new RoleNode( this, r ) ); // add the nodes
				}
				// restore view state
				viewState.Restore( _treeView );
			} );
		}

		/// <summary> Checks to see if the selected node is a node base, and fires the BeforeExpand event. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> The tree view event arguments. </param>
		private void _treeView_BeforeExpand( object sender, TreeViewCancelEventArgs e )
		{
			if ( e.Node is NodeBase )
				( (NodeBase)e.Node ).BeforeExpand();
		}

		/// <summary> Handles clicks on the tree view. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments. </param>
		private void _treeView_Click( object sender, EventArgs e )
		{
		}

		/// <summary> Opens the properties window when the selection was changed. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> The tree view event arguments. </param>
		private void _treeView_SelectionChanged( object sender, TreeViewEventArgs e )
		{
			UIRunFunction( delegate()
			{
				List<object> nodes = new List<object>();
				foreach ( NodeBase n in _treeView.SelectedNodes )
					nodes.Add( n.PropertyObject );
				_parent.DeselectOtherTreeViews( this );
				_parent.OpenProperties( nodes );
			} );
		}

		/// <summary> Starts a drag drop operation if the first item in the selection is a role table wrapper or a form wrapper. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> The item drag event arguments. </param>
		private void _treeView_ItemDrag( object sender, ItemDragEventArgs e )
		{
			NodesCollection nodes = e.Item as NodesCollection;
			if ( nodes.Count == 0 ) return;
			// Only role-table nodes start a drag from this tree. Form and table nodes handled in
			// DragDrop arrive from other explorers through the same NodesCollection data.
			if ( nodes[0] is RoleTableNode )
				DoDragDrop( e.Item, DragDropEffects.Move | DragDropEffects.Copy );
		}

		/// <summary> Sets properties for the dropped forms or tables. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> The drag event arguments. </param>
		private void _treeView_DragDrop( object sender, DragEventArgs e )
		{
			UIRunFunction( delegate()
			{
				// get data from drag
				NodesCollection nodes = (NodesCollection)e.Data.GetData( typeof( NodesCollection ) );
				if ( nodes == null ) return;
				// get the location of the drop
				System.Drawing.Point clientPoint = _treeView.PointToClient( new System.Drawing.Point( e.X, e.Y ) );
				TreeNode targetNode = _treeView.GetNodeAt( clientPoint );
				if ( targetNode == null ) return;

				if ( nodes[0] is FormNode && targetNode is RoleTableNode )
				{
					TableRole role = ( (RoleTableNode)targetNode ).Role;
					// A table's forms all come from one library. The user is warned only when the
					// table already has enabled forms from a different library.
					if ( role.Forms.EnabledForms.Length > 0 &&
						role.Forms.FormsLibrary != ( (FormNode)nodes[0] ).FormsLibraryNode.FormsLibraryWrapper.FormsLibrary )
					{
						if ( MessageBox.Show( "The forms dragged to this table are from a different library than the library currently in use by the table.  Continuing will remove your current forms links", MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel ) != DialogResult.OK )
							return;
					}
					// Setting the library comes before adding the forms, so the form names are
					// added against the dragged forms' library.
					role.Forms.FormsLibrary = ( (FormNode)nodes[0] ).FormsLibraryNode.FormsLibraryWrapper.FormsLibrary;
					foreach ( FormNode formNode in nodes )
						role.Forms.AddForm( formNode.Form.FormName );
				}
				else if ( nodes[0] is TableNode && targetNode is RoleNode )
				{
					Role role = ( (RoleNode)targetNode ).Role;
					foreach ( TableNode tableNode in nodes )
						role.Add( tableNode.Tbl );
				}
				else if ( nodes[0] is RoleTableNode && targetNode is RoleNode )
				{
					Role targetRole = ( (RoleNode)targetNode ).Role;
					foreach ( RoleTableNode roleTableNode in nodes )
						targetRole.Add( roleTableNode.Role.Table );
				}
				else if ( nodes[0] is RoleTableNode && targetNode is RoleTableNode )
				{
					// Tables under the "Default" role are reordered in the drawing order. Under
					// any other role the drop adds the dragged tables to the target's role. This
					// matches the Move and Copy effects chosen in DragOver.
					if ( ( (RoleTableNode)targetNode ).Role.ParentRole.ParentRole.Name.Equals( "Default", StringComparison.CurrentCultureIgnoreCase ) )
					{
						ITable targetTable = ( (RoleTableNode)targetNode ).Role.Table;
						// Non-spatial tables have no z-order, so dropping onto one does nothing.
						if ( targetTable.Type == GeoDbTableType.gdbNonSpatial ) return; // don't move nonspatial tables - they don't have z-order

						// The drop target's current z position is the slot the first dragged table
						// is moved to.
						int z = targetTable.Database.TransferDef.ZOrder.IndexOf( targetTable );

						foreach ( TreeNode t in nodes )
						{
							if ( t is RoleTableNode )
							{
								targetTable.Database.TransferDef.SetZPosition( ( (RoleTableNode)t ).Role.Table, z );
								// Re-reads the index after each move so the next dragged table is
								// placed relative to where the previous one ended up. This keeps
								// the dragged tables together in selection order instead of all
								// aiming at the original target index.
								z = ( (RoleTableNode)t ).Role.Table.Database.TransferDef.ZOrder.IndexOf( ( (RoleTableNode)t ).Role.Table );
							}
						}
					}
					else
					{
						Role targetRole = ( (RoleTableNode)targetNode ).Role.ParentRole.ParentRole;
						foreach ( RoleTableNode roleTableNode in nodes )
							targetRole.Add( roleTableNode.Role.Table );
					}
					// The whole tree is rebuilt because a change in z-order or role membership can
					// affect nodes outside the drop target.
					RefreshContents();
				}
				// Validation runs after every drop, including drops where nothing matched.
				_parent.ValidateSolution();
				( (NodeBase)targetNode ).RefreshContents();
				ResetColors( _treeView.Nodes[0] );
			} );
		}

		/// <summary> When a drag leaves all nodes, reset colors to standard colors. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> EventArgs for the drag. </param>
		private void _treeView_DragLeave( object sender, EventArgs e )
		{
			foreach ( TreeNode n in _treeView.Nodes )
			{
				ResetColors(n);
			}
		}

		/// <summary> Helper method to reset colors of tree view nodes. </summary>
		/// <param name="node"> The node to check (and recursively all child nodes). </param>
		private void ResetColors( TreeNode node )
		{
			// Selected nodes and everything below them are skipped, so the selection highlight is
			// not painted over.
			if ( !_treeView.SelectedNodes.Contains( node ) )
			{
				node.BackColor = Color.White;
				node.ForeColor = Color.Black;
				foreach ( TreeNode n in node.Nodes )
					ResetColors( n );
			}
		}

		/// <summary> Sets drag properties for the tree control. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Arguments for the drag event. </param>
		private void _treeView_DragEnter( object sender, DragEventArgs e )
		{
		}

		/// <summary> Sets drag properties for the tree control. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Arguments for the drag event. </param>
		private void _treeView_DragOver( object sender, DragEventArgs e )
		{
			UIRunFunction( delegate()
			{
				System.Drawing.Point clientPoint = _treeView.PointToClient( new System.Drawing.Point( e.X, e.Y ) );
				NodesCollection selectedNodes = (CodersLab.Windows.Controls.NodesCollection)e.Data.GetData( typeof( NodesCollection ) );
				if ( selectedNodes == null ) return;
				TreeNode targetNode = _treeView.GetNodeAt( clientPoint );
				if ( targetNode == null ) return;

				// Hovering over one of the dragged nodes gives no highlight and leaves the effect
				// unchanged.
				if ( selectedNodes.Contains( targetNode ) ) return;

				// Only one node is highlighted at a time. The previous hover node goes back to
				// white and black before the new one turns light blue.
				if ( _hoverNode == null )
				{
					targetNode.BackColor = Color.LightBlue;
					targetNode.ForeColor = Color.White;
					_hoverNode = targetNode;
				}
				else if ( _hoverNode != targetNode )
				{
					_hoverNode.BackColor = Color.White;
					_hoverNode.ForeColor = Color.Black;
					targetNode.BackColor = Color.LightBlue;
					targetNode.ForeColor = Color.White;
					_hoverNode = targetNode;
				}

				if ( selectedNodes[0] is FormNode && targetNode is RoleTableNode )
				{
					e.Effect = DragDropEffects.Copy;
				}
				else if ( selectedNodes[0] is TableNode && targetNode is RoleNode )
				{
					e.Effect = DragDropEffects.Copy;
				}
				else if ( selectedNodes[0] is RoleTableNode && targetNode is RoleNode )
				{
					e.Effect = DragDropEffects.Copy;
				}
				else if ( selectedNodes[0] is RoleTableNode && targetNode is RoleTableNode )
				{
					if ( ( (RoleTableNode)targetNode ).Role.ParentRole.ParentRole.Name.Equals( "Default", StringComparison.CurrentCultureIgnoreCase ) )
					{
						e.Effect = DragDropEffects.Move;
					}
					else
					{
						e.Effect = DragDropEffects.Copy;
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			} );
		}

		/// <summary> Pops up a properties window for the selected role conduit wrapper nodes in the tree control. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _propertiesToolStripMenuItem5_Click( object sender, EventArgs e )
		{
			_parent.ShowProperties();
		}

		/// <summary> Removes the selected tables from their roles. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _removeTableToolStripMenuItem4_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate()
			{
				if ( MessageBox.Show( "Are you sure you want to remove the selected tables(s)?", MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) != DialogResult.Yes )
					return;
				foreach ( TreeNode node in _treeView.SelectedNodes )
				{
					if ( node is RoleTableNode )
					{
						RoleTableNode roleTableNode = (RoleTableNode)node;
						// Tables of the "Default" role are never removed here. They are skipped
						// silently, even when they are part of the selection.
						if ( roleTableNode.Role.ParentRole.ParentRole.Name.Equals( "Default" ) ) continue;
						roleTableNode.Role.ParentRole.Remove( roleTableNode.Role.Table );
					}
				}
				RefreshContents();
			} );
		}

		/// <summary> Adds a role. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void addRoleToolStripMenuItem_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate()
			{
				string newRoleName = "New Role";
				int ndx = 1;
				// Picks the first free name. "New Role" comes first, then "New Role 1", "New Role
				// 2" and so on.
				if ( _parent.TransferDef.ContainsRole( newRoleName ) )
				{
					while ( _parent.TransferDef.ContainsRole( string.Format( newRoleName + " {0}", ndx ) ) ) ndx++;
					newRoleName = string.Format( newRoleName + " {0}", ndx );
				}
				_parent.TransferDef.AddRole( newRoleName );
				RefreshContents();
			} );
		}

		/// <summary> Copies the selected role. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void copyToolStripMenuItem_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate()
			{
				if ( _treeView.SelectedNodes.Count == 0 ) return;
				// Only the first selected node's type is checked. The selection mode keeps all
				// selected nodes on the same tree level.
				if ( !( _treeView.SelectedNodes[0] is RoleNode ) ) return;

				foreach ( RoleNode node in _treeView.SelectedNodes )
				{
					string roleName = node.Role.Name;
					string copyName = "Copy of " + roleName;
					// The first copy is named "Copy of X", and later copies "Copy of X (1)", "Copy
					// of X (2)" and so on. Each name is checked against roles already added in
					// this loop.
					if ( _parent.TransferDef.ContainsRole( copyName ) )
					{
						int ndx = 1;
						while ( _parent.TransferDef.ContainsRole( string.Format( copyName + " ({0})", ndx ) ) ) ndx++;
						copyName = string.Format( copyName + " ({0})", ndx );
					}
					_parent.TransferDef.CopyRole( roleName, copyName );
				}
				RefreshContents();
			} );
		}

		/// <summary> Removes the selected role(s). </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void removeToolStripMenuItem3_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate() 
			{
				if ( _treeView.SelectedNodes.Count == 0 ) return;
				if ( !( _treeView.SelectedNodes[0] is RoleNode ) ) return;

				foreach ( RoleNode node in _treeView.SelectedNodes )
				{
					_parent.TransferDef.RemoveRole( node.Role.Name );
				}
				RefreshContents();
			} );
		}

		/// <summary> Edits the option set for the selected role. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _editUIToolStripMenuItem_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate()
			{
				if ( _treeView.SelectedNodes[0] is RoleNode )
				{
					foreach ( RoleNode node in _treeView.SelectedNodes )
					{
						// An open editor for the role is brought to the front instead of opening a
						// second one.
						if ( _openUIEditors.ContainsKey( node.Role ) && !_openUIEditors[node.Role].IsDisposed )
						{
							_parent.ShowForm( _openUIEditors[node.Role] );
						}
						else
						{
							OptionSetEditor editor = new OptionSetEditor( _parent, node.Role );
							_openUIEditors[node.Role] = editor;
							_parent.ShowForm( editor );
						}
					}
				}
			} );
		}

		/// <summary> Imports the application settings form as xml. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void importToolStripMenuItem_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate()
			{
				if ( !( _treeView.SelectedNodes[0] is RoleNode ) ) return;
				OpenFileDialog ofd = new OpenFileDialog();
				ofd.InitialDirectory = UiState.GetStateItem( this, "ImportInitialDir" );
				ofd.Title = "Select an option set (*.xml)";
				ofd.Filter = "Xml Files (*.xml)|*.xml";
				if ( ofd.ShowDialog() != DialogResult.OK ) return;
				UiState.SaveStateItem( this, "ImportInitialDir", Path.GetDirectoryName( ofd.FileName ) );
				XmlDocument tempOptionSet = new XmlDocument();
				tempOptionSet.Load( ofd.FileName );
				foreach ( RoleNode node in _treeView.SelectedNodes )
				{
					// A fresh document per role, so the roles do not share one option set
					// instance.
					node.Role.OptionSet = new XmlDocument();
					// ImportNode with deep copy is required because the loaded element belongs to
					// another XmlDocument and cannot be appended directly.
					node.Role.OptionSet.AppendChild( node.Role.OptionSet.ImportNode( tempOptionSet.DocumentElement, true ) );
				}
				RefreshContents();
			} );
		}

		/// <summary> Exports the application settings from editor to xml. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void exportToolStripMenuItem_Click( object sender, EventArgs e )
		{
			UIRunFunction( delegate()
			{
				if ( !( _treeView.SelectedNodes[0] is RoleNode ) ) return;
				// Persists pending editor state before the option set is read for export.
				_parent.RaisePersist();
				// Only the first selected role is exported.
				XmlDocument optionSet = ( (RoleNode)_treeView.SelectedNodes[0] ).Role.OptionSet;
				if ( optionSet == null )
				{
					MessageBox.Show( "Role has no option set...", MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error );
					return;
				}
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.InitialDirectory = UiState.GetStateItem( this, "DefaultOptionSetExportDir" );
				sfd.Title = "Please select a place to save the option set:";
				sfd.Filter = "Xml Files (*.xml)|*.xml";
				sfd.AddExtension = true;
				if ( sfd.ShowDialog() != DialogResult.OK ) return;
				UiState.SaveStateItem( this, "DefaultOptionSetExportDir", Path.GetDirectoryName( sfd.FileName ) );
				System.Xml.XmlWriterSettings xws = new System.Xml.XmlWriterSettings();
				// The true argument makes the writer emit a UTF-8 byte order mark.
				xws.Encoding = new System.Text.UTF8Encoding( true );
				xws.OmitXmlDeclaration = false;
				xws.Indent = true;
				System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create( sfd.FileName, xws );
				optionSet.Save( xw );
				// Closing the writer flushes and releases the file. It is not reached if Save
				// throws.
				xw.Close();
			} );
		}

		/// <summary> Makes the selected tables hidden in the mobile database. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _makeHiddenToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( !( _treeView.SelectedNodes[0] is RoleTableNode ) ) return;
			foreach ( RoleTableNode node in _treeView.SelectedNodes )
			{
				// A leading "$" on the friendly name marks the table as hidden on mobile. The
				// check stops a second "$" from being added to a name that is already hidden.
				if ( !node.Role.FriendlyName.StartsWith( "$" ) )
					node.Role.FriendlyName = "$" + node.Role.FriendlyName;
			}
			RefreshContents();
		}

		/// <summary> Unhides the selected tables in the mobile database. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _unhideToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( !( _treeView.SelectedNodes[0] is RoleTableNode ) ) return;
			foreach ( RoleTableNode node in _treeView.SelectedNodes )
			{
				// TrimStart removes every leading "$", not just one. For example, "$$Roads"
				// becomes "Roads".
				node.Role.FriendlyName = node.Role.FriendlyName.TrimStart( new char[] { '$' } );
			}
			RefreshContents();
		}

		/// <summary> Deletes the selected forms from their tables. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _removeFormToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( !( _treeView.SelectedNodes[0] is RoleFormNode ) ) return;
			List<RoleTableNode> nodes = new List<RoleTableNode>();
			foreach ( RoleFormNode node in _treeView.SelectedNodes )
			{
				( (RoleTableNode)node.Parent ).Role.Forms.RemoveForm( node.Form );
				// A table node is added once per removed form. Refreshing it more than once has no
				// further effect.
				nodes.Add( (RoleTableNode)node.Parent );
			}
			foreach ( RoleTableNode node in nodes )
			{
				node.RefreshContents();
			}
			_parent.ValidateSolution();
		}

		/// <summary> Sets the default form for a table based on the selected form. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _setAsDefaultToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( !( _treeView.SelectedNodes[0] is RoleFormNode ) ) return;
			// Only the first selected form becomes the default.
			RoleFormNode node = (RoleFormNode)_treeView.SelectedNodes[0];
			( (RoleTableNode)node.Parent ).Role.Forms.DefaultForm = node.Form;
			( (RoleTableNode)node.Parent ).RefreshContents();
		}

		/// <summary> Opens the forms generator. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _generateFormsToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( _treeView.SelectedNodes.Count == 0 || !( _treeView.SelectedNodes[0] is RoleTableNode ) ) return;
			List<TableRole> roles = new List<TableRole>();
			List<NodeBase> nodes = new List<NodeBase>();
			foreach ( RoleTableNode node in _treeView.SelectedNodes )
			{
				nodes.Add( node );
				roles.Add( node.Role );
			}
			// Form previews are paused while the modal generator is open. The finally block
			// resumes them on every path, including the early return on Cancel.
			_parent.PauseFormPreviewUpdates();

			FormsGeneratorForm fgf = null;
			DialogResult result;
			try
			{
				// create the forms generator
				fgf = new FormsGeneratorForm( roles, new RetrieveWrapperEventHandler( _parent.FindWrapper ) );
				// show it
				result = fgf.ShowDialog();
				if ( result == DialogResult.Cancel ) return;
			}
			finally
			{
				_parent.ResumeFormPreviewUpdates();
			}
			// The forms explorer and the affected table nodes are refreshed only when the dialog
			// was not cancelled.
			_parent.RefreshFormsExplorer();
			foreach ( NodeBase node in nodes )
				node.RefreshContents();
		}

		/// <summary> Checks to see if a table is an own table before exposing the remove table button. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event args associated with the event. </param>
		private void _roleTableContextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			// The z-order items and their separator are hidden unless every selected node can be
			// moved.
			bool enableZ = EnableZOrderMove;
			_zorderToolStripSeparator.Visible = enableZ;
			_moveDownToolStripMenuItem.Visible = enableZ;
			_moveUpToolStripMenuItem.Visible = enableZ;

			// check to see if the table is removable..
			bool enabled = false;
			foreach ( TreeNode node in _treeView.SelectedNodes )
			{
				if ( node is RoleTableNode )
					enabled |= ( (RoleTableNode)node ).Role.ParentRole.ParentRole.Name != "Default";
			}
			_removeTableToolStripMenuItem4.Enabled = enabled;
		}

		/// <summary> Moves a table down in the Z-order for the selected table (assuming enough tables precede it in the list to do so). </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _moveUpToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( !EnableZOrderMove ) return;
			SortedList<int, ITable> tables = new SortedList<int, ITable>();
			foreach ( RoleTableNode row in _treeView.SelectedNodes )
			{
				// SortedList keeps the keys in ascending z-index order, so Keys[0] is the topmost
				// selected table and the last key is the bottommost one.
				tables.Add( row.Role.Table.Database.TransferDef.ZOrder.IndexOf( row.Role.Table ), row.Role.Table );
			}
			// If the topmost selected table is already at index 0, nothing moves. This keeps the
			// spacing between the selected tables instead of squeezing them together at the top.
			if ( tables.Keys[0] == 0 ) return;
			// Ascending order means each table moves into a slot that no selected table still
			// needs. For example, tables at 3 and 4 become 2 and 3.
			foreach ( KeyValuePair<int, ITable> kvp in tables )
			{
				kvp.Value.Database.TransferDef.SetZPosition( kvp.Value, kvp.Key - 1 );
			}
			RefreshContents();
		}

		/// <summary> Moves a table up in the Z-order for the selected table (assuming enough tables follow it in the list to do so). </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _moveDownToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( !EnableZOrderMove ) return;
			SortedList<int, ITable> tables = new SortedList<int, ITable>();
			foreach ( RoleTableNode row in _treeView.SelectedNodes )
			{
				tables.Add( row.Role.Table.Database.TransferDef.ZOrder.IndexOf( row.Role.Table ), row.Role.Table );
			}
			// If the bottommost selected table is already last in the z-order, the whole group
			// stays put, for the same reason as in move up.
			if ( tables.Keys[tables.Count - 1] == tables.Values[tables.Count - 1].Database.TransferDef.ZOrder.Count - 1 ) return;
			// Descending order so the lowest selected table moves first. Tables at 3 and 4 become
			// 4 and 5 without the second move undoing the first.
			for ( int i = tables.Count - 1; i >= 0; i-- )
			{
				KeyValuePair<int, ITable> kvp = new KeyValuePair<int, ITable>( tables.Keys[i], tables.Values[i] );
				kvp.Value.Database.TransferDef.SetZPosition( kvp.Value, kvp.Key + 1 );
			}
			RefreshContents();
		}

		/// <summary> Returns true if all of the selected nodes are role tables, and z-order is movable for all of them. </summary>
		private bool EnableZOrderMove
		{
			// Requires a non-empty selection where every node is a role table in the "Default"
			// role and no table is non-spatial. One node that fails any test disables z-order
			// moves for the whole selection.
			get
			{
				if ( _treeView.SelectedNodes.Count == 0 ) return false;
				foreach ( TreeNode node in _treeView.SelectedNodes )
				{
					if ( !( node is RoleTableNode ) )
						return false;
				}
				foreach ( RoleTableNode node in _treeView.SelectedNodes )
				{
					if ( node.Role.ParentRole.ParentRole.Name != "Default" )
						return false;
					if ( node.Role.Table.Type == GeoDbTableType.gdbNonSpatial )
						return false;
				}
				return true;
			}
		}

		/// <summary> Cascades the view/edit of the selected forms. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _editFormToolStripMenuItem_Click( object sender, EventArgs e )
		{
			foreach ( TreeNode node in _treeView.SelectedNodes )
			{
				// Stops at the first node that is not a role form.
				if ( !( node is RoleFormNode ) ) return;
				_parent.FindAndSelectForm( ( (RoleFormNode)node ).TableRole.Forms.FormsLibrary.Name, ( (RoleFormNode)node ).Form );
			}
		}

		/// <summary> Triggered when the assign form context menu strip is about to open; opens forms or form libraries. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _assignFormsContextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			// persist the explorer, to update the contents of the forms explorer
			_parent.RaisePersist();

			// populate the dropdown
			_assignFormsContextMenuStrip.Items.Clear();
			// The menu is rebuilt on every opening. Each library becomes a submenu whose items
			// carry their form in Tag.
			foreach ( FormsLibrary library in _parent.TransferDef.FormsLibraries )
			{
				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Image = Resources.Library;
				item.Text = library.Name;
				_assignFormsContextMenuStrip.Items.Add( item );
				foreach ( MidaLiaForm form in library.Forms )
				{
					ToolStripMenuItem formItem = new ToolStripMenuItem( form.Name );
					formItem.Image = Resources.DataForm;
					formItem.Tag = form;
					formItem.Click += new EventHandler( formItem_Click );
					item.DropDownItems.Add( formItem );
				}
			}
		}

		/// <summary> Occurs when a dropdown form name is clicked to assign to the selected table(s). </summary>
		/// <param name="sender"> Object that fired the eevnt. </param>
		/// <param name="e"> Event arguments. </param>
		private void formItem_Click( object sender, EventArgs e )
		{
			MidaLiaForm form = (MidaLiaForm)( (ToolStripItem)sender ).Tag;
			if ( form == null ) return;
			foreach ( TreeNode node in _treeView.SelectedNodes )
			{
				// Returns as soon as a non-table node is found, so the second loop below only ever
				// sees role-table nodes.
				if ( !( node is RoleTableNode ) ) return;
				// Only tables that already have a library and enabled forms from another library
				// trigger the warning. The loop stops at the first such table, so the user sees
				// one prompt for the whole selection.
				if ( ( (RoleTableNode)node ).Role.Forms.FormsLibrary != null && ( (RoleTableNode)node ).Role.Forms.EnabledForms.Length > 0 &&
					( (RoleTableNode)node ).Role.Forms.FormsLibrary != form.FormsLibrary )
				{
					// Cancel aborts the whole assignment. OK leaves the loop and applies the form
					// to every selected table.
					if ( MessageBox.Show( "Warning. Table forms must all be in the same library.\nOne or more tables have forms from another library.\nContinuing will remove existing forms links.", MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel ) == DialogResult.Cancel )
						return;
					else break;
				}
			}

			foreach ( TreeNode node in _treeView.SelectedNodes )
			{
				RoleTableNode roleTableNode = (RoleTableNode)node;
				TableFormCollection tableForms = roleTableNode.Role.Forms;
				// The library is switched before the form name is added, so the name is looked up
				// in the form's own library.
				if ( tableForms.FormsLibrary != form.FormsLibrary )
					tableForms.FormsLibrary = form.FormsLibrary;
				tableForms.AddForm( form.Name );
			}
			_parent.ValidateSolution();
			RefreshContents();
		}

		/// <summary> Triggered when the add table context menu strip is about to open; opens add table dropdown items. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _addTableContextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			// populate the dropdown
			_addTableContextMenuStrip.Items.Clear();
			foreach ( Database database in _parent.TransferDef.ExportDatabases )
			{
				ToolStripMenuItem item = new ToolStripMenuItem( database.CPName );
				item.Image = Resources.database;
				_addTableContextMenuStrip.Items.Add( item );
				foreach ( ITable table in database.ExportTables )
				{
					ToolStripMenuItem tableItem = new ToolStripMenuItem( table.CPName );
					// The item's icon uses the same image index the tree uses for that table type.
					tableItem.Image = _imageList.Images[RoleTableNode.TableTypeToImageIndex( table.Type )];
					tableItem.Tag = table;
					tableItem.Click += new EventHandler( tblItem_Click );
					item.DropDownItems.Add( tableItem );
				}
			}
		}

		/// <summary> Occurs when a dropdown table name is clicked to add it to the selected role(s). </summary>
		/// <param name="sender"> Object that fired the eevnt. </param>
		/// <param name="e"> Event arguments. </param>
		private void tblItem_Click( object sender, EventArgs e )
		{
			foreach ( TreeNode node in _treeView.SelectedNodes )
			{
				if ( node is RoleNode )
				{
					( (RoleNode)node ).Role.Add( (ITable)( (ToolStripItem)sender ).Tag );
				}
			}
			RefreshContents();
		}

		/// <summary> Triggered when the role context menu strip is about to open; hides or shows the add table option. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments.</param>
		private void _roleContextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			// Add Table is hidden only when every selected node is the "Default" role. If any
			// non-role node is selected, the method returns and leaves visibility as it was.
			bool defaultRole = true;
			foreach ( TreeNode node in _treeView.SelectedNodes )
			{
				if ( !( node is RoleNode ) ) return;
				if ( !( (RoleNode)node ).Role.Name.Equals( "Default" ) )
				{
					defaultRole = false;
					break;
				}
			}
			_addTableToolStripMenuItem.Visible = !defaultRole;
			_addTableSeparator.Visible = !defaultRole;
		}

		/// <summary> Deselects all other nodes when the explorer is entered. </summary>
		/// <param name="sender"> Object that fired the event. </param>
		/// <param name="e"> Event arguments. </param>
		private void RoleExplorer_Enter( object sender, EventArgs e )
		{
			// A null event argument is passed. The handler reads only the current selection, so
			// this re-announces it to the parent when the pane gains focus.
			_treeView_SelectionChanged( sender, null );
		}

		/// <summary> Deselects all table view nodes in the explorer. </summary>
		public void Deselect()
		{
			_treeView.SelectedNodes.Clear();
		}

		/// <summary> Finds the specified node and expands to it. </summary>
		/// <param name="roleObject"> The node to search for and expand to. </param>
		public void FindAndSelect( object roleObject )
		{
			// Only roles at the top level and tables one level below them are searched. If nothing
			// matches, the selection is left unchanged.
			TreeNode selNode = null;
			if ( roleObject is Role )
			{
				foreach ( TreeNode roleNode in _treeView.Nodes )
				{
					if ( roleNode is RoleNode && ( (RoleNode)roleNode ).Role == roleObject )
					{
						selNode = roleNode;
						break;
					}
				}
			}
			else if ( roleObject is TableRole )
			{
				bool found = false;
				foreach ( TreeNode roleNode in _treeView.Nodes )
				{
					foreach ( TreeNode tableNode in roleNode.Nodes )
					{
						if ( tableNode is RoleTableNode && ( (RoleTableNode)tableNode ).Role == roleObject )
						{
							selNode = tableNode;
							found = true;
							break;
						}
					}
					if ( found ) break;
				}
			}
			if ( selNode != null )
			{
				_treeView.SelectedNodes.Clear();
				_treeView.SelectedNodes.Add( selNode );
				_treeView.ExpandToSelectedNodes();
			}
		}

		/// <summary> Clean up any resources being used. </summary>
		/// <param name="disposing"> true if managed resources should be disposed; otherwise, false. </param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> Required method for Designer support. </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RoleExplorer ) );
			this._treeView = new CodersLab.Windows.Controls.TreeView();
			this._imageList = new System.Windows.Forms.ImageList( this.components );
			this._rolesContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this._addRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._roleContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.propertiesToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this._addTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._addTableContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this._addTableSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.addRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.uISettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this._roleTableContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this._removeTableToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this._propertiesToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this._generateFormsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.assignFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._assignFormsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._makeHiddenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._unhideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._zorderToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this._moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._roleFormContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
			this._setAsDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._removeFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._editFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._rolesContextMenuStrip.SuspendLayout();
			this._roleContextMenuStrip.SuspendLayout();
			this._roleTableContextMenuStrip.SuspendLayout();
			this._roleFormContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _treeView
			// 
			this._treeView.AllowDrop = true;
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.FullRowSelect = true;
			this._treeView.ImageIndex = 0;
			this._treeView.ImageList = this._imageList;
			this._treeView.Location = new System.Drawing.Point( 0, 0 );
			this._treeView.Name = "_treeView";
			this._treeView.SelectedImageIndex = 0;
			this._treeView.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			this._treeView.SelectionMode = CodersLab.Windows.Controls.TreeViewSelectionMode.MultiSelectSameLevel;
			this._treeView.Size = new System.Drawing.Size( 284, 264 );
			this._treeView.TabIndex = 0;
			this._treeView.SelectionChanged += new System.Windows.Forms.TreeViewEventHandler( this._treeView_SelectionChanged );
			this._treeView.DragLeave += new System.EventHandler( this._treeView_DragLeave );
			this._treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler( this._treeView_BeforeExpand );
			this._treeView.DragOver += new System.Windows.Forms.DragEventHandler( this._treeView_DragOver );
			this._treeView.DoubleClick += new System.EventHandler( this._propertiesToolStripMenuItem5_Click );
			this._treeView.DragDrop += new System.Windows.Forms.DragEventHandler( this._treeView_DragDrop );
			this._treeView.DragEnter += new System.Windows.Forms.DragEventHandler( this._treeView_DragEnter );
			this._treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler( this._treeView_ItemDrag );
			this._treeView.Click += new System.EventHandler( this._treeView_Click );
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "_imageList.ImageStream" ) ) );
			this._imageList.TransparentColor = System.Drawing.Color.Transparent;
			this._imageList.Images.SetKeyName( 0, "ctdf.ico" );
			this._imageList.Images.SetKeyName( 1, "database.png" );
			this._imageList.Images.SetKeyName( 2, "folder.png" );
			this._imageList.Images.SetKeyName( 3, "profile.png" );
			this._imageList.Images.SetKeyName( 4, "FormsLibrary.ico" );
			this._imageList.Images.SetKeyName( 5, "table.png" );
			this._imageList.Images.SetKeyName( 6, "attribute.png" );
			this._imageList.Images.SetKeyName( 7, "DataForm.ico" );
			this._imageList.Images.SetKeyName( 8, "imagery.png" );
			this._imageList.Images.SetKeyName( 9, "Add.ico" );
			this._imageList.Images.SetKeyName( 10, "PointLayer.ico" );
			this._imageList.Images.SetKeyName( 11, "line.ico" );
			this._imageList.Images.SetKeyName( 12, "polygonLayer.ico" );
			// 
			// _rolesContextMenuStrip
			// 
			this._rolesContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this._addRoleToolStripMenuItem} );
			this._rolesContextMenuStrip.Name = "_rolesContextMenuStrip";
			this._rolesContextMenuStrip.Size = new System.Drawing.Size( 123, 26 );
			// 
			// _addRoleToolStripMenuItem
			// 
			this._addRoleToolStripMenuItem.Image = Resources.addProfile;
			this._addRoleToolStripMenuItem.Name = "_addRoleToolStripMenuItem";
			this._addRoleToolStripMenuItem.Size = new System.Drawing.Size( 122, 22 );
			this._addRoleToolStripMenuItem.Text = "Add Role";
			this._addRoleToolStripMenuItem.Click += new System.EventHandler( this.addRoleToolStripMenuItem_Click );
			// 
			// _roleContextMenuStrip
			// 
			this._roleContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.propertiesToolStripMenuItem4,
			this.toolStripSeparator6,
			this._addTableToolStripMenuItem,
			this._addTableSeparator,
			this.addRoleToolStripMenuItem,
			this.copyToolStripMenuItem,
			this.removeToolStripMenuItem3,
			this.toolStripSeparator5,
			this.uISettingsToolStripMenuItem} );
			this._roleContextMenuStrip.Name = "_roleContextMenuStrip";
			this._roleContextMenuStrip.Size = new System.Drawing.Size( 181, 154 );
			this._roleContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this._roleContextMenuStrip_Opening );
			// 
			// propertiesToolStripMenuItem4
			// 
			this.propertiesToolStripMenuItem4.Image = Resources.properties;
			this.propertiesToolStripMenuItem4.Name = "propertiesToolStripMenuItem4";
			this.propertiesToolStripMenuItem4.Size = new System.Drawing.Size( 180, 22 );
			this.propertiesToolStripMenuItem4.Text = "Properties";
			this.propertiesToolStripMenuItem4.Click += new System.EventHandler( this._propertiesToolStripMenuItem5_Click );
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size( 177, 6 );
			// 
			// _addTableToolStripMenuItem
			// 
			this._addTableToolStripMenuItem.DropDown = this._addTableContextMenuStrip;
			this._addTableToolStripMenuItem.Name = "_addTableToolStripMenuItem";
			this._addTableToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
			this._addTableToolStripMenuItem.Text = "Add Table";
			// 
			// _addTableContextMenuStrip
			// 
			this._addTableContextMenuStrip.Name = "_addTableContextMenuStrip";
			this._addTableContextMenuStrip.OwnerItem = this._addTableToolStripMenuItem;
			this._addTableContextMenuStrip.Size = new System.Drawing.Size( 61, 4 );
			this._addTableContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this._addTableContextMenuStrip_Opening );
			// 
			// _addTableSeparator
			// 
			this._addTableSeparator.Name = "_addTableSeparator";
			this._addTableSeparator.Size = new System.Drawing.Size( 177, 6 );
			// 
			// addRoleToolStripMenuItem
			// 
			this.addRoleToolStripMenuItem.Image = Resources.addProfile;
			this.addRoleToolStripMenuItem.Name = "addRoleToolStripMenuItem";
			this.addRoleToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
			this.addRoleToolStripMenuItem.Text = "Add Role";
			this.addRoleToolStripMenuItem.Click += new System.EventHandler( this.addRoleToolStripMenuItem_Click );
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Image = Resources.copyProfile;
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
			this.copyToolStripMenuItem.Text = "Copy Role";
			this.copyToolStripMenuItem.Click += new System.EventHandler( this.copyToolStripMenuItem_Click );
			// 
			// removeToolStripMenuItem3
			// 
			this.removeToolStripMenuItem3.Image = Resources.removeProfile;
			this.removeToolStripMenuItem3.Name = "removeToolStripMenuItem3";
			this.removeToolStripMenuItem3.Size = new System.Drawing.Size( 180, 22 );
			this.removeToolStripMenuItem3.Text = "Remove Role";
			this.removeToolStripMenuItem3.Click += new System.EventHandler( this.removeToolStripMenuItem3_Click );
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size( 177, 6 );
			// 
			// uISettingsToolStripMenuItem
			// 
			this.uISettingsToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.editToolStripMenuItem,
			this.importToolStripMenuItem1,
			this.exportToolStripMenuItem1} );
			this.uISettingsToolStripMenuItem.Image = Resources.Add;
			this.uISettingsToolStripMenuItem.Name = "uISettingsToolStripMenuItem";
			this.uISettingsToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
			this.uISettingsToolStripMenuItem.Text = "Application Settings";
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size( 110, 22 );
			this.editToolStripMenuItem.Text = "Edit";
			this.editToolStripMenuItem.Click += new System.EventHandler( this._editUIToolStripMenuItem_Click );
			// 
			// importToolStripMenuItem1
			// 
			this.importToolStripMenuItem1.Name = "importToolStripMenuItem1";
			this.importToolStripMenuItem1.Size = new System.Drawing.Size( 110, 22 );
			this.importToolStripMenuItem1.Text = "Import";
			this.importToolStripMenuItem1.Click += new System.EventHandler( this.importToolStripMenuItem_Click );
			// 
			// exportToolStripMenuItem1
			// 
			this.exportToolStripMenuItem1.Name = "exportToolStripMenuItem1";
			this.exportToolStripMenuItem1.Size = new System.Drawing.Size( 110, 22 );
			this.exportToolStripMenuItem1.Text = "Export";
			this.exportToolStripMenuItem1.Click += new System.EventHandler( this.exportToolStripMenuItem_Click );
			// 
			// _roleTableContextMenuStrip
			// 
			this._roleTableContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this._removeTableToolStripMenuItem4,
			this._propertiesToolStripMenuItem5,
			this.toolStripSeparator3,
			this._generateFormsToolStripMenuItem,
			this.assignFormToolStripMenuItem,
			this.toolStripSeparator2,
			this._makeHiddenToolStripMenuItem,
			this._unhideToolStripMenuItem,
			this._zorderToolStripSeparator,
			this._moveUpToolStripMenuItem,
			this._moveDownToolStripMenuItem} );
			this._roleTableContextMenuStrip.Name = "_roleTableContextMenuStrip";
			this._roleTableContextMenuStrip.Size = new System.Drawing.Size( 192, 198 );
			this._roleTableContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this._roleTableContextMenuStrip_Opening );
			// 
			// _removeTableToolStripMenuItem4
			// 
			this._removeTableToolStripMenuItem4.Image = Resources.removeTable;
			this._removeTableToolStripMenuItem4.Name = "_removeTableToolStripMenuItem4";
			this._removeTableToolStripMenuItem4.Size = new System.Drawing.Size( 191, 22 );
			this._removeTableToolStripMenuItem4.Text = "Remove";
			this._removeTableToolStripMenuItem4.Click += new System.EventHandler( this._removeTableToolStripMenuItem4_Click );
			// 
			// _propertiesToolStripMenuItem5
			// 
			this._propertiesToolStripMenuItem5.Image = Resources.properties;
			this._propertiesToolStripMenuItem5.Name = "_propertiesToolStripMenuItem5";
			this._propertiesToolStripMenuItem5.Size = new System.Drawing.Size( 191, 22 );
			this._propertiesToolStripMenuItem5.Text = "Properties";
			this._propertiesToolStripMenuItem5.Click += new System.EventHandler( this._propertiesToolStripMenuItem5_Click );
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size( 188, 6 );
			// 
			// _generateFormsToolStripMenuItem
			// 
			this._generateFormsToolStripMenuItem.Image = ( (System.Drawing.Image)( resources.GetObject( "_generateFormsToolStripMenuItem.Image" ) ) );
			this._generateFormsToolStripMenuItem.Name = "_generateFormsToolStripMenuItem";
			this._generateFormsToolStripMenuItem.Size = new System.Drawing.Size( 191, 22 );
			this._generateFormsToolStripMenuItem.Text = "Generate Form(s)";
			this._generateFormsToolStripMenuItem.Click += new System.EventHandler( this._generateFormsToolStripMenuItem_Click );
			// 
			// assignFormToolStripMenuItem
			// 
			this.assignFormToolStripMenuItem.DropDown = this._assignFormsContextMenuStrip;
			this.assignFormToolStripMenuItem.Name = "assignFormToolStripMenuItem";
			this.assignFormToolStripMenuItem.Size = new System.Drawing.Size( 191, 22 );
			this.assignFormToolStripMenuItem.Text = "Assign Form";
			// 
			// _assignFormsContextMenuStrip
			// 
			this._assignFormsContextMenuStrip.Name = "_assignFormsContextMenuStrip";
			this._assignFormsContextMenuStrip.OwnerItem = this.assignFormToolStripMenuItem;
			this._assignFormsContextMenuStrip.Size = new System.Drawing.Size( 61, 4 );
			this._assignFormsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this._assignFormsContextMenuStrip_Opening );
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size( 188, 6 );
			// 
			// _makeHiddenToolStripMenuItem
			// 
			this._makeHiddenToolStripMenuItem.Name = "_makeHiddenToolStripMenuItem";
			this._makeHiddenToolStripMenuItem.Size = new System.Drawing.Size( 191, 22 );
			this._makeHiddenToolStripMenuItem.Text = "Hide (on mobile)";
			this._makeHiddenToolStripMenuItem.Click += new System.EventHandler( this._makeHiddenToolStripMenuItem_Click );
			// 
			// _unhideToolStripMenuItem
			// 
			this._unhideToolStripMenuItem.Name = "_unhideToolStripMenuItem";
			this._unhideToolStripMenuItem.Size = new System.Drawing.Size( 191, 22 );
			this._unhideToolStripMenuItem.Text = "Unhide (on mobile)";
			this._unhideToolStripMenuItem.Click += new System.EventHandler( this._unhideToolStripMenuItem_Click );
			// 
			// _zorderToolStripSeparator
			// 
			this._zorderToolStripSeparator.Name = "_zorderToolStripSeparator";
			this._zorderToolStripSeparator.Size = new System.Drawing.Size( 188, 6 );
			// 
			// _moveUpToolStripMenuItem
			// 
			this._moveUpToolStripMenuItem.Name = "_moveUpToolStripMenuItem";
			this._moveUpToolStripMenuItem.Size = new System.Drawing.Size( 191, 22 );
			this._moveUpToolStripMenuItem.Text = "Move Up (Z-Order)";
			this._moveUpToolStripMenuItem.Click += new System.EventHandler( this._moveUpToolStripMenuItem_Click );
			// 
			// _moveDownToolStripMenuItem
			// 
			this._moveDownToolStripMenuItem.Name = "_moveDownToolStripMenuItem";
			this._moveDownToolStripMenuItem.Size = new System.Drawing.Size( 191, 22 );
			this._moveDownToolStripMenuItem.Text = "Move Down (Z-Order)";
			this._moveDownToolStripMenuItem.Click += new System.EventHandler( this._moveDownToolStripMenuItem_Click );
			// 
			// _roleFormContextMenuStrip
			// 
			this._roleFormContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this._setAsDefaultToolStripMenuItem,
			this._removeFormToolStripMenuItem,
			this.toolStripSeparator1,
			this._editFormToolStripMenuItem} );
			this._roleFormContextMenuStrip.Name = "_roleFormContextMenuStrip";
			this._roleFormContextMenuStrip.Size = new System.Drawing.Size( 146, 76 );
			// 
			// _setAsDefaultToolStripMenuItem
			// 
			this._setAsDefaultToolStripMenuItem.Name = "_setAsDefaultToolStripMenuItem";
			this._setAsDefaultToolStripMenuItem.Size = new System.Drawing.Size( 145, 22 );
			this._setAsDefaultToolStripMenuItem.Text = "Set as Default";
			this._setAsDefaultToolStripMenuItem.Click += new System.EventHandler( this._setAsDefaultToolStripMenuItem_Click );
			// 
			// _removeFormToolStripMenuItem
			// 
			this._removeFormToolStripMenuItem.Image = Resources.removeTable;
			this._removeFormToolStripMenuItem.Name = "_removeFormToolStripMenuItem";
			this._removeFormToolStripMenuItem.Size = new System.Drawing.Size( 145, 22 );
			this._removeFormToolStripMenuItem.Text = "Remove";
			this._removeFormToolStripMenuItem.Click += new System.EventHandler( this._removeFormToolStripMenuItem_Click );
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size( 142, 6 );
			// 
			// _editFormToolStripMenuItem
			// 
			this._editFormToolStripMenuItem.Name = "_editFormToolStripMenuItem";
			this._editFormToolStripMenuItem.Size = new System.Drawing.Size( 145, 22 );
			this._editFormToolStripMenuItem.Text = "View / Edit";
			this._editFormToolStripMenuItem.Click += new System.EventHandler( this._editFormToolStripMenuItem_Click );
			// 
			// RoleExplorer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 284, 264 );
			this.Controls.Add( this._treeView );
			this.HideOnClose = true;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "RoleExplorer";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
			this.TabText = "UI and Display";
			this.Text = "UI & Display";
			this.Enter += new System.EventHandler( this.RoleExplorer_Enter );
			this._rolesContextMenuStrip.ResumeLayout( false );
			this._roleContextMenuStrip.ResumeLayout( false );
			this._roleTableContextMenuStrip.ResumeLayout( false );
			this._roleFormContextMenuStrip.ResumeLayout( false );
			this.ResumeLayout( false );
		}
	}
}
