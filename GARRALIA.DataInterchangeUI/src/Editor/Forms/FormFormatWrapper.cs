/*
 * Wraps a DynamicInputForm for the editor and keeps two lists, one of TabWrapper and one of
 * ControlWrapper objects, that mirror the form's FormTabs and InputControls collections. Each add
 * or remove changes the underlying collection and the matching wrapper list together, then raises
 * ChildAdded or ChildRemoved so listeners can follow. Layout helpers work out the client size from
 * the format type, stack new controls below the lowest existing one and reorder controls by screen
 * position. Insert pastes copied tabs and controls while keeping the controls' relative placement,
 * then persists the forms library, as do property writes through SetValue and RemoveControl.
 */
using System.Collections.Generic;

using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using FenraVio;
using GARRALIA.Util.Validation;
using GARRALIA.DataInterchange;
using System.Drawing;
using System;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    internal class FormFormatWrapper : RuntimePropertyWrapper, IControlContainer, IInsertFormComponentTarget, ITreeViewUpdater
    {
		#region Constants
		/// <summary>
		/// Used as the default left and top of a control, as the gap added below the lowest
		/// control, and as the horizontal tab offset.
		/// </summary>
		public const short CONTROL_MARGIN = 5;
		/// <summary>
		/// Returned as the default row height.
		/// </summary>
		public const short VERTICAL_SNAP = 20;
		/// <summary>
		/// Added below the bottom of the lowest control when TabOffset is computed.
		/// </summary>
		public const int TAB_HEIGHT = 25;
		#endregion

		private readonly FormWrapper _formWrapper;
        private readonly DynamicInputForm _form;




        // Create lists of the tabs and controls
        private List<TabWrapper> _tabs = new List<TabWrapper>();
        /// <summary>
        /// Wrappers are appended in creation order, not in the form's index order, so the Tabs and
        /// Controls accessors sort by Index before returning.
        /// </summary>
        private List<ControlWrapper> _controls = new List<ControlWrapper>();



        /// <summary>
        /// No handler can be subscribed to ChildAdded yet, so the initial BuildControlList raises
        /// no events.
        /// </summary>
        public FormFormatWrapper(FormWrapper form, DynamicInputForm formFormat)
        {
            _formWrapper = form;
            _form = formFormat;
            BuildControlList();
			GetValue += ProcessGetValue;
			SetValue += ProcessSetValue;
        }

        /// <summary>
        /// Construct the list of controls
        /// </summary>
        public void BuildControlList()
        {
            // Starts at the current wrapper count, so a repeat call wraps only the items at later
            // positions; for example, 3 wrappers and 5 tabs wraps positions 3 and 4.
            for (short i = (short)_tabs.Count; i < CustomForm.FormTabs.Count; i++)
            {
                TabWrapper tab = new TabWrapper(this, CustomForm.FormTabs[i]);
                _tabs.Add(tab);
                if (ChildAdded != null)
                    ChildAdded(tab);
            }

            // ControlWrapper.Create chooses the wrapper for each control, by the same position
            // rule as the tab loop.
            for (short i = (short)_controls.Count; i < CustomForm.InputControls.Count; i++)
            {
                ControlWrapper c = ControlWrapper.Create(this, CustomForm.InputControls[i]);
                _controls.Add(c);
                if (ChildAdded != null)
                    ChildAdded(c);
            }
        }


        #region Accessors
        public FormWrapper Form
        {
            get { return _formWrapper; }
        }

        public FormFormatWrapper FormFormat
        {
            get { return this; }
        }

        public ICustomForm CustomForm
        {
            get { return (ICustomForm)_form; }
        }

        public string Name
        {
            get { return _form.DynamicInputForms.Format.Name; }
        }
		#endregion

		#region Private events
		/// <summary>
		/// Persists the whole forms library on every property write through this wrapper, then
		/// raises DataChanged.
		/// </summary>
		private void ProcessSetValue(object sender, PropertyDefEventArgs e)
		{
			string name = e.Property.Name;
			Form.FormsLibraryWrapper.Persist();
			if (DataChanged != null)
				DataChanged();

		}
		private void ProcessGetValue(object sender, PropertyDefEventArgs e)
		{
			string name = e.Property.Name;
		}
		#endregion

		#region Public expression access
		/// <summary>
		/// Integer division truncates, e.g. QVGA landscape width 312 with 3 columns gives 104; a
		/// NumColumns of zero throws DivideByZeroException.
		/// </summary>
		public short DefaultColumnWidth
        {
            get
            {
                return (short)(ClientWidth / NumColumns);
            }
        }

        public FORMAT_TYPE FormatType
        {
            get { return _form.DynamicInputForms.Format.Type; }
        }

		/// <summary>
		/// Gets the default height of the client area of a form
		/// </summary>
		public short ClientHeight
        {
 
            get 
            {
				// Fixed pixel heights per format, e.g. tablet landscape gives 600 - 227 = 373; any
				// format not listed falls back to 240.
				switch (FormatType)
				{
					case FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE:
						return 240 - 79;
					case FORMAT_TYPE.FORMAT_QVGA_PORTRAIT:
						return 240 - 38;
					case FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE:
						return 600 - 227;
					case FORMAT_TYPE.FORMAT_TABLET_PORTRAIT:
						return 800 - 127;
					case FORMAT_TYPE.FORMAT_VGA_LANDSCAPE:
						return 640 - 160;
					case FORMAT_TYPE.FORMAT_VGA_PORTRAIT:
						return 640;
				}
				return 240;
			}
        }

        public short ClientWidth
        {
            get 
            {
				// Same scheme as ClientHeight; any format not listed falls back to 228.
				switch (FormatType)
				{
					case FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE:
						return 320 - 8;
					case FORMAT_TYPE.FORMAT_QVGA_PORTRAIT:
						return 240 - 12;
					case FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE:
						return 800 - 152;
					case FORMAT_TYPE.FORMAT_TABLET_PORTRAIT:
						return 600 - 247;
					case FORMAT_TYPE.FORMAT_VGA_LANDSCAPE:
						return 800 - 172;
					case FORMAT_TYPE.FORMAT_VGA_PORTRAIT:
						return 640 - 172;
				}
				return 240 -12;
			}
        }

        public short DefaultRowHeight
        {
			get 
            {
				return VERTICAL_SNAP;
			}
        }

        public short DefaultTop
        {
            get { return CONTROL_MARGIN; }
        }

        public short DefaultLeft
        {
            get { return CONTROL_MARGIN; }
        }
		#endregion

		#region Internal access
		internal DynamicInputForm __InputForm
        {
            get { return _form; }
        }

        internal FormTabs __Tabs
        {
            get { return CustomForm.FormTabs; }
        }
		#endregion


		/// <summary>
		/// Appends a tab labelled "New Tab", wraps it and raises ChildAdded; persisting is left to
		/// the caller, as Insert does once all items are pasted.
		/// </summary>
		public TabWrapper AddTab()
        {
            // create the tab
            Tab t = CustomForm.FormTabs.Add();
            // Give the tab a default label
            t.Label = "New Tab";
            // Wrap it in a TabWrapper
            TabWrapper dsw = new TabWrapper(this, t);
            _tabs.Add(dsw);

            // fire events

            if (ChildAdded != null)
                ChildAdded(dsw);

            return dsw;
        }

        /// <summary>
        /// Tabs not wrapped here are ignored; the delete uses tab.Index before the wrapper is
        /// dropped, so the index must still match the tab's position.
        /// </summary>
        public void RemoveTab(TabWrapper tab)
        {
            if (!_tabs.Contains(tab))
                return;
            
            CustomForm.FormTabs.Delete(tab.Index);
            _tabs.Remove(tab);

            if (ChildRemoved != null)
                ChildRemoved(tab);
        }

        /// <summary>
        /// Bottom of the lowest control plus the margin, e.g. bottoms of 45 and 80 give 85; with no
        /// controls the result is 5.
        /// </summary>
        public short NextControlTop
        {
            get
            {
                // Find the bottom of the taller controls
                short nextTop = 0;
                for (short i = 0; i < CustomForm.InputControls.Count; i++)
                {
                    IInputControl ctrl = CustomForm.InputControls[i];
                    short ControlBottom = (short)(ctrl.Top + ctrl.Height);
                    if (ControlBottom > nextTop)
                        nextTop = ControlBottom;
                }
                return (short)(nextTop + CONTROL_MARGIN);
            }
        }

        public ControlWrapper AddControl(INPUT_CONTROL_TYPE type)
        {
            // Read before the new control is added, so the new control's own default Top and
            // Height do not affect where it goes.
            short nextTop = NextControlTop;

            // create IInputControl
            IInputControl ctrl = CustomForm.InputControls.Add(type);
            int count = 1;
            // Create default name for the control
            string ctrlName = ControlWrapper.GetDefaultControlLabel(ctrl.Type);
            // Make up a reasonable name for the field
            while (ControlsContains(ctrlName + count.ToString()))
                count++;
            ctrlName += count.ToString();
            ctrl.Label = ctrlName;
			ctrl.Left = DefaultLeft;
			ctrl.Height = ctrl.MinHeight;
			ctrl.Width = DefaultColumnWidth;
			ctrl.Top = nextTop;
            // Wrap it in a ControlWrapper
            ControlWrapper cw = ControlWrapper.Create(this, ctrl);
            _controls.Add(cw);

			// The placement set above is then adjusted by the wrapper's own SnapToGrid before
			// listeners are told.
			cw.SnapToGrid();
			// fire events

			if (ChildAdded != null)
                ChildAdded(cw);

            return cw;
        }

        /// <summary>
        /// Unlike RemoveTab, this persists the forms library before raising ChildRemoved.
        /// </summary>
        public void RemoveControl(ControlWrapper control)
        {
            if (!_controls.Contains(control))
                return;
            // remove the control from the collections
            CustomForm.InputControls.Delete(control.Index);
            _controls.Remove(control);
            Form.FormsLibraryWrapper.Persist();

            // fire events
            if (ChildRemoved != null)
                ChildRemoved(control);
        }

     
        /// <summary>
        /// Accessor for tabs
        /// </summary>
		public List<TabWrapper> Tabs
		{
			get 
            {
			    // A fresh list is built on each read; SortedList.Add throws ArgumentException if
			    // two wrappers report the same Index.
			    SortedList<int, TabWrapper> list = new SortedList<int, TabWrapper>();
                foreach(TabWrapper tab in _tabs)
                    list.Add (tab.Index, tab);
                List<TabWrapper> result = new List<TabWrapper>();
                result.AddRange(list.Values);
                return result;
			}
		}

		/// <summary>
		/// Accessor for controls
		/// </summary>
		public List<ControlWrapper> Controls
		{
			get 
            {
			    SortedList<int, ControlWrapper> list = new SortedList<int, ControlWrapper>();
                foreach(ControlWrapper ctrl in _controls)
                    list.Add (ctrl.Index, ctrl);
                List<ControlWrapper> result = new List<ControlWrapper>();
                result.AddRange(list.Values);
                return result;
			}
		}

		#region Grid layout expressions
		/// <summary>
		/// Gets the maximum number of columns that the form can support
		/// </summary>
		public short NumColumns
		{
			get
			{
				return (short)_form.DynamicInputForms.Format.DefaultNumColumns;
			}
		}

		/// <summary>
		/// Returns true if any controls match the passed name
		/// </summary>
		public bool ControlsContains(string name)
		{
			// Goes through Controls, so each call rebuilds the sorted list; AddControl can call
			// this once per candidate label.
			foreach (ControlWrapper ctrl in Controls)
				if (ctrl.Label == name)
					return true;
			return false;
		}
		#endregion

		#region Controls containment and ordering

		/// <summary>
		/// Sorts controls by position and moves each one in the underlying collection until its
		/// index matches its sorted rank, then raises ChildrenReordered.
		/// </summary>
		public void AdjustControlOrder()
        {
            SortedList<long, IInputControl> layoutPosition = new SortedList<long, IInputControl>();

            // Sort the controls using a combination of top and left
            // controls from the top to the bottom of the layout
            // and for controls in the same row, sort from left to right
            for (short ctrlIndex = 0; ctrlIndex < CustomForm.InputControls.Count; ctrlIndex++)
            {
                IInputControl ctrl = CustomForm.InputControls[ctrlIndex];

                // Top dominates Left, e.g. Top 20 and Left 105 give 200,105,000; rows stay apart
                // while Left is below 10,000, and equal keys are bumped by one to keep every
                // control.
                long layoutKey = ctrl.Top * 10000000L + ctrl.Left * 1000L;
                while (layoutPosition.ContainsKey(layoutKey))
                    layoutKey++;

                layoutPosition.Add(layoutKey, ctrl);
            }

            int index = 0;
            foreach (IInputControl ctrl in layoutPosition.Values)
            {
                // The loop ends only once MoveForward has brought the control's Index to its
                // sorted rank.
                while (ctrl.Index != index)
                    CustomForm.InputControls.MoveForward(ctrl.Index);
                index++;
            }
            if (ChildrenReordered != null)
                ChildrenReordered();
        }

        #region IFormComponentTarget Members

        public bool CanInsert(List<object> objs)
        {
            // Only the first element's type is checked; later elements of other types are skipped
            // by Insert.
            if (objs == null || objs.Count == 0)
                return false;
            if (objs[0] is TabWrapper || objs[0] is ControlWrapper)
                return true;
            return false;
        }

        public bool Insert(List<object> objs, QueryFormatCallbackHandler queryFormatCallback,Point offset)
        {
            // Returns true even when nothing was insertable.
            if (!CanInsert(objs))
                return true;

            // 5000 serves as a starting maximum; the loop lowers it to the smallest Top and Left
            // among the copied controls.
            Point topLeft = new Point(5000, 5000);
            foreach (object o in objs)
            {
                if (o is ControlWrapper)
                {
                    ControlWrapper ctrl = (ControlWrapper)o;
                    if (ctrl.Top < topLeft.Y)
                        topLeft.Y = ctrl.Top;
                    if (ctrl.Left < topLeft.X)
                        topLeft.X = ctrl.Left;
                }
            }

            SortedList<int, Point> offsets = new SortedList<int, Point>();
            
            foreach (object o in objs)
            {
                if (o is ControlWrapper)
                {
                    ControlWrapper ctrl = (ControlWrapper)o;
                    // Each control's position relative to the group's top-left, keyed by the
                    // source wrapper's hash code, e.g. sources at (10,40) and (60,80) give (0,0)
                    // and (50,40).
                    offsets.Add(ctrl.GetHashCode(), new Point(ctrl.Left - topLeft.X, ctrl.Top - topLeft.Y));
                }
            }

            foreach (object o in objs)
            {
                if (o is TabWrapper)
                {
                    TabWrapper tab = (TabWrapper)o;
                    TabWrapper newTab = AddTab();
                    tab.CopyTo(newTab);
                    // Each pasted tab is moved to index 0, so with several tabs the last one
                    // pasted ends up first.
                    while (newTab.Index > 0)
                        newTab.MoveLeft();

                }
                else if (o is ControlWrapper)
                {
                    ControlWrapper ctrl = (ControlWrapper)o;
                    ControlWrapper newCtrl = AddControl(ctrl.Type);
                    ctrl.CopyTo(newCtrl);
                    // With a non-empty offset the group keeps its shape, e.g. offset (100,200)
                    // puts the relative (50,40) at (150,240); with an empty offset the position
                    // left by CopyTo stands.
                    if (offset != Point.Empty)
                    {
                        newCtrl.Top = (short)(offset.Y + offsets[ctrl.GetHashCode()].Y);
                        newCtrl.Left = (short)(offset.X + offsets[ctrl.GetHashCode()].X);
                    }
                    this.RaiseChildrenReordered();
                }
            }
            Form.FormsLibraryWrapper.Persist();
            return true;
        }


        /// <summary>
        /// X is the margin and Y is the lowest control bottom plus TAB_HEIGHT, e.g. bottom 80 gives
        /// (5,105); with no controls the result is (5,25).
        /// </summary>
        public Point TabOffset
        {
            get
            {
                Point offset = new Point();
                offset.X = CONTROL_MARGIN;

                int lastTop = 0;

                foreach (ControlWrapper control in this.Controls)
                    if (control.Top + control.Height > lastTop)
                        lastTop = control.Top + control.Height;

                offset.Y = lastTop + FormFormatWrapper.TAB_HEIGHT;
                return offset;
            }
        }

        #endregion

        #endregion

        #region IFormComponent and IControlContainer Members

        public event DataChangedEventHandler DataChanged;

        /// <summary>
        /// Raised whenever a child (control or tab) is added to the form format
        /// </summary>
		public event ChildAddedRemovedEventHandler ChildAdded;

        /// <summary>
        /// Raised whenever a child (control or tab) is removed from the form format
        /// </summary>
		public event ChildAddedRemovedEventHandler ChildRemoved;

        /// <summary>
        /// Raised whenever a child has its order changed
        /// </summary>
		public event DataChangedEventHandler ChildrenReordered;

        /// <summary>
        /// Lets callers such as Insert raise ChildrenReordered from outside the class.
        /// </summary>
        public void RaiseChildrenReordered()
        {
            if (ChildrenReordered != null)
                ChildrenReordered();
        }

        public void RaiseDataChanged()
        {
            if (DataChanged != null)
                DataChanged();
        }

		#region IFormComponent Members

		/// <summary>
		/// Controls are validated before tabs, each in wrapper-list order, and every result is
		/// added as a child of one combined result.
		/// </summary>
		public ValidationResult Validate(IEnumerable<ITable> assignedTables)
		{
            // Create a generic result with no errors
            ValidationResult newResult = new ValidationResult();
            //
            //validate all child controls and tabs
            //
            foreach (ControlWrapper control in this._controls)
                newResult.AddChild(control.Validate(assignedTables));
            foreach (TabWrapper tab in this._tabs)
                newResult.AddChild(tab.Validate(assignedTables));
            return newResult;
        }
		#endregion

		public bool IsTab
		{
			get { return true; }
		}

		/// <summary>
		/// Both IsTab and TabIndex return fixed values for the form format, independent of its
		/// tabs.
		/// </summary>
		public short TabIndex
		{
			get { return -1; }
		}

		#endregion

	}
}
