/*
 * Lets the form editor edit one tab of a form format and keeps the tab's wrapper objects in step
 * with it. Property-grid reads and writes go through the GetValue and SetValue handlers, which
 * dispatch on the property name to the wrapped Tab. A parallel list holds one ControlWrapper per
 * input control, and the wrapper raises ChildAdded, ChildRemoved, ChildrenReordered and
 * DataChanged events so tree views can follow additions, removals, reordering and label edits.
 * Layout helpers derive sizes and the next free top from the format type and existing controls,
 * which AddControl and Insert use when placing new controls; Validate checks the tab's logical
 * query and gathers the controls' results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using GARRALIA.Util.Validation;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;

using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	internal class TabWrapper : RuntimePropertyWrapper, IControlContainer, ITreeViewUpdater, IInsertFormComponentTarget, IFindFormat, IQueryTypeEditorClient
	{
		private const string LABEL = "Label";
		private const string LOGICAL_TYPE = "Logic Type";
		private const string LOGICAL_QUERY = "Logical Query";
		private const string OPTIONAL_CONTROL = "Optional";
		/// <summary>
		/// Kept as a field so UpdateReadonlyAttributes can switch this one property between
		/// read-only and editable.
		/// </summary>
		private PropertyDef _logicalQueryProperty;

		private readonly FormFormatWrapper _format;
		private readonly Tab _tab;
		public bool SuspendDataUpdate = false;

		/// <summary>
		/// Holds wrappers in the order they were created, not by Index; the Controls property
		/// returns them sorted by Index.
		/// </summary>
		private List<ControlWrapper> _controls = new List<ControlWrapper>();

		public TabWrapper(FormFormatWrapper format, Tab tab)
		{
			this._format = format;
			this._tab = tab;

			// we need to build the list of controls to be sent to OnChildAdded
			this.BuildControlList();

			// Both handlers map a property name to the matching member of _tab, so every name
			// registered below needs a case in each handler.
			GetValue += new PropertyDefEventHandler(ProcessGetValue);
			SetValue += new PropertyDefEventHandler(ProcessSetValue);

			this.DefaultProperty = LABEL;
			PropertyDef prop = new PropertyDef(LABEL, typeof(string), "Display");
			this.Properties.Add(prop);

			prop = new PropertyDef(LOGICAL_TYPE, typeof(TAB_LOGICAL_CONTROL_TYPE_WRAPPER),
				"Logical Control",
				"What type of control logic should be applied to this control",
				LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED);
			this.Properties.Add(prop);

			_logicalQueryProperty = new PropertyDef(LOGICAL_QUERY, typeof(string),
				"Logical Control", "", "",
				typeof(QueryTypeEditor), 
				"");
			this.Properties.Add(_logicalQueryProperty);

			// The Optional property is only registered when the tab allows it; without it the grid
			// never requests or sets that name.
			if (!_tab.OptionalTabDisabled)
			{
				prop = new PropertyDef(OPTIONAL_CONTROL, typeof(bool),
					"Misc", "Specifies whether the form should allow entry even if this control has an error", false);
				this.Properties.Add(prop);
			}
		}

		/// <summary>
		/// After copying the underlying tab, refreshes the target wrapper: the query's read-only
		/// state, its label event, wrappers for controls beyond its current wrapper count, and a
		/// reorder event.
		/// </summary>
		public void CopyTo(TabWrapper tab)
		{
			this._tab.CopyTo(tab._tab);
			tab.Label = this.Label;
			tab.UpdateReadonlyAttributes();
			tab.RaiseDataChanged();
			tab.BuildControlList();
			tab.RaiseChildrenReordered();
		}

		#region IFindFormat Members

		public FormWrapper Form { get { return this._format.Form; } }
		public FormFormatWrapper FormFormat { get { return this._format; } }

		#endregion

		/// <summary>
		/// Replaces the whole Attributes array, so any other attribute on this property is dropped;
		/// callers must run this after LogicalControlType changes.
		/// </summary>
		public void UpdateReadonlyAttributes()
		{
			// Logical Query is readonly if its control type is LOGICAL_CONTROL_DISABLED
			_logicalQueryProperty.Attributes = new global::System.Attribute[] { new ReadOnlyAttribute(this._tab.LogicalControlType == LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED) };
		}

		#region Controls Code

		/// <summary>
		/// Starts at the current wrapper count, so only controls past it get wrappers; for example
		/// 3 wrappers and 5 controls creates wrappers for indices 3 and 4, while removed or
		/// reordered controls are not reconciled.
		/// </summary>
		public void BuildControlList()
		{
			// not the best way of doing it, but we assume the controls are only added on the end
			for (short i = (short)this._controls.Count; i < this._tab.InputControls.Count; i++)
			{
				ControlWrapper ctrl = ControlWrapper.Create(this, this._tab.InputControls[i]);
				this._controls.Add(ctrl);

				if (ChildAdded != null)
				{
					ChildAdded(ctrl);
				}
			}
		}

		#endregion

		#region PropertyView code
		/// <summary>
		/// Only a label change raises DataChanged, and only when the new text differs; changing the
		/// logic type refreshes the property view so the query's read-only state shows at once.
		/// </summary>
		private void ProcessSetValue(object sender, PropertyDefEventArgs e)
		{
			bool raiseEvent = false;
			switch (e.Property.Name)
			{
				case LABEL:

					raiseEvent = this._tab.Label != (string)e.Value;
					this._tab.Label = (string)e.Value;
					break;
				case OPTIONAL_CONTROL:
					this._tab.OptionalTab = (bool)e.Value;
					break;
				case LOGICAL_TYPE:
					this._tab.LogicalControlType = (LOGICAL_CONTROL_TYPE) e.Value;
					this.UpdateReadonlyAttributes();
					RaiseRefreshPropertyView();
					break;
				case LOGICAL_QUERY:
					this._tab.LogicalQuery = (string)e.Value;
					break;
        
			}

			if (raiseEvent)
				this.RaiseDataChanged();
		}

		private void ProcessGetValue(object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case LABEL:
					e.Value = this._tab.Label;
					break;
				case LOGICAL_TYPE:
					e.Value = this._tab.LogicalControlType;
					break;
				case LOGICAL_QUERY:
					e.Value = this._tab.LogicalQuery;
					break;
				case OPTIONAL_CONTROL:
					e.Value = this._tab.OptionalTab;
					break;
			}
		}

		#endregion

		public string Label
		{
			get
			{
				return this._tab.Label;
			}
			// Unlike the property-grid path, this setter raises DataChanged even when the label is
			// unchanged.
			set
			{
				this._tab.Label = value;

				if (DataChanged != null)
					DataChanged();
			}
		}

		public short Index
		{
			get { return this._tab.Index; }
		}

		public short DefaultColumnWidth
		{
			get
			{
				// Integer division: a ClientWidth of 236 with 2 columns gives 118; a column count
				// of zero throws DivideByZeroException.
				return (short)(this.ClientWidth / this.FormFormat.NumColumns);
			}
		}

		public short ClientHeight
		{
			get
			{
				short ret;

				// Picks a base screen height for the format type; any format not listed falls back
				// to 240.
				switch (this._format.FormatType)
				{
					case FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE:
						ret = 161;
						break;
					case FORMAT_TYPE.FORMAT_QVGA_PORTRAIT:
						ret = 205;
						break;
					case FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE:
						ret = 375;
						break;
					case FORMAT_TYPE.FORMAT_TABLET_PORTRAIT:
						ret = 675;
						break;
					case FORMAT_TYPE.FORMAT_VGA_LANDSCAPE:
						ret = 480;
						break;
					case FORMAT_TYPE.FORMAT_VGA_PORTRAIT:
						ret = 640;
						break;
					default:
						ret = 240;
						break;
				}

				// For example VGA portrait with the format's NextControlTop at 30 gives 640 - 25 -
				// 30 + 5 = 590; note it uses the format's NextControlTop, not this tab's.
				return (short)(ret - 25 - this.FormFormat.NextControlTop + 5);
			}
		}

		public short ClientWidth
		{
			get
			{
				return (short)(this._format.ClientWidth - 4);
			}
		}

		public short DefaultRowHeight
		{
			get { return 20; }
		}

		public short DefaultTop
		{
			get { return 5; }
		}

		public short DefaultLeft
		{
			get { return 5; }
		}

		/// <summary>
		/// Lowest bottom edge of any control plus a 5-pixel gap; a control at Top 40 with Height 20
		/// gives 65, and an empty tab gives 5, the same as DefaultTop.
		/// </summary>
		public short NextControlTop
		{
			get
			{
				short maxtop = 0;
				for (short i = 0; i < this._tab.InputControls.Count; i++)
				{
					IInputControl ctrl = this._tab.InputControls[i];
					short bottom = (short)(ctrl.Top + ctrl.Height);
					if (bottom > maxtop)
						maxtop = bottom;
				}

				return (short)(maxtop + 5);
			}
		}

		public ControlWrapper AddControl(INPUT_CONTROL_TYPE type)
		{
			// Read before adding so the new, not yet placed control does not count toward the
			// bottom edge.
			short top = this.NextControlTop;

			IInputControl ctrl = this._tab.InputControls.Add(type);

			int controlCount = 1;
			string label = ControlWrapper.GetDefaultControlLabel(ctrl.Type);
			// Finds the lowest numeric suffix, starting at 1, that no control label on this tab
			// uses; if the prefix with 1 and 2 is taken, the new label ends in 3.
			for (; this.ControlsContains(label + controlCount.ToString()); controlCount++) { }
			label += controlCount.ToString();
			ctrl.Label = label;

			ctrl.Left = DefaultLeft;
			ctrl.Height = ctrl.MinHeight;
			ctrl.Width = DefaultColumnWidth;
			ctrl.Top = top;

			ControlWrapper ret = ControlWrapper.Create(this, ctrl);

			// The new wrapper inherits the tab's suspend flag so bulk operations stay suspended
			// for it too.
			ret.SuspendDataUpdate = this.SuspendDataUpdate;

			this._controls.Add(ret);

			ret.SnapToGrid();

			if (ChildAdded != null)
			{
				ChildAdded(ret);
			}

			return ret;
		}

		/// <summary>
		/// Wrappers not owned by this tab are ignored; the control is deleted from the tab by the
		/// wrapper's Index before the wrapper is dropped.
		/// </summary>
		public void RemoveControl(ControlWrapper control)
		{
			if (!this._controls.Contains(control))
				return;

			this._tab.InputControls.Delete(control.Index);
			this._controls.Remove(control);

			if (ChildRemoved != null)
			{
				ChildRemoved(control);
			}
		}

		public List<ControlWrapper> Controls
		{
			get
			{
				// SortedList.Add throws ArgumentException if two wrappers report the same Index.
				SortedList<int, ControlWrapper> ctrls = new SortedList<int, ControlWrapper>();

				foreach (ControlWrapper ctrl in this._controls)
					ctrls.Add(ctrl.Index, ctrl);

				List<ControlWrapper> ret = new List<ControlWrapper>();
				ret.AddRange(ctrls.Values);
				return ret;
			}
		}

		public void AdjustControlOrder()
		{
			// some lazy but easy to write to tab order code

			SortedList<long, IInputControl> ctrls = new SortedList<long, IInputControl>();

			for (short i = 0; i < this._tab.InputControls.Count; i++)
			{
				IInputControl ctrl = this._tab.InputControls[i];
				// Row-major key: Top outweighs Left, so Top 25 and Left 5 give 250,005,000; equal
				// positions get the next free key, keeping enumeration order among them.
				long sortedLoc = ctrl.Top * 10000000L + ctrl.Left * 1000L;
				while (ctrls.ContainsKey(sortedLoc))
					sortedLoc++;

				ctrls.Add(sortedLoc, ctrl);

			}

			// Each control in position order has MoveForward called on it until its Index equals
			// its rank, so the loop depends on MoveForward bringing Index to that rank; afterwards
			// control indices follow screen position.
			int move = 0;
			foreach (IInputControl ctrl in ctrls.Values)
			{
				while (ctrl.Index != move)
				{
					this._tab.InputControls.MoveForward(ctrl.Index);
				}

				move++;
			}

			if (ChildrenReordered != null)
			{
				ChildrenReordered();
			}
		}

		public short NumColumns
		{
			get
			{
				return this.FormFormat.NumColumns;
			}
		}

		public bool ControlsContains(string name)
		{
			for (short i = 0; i < this._tab.InputControls.Count; i++)
			{
				if (this._tab.InputControls[i].Label == name)
				{
					return true;
				}
			}

			return false;
		}

		public void MoveLeft()
		{
			// Protection
			if (this.Index <= 0)
				return;

			// Moves this tab one place earlier in the format's tab list, then tells the format's
			// listeners the order changed.
			this.FormFormat.__Tabs.MoveBack(this.Index);
			this.FormFormat.RaiseChildrenReordered();
		}


		public void MoveRight()
		{
			// Protection
			if (this.Index >= this.FormFormat.__Tabs.Count - 1)
				return;

			this.FormFormat.__Tabs.MoveForward(this.Index);
			this.FormFormat.RaiseChildrenReordered();
		}


		public void Remove()
		{
			this.FormFormat.RemoveTab(this);
		}

		#region IInsertFormComponentTarget Members

		/// <summary>
		/// A null list is rejected, an empty list is accepted, and a mix of tabs and controls also
		/// passes.
		/// </summary>
		public bool CanInsert(List<object> objs)
		{
			if (objs == null)
				return false;

			foreach (object o in objs)
			{
				if (!(o is ControlWrapper) && !(o is TabWrapper))
					return false;
			}

			return true;
		}

		public bool Insert(List<object> objs, QueryFormatCallbackHandler queryFormatCallback, Point offset)
		{
			// can only insert controls and tabs.

			if (!this.CanInsert(objs))
				return true;

			// The first object decides whether the whole list is treated as tabs or as controls.
			if (objs[0] is TabWrapper)
			{
				// copy the tabs behind us

				TabWrapper lastTab = this;
				foreach (object obj in objs)
				{
					if (!(obj is TabWrapper))
						// skip it.  CanInsert should have failed on this.
						continue;

					TabWrapper tab = (TabWrapper)obj;

					// add the tab

					TabWrapper newTab = this._format.AddTab();
					// New tabs come from AddTab; the loop below moves each one left until it sits
					// right after lastTab.
					tab.CopyTo(newTab);

					// move into position

					while (newTab.Index != lastTab.Index + 1)
						newTab.MoveLeft();

					// Advancing lastTab keeps pasted tabs in their original list order after this
					// tab.
					lastTab = newTab;
				}
			}
			else if (objs[0] is ControlWrapper)
			{
				// find the upper left corner of the inserted controls, so each
				// control keeps its position relative to it
				Point leftAdjust = new Point(5000, 5000);
				// 5000 is a starting value larger than expected coordinates; controls at (10,40)
				// and (30,60) give a corner of (10,40).
				foreach (object obj in objs)
				{
					ControlWrapper ctrl = (ControlWrapper)obj;
					if (ctrl.Top < leftAdjust.Y)
						leftAdjust.Y = ctrl.Top;
					if (ctrl.Left < leftAdjust.X)
						leftAdjust.X = ctrl.Left;
				}

				SortedList<int, Point> adjust = new SortedList<int, Point>();
				foreach (object obj in objs)
				{
					ControlWrapper ctrl = (ControlWrapper)obj;
					// Offsets from that corner are keyed by hash code; the example above gives
					// (0,0) and (20,20).
					adjust.Add(ctrl.GetHashCode(), new Point(ctrl.Left - leftAdjust.X, ctrl.Top - leftAdjust.Y));
				}

				foreach (object obj in objs)
				{
					ControlWrapper ctrl = (ControlWrapper)obj;
					ControlWrapper newctrl = this.AddControl(ctrl.Type);
					ctrl.CopyTo(newctrl);

					// With no drop offset the positions copied by CopyTo stay; otherwise the drop
					// point is moved into tab coordinates and the relative offset added, so drop
					// (100,80), TabOffset (2,20) and offset (20,20) give Left 118, Top 80.
					if (offset != Point.Empty)
					{
						newctrl.Left = (short) (offset.X - this.FormFormat.TabOffset.X + adjust[ctrl.GetHashCode()].X);
						newctrl.Top = (short) (offset.Y - this.FormFormat.TabOffset.Y + adjust[ctrl.GetHashCode()].Y);
					}

					this.RaiseChildrenReordered();
				}
			}

			// The library is saved after every accepted insert.
			this.FormFormat.Form.FormsLibraryWrapper.Persist();

			return true;
		}

		/// <summary>
		/// Takes the forms location and returns which control wrapper
		/// was hit.
		/// </summary>
		/// <returns>null if not over the given tab or no control was hit, otherwise the ControlWrapper</returns>
		public ControlWrapper HitTest(int tabIndex, Point formLocation)
		{
			// Points are only tested against this tab when it is the tab indicated, and are
			// converted from form to tab coordinates; the first hit in Index order wins.
			if (tabIndex != this._tab.Index)
				return null;

			Point ctrlLocation = new Point(formLocation.X, formLocation.Y);
			ctrlLocation.X -= this.FormFormat.TabOffset.X;
			ctrlLocation.Y -= this.FormFormat.TabOffset.Y;

			foreach (ControlWrapper ctrl in this.Controls)
			{
				if (ctrl.HitTest(ctrlLocation))
				{
					return ctrl;
				}
			}

			return null;
        }

        #endregion

        #region ITreeViewUpdater Members

        public event DataChangedEventHandler DataChanged;
        public event ChildAddedRemovedEventHandler ChildAdded;
        public event ChildAddedRemovedEventHandler ChildRemoved;

		public void RaiseDataChanged()
		{
			if (DataChanged != null)
				DataChanged();
		}

		public event DataChangedEventHandler ChildrenReordered;

		public void RaiseChildrenReordered()
		{
			if (ChildrenReordered != null)
				ChildrenReordered();
		}

		#endregion

		#region ITab Members

		/// <summary>
		/// Only the enable/disable and show/hide logic types require a query; with any other type
		/// only the controls are validated.
		/// </summary>
		public ValidationResult Validate(IEnumerable<ITable> assignedTables)
		{
			ValidationResult ret = new ValidationResult();

			switch (this._tab.LogicalControlType)
			{
				case LOGICAL_CONTROL_TYPE.LOGICAL_ENABLE_DISABLE:
				case LOGICAL_CONTROL_TYPE.LOGICAL_SHOW_HIDE:
					if (string.IsNullOrEmpty(this._tab.LogicalQuery))
					{
						ret.AddFailedMessage("Tab must have a logical query if the logical control is enabled.", LOGICAL_QUERY, this);
					}
					else if (!QueryHelper.IsValidQuery(this._tab.LogicalQuery, assignedTables, QueryClass.Logical))
					{
						foreach(QueryHelper.QueryError error in QueryHelper.ValidateQuery(this._tab.LogicalQuery, assignedTables, QueryClass.Logical))
						{
							ret.AddFailedMessage("Logical query error: " + error.Error, LOGICAL_QUERY, this);
						}
					}
					break;
			}

			// Child results are added in wrapper creation order, not Index order.
			foreach (ControlWrapper ctrl in this._controls)
				ret.AddChild(ctrl.Validate(assignedTables));

			return ret;
		}

		#endregion

		#region IFormComponent Members

		public bool IsTab
		{
			get { return true; }
		}

		public short TabIndex
		{
			get { return this._tab.Index;  }
		}

		#endregion

		#region IQueryHelper Members

		/// <summary>
		/// Every property name gets a logical query builder.
		/// </summary>
		public virtual QueryClass QueryBuilderType(string propertyName)
		{
			return QueryClass.Logical;
		}

		public virtual List<ITable> AssignedTables
		{
			get
			{
				return FormFormat.Form.TablesImAssignedTo();
			}
		}

		public DataInterchange.QueryHelper QueryHelper
		{
			get
			{
				return this.FormFormat.Form.FormsLibraryWrapper.Editor.QueryHelper;
			}
		}

		#endregion
	}
}
