/*
 * Shows a DynamicInputForm inside device-shaped dialog frames on a CE tab and a PC tab, selects
 * tabs and controls in the active frame, and passes clicks, drags and arrange commands back to the
 * editor. PreviewForm picks the frames that match the form's format. PreviewControl and PreviewTab
 * first re-run PreviewForm and then select inside whichever frame belongs to the selected tab. The
 * last form, tab and control indices are stored even while the preview is hidden or paused, so
 * RefreshContents can replay them later. WndProc catches mouse activation to raise FormClicked and
 * context menu requests. A transparent overlay, shown while the move button is checked, turns
 * drags into ControlMoved notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using GARRALIA.FieldCast;
using GARRALIA.Util;
using GARRALIA.DataInterchangeUI.Editor.Forms;
using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public partial class FormPreviewForm : DockContentInheritableUtils
	{
		#region Variables

		/// <summary>
		/// While set, the preview methods still record form, tab and controls but skip redrawing;
		/// ResumeUpdates clears it and replays the stored state through RefreshContents.
		/// </summary>
		private bool _pauseUpdates;
		private readonly IEditorContainer _parent;

		public event System.Windows.Forms.MouseEventHandler FormClicked;
		/// <summary>
		/// Handle of the native tab control that WndProc saw clicked. Non-zero means a tab click is
		/// waiting for the timer to resolve it. It is reset to zero after the tick reports it, or
		/// when a click lands elsewhere.
		/// </summary>
		private IntPtr _tabControlHwnd = IntPtr.Zero;
		private Point _tabControlClickPosition = Point.Empty;
		private Point _tabControlRightClickMenuPosition = Point.Empty;
		public event TabChangedEventHandler TabChanged;
		public event ControlMovedEventHandler ControlMoved;
		internal event ControlRequestedEventHandler ControlRequested;
		internal event ContextMenuRequestedEventHandler ContextMenuRequested;

		/// <summary>
		/// Frames matching the current form's format for each tab. Both are null when there is no
		/// form. The CE one also stays null for tablet and VGA formats.
		/// </summary>
		private IDialogFrame _currentCEDialogFrame;
		private IDialogFrame _currentPCDialogFrame;

		private DynamicInputForm _currentForm;
		/// <summary>
		/// -1 means no tab is targeted (set by the tab-less PreviewControl); RefreshContents uses
		/// this to decide which preview call to replay.
		/// </summary>
		private short _currentTab;
		private short[] _currentControls;
		private bool _tabControlRightClick;

		/// <summary>
		/// _startPoint and _finishPoint are in the dialog frame's internal client coordinates;
		/// _startCursorPosition and _controlStartPosition are in overlay coordinates.
		/// </summary>
		private Point _startPoint;
		private Point _finishPoint;
		private Point _startCursorPosition;
		private Point _controlStartPosition;

		private TransparentPanel _overlay;
		private bool _overlayMouseDown;

		#endregion

		#region Construction

		internal FormPreviewForm(IEditorContainer parent)
		{
			InitializeComponent();
			_parent = parent;

			//new transparent panel to be able to use mouse overlaying the controls on the IDialogFrames; 
			//used when user wants to move a controls
			_overlay = new TransparentPanel();
			_overlay.Visible = false;
			Controls.Add(_overlay);
			_overlay.Top = toolStrip1.Height;
			_overlay.Left = 0;
			_overlay.Width = Width;
			_overlay.Height = Height;
			_overlay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_overlay.BringToFront();
			_overlay.MouseDown += overlay_MouseDown;
			_overlay.MouseUp += overlay_MouseUp;
			_overlay.MouseMove += _overlay_MouseMove;

			//children override explicitly set child controls with their exact same dimentions when resizing form
			//as a result, explicitly set left and top to the childern is being overrided by the height and width,
			//by doing so, ignore the case where child's height and width are the same, but left and top are being
			//changed
			_ucCEDialogFrame.Location = new Point(10, 10);
			_ucPCDialogFrame.Location = new Point(10, 10);
			_ucQVGALandscapeCEDialogFrame.Location = new Point(10, 10);
			_ucQVGALandscapePCDialogFrame.Location = new Point(10, 10);
			_ucTabletLandscapeDialogFrame.Location = new Point(10, 10);
			_ucTabletPortraitDialogFrame.Location = new Point(10, 10);
			_ucVGALandscapePCDialogFrame.Location = new Point(10, 10);
			_ucVGAPortraitPCDialogFrame.Location = new Point(10, 10);
		}

		#endregion

		#region Methods

		public void PauseUpdates()
		{
			_pauseUpdates = true;
		}

		/// <summary>
		/// Refreshes only when updates were actually paused, so a call without a prior PauseUpdates
		/// does nothing.
		/// </summary>
		public void ResumeUpdates()
		{
			if (_pauseUpdates)
			{
				_pauseUpdates = false;
				RefreshContents();
			}
		}

		public DynamicInputForm CurrentForm
		{
			get { return _currentForm; }
		}

		public short CurrentTab
		{
			get { return _currentTab; }
		}

		public short[] CurrentControls
		{
			get { return _currentControls; }
		}

		/// <summary>
		/// Stores the form and resets the tab to 0 and the controls to empty before the visibility
		/// check, so a later RefreshContents shows the form with no selection. It then hides all
		/// eight frames and clears both current-frame references before choosing new ones.
		/// </summary>
		public void PreviewForm(DynamicInputForm form)
		{
			UIRunFunction(delegate
			{
				_currentForm = form;
				_currentControls = new short[0];
				_currentTab = 0;
				if (!Visible || _pauseUpdates) return;

				// reset all the frames
                ((System.Windows.Forms.Control)_ucCEDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucPCDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucQVGALandscapeCEDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucQVGALandscapePCDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucTabletLandscapeDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucTabletPortraitDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucVGALandscapePCDialogFrame).Visible = false;
                ((System.Windows.Forms.Control)_ucVGAPortraitPCDialogFrame).Visible = false;
				_currentPCDialogFrame = null;
				_currentCEDialogFrame = null;

				// A null form leaves every frame hidden and both current frames null, so the later
				// selection calls do nothing.
				if (form == null) return;

				// activate correct type
				switch (form.DynamicInputForms.Format.Type)
				{
					// QVGA formats have a frame on each tab. Tablet and VGA formats only fill the
					// PC side and switch to the PC tab. That switch raises SelectedIndexChanged,
					// which refreshes again; on that nested pass the tab is already selected, so
					// no further change event follows. A format not listed leaves both frames
					// null.
					case FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE:
                        ((System.Windows.Forms.Control)_ucQVGALandscapePCDialogFrame).Visible = true;
                        ((System.Windows.Forms.Control)_ucQVGALandscapeCEDialogFrame).Visible = true;
						_currentCEDialogFrame = _ucQVGALandscapeCEDialogFrame;
						_currentPCDialogFrame = _ucQVGALandscapePCDialogFrame;
						break;
					case FORMAT_TYPE.FORMAT_QVGA_PORTRAIT:
                        ((System.Windows.Forms.Control)_ucCEDialogFrame).Visible = true;
                        ((System.Windows.Forms.Control)_ucPCDialogFrame).Visible = true;
						_currentCEDialogFrame = _ucCEDialogFrame;
						_currentPCDialogFrame = _ucPCDialogFrame;
						break;
					case FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE:
                        ((System.Windows.Forms.Control)_ucTabletLandscapeDialogFrame).Visible = true;
						_currentPCDialogFrame = _ucTabletLandscapeDialogFrame;
						_tabControl.SelectedTab = _pcTab;
						break;
					case FORMAT_TYPE.FORMAT_TABLET_PORTRAIT:
                        ((System.Windows.Forms.Control)_ucTabletPortraitDialogFrame).Visible = true;
						_currentPCDialogFrame = _ucTabletPortraitDialogFrame;
						_tabControl.SelectedTab = _pcTab;
						break;
					case FORMAT_TYPE.FORMAT_VGA_LANDSCAPE:
                        ((System.Windows.Forms.Control)_ucVGALandscapePCDialogFrame).Visible = true;
						_currentPCDialogFrame = _ucVGALandscapePCDialogFrame;
						_tabControl.SelectedTab = _pcTab;
						break;
					case FORMAT_TYPE.FORMAT_VGA_PORTRAIT:
                        ((System.Windows.Forms.Control)_ucVGAPortraitPCDialogFrame).Visible = true;
						_currentPCDialogFrame = _ucVGAPortraitPCDialogFrame;
						_tabControl.SelectedTab = _pcTab;
						break;
				}

				// if this is a custom form then do custom init
				switch (form.Type)
				{
					// Only the frame of the selected tab is initialised. The other tab's frame is
					// initialised when the user switches tabs, because that switch replays
					// PreviewForm through RefreshContents.
					case INPUT_FORM_TYPE.CUSTOM_FORM:
						// this initialises all the user sample controls
						if (_tabControl.SelectedTab == _ceTab)
						{
							if (_currentCEDialogFrame != null)
								_currentCEDialogFrame.InitCustomControl(form);
						}
						else
						{
							if (_currentPCDialogFrame != null)
								_currentPCDialogFrame.InitCustomControl(form);
						}
						break;
				}
			});
		}

		/// <summary>
		/// Example: tab 2 with controls {4, 7} releases every selection in tab 2, then calls
		/// SelectTabAndCtrl(2, 4) and SelectTabAndCtrl(2, 7).
		/// </summary>
		public void PreviewControl(short tabIndex, short[] controlIndicies)
		{
			UIRunFunction(delegate
			{
				// Must come before the two assignments, because PreviewForm resets _currentTab and
				// _currentControls.
				PreviewForm(_currentForm);
				_currentTab = tabIndex;
				_currentControls = controlIndicies;

				if (_pauseUpdates || !Visible) return;

				if (_tabControl.SelectedTab == _ceTab)
				{
					if (_currentCEDialogFrame != null)
					{
						_currentCEDialogFrame.SelectTabAndReleaseAllSelectedCtrls(tabIndex);
						foreach (int c in controlIndicies)
						{
							_currentCEDialogFrame.SelectTabAndCtrl(tabIndex, c);
						}
					}
				}
				else
				{
					if (_currentPCDialogFrame != null)
					{
						_currentPCDialogFrame.SelectTabAndReleaseAllSelectedCtrls(tabIndex);
						foreach (int c in controlIndicies)
						{
							_currentPCDialogFrame.SelectTabAndCtrl(tabIndex, c);
						}
					}
				}
			});
		}

		public void PreviewControl(short[] controlIndicies)
		{
			UIRunFunction(delegate
			{
				PreviewForm(_currentForm);
				// -1 makes RefreshContents replay this overload rather than the tab-based one.
				_currentTab = -1;
				_currentControls = controlIndicies;

				if (!Visible || _pauseUpdates) return;

				if (_tabControl.SelectedTab == _ceTab)
				{
					if (_currentCEDialogFrame != null)
					{
						_currentCEDialogFrame.ReleaseAllSelectedCtrls();
						foreach (int c in controlIndicies)
						{
							_currentCEDialogFrame.SelectCtrl(c);
						}
					}
				}
				else
				{
					if (_currentPCDialogFrame != null)
					{
						_currentPCDialogFrame.ReleaseAllSelectedCtrls();
						foreach (int c in controlIndicies)
						{
							_currentPCDialogFrame.SelectCtrl(c);
						}
					}
				}
			});
		}

		public void PreviewTab(short tabIndex)
		{
			UIRunFunction(delegate
			{
				// As in the other preview methods, the rebuild runs first and the stored state is
				// set afterwards.
				PreviewForm(_currentForm);
				_currentTab = tabIndex;
				_currentControls = new short[0];

				if (_pauseUpdates || !Visible) return;

				if (_tabControl.SelectedTab == _ceTab)
				{
					if (_currentCEDialogFrame != null)
						_currentCEDialogFrame.SelectTab(tabIndex);
				}
				else
				{
					if (_currentPCDialogFrame != null)
						_currentPCDialogFrame.SelectTab(tabIndex);
				}
			});
		}

		/// <summary>
		/// Also wired to the tab control's SelectedIndexChanged, so switching between the CE and PC
		/// tabs redraws the frame that is now shown.
		/// </summary>
		private void FormPreviewForm_Shown(object sender, EventArgs e)
		{
			RefreshContents();
		}

		public override void RefreshContents()
		{
			if (!Visible || Disposing) return;

			// The values are copied before the delegate runs because the PreviewForm call inside
			// it resets the fields. A Length is never negative, so any non-negative tab with a
			// non-null array goes to PreviewControl(tab, controls). For example, after
			// PreviewTab(3) the state is tab 3 with an empty array, and it replays as
			// PreviewControl(3, empty).
			short tab = _currentTab;
			short[] controls = _currentControls;
			UIRunFunction(delegate
			{
				if (_currentForm != null)
					PreviewForm(_currentForm);

				if ((tab >= 0) && (controls != null) && (controls.Length >= 0))
					PreviewControl(tab, controls);
				else if (tab >= 0)
					PreviewTab(tab);
				else if ((controls != null) && (controls.Length >= 0))
					PreviewControl(controls);
			});
		}

		/// <summary>
		/// Formats with no matching frame fall back to a width of 100.
		/// </summary>
		public short GetDialogWidth(FORMAT_TYPE type)
		{
			switch (type)
			{
				case FORMAT_TYPE.FORMAT_VGA_PORTRAIT:
					return _ucVGAPortraitPCDialogFrame.FormClientWidth;
				case FORMAT_TYPE.FORMAT_VGA_LANDSCAPE:
					return _ucVGALandscapePCDialogFrame.FormClientWidth;
				case FORMAT_TYPE.FORMAT_TABLET_PORTRAIT:
					return _ucTabletPortraitDialogFrame.FormClientWidth;
				case FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE:
					return _ucTabletLandscapeDialogFrame.FormClientWidth;
				case FORMAT_TYPE.FORMAT_QVGA_PORTRAIT:
					return _ucCEDialogFrame.FormClientWidth;
				case FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE:
					return _ucQVGALandscapeCEDialogFrame.FormClientWidth;
				default:
					return 100;
			}
		}

		/// <summary>
		/// Previews are skipped while the form is hidden, so the stored state is replayed when it
		/// becomes visible.
		/// </summary>
		private void FormPreviewForm_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible && !Disposing)
				RefreshContents();
		}

		#endregion

		#region Events

		private void _ucCEDialogFrame_Click(object sender, EventArgs e)
		{
			// Not used
		}

		#endregion

		private IDialogFrame CurrentDialogFrame
		{
			get
			{
				// Index 0 is the CE tab, the first page added to the tab control; the result can
				// be null.
				if (_tabControl.SelectedIndex == 0)
					return _currentCEDialogFrame;
				return _currentPCDialogFrame;
			}
		}

		//mouse MENU mapping 
		protected override void WndProc(ref Message m)
		{
			// For WM_MOUSEACTIVATE the high word of LParam is the mouse message that caused
			// activation, and 0x204 is WM_RBUTTONDOWN. Any exception here is swallowed, so the
			// message still reaches base.WndProc.
			if (m.Msg == 0x0021) // WM_MOUSEACTIVATE
			{
				try
				{
					if (CurrentDialogFrame != null)
					{
						Point screenPosition = Cursor.Position;
						Point clientPosition = CurrentDialogFrame.PointToInternalClient(screenPosition);
						IntPtr hWnd = Win32.WindowFromPoint(screenPosition);
						StringBuilder className = new StringBuilder();
						className.EnsureCapacity(255);
						Win32.GetClassName(hWnd, className, 255);
						// During activation the tab control has not yet changed its selection. The
						// timer therefore reads the selected index about 25 ms later, and shows a
						// context menu then if it was a right click.
						if (className.ToString() == "SysTabControl32")
						{
							// might be a right click on the TabControl
							_tabControlHwnd = hWnd;
							_tabControlRightClick = (Win32.HIWORD((int)m.LParam) == 0x204);
							_tabControlRightClickMenuPosition = screenPosition;
							_tabControlClickPosition = clientPosition;
							_tabChangedTimer.Enabled = true;
						}
						else
						{
							// could be a MouseDown event whilst a shift is being held down
							_tabControlHwnd = IntPtr.Zero;
							// Reported as a left click at frame-internal coordinates. The Delta
							// field carries 1 when exactly Shift or exactly Control is held and 0
							// otherwise, so Shift+Control gives 0.
							if (FormClicked != null)
								FormClicked(this, new MouseEventArgs(MouseButtons.Left, 1, clientPosition.X, clientPosition.Y,
									(((ModifierKeys == Keys.Shift) || (ModifierKeys == Keys.Control)) ? 1 : 0)));

							// might be a right click on a windows control
							short value = Win32.HIWORD((int)m.LParam);
							// On a right button press the handler supplies a menu for the
							// frame-internal point, and it is shown at the screen position; a null
							// menu shows nothing.
							if (value == 0x0204)
							{
								if (ContextMenuRequested != null)
								{
									ContextMenuStrip menu = ContextMenuRequested(clientPosition);
									if (menu != null)
										menu.Show(screenPosition);
								}
							}
						}
					}
				}
				catch
				{
					// ignore
				}
			}
			base.WndProc(ref m);
		}

		private void _tabChangedTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// One-shot: the timer disables itself first. Without a TabChanged subscriber it
				// returns early, so the handle is kept and no context menu is shown.
				_tabChangedTimer.Enabled = false;
				if (_tabControlHwnd == IntPtr.Zero) return;
				if (TabChanged == null) return;

				// TCM_GETCURSEL returns the now-selected tab index of the native control, or -1 if
				// none is selected.
				int index = Win32.SendMessage(_tabControlHwnd, (uint)Win32.Msg.TCM_GETCURSEL, IntPtr.Zero, IntPtr.Zero);
				TabChanged(index);
				_tabControlHwnd = IntPtr.Zero;
				if (_tabControlRightClick)
				{
					if (ContextMenuRequested != null)
					{
						ContextMenuStrip menu = ContextMenuRequested(_tabControlClickPosition);
						if (menu != null)
							menu.Show(_tabControlRightClickMenuPosition);
					}
				}
			}
			catch
			{
				// ignore
			}
		}

		/// <summary>
		/// While checked, the visible overlay intercepts all mouse input over the frames, so clicks
		/// no longer reach the preview controls.
		/// </summary>
		private void _moveToolStripButton_Click(object sender, EventArgs e)
		{
			//if toggled on, draw the moving inficator, if toggled off, indicator gone
			if (_moveToolStripButton.Checked)
			{
				Cursor = Cursors.SizeAll;
				_overlay.Visible = true;
			}
			else
			{
				Cursor = Cursors.Default;
				_overlay.Visible = false;
			}
		}

		private void _overlay_MouseMove(object sender, MouseEventArgs e)
		{
			//if the mouse button is struck down, user should be able to drag the moving
			//indicator (might be control) around
			if (!_overlayMouseDown) return;
			if (CurrentDialogFrame == null) return;
			// Example: with the control starting at (40,60), the press at (100,100) and the mouse
			// now at (130,90), the rectangle is drawn at (70,50).
			Point mouse = e.Location;

			//when moving the moving indicator, the position need to be calculated,
			//the original control position + (current mouse pos - mouse pos when indicator started to show) 
			_overlay.DrawRectangleUpperLeft = new Point(_controlStartPosition.X + mouse.X - _startCursorPosition.X,
				_controlStartPosition.Y + mouse.Y - _startCursorPosition.Y);

			//redraw the indicator
			_overlay.Invalidate();
			_tabControl.SelectedTab.Refresh();
		}

		private void overlay_MouseUp(object sender, MouseEventArgs e)
		{
			//if it is not toggle, then it should not be movable
			if (!_moveToolStripButton.Checked) return;
			// Returns before clearing _overlayMouseDown when no frame is active, so the drag flag
			// stays set.
			if (CurrentDialogFrame == null) return;
			_overlayMouseDown = false;

			//remove the inficator border
			_overlay.DrawRectangleUpperLeft = Point.Empty;
			_overlay.DrawRectangleSize = Size.Empty;
			_overlay.Invalidate();
			_tabControl.SelectedTab.Refresh();

			// Converted overlay to screen to frame-internal, the same path as _startPoint, so the
			// handler receives both points in the same space.
			_finishPoint = CurrentDialogFrame.PointToInternalClient(_overlay.PointToScreen(e.Location));
			if (ControlMoved != null)
				//call the sender to move the control to the desired destination, 
				//device size checking / snap to grid may apply here
				ControlMoved(_startPoint, _finishPoint, _snapToolStripButton.Checked);

			Cursor = Cursors.SizeAll;
		}

		/// <summary>
		/// Records where the drag began and asks ControlRequested which control lies under that
		/// point. If none is found, no rectangle is drawn, but the release still reports start and
		/// finish points.
		/// </summary>
		private void overlay_MouseDown(object sender, MouseEventArgs e)
		{
			//if the toggle is off, it should not be moveable
			if (!_moveToolStripButton.Checked) return;
			if (CurrentDialogFrame == null) return;
			_overlayMouseDown = true;
			_startCursorPosition = e.Location;

			//send the mouse position and check with the dialog frame and get back the control that is 
			//being "clicked"

			_startPoint = CurrentDialogFrame.PointToInternalClient(_overlay.PointToScreen(e.Location));
			if (ControlRequested != null)
			{
				Point effectivePoint;
				ControlWrapper control = ControlRequested(_startPoint, out effectivePoint);

				if (control != null)
				{
					//get the mouse position from screen coordicates to the coordicate that is related to the dialog frame
					//part one
					Point origin = CurrentDialogFrame.PointToInternalClient(_overlay.PointToScreen(new Point(0, 0)));
					_controlStartPosition = new Point(control.Left - origin.X + effectivePoint.X,
						control.Top - origin.Y + effectivePoint.Y);
					//get the mouse position from screen coordicates to the coordicate that is related to the dialog frame
					//part two

					//adjust the moving indicator positions
					_overlay.DrawRectangleUpperLeft = _controlStartPosition;
					_overlay.DrawRectangleSize = new Size((int)control.Width, (int)control.Height);
					_overlay.Invalidate();
					//refreact to show the new moving indicator and cleared up the old ones
					_tabControl.SelectedTab.Refresh();
				}
				Cursor = Cursors.SizeAll;
			}
			else
			{
				Cursor = Cursors.SizeAll;
			}
		}

		private void _refreshToolStripButton_Click(object sender, EventArgs e)
		{
			RefreshContents();
		}


		/// <summary>
		/// The sender decides the arrangement. Any other sender, such as the separator also wired
		/// here, arranges nothing but still updates the button states.
		/// </summary>
		private void _arrangeToolStripItem_Click(object sender, EventArgs e)
		{
			if (sender == _moveDownToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveDown);
			else if (sender == _moveUpToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveUp);
			else if (sender == _moveLeftToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveLeft);
			else if (sender == _moveRightToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveRight);
			else if (sender == _increaseToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.IncreaseHeight);
			else if (sender == _decreaseToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.DecreaseHeight);
			else if (sender == _horIncreaseToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.IncreaseWidth);
			else if (sender == _horDecreaseToolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.DecreaseWidth);
			else if (sender == _snapControltoolStripButton)
				_parent.ArrangeSelectedControls(FormArrangeType.Snap);

			//enable or disable the control ponit (draggers) toggle (top level navigator) accordingly
			EnableDisableArrangeButtons();
		}

		/// <summary>
		/// Each button's state comes from the parent for its arrangement type. The designer starts
		/// them disabled, so they remain disabled until this runs.
		/// </summary>
		public void EnableDisableArrangeButtons()
		{
			_moveDownToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.MoveDown);
			_moveUpToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.MoveUp);
			_moveLeftToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.MoveLeft);
			_moveRightToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.MoveRight);

			_increaseToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.IncreaseHeight);
			_decreaseToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.DecreaseHeight);

			_horIncreaseToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.IncreaseWidth);
			_horDecreaseToolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.DecreaseWidth);

			_snapControltoolStripButton.Enabled = _parent.ArrangementEnabled(FormArrangeType.Snap);
		}

		/// <summary>
		/// Arrow keys move the selection. Shift with Down or Right grows it, and Shift with Up or
		/// Left shrinks it. Tab, Shift+Tab and Escape go to the forms explorer. keyData must match
		/// exactly, so for example Control+Down goes to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Down)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveDown);
			else if (keyData == Keys.Up)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveUp);
			else if (keyData == Keys.Left)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveLeft);
			else if (keyData == Keys.Right)
				_parent.ArrangeSelectedControls(FormArrangeType.MoveRight);

			else if (keyData == (Keys.Shift | Keys.Down))
				_parent.ArrangeSelectedControls(FormArrangeType.IncreaseHeight);
			else if (keyData == (Keys.Shift | Keys.Up))
				_parent.ArrangeSelectedControls(FormArrangeType.DecreaseHeight);
			else if (keyData == (Keys.Shift | Keys.Right))
				_parent.ArrangeSelectedControls(FormArrangeType.IncreaseWidth);
			else if (keyData == (Keys.Shift | Keys.Left))
				_parent.ArrangeSelectedControls(FormArrangeType.DecreaseWidth);

			else if (keyData == Keys.Tab)
				_parent.FormsExplorerTabToControl(keyData);
			else if (keyData == (Keys.Tab | Keys.Shift))
				_parent.FormsExplorerTabToControl(keyData);
			else if (keyData == Keys.Escape)
				_parent.FormsExplorerTabToControl(keyData);
			else
				return base.ProcessCmdKey(ref msg, keyData);

			// Handled keys return true, so they are not passed on to the focused control.
			return true;
		}
	}
}
