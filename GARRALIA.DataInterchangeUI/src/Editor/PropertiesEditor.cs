/*
 * Shows the selected project objects in a docked PropertyGrid, wrapping each model object in the
 * wrapper type the grid should display. SetPropertyObject resets the grid's toolbar, moves the
 * refresh subscription from the outgoing wrappers to the new ones, and assigns the selection.
 * Wrappers that raise RefreshPropertyView make the grid re-read its values through
 * RefreshContents. Every committed edit and every dock change asks the parent container to
 * validate the solution.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project.Selection;
using GARRALIA.Project.UI;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public class PropertiesEditor : DockContentInheritableUtils
	{
        /// <summary>
        /// Toolbar items captured at construction, minus the "Property Pages" button;
        /// SetPropertyObject restores exactly this set each time.
        /// </summary>
        private readonly ReadOnlyCollection<ToolStripItem> _originalToolStripItems;
        private readonly ReadOnlyCollection<ToolStripItem> _controlWrapperItems;

		#region Constructors and Destructors

		internal PropertiesEditor(IEditorContainer parentForm)
		{
			InitializeComponent();
			_parentForm = parentForm;
			// One handler instance, added to and removed from each RuntimePropertyWrapper's
			// RefreshPropertyView so a raised event re-reads the grid.
			_refreshEventHandler = new RefreshPropertyViewEventHandler(RefreshContents);

            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();
            foreach (ToolStripItem stripItem in ToolStrip.Items)
            {
                // The grid's built-in "Property Pages" button is left out by its text, so it
                // disappears once SetPropertyObject rebuilds the toolbar.
                if (stripItem.Text != "Property Pages")
                {
                    toolStripItems.Add(stripItem);
                }
            }

            _originalToolStripItems = toolStripItems.AsReadOnly();
		}

		#endregion

		#region Private Variables

		private readonly IEditorContainer _parentForm;
		private RefreshPropertyViewEventHandler _refreshEventHandler;

		private System.ComponentModel.IContainer components;
		private PropertyGrid propertyGrid1;

		#endregion


		#region Public Methods


        public void SetPropertyObject(List<object> objs)
        {
            // Rebuilds the toolbar from the captured list, dropping anything added since and the
            // "Property Pages" button.
            ToolStrip.Items.Clear();
            ToolStrip.Items.AddRange(new List<ToolStripItem>(_originalToolStripItems).ToArray());

            // Detaches from the wrappers being replaced so they no longer refresh this grid once
            // they leave the selection.
            if (propertyGrid1.SelectedObjects != null)
                foreach (object o in propertyGrid1.SelectedObjects)
                    if (o is RuntimePropertyWrapper)
                        ((RuntimePropertyWrapper)o).RefreshPropertyView -= _refreshEventHandler;

            if (objs.Count == 0)
            {
                propertyGrid1.SelectedObjects = null;
            }
            else
            {
                List<object> newObjs = new List<object>();

                // A null first entry ends the call without assigning a new selection, so the grid
                // keeps its current objects.
                if (objs[0] == null)
                    return;

                // The wrapper kind is chosen from the first entry only, and every entry is cast to
                // that type, so the list must hold a single kind of object; a mixed list throws
                // InvalidCastException at the first mismatch.
                if (objs[0] is Database)
                    foreach (object o in objs)
                        newObjs.Add(new DatabasePropertyWrapper(((Database)o), _parentForm));
                else if (objs[0] is ITable)
                    foreach (object o in objs)
                        newObjs.Add(new TablePropertyWrapper(((ITable)o), _parentForm));
                else if (objs[0] is IAttribute)
                {
                    // Attributes get one wrapper each only when all are TempAttribute; otherwise
                    // the whole set goes into a single AttributePropertyWrapper. For example,
                    // three attributes with one non-temp give the grid one object, not three.
                    bool allAreTemp = true;
                    List<IAttribute> attList = new List<IAttribute>();
                    foreach (object o in objs)
                    {
                        attList.Add((IAttribute)o);
                        allAreTemp &= ((IAttribute)o) is TempAttribute;
                    }
                    if (allAreTemp)
                    {
                        newObjs.Clear();
                        foreach (object o in objs)
                            newObjs.Add(new TempAttributePropertyWrapper(((TempAttribute)o), _parentForm));
                    }
                    else
                    {
                        newObjs.Add(new AttributePropertyWrapper(attList.ToArray(), _parentForm));
                    }
                }
                else if (objs[0] is Role)
                {
                    foreach (object o in objs)
                        newObjs.Add(new RoleWrapper(((Role)o), _parentForm));
                }
                else if (objs[0] is TableRole)
                {
                    foreach (object o in objs)
                        newObjs.Add(new TableRoleWrapper(((TableRole)o), _parentForm));
                }
                else if (objs[0] is IRasterLayer)
                    foreach (object o in objs)
                        newObjs.Add(new RasterPropertyWrapper(((IRasterLayer)o), _parentForm));
                else if (objs[0] is AoiFilterTemplate)
                {
                    // Filter templates also get the parent's TransferDef, not just the container.
                    foreach (var o in objs)
                        newObjs.Add(new AoiFilterPropertyWrapper(_parentForm.TransferDef, ((AoiFilterTemplate)o), _parentForm));
                }
                else if (objs[0] is DynamicDropDownFilterTemplate)
                {
                    foreach (var o in objs)
                        newObjs.Add(new DynamicDropDownFilterPropertyWrapper(_parentForm.TransferDef, ((DynamicDropDownFilterTemplate)o), _parentForm));
                }
                else if (objs[0] is StaticDropdownFilterTemplate)
                {
                    foreach (var o in objs)
                        newObjs.Add(new StaticDropdownFilterPropertyWrapper(_parentForm.TransferDef, ((StaticDropdownFilterTemplate)o), _parentForm));
                }
                else if (objs[0] is RegExFilterTemplate)
                {
                    foreach (var o in objs)
                        newObjs.Add(new RegexFilterPropertyWrapper(_parentForm.TransferDef, ((RegExFilterTemplate)o), _parentForm));
                }
                else if (objs[0] is DateTimeFilterTemplate)
                {
                    foreach (var o in objs)
                        newObjs.Add(new DateTimeFilterPropertyWrapper(_parentForm.TransferDef, ((DateTimeFilterTemplate)o), _parentForm));
                }
                else
                {
                    // Unrecognized objects are shown as they are, without a wrapper.
                    newObjs = objs;
                }
                propertyGrid1.SelectedObjects = newObjs.ToArray();
                // Reads the selection back and subscribes each wrapper, matching the unsubscribe
                // at the start of the next call.
                foreach (object o in propertyGrid1.SelectedObjects)
                    if (o is RuntimePropertyWrapper)
                        ((RuntimePropertyWrapper)o).RefreshPropertyView += _refreshEventHandler;
            }
        }

        #endregion Public Methods

        #region Public Property

        /// <summary>
        /// Finds the ToolStrip the PropertyGrid hosts among its child controls; if none is found, a
        /// new detached ToolStrip is returned, so changes to its items have no visible effect.
        /// </summary>
        private ToolStrip ToolStrip
        {
            get
            {
                foreach (Control c in propertyGrid1.Controls)
                    if (c is ToolStrip)
                        return (ToolStrip)c;

                return new ToolStrip();
            }
        }

        #endregion Public Property

        #region Public Override Methods

        /// <summary>
        /// Target of _refreshEventHandler, so a wrapper raising RefreshPropertyView lands here.
        /// </summary>
        public override void RefreshContents()
        {
            // Assigning the same objects again makes the grid re-read every value.
            propertyGrid1.SelectedObjects = propertyGrid1.SelectedObjects;
        }

        #endregion Public Override Methods

        #region Private Methods

        /// <summary>
        /// Every committed value change in the grid asks the parent to validate the solution.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
           _parentForm.ValidateSolution();
        }

        #endregion // Private Methods

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; base disposal always
            // runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
            this.propertyGrid1.AllowDrop = true;
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.propertyGrid1.Size = new System.Drawing.Size(284, 264);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			this.propertyGrid1.DockChanged += new EventHandler(propertyGrid1_DockChanged);
			// 
			// PropertiesEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.Controls.Add(this.propertyGrid1);
			this.HideOnClose = true;
			this.Name = "PropertiesEditor";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
			this.TabText = "Properties";
			this.Text = "Properties";
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Selects the grid row whose label equals propertyLabel, searching the whole tree from its
		/// root. Nothing happens when no row is selected yet, since the root is reached by climbing
		/// from the selected item, or when no label matches. Any exception is swallowed, leaving
		/// the selection as it was.
		/// </summary>
		public void SelectProperty(string propertyLabel)
		{
			try
			{
				if (propertyGrid1.SelectedGridItem == null)
					return;
					
				GridItem gridRoot = propertyGrid1.SelectedGridItem;
				while (gridRoot.Parent != null)
					gridRoot = (GridItem)gridRoot.Parent;

				GridItem found = FindNode(propertyLabel, gridRoot);

				if (found != null)
					propertyGrid1.SelectedGridItem = found;
			}
			catch
			{
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Pre-order depth-first search: a node is tested before its children and the first match
		/// wins, so with duplicate labels the earliest in tree order is returned; null when nothing
		/// matches.
		/// </summary>
		private GridItem FindNode(string propertyLabel, GridItem root)
		{
			if (root.Label == propertyLabel)
				return root;

			foreach (GridItem c in root.GridItems)
			{
				GridItem r = FindNode(propertyLabel, c);
				if (r != null)
					return r;
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Docking or undocking the grid also triggers solution validation.
		/// </summary>
		private void propertyGrid1_DockChanged(object sender, EventArgs e)
		{
            _parentForm.ValidateSolution();
		}

	}



}
