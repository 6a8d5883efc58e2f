/*
 * Builds the explorer tree from the transfer definition held by the DatabaseExplorer form. Each
 * node class sets its text, image index and the form's context menu, then rebuilds its children
 * from the model in RefreshContents. Constructors call RefreshContents, so creating the root
 * TransferDefNode builds the whole subtree recursively, except AvailableTablesNode, which loads on
 * first expand. PropertyObject returns the model object for a node, or null for grouping nodes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.Project.Selection;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchangeUI.Editor
{
	// ReSharper disable once InconsistentNaming
	internal class TransferDefNode : NodeBase, ISpatialXformableNode
	{
		public const string SELECTION_TEMPLATES_NAME = "Selection Templates";
		/// <summary>
		/// Text of the plain TreeNode children added by TransferDefNode; these are not NodeBase, so
		/// ExpandAndReturnSelected skips them.
		/// </summary>
		public const string FORMS_NODE_NAME = "Forms Libraries";
		public const string ROLES_NODE_NAME = "UI & Display";

		private readonly DatabaseExplorer _parentForm;

		public TransferDefNode(DatabaseExplorer parentForm)
		{
			_parentForm = parentForm;
			Text = "Solution";
			ImageIndex = 0;
			ContextMenuStrip = _parentForm._transferDefContextMenuStrip;
			RefreshContents();
			// Expands after the children exist so the first level is visible at once.
			Expand();
		}

		public override void RefreshContents()
		{
			// Clearing first keeps repeated refreshes from duplicating children; the spatial
			// transformation node is added first and only when one exists.
			Nodes.Clear();

			if (_parentForm._parent.TransferDef.SpatialTransformation != null)
			{
				Nodes.Add(new SpatialTransformationNode(_parentForm, _parentForm._parent.TransferDef));
			}

			Nodes.Add(new DatabasesNode(_parentForm));
			Nodes.Add(new FilterTemplatesNode(_parentForm));
			// Both the image index and the selected image index are 2.
			Nodes.Add(new TreeNode(FORMS_NODE_NAME, 2, 2) { ContextMenuStrip = _parentForm._openContextMenuStrip });
			Nodes.Add(new TreeNode(ROLES_NODE_NAME, 2, 2) { ContextMenuStrip = _parentForm._openContextMenuStrip });
		}

		public override object PropertyObject
		{
			// A new wrapper is created on every read.
			get { return new TransferDefPropertyWrapper(_parentForm._parent); }
		}

		public ISpatialXformable SpatialXformable
		{
			// The transfer definition is the transformation owner for the root node.
			get { return _parentForm._parent.TransferDef; }
		}
	}

	// ReSharper disable once InconsistentNaming
	internal class SpatialTransformationNode : NodeBase
	{
		private readonly DatabaseExplorer _parentForm;
		private readonly ISpatialXformable _parent;

		/// <summary>
		/// The owner may be the transfer definition, a Database or an ITable, as passed by the
		/// nodes in this file.
		/// </summary>
		public ISpatialXformable TransformationOwner
		{
			get { return _parent; }
		}


		public SpatialTransformationNode(DatabaseExplorer parentForm, ISpatialXformable transformationOwner)
		{
			_parentForm = parentForm;
			_parent = transformationOwner;
			ContextMenuStrip = _parentForm._spatialXformContextMenuStrip;
			Text = "Spatial Transformation (DB -> LL/WGS84)";
		}

		public override object PropertyObject
		{
			// Read from the owner on each access, so it reflects a transformation replaced after
			// the node was built.
			get { return _parent.SpatialTransformation; }
		}

		/// <summary>
		/// Leaf node; nothing to rebuild.
		/// </summary>
		public override void RefreshContents()
		{
		}
	}

	internal class FilterTemplatesNode : NodeBase
	{
		private readonly DatabaseExplorer _parentForm;

		public FilterTemplatesNode(DatabaseExplorer parentForm)
		{
			_parentForm = parentForm;
			Text = "Filter Templates";
			ImageIndex = 2;
			ContextMenuStrip = _parentForm._filterTemplatesContextMenuStrip;
			RefreshContents();
		}

		public override void RefreshContents()
		{
			Nodes.Clear();

			// One child per template, in the collection's order.
			foreach (FilterTemplate template in _parentForm._parent.TransferDef.FilterTemplates)
			{
				Nodes.Add(new FilterTemplateNode(_parentForm, template));
			}
		}
	}

	internal class FilterTemplateNode : NodeBase
	{
		private readonly DatabaseExplorer _parentForm;

		public readonly FilterTemplate FilterTemplate;

		public FilterTemplateNode(DatabaseExplorer parentForm, FilterTemplate template)
		{
			_parentForm = parentForm;
			FilterTemplate = template;
			ContextMenuStrip = _parentForm._filterTemplateContextMenuStrip;
			RefreshContents();
		}

		/// <summary>
		/// Builds the label from the template, e.g. Type "X" with placeholder "P" gives "X(P)", and
		/// a null or empty placeholder gives just "X". Call this after editing a template to update
		/// its label.
		/// </summary>
		public override void RefreshContents()
		{
			if (string.IsNullOrEmpty(FilterTemplate.FilterPlaceholderName))
			{
				Text = FilterTemplate.Type;
				return;
			}
			Text = FilterTemplate.Type + "(" + FilterTemplate.FilterPlaceholderName + ")";
		}

		public override object PropertyObject
		{
			get { return FilterTemplate; }
		}
	}

	internal class DatabasesNode : NodeBase
	{
		private readonly DatabaseExplorer _parentForm;

		public DatabasesNode(DatabaseExplorer parentForm)
		{
			_parentForm = parentForm;
			Text = "Databases";
			ImageIndex = 2;
			ContextMenuStrip = _parentForm._databasesContextMenuStrip;
			RefreshContents();
		}

		public override void RefreshContents()
		{
			// Rebuilds one DatabaseNode per database in the transfer definition.
			Nodes.Clear();

			foreach (Database db in _parentForm._parent.TransferDef.Databases)
			{
				Nodes.Add(new DatabaseNode(_parentForm, db));
			}
		}

		public override object PropertyObject
		{
			get { return null; }
		}
	}

	// ReSharper disable once InconsistentNaming
	internal class DatabaseNode : NodeBase, ISpatialXformableNode
	{
		public readonly Database Db;
		public readonly DatabaseExplorer ParentForm;

		public DatabaseNode(DatabaseExplorer parentForm, Database db)
		{
			Db = db;
			// Text comes from the name only here; RefreshContents does not reset it, so a renamed
			// database keeps its old label until the node is recreated.
			Text = db.Name;
			ParentForm = parentForm;
			ImageIndex = 1;
			ContextMenuStrip = parentForm._databaseContextMenuStrip;
			RefreshContents();
		}

		/// <summary>
		/// Children are flattened in this order: the optional spatial transformation, then tables,
		/// then raster layers.
		/// </summary>
		public override void RefreshContents()
		{
			Nodes.Clear();

			if (Db.SpatialTransformation != null)
			{
				Nodes.Add(new SpatialTransformationNode(ParentForm, Db));
			}

			foreach (ITable tbl in Db.Tables)
			{
				Nodes.Add(new TableNode(ParentForm, tbl));
			}

			foreach (IRasterLayer raster in Db.RasterLayers)
			{
				Nodes.Add(new RasterDatasetNode(ParentForm, raster));
			}
		}

		public override object PropertyObject
		{
			get { return Db; }
		}

		public ISpatialXformable SpatialXformable
		{
			get { return Db; }
		}
	}

	// ReSharper disable once InconsistentNaming
	internal class TablesNode : NodeBase
	{
		public readonly DatabaseExplorer ParentForm;
		public readonly Database Db;

		/// <summary>
		/// Lists the same tables and rasters as DatabaseNode, but under a grouping label and
		/// without the spatial transformation node.
		/// </summary>
		public TablesNode(DatabaseExplorer parentForm, Database db)
		{
			Db = db;
			Text = "Tables / Layers";
			ImageIndex = 2;
			ParentForm = parentForm;
			ContextMenuStrip = ParentForm._tablesContextMenuStrip;
			RefreshContents();
		}

		public override void RefreshContents()
		{
			Nodes.Clear();

			foreach (var tbl in Db.Tables)
			{
				Nodes.Add(new TableNode(ParentForm, tbl));
			}
			
			foreach (var raster in Db.RasterLayers)
			{
				Nodes.Add(new RasterDatasetNode(ParentForm, raster));
			}
		}

		public override object PropertyObject
		{
			get { return null; }
		}
	}

	internal class TableNode : NodeBase, ISpatialXformableNode
	{
		public readonly ITable Tbl;
		private readonly DatabaseExplorer _parentForm;

		public TableNode(DatabaseExplorer parentForm, ITable tbl)
		{
			Tbl = tbl;
			Text = Tbl.Name;
			ImageIndex = 5;
			_parentForm = parentForm;
			ContextMenuStrip = parentForm._tableContextMenuStrip;
			RefreshContents();
		}

		public override void RefreshContents()
		{
			Nodes.Clear();

			// A table's children are its optional transformation followed by its attributes
			// directly, without an AttributesNode group.
			if (Tbl.SpatialTransformation != null)
			{
				Nodes.Add(new SpatialTransformationNode(_parentForm, Tbl));
			}

			foreach (var attr in Tbl.Attributes)
			{
				Nodes.Add(new AttributeNode(_parentForm, attr));
			}
		}

		public override object PropertyObject
		{
			get { return Tbl; }
		}

		public ISpatialXformable SpatialXformable
		{
			get { return Tbl; }
		}
	}

	internal class RasterDatasetNode : NodeBase
	{
		public readonly DatabaseExplorer ParentForm;
		public readonly IRasterLayer Raster;

		public RasterDatasetNode(DatabaseExplorer parentForm, IRasterLayer raster)
		{
			Raster = raster;
			Text = raster.Name;
			ImageIndex = 8;
			ParentForm = parentForm;
			ContextMenuStrip = ParentForm._rasterDatasetContextMenuStrip;
			RefreshContents();
		}

		/// <summary>
		/// Rasters have no child nodes.
		/// </summary>
		public override void RefreshContents()
		{
		}

		public override object PropertyObject
		{
			get { return Raster; }
		}
	}

	internal class RelationalCropTablesNode : NodeBase
	{
		public readonly ITable Tbl;

		/// <summary>
		/// Unlike the other nodes, this one takes no form and gets no context menu.
		/// </summary>
		public RelationalCropTablesNode(ITable tbl)
		{
			Tbl = tbl;
			Text = "Relational Cropping Tables";
			ImageIndex = 2;
		}

		public override void RefreshContents()
		{
		}

		public override object PropertyObject
		{
			get { return null; }
		}
	}

	internal class AttributesNode : NodeBase
	{
		public readonly DatabaseExplorer ParentForm;
		public readonly ITable Tbl;

		public AttributesNode(DatabaseExplorer parentForm, ITable tbl)
		{
			ParentForm = parentForm;
			Tbl = tbl;
			Text = "Attributes";
			ImageIndex = 2;
			RefreshContents();
		}

		/// <summary>
		/// Rebuilds one AttributeNode per attribute of the table.
		/// </summary>
		public override void RefreshContents()
		{
			Nodes.Clear();

			foreach (var attr in Tbl.Attributes)
			{
				Nodes.Add(new AttributeNode(ParentForm, attr));
			}
		}

		public override object PropertyObject
		{
			get { return null; }
		}
	}

	internal class AttributeNode : NodeBase
	{
		public readonly DatabaseExplorer ParentForm;
		public readonly IAttribute Attr;

		public AttributeNode(DatabaseExplorer parentForm, IAttribute attr)
		{
			ParentForm = parentForm;
			Attr = attr;
			Text = attr.Name;
			ImageIndex = 6;
			ContextMenuStrip = parentForm._attributeContextMenuStrip;
			RefreshContents();
		}

		public override void RefreshContents()
		{
		}

		public override object PropertyObject
		{
			get { return Attr; }
		}
	}

	internal class AvailableTablesNode : NodeBase
	{
		public readonly DatabaseExplorer ParentForm;
		public readonly Database Db;
		/// <summary>
		/// Set after the first expansion has loaded the real children.
		/// </summary>
		private bool _dug;

		public AvailableTablesNode(DatabaseExplorer parentForm, Database db)
		{
			ParentForm = parentForm;
			Db = db;
			Text = "Available Tables / Layers";
			ImageIndex = 2;
			Nodes.Add("$$$PLACEHOLDER$$$"); // Causes this node to be expandable and allows BeforeExpand to be called later.
		}

		/// <summary>
		/// Loads only on the first expansion; later expansions keep the existing children unless
		/// RefreshContents is called directly.
		/// </summary>
		public override void BeforeExpand()
		{
			if (!_dug)
			{
				RefreshContents();
				_dug = true;
			}
		}

		public override void RefreshContents()
		{
			// Removes the placeholder as well as any previous results.
			Nodes.Clear();
			var names = new List<string>();

			// Keeps only root-level tables whose names Db.Tables does not already contain. The
			// names are collected before any node is added.
			foreach (TableListItem t in Db.AvailableRootLevelTables)
			{
				if (!Db.Tables.Contains(t.Name))
				{
					names.Add(t.Name);
				}
			}

			foreach (var name in names)
			{
				Nodes.Add(new AvailableTableNode(ParentForm, Db, name));
			}
		}

		public override object PropertyObject
		{
			get { return null; }
		}
	}

	internal class AvailableTableNode : NodeBase
	{
		public readonly DatabaseExplorer ParentForm;
		public readonly Database Db;
		public readonly string TableName;

		public AvailableTableNode(DatabaseExplorer parentForm, Database db, string name)
		{
			ParentForm = parentForm;
			Db = db;
			// Name is the key TreeNodeCollection uses for lookups such as Find and ContainsKey;
			// the other node classes set only Text.
			Name = name;
			Text = name;
			ImageIndex = 5;
			// No RefreshContents call; the node has no children.
			ContextMenuStrip = parentForm._availableTableContextMenuStrip;
		}

		public override void RefreshContents()
		{
		}

		public override object PropertyObject
		{
			get { return null; }
		}
	}
}
