/*
 * Shows a borderless GNSS status strip of survey status controls that attaches to one edge of a
 * host window, given as a native handle. It shrinks the host to make room for itself and gives
 * that room back when it is hidden or moved. Show and Hide call DockWindow, which reads the host
 * rectangle, sizes the bar to that edge and moves the host with MoveWindow. A left-button drag
 * followed by a release picks the host edge nearest the cursor and redocks the bar there. OnResize
 * scales the child controls to the bar's thickness and spaces them out. In Undocked or Fill style
 * the bar is instead a floating sizable window or a Win32 child of the host, and dragging is
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno;
using System.Runtime.InteropServices;
using log4net;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Form that implements the survey status bar interface and raises its closed event through the
    /// COM source interface named here; it keeps the host handle and docking style and lays out its
    /// own child controls.
    /// </summary>
    [ComSourceInterfaces(typeof(_ISurveyStatusbarEvents))]
    /// <summary>
    /// GNSS Statusbar
    /// </summary>
    internal class GNSSStatusBar : Form, ISurveyStatusbar2
    {
        #region NativeMethods

        /// <summary>
        /// Win32 window style (WS_) and extended style (WS_EX_) bit values used when the bar is
        /// turned into a child window of its host.
        /// </summary>
        const int WS_OVERLAPPED = 0x00000000;
        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;
        const int WS_MAXIMIZEBOX = 0x10000;
        const int WS_CLIPCHILDREN = 0x2000000;
        const int WS_CLIPSIBLINGS = 0x04000000;
        const int WS_EX_NOANIMATION = 0x04000000;
        const int WS_EX_NOACTIVATE = 0x08000000;
        const int WS_EX_LEFT = 0x00000000;
        const int WS_EX_COMPOSITED = 0x02000000;
        const int WS_EX_CONTROLPARENT = 0x00010000;
        const int WS_EX_LTRREADING = 0x00000000;
        const int WS_EX_CLIENTEDGE = 0x00000200;

        #endregion

        #region Member Fields

        /// <summary>
        /// One logger per class, resolved from the declaring type; every caught exception in this
        /// class is written here at Debug level and then swallowed.
        /// </summary>
        private static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Thickness of the bar in pixels: its Height when docked Top or Bottom, its Width when
        /// docked Left or Right. The constructor raises it to 54 when the system uses big fonts.
        /// </summary>
        private int c_nHeight = 36; 

        /// <summary>
        /// Border widths are read once at construction, so a later change of system metrics is not
        /// picked up by layout or painting.
        /// </summary>
        private int m_nBorderSizeWidth = SystemInformation.BorderSize.Width;
        private int m_nFrameBorderSizeWidth = SystemInformation.FrameBorderSize.Width;
        
        /// <summary>
        /// When set, OnResize leaves no extra space between controls and spaces nothing out.
        /// </summary>
        bool m_bSystemSetToBigFont;

        /// <summary>
        /// Client-relative cursor point at the start of a drag; OnMouseMove measures each later
        /// move against it.
        /// </summary>
        int m_nLastMousePosX;
        int m_nLastMousePosY;
        /// <summary>
        /// Bar location at mouse-down, restored before undocking so the host gets back the room at
        /// the bar's old place.
        /// </summary>
        Point m_ptDragStartLocation;
        /// <summary>
        /// Size and position requested by SetPosition while hidden; Show applies them once and then
        /// clears them.
        /// </summary>
        Size? m_InitialWindowSize = null;
        Point? m_InitiallWindowPos = null;
        /// <summary>
        /// Extra width currently added to the two position accuracy controls by OnResize. The next
        /// OnResize subtracts it first, so the scaling always starts from their plain width.
        /// </summary>
        int m_nPosAccCtrlWidthCorrection;

        /// <summary>
        /// Host window the bar docks to; zero means no host, and DockWindow then does nothing.
        /// </summary>
        IntPtr m_hwndParent = IntPtr.Zero;
        /// <summary>
        /// Starts as Bottom, so a bar that is never given a style docks to the host's lower edge.
        /// </summary>
        DockingStyle m_eDockingStyle = DockingStyle.Bottom;
        /// <summary>
        /// Pen for the outline drawn by OnPaint; its width is the system border width.
        /// </summary>
        Pen m_pnBlack;

        /// <summary>
        /// True when the host is the desktop window; CheckDockingWindow then keeps the bar TopMost.
        /// </summary>
        bool m_bIsDockingWindowDesktop;
        /// <summary>
        /// Cleared on mouse-down so the first move of a drag only records the grab point.
        /// </summary>
        bool m_bLastMousePosInitialized;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public GNSSStatusBar(IntPtr hwndDockingWindow)
        {
            // Runs first so the mouse and closing handlers are wired before any controls are
            // added.
            InitializeComponent();

            ShowInTaskbar = false;

            m_hwndParent = hwndDockingWindow;

            m_pnBlack = new Pen(Color.Black, m_nBorderSizeWidth);

            // Insertion order matters: OnResize treats indices 1 and 3 as the two
            // PositionAccuracyControl instances added here, so inserting or removing controls
            // ahead of them shifts that special handling onto other controls.
            AddControl(new Controls.SolutionTypeControl());
            AddControl(new Controls.PositionAccuracyControl(GNSS.Controls.PositionAccuracyControl.Type.CurrentPositionAccuracy));
            AddControl(new Controls.RawDataLoggingStatusControl());
            AddControl(new Controls.PositionAccuracyControl(GNSS.Controls.PositionAccuracyControl.Type.EstimatedPostProcessingAccuracy));
            AddControl(new Controls.NumUsedSatellitesStatusControl());
            AddControl(new Controls.RealtimeSourceControl());
            AddControl(new Controls.ExternalAntennaStatusControl());

            // The antenna height control is left out for the MobileMapper product, so that product
            // shows one control fewer.
            if (GNSSMeasurementEngine.ApplicationType != ProductType.MobileMapper)
            {
                AddControl(new Controls.AntennaHeightControl());
            }
            
            // Must run before the width is set, because it decides the thickness used below and
            // the spacing used in OnResize.
            m_bSystemSetToBigFont = AppUtilities.IsSystemSetToBigFont;

            if (m_bSystemSetToBigFont)
            {
                c_nHeight = 54;
            }

            // Starting width only; DockWindow sets the real size for the chosen edge when the bar
            // is first shown.
            Width = c_nHeight;

            // Decides TopMost from whether the handle passed in is the desktop window.
            CheckDockingWindow();
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer component container; the child status controls are disposed by the
        /// Form base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets DPI autoscaling, removes the frame and control box, and hooks up the drag and
        /// closing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GNSSStatusBar));
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Gainsboro;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GNSSStatusBar";
            MouseUp += new MouseEventHandler(OnMouseUp);
            MouseDown += new MouseEventHandler(OnMouseDown);
            Closing += new CancelEventHandler(OnStatusBarClosing);
            MouseMove += new MouseEventHandler(OnMouseMove);
            ResumeLayout(false);
        }

        #endregion

        #region Public Member functions

        /// <summary>
        /// Passes the new device to every child that implements ISurveyStatusbarControl and skips
        /// children that already hold that same device, so their Device setter runs only on a real
        /// change; other children are ignored.
        /// </summary>
        public void OnDeviceChanged(ISurveyDevice dev)
        {
            foreach (var item in Controls)
            {
                if (item is ISurveyStatusbarControl)
                {
                    if (dev != ((ISurveyStatusbarControl)item).Device)
                    {
                        ((ISurveyStatusbarControl)item).Device = dev;
                    }
                }
            }
        }

#endregion

        #region Public Properties

        /// <summary>
        /// Counts every child control, including any that is not a survey status control.
        /// </summary>
        public int NumberOfControls
        {
            get { return Controls.Count; }
        }
        public void AddControl(Control ctrl)
        {
            Controls.Add(ctrl);
        }

        /// <summary>
        /// Removing an item shifts the indices of the items after it, which changes which controls
        /// OnResize widens at indices 1 and 3.
        /// </summary>
        public void RemoveControl(int nIndex)
        {
            Controls.RemoveAt(nIndex);
        }

        /// <summary>
        /// Compares the host handle with the desktop window. A bar docked to the whole screen must
        /// stay above other windows, so it is made TopMost; docked to an application window it is
        /// not.
        /// </summary>
        private void CheckDockingWindow()
        {
            try
            {
                log.Debug("CheckDockingWindow");

                m_bIsDockingWindowDesktop = (m_hwndParent == NativeMethods.GetDesktopWindow());

                if (m_bIsDockingWindowDesktop)
                {
                    TopMost = true;
                }
                else
                {
                    TopMost = false;
                }
            }
            catch (Exception e)
            {
                log.DebugFormat("Exception in CheckDockingWindow: Msg: {0} Stack: {1}", e.Message, e.StackTrace);
            }

        }

        /// <summary>
        /// Docks (true) or undocks (false) the bar at the current edge by moving one side of the
        /// host rectangle by the bar's thickness. Docking shrinks the host and places the bar in
        /// the freed strip, clamped to the primary screen; undocking first snaps that host side to
        /// the bar's far edge, then grows the host back over it. The host is moved only if its
        /// rectangle changed.
        /// </summary>
        private void DockWindow(bool bDock)
        {
            // nothing to do if IN must have a parent
            if ((m_hwndParent == IntPtr.Zero) || (m_eDockingStyle == DockingStyle.Undocked))
            {
                return;
            }

            // Filled with the host's bounds in screen coordinates by GetWindowRect.
            RECT rcParent;
            rcParent = new RECT();

            Rectangle screenBounds = Screen.PrimaryScreen.Bounds;

            NativeMethods.GetWindowRect(m_hwndParent, ref rcParent);

            log.DebugFormat("DockWindow rectangle (Parent): X: {0} Y: {1} W: {2} H: {3}",
            rcParent.Left, rcParent.Top, rcParent.Right - rcParent.Left, rcParent.Bottom - rcParent.Top);

            log.DebugFormat("DockWindow rectangle (Statusbar): X: {0} Y: {1} W: {2} H: {3}",
            Location.X, Location.Y, Size.Width, Size.Height);

            // Sign for the host edge shift: +1 shrinks the host when docking, -1 grows it back
            // when undocking.
            int nDockingFactor = bDock ? 1 : -1;
            bool bMoveParent = false;

            // Fill takes the host's whole size and moves neither window.
            if (m_eDockingStyle == DockingStyle.Fill)
            {
                Width = rcParent.Right - rcParent.Left;
                Height = rcParent.Bottom - rcParent.Top;
            }
            else if ((m_eDockingStyle == DockingStyle.Top) || (m_eDockingStyle == DockingStyle.Bottom))
            {
                if (Height != c_nHeight)
                {
                    Height = c_nHeight;
                }

                if (Width != (rcParent.Right - rcParent.Left))
                {
                    Width = rcParent.Right - rcParent.Left;
                }

                if (m_eDockingStyle == DockingStyle.Top)
                {
                    // Already docked: the host's top already meets the bar's bottom, so nothing
                    // moves.
                    if (bDock && (rcParent.Top == Bottom))
                    {
                    }
                    else
                    {
                        // Undocking measures from the bar's bottom, so the host regains exactly
                        // the strip the bar covers even if the two were out of step.
                        if (!bDock && (rcParent.Top != Bottom))
                        {
                            rcParent.Top = Bottom;
                        }

                        // Example: host top 100 and thickness 36 give a new host top of 136 and a
                        // bar top of 100 when docking; when undocking with the bar at 100 to 136,
                        // the host top goes back to 100.
                        int nNewTop = rcParent.Top + (nDockingFactor * Height);

                        // Keeps the bar on screen: if it would start above the primary screen's
                        // top, the host top is pushed down so the bar sits at the screen top.
                        if (bDock && (nNewTop - Height < screenBounds.Top))
                        {
                            nNewTop = screenBounds.Top + Height;
                        }

                        if (nNewTop != rcParent.Top)
                        {
                            rcParent.Top = nNewTop;
                            bMoveParent = true;
                        }

                        if (bDock)
                        {
                            Top = nNewTop - Height;
                        }
                    }
                }
                // Mirror of the Top case at the host's lower edge; only the bar's vertical
                // position is set, and its Left is left as it was.
                if (m_eDockingStyle == DockingStyle.Bottom)
                {
                    if (bDock && (rcParent.Bottom == Top))
                    {
                    }
                    else
                    {
                        if (!bDock && (rcParent.Bottom != Top))
                        {
                            rcParent.Bottom = Top;
                        }

                        // Example: host bottom 600 and thickness 36 give a new host bottom of 564
                        // and a bar spanning 564 to 600 when docking.
                        int nNewBottom = rcParent.Bottom - (nDockingFactor * Height);

                        // If the bar would end below the primary screen, the host bottom is raised
                        // so the bar ends at the screen bottom.
                        if (bDock && (nNewBottom + Height > screenBounds.Bottom))
                        {
                            nNewBottom = screenBounds.Bottom - Height;
                        }

                        if (nNewBottom != rcParent.Bottom)
                        {
                            rcParent.Bottom = nNewBottom;
                            bMoveParent = true;
                        }

                        if (bDock)
                        {
                            Top = nNewBottom;
                        }
                    }
                }
            }
            else if ((m_eDockingStyle == DockingStyle.Left) || (m_eDockingStyle == DockingStyle.Right))
            {
                // For side edges the thickness becomes the bar's width and the host's height
                // becomes the bar's height.
                if (Width != c_nHeight)
                {
                    Width = c_nHeight;
                }

                if (Height != (rcParent.Bottom - rcParent.Top))
                {
                    Height = rcParent.Bottom - rcParent.Top;
                }

                if (m_eDockingStyle == DockingStyle.Left)
                {
                    if (bDock && (rcParent.Left == Right))
                    {
                    }
                    else
                    {
                        if (!bDock && (rcParent.Left != Right))
                        {
                            rcParent.Left = Right;
                        }

                        // Example: host left 0 and width 36 move the host left edge to 36 and put
                        // the bar at 0 to 36.
                        int nNewLeft = rcParent.Left + (nDockingFactor * Width);

                        if (bDock && (nNewLeft - Width < screenBounds.Left))
                        {
                            nNewLeft = screenBounds.Left + Width;
                        }

                        if (nNewLeft != rcParent.Left)
                        {
                            rcParent.Left = nNewLeft;
                            bMoveParent = true;
                        }

                        if (bDock)
                        {
                            Left = nNewLeft - Width;
                        }
                    }
                }
                if (m_eDockingStyle == DockingStyle.Right)
                {
                    if ((bDock && (rcParent.Right == Left)))
                    {
                    }
                    else
                    {
                        if (!bDock && (rcParent.Right != Left))
                        {
                            rcParent.Right = Left;
                        }

                        // Mirror of the Left case: the host's right edge moves in by the bar width
                        // and the bar starts at the new host right edge.
                        int nNewRight = rcParent.Right - (nDockingFactor * Width);

                        if (bDock && (nNewRight + Width > screenBounds.Right))
                        {
                            nNewRight = screenBounds.Right - Width;
                        }

                        if (nNewRight != rcParent.Right)
                        {
                            rcParent.Right = nNewRight;
                            bMoveParent = true;
                        }

                        if (bDock)
                        {
                            Left = nNewRight;
                        }
                    }
                }
            }

            if (bMoveParent)
            {
                // The final 1 asks MoveWindow to repaint the host after the move.
                NativeMethods.MoveWindow(m_hwndParent, rcParent.Left, rcParent.Top,
               rcParent.Right - rcParent.Left, rcParent.Bottom - rcParent.Top, 1);

                log.DebugFormat("DockWindow window moved: X: {0} Y: {1} W: {2} H: {3}",
                rcParent.Left, rcParent.Top, rcParent.Right - rcParent.Left, rcParent.Bottom - rcParent.Top);
            }

            log.DebugFormat("DockWindow rectangle (Statusbar): X: {0} Y: {1} W: {2} H: {3}",
            Location.X, Location.Y, Size.Width, Size.Height);
        }
        /// <summary>
        ///  Docking
        /// </summary>
        private void DockWindow(ALRINOR.Zeno.DockingStyle NewDockStyle)
        {
            // The room at the old edge is given back from the position the bar had before the drag.
            Location = m_ptDragStartLocation;
            // Undocks at the old edge first so the host gets its room back, then switches style
            // and docks at the new edge.
            DockWindow(false);

            // The property setter also updates Dock and calls SetParentWindow with the current
            // host.
            DockingStyle = NewDockStyle;
            DockWindow(true);
        }

        /// <summary>
        /// Reads a window's style, clears the RemoveStyle bits and sets the AddStyle bits, writes
        /// the result, then calls SetWindowPos with FRAMECHANGED and no move, size or z-order
        /// change so the new frame style is applied.
        /// </summary>
        private void UpdateWindowStyle(IntPtr hwnd, int RemoveStyle, int AddStyle)
        {

            int lExStyle = NativeMethods.GetWindowLong(hwnd, (int)NativeMethods.GWL.GWL_STYLE);
            lExStyle &= ~RemoveStyle;
            lExStyle |= AddStyle;

            NativeMethods.SetWindowLong(hwnd, (int)NativeMethods.GWL.GWL_EXSTYLE, lExStyle);

            NativeMethods.SetWindowPos(hwnd, NativeMethods.HWND.TOP, 0, 0, 0, 0,
                                       (NativeMethods.SWP.NOSIZE | NativeMethods.SWP.NOMOVE | NativeMethods.SWP.NOZORDER |
                                        NativeMethods.SWP.NOACTIVATE | NativeMethods.SWP.FRAMECHANGED));

        }

        /// <summary>
        /// Ends a drag: finds the host edge nearest the release point and redocks there. Undocked
        /// and Fill bars are never dragged.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if ((m_eDockingStyle == DockingStyle.Undocked) || (m_eDockingStyle == DockingStyle.Fill))
            {
                return;
            }

            try
            {
                RECT rcParent;
                rcParent = new RECT();

                NativeMethods.GetWindowRect(m_hwndParent, ref rcParent);

                int idx = 0;

                // Converts the client-relative release point to screen coordinates so it can be
                // compared with the host rectangle.
                Point ptMouse = PointToScreen(new Point(e.X, e.Y));

                // Each distance is measured along one axis only: horizontal to the left and right
                // edges, vertical to the top and bottom.
                int[] dist = { System.Math.Abs(rcParent.Left - ptMouse.X),
                       System.Math.Abs(rcParent.Right - ptMouse.X),
                       System.Math.Abs(rcParent.Top - ptMouse.Y),
                       System.Math.Abs(rcParent.Bottom - ptMouse.Y)};

                int mindist = dist[0];

                // Strict less-than means ties go to the earlier entry in the order Left, Right,
                // Top, Bottom. Example: host (100,100)-(900,700) and release at (120,400) give
                // distances 20, 780, 300 and 300, so Left wins.
                for (int i = 1; i < dist.Length; i++)
                {
                    if (dist[i] < mindist)
                    {
                        idx = i;
                        mindist = dist[i];
                    }
                }

                DockingStyle eDockWindow = DockingStyle;

                switch (idx)
                {
                    case 0:
                        eDockWindow = DockingStyle.Left;
                        break;

                    case 1:
                        eDockWindow = DockingStyle.Right;
                        break;

                    case 2:
                        eDockWindow = DockingStyle.Top;
                        break;

                    case 3:
                        eDockWindow = DockingStyle.Bottom;
                        break;
                }

                DockWindow(eDockWindow);
            }
            catch (System.Exception ex)
            {
                log.DebugFormat("Exception in GNSSStatusBar_MouseUp: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                ((Control)sender).Capture = false;
            }
        }

        /// <summary>
        /// Starts a drag: remembers where the bar was and captures the mouse so moves and the
        /// release still reach this form when the cursor leaves it.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if ((m_eDockingStyle == DockingStyle.Undocked) || (m_eDockingStyle == DockingStyle.Fill))
            {
                return;
            }

            m_bLastMousePosInitialized = false;
            m_ptDragStartLocation = Location;
            try
            {
                ((Control)sender).Capture = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the bar with the cursor while the left button is held. The first move only records
        /// the grab point; later moves shift the form by the cursor's offset from that point. The
        /// offset is measured in coordinates relative to the moving form, so the stored point never
        /// needs updating.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if ((m_eDockingStyle == DockingStyle.Undocked) || (m_eDockingStyle == DockingStyle.Fill))
            {
                return;
            }

            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (m_bLastMousePosInitialized)
                    {
                        Top += e.Y - m_nLastMousePosY;
                        Left += e.X - m_nLastMousePosX;
                    }
                    else
                    {
                        m_nLastMousePosY = e.Y;
                        m_nLastMousePosX = e.X;
                        m_bLastMousePosInitialized = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in GNSSStatusBar_MouseMove: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns every close request into a hide: Hide gives the room back to the host, subscribers
        /// get OnStatusbarClosed, and the close is cancelled even if either step throws.
        /// </summary>
        private void OnStatusBarClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // don't allow to close statusbar
                Hide();

                if (OnStatusbarClosed != null)
                {
                    OnStatusbarClosed();
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in GNSSStatusBar_Closing: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }

            // Always cancels, so the form stays alive and can be shown again.
            e.Cancel = true;
        }

        #endregion

        #region Session Event Handlers

        /// <summary>
        /// After normal painting, draws an outline around a bar docked to an edge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);

                if ((m_eDockingStyle != DockingStyle.Undocked) && (m_eDockingStyle != DockingStyle.Fill))
                {
                    int nSizeWidth = SystemInformation.BorderSize.Width;
                    // The rectangle is reduced by one border width so the pen's right and bottom
                    // strokes stay inside the form.
                    e.Graphics.DrawRectangle(m_pnBlack,
                   new Rectangle(0, 0, Bounds.Width - nSizeWidth, Bounds.Height - nSizeWidth));
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in OnPaint: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Lays out the children on every size change. In a horizontal bar each control is scaled
        /// to the client height with its proportions kept, then the controls are spread across the
        /// width. In a vertical bar each control becomes a square as wide as the bar, and the
        /// squares are stacked downwards.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                base.OnResize(e);

                int ctrlCount = Controls.Count;
                if (ctrlCount == 0)
                {
                    // no controls yet
                    return;
                }
                
                // control 1 (PositionAccuracyControl)
                if (ctrlCount >= 2)
                {
                    // Undoes the widening from the previous layout so resizingRatio scales the
                    // plain width.
                    Controls[1].Width -= m_nPosAccCtrlWidthCorrection;
                }
                
                // control 3 (PositionAccuracyControl)
                if (ctrlCount >= 4)
                {
                    Controls[3].Width -= m_nPosAccCtrlWidthCorrection;
                }

                int totalSize = 0;

                foreach (Control ctrl in Controls)
                {
                    double resizingRatio = 1;

                    if ((m_eDockingStyle == DockingStyle.Undocked) ||
                        (m_eDockingStyle == DockingStyle.Fill) ||
                        (m_eDockingStyle == DockingStyle.Top) ||
                        (m_eDockingStyle == DockingStyle.Bottom))
                    {
                        // Children fill the client height minus one border at the top and one at
                        // the bottom.
                        int nNewHeight = ClientRectangle.Height - 2 * m_nBorderSizeWidth;

                        resizingRatio = (double)nNewHeight / ctrl.Height;

                        ctrl.Height = nNewHeight;
                        // Rounds half up. Example: new height 34 for a 30 by 60 control gives a
                        // ratio of about 1.133 and a width of 68.
                        ctrl.Width = (int)(resizingRatio * ctrl.Width + 0.5);
                        totalSize += ctrl.Width;
                    }
                    else
                    {
                        int nNewSize = Width - 2 * m_nBorderSizeWidth;

                        ctrl.Width = nNewSize;
                        ctrl.Height = nNewSize;
                        // In the vertical case the total is the last control's side length, not a
                        // sum.
                        totalSize = ctrl.Height;
                    }
                }


                // maximize empty space between items
                // evenly inbetween
                {
                    double fTotalSpaceInBetween = 0;

                    // The gap stays 0 with big fonts or in a vertical bar, so there the controls
                    // sit side by side or stacked with no space.
                    if (!m_bSystemSetToBigFont)
                    {
                        if (m_eDockingStyle == DockingStyle.Undocked ||
                        m_eDockingStyle == DockingStyle.Fill ||
                        m_eDockingStyle == DockingStyle.Top ||
                        m_eDockingStyle == DockingStyle.Bottom)
                        {
                            // Spreads the leftover width over the gaps between controls, never
                            // below 5. Example: width 800, frame border 4, total 600 and 8
                            // controls give (800-8-600-10)/7, about 26.
                            fTotalSpaceInBetween = (double)(Width - (2 * m_nFrameBorderSizeWidth) - totalSize - 10) / (ctrlCount - 1);
                            if ( fTotalSpaceInBetween < 5 )
                            {
                                fTotalSpaceInBetween = 5;
                            }
                            
                        }
                    }

                    // Stored so the next OnResize can take the extra width off controls 1 and 3
                    // again.
                    m_nPosAccCtrlWidthCorrection = (int)fTotalSpaceInBetween;

                    Controls[0].Location = new Point(m_nFrameBorderSizeWidth, m_nBorderSizeWidth);

                    double fNextStartXPos = m_nFrameBorderSizeWidth + Controls[0].Width + fTotalSpaceInBetween;
                    double fNextStartYPos = m_nBorderSizeWidth + Controls[0].Height + fTotalSpaceInBetween;

                    for (int i = 1; i < ctrlCount; ++i)
                    {
                        if (m_eDockingStyle == DockingStyle.Undocked ||
                       m_eDockingStyle == DockingStyle.Fill ||
                       m_eDockingStyle == DockingStyle.Top ||
                       m_eDockingStyle == DockingStyle.Bottom)
                        {
                            // Controls 1 and 3 start half a gap early and, below, grow by a whole
                            // gap, so each reaches halfway into the gap on both sides. The start
                            // of the next control is computed before this growth, so spacing is
                            // not shifted.
                            double fCorrection = (i == 1 || i == 3) ? fTotalSpaceInBetween * 0.5 : 0;

                            Controls[i].Location = new Point((int)(fNextStartXPos - fCorrection), m_nBorderSizeWidth);

                            fNextStartXPos += Controls[i].Width + fTotalSpaceInBetween;

                            if (i == 1 || i == 3)
                            {
                                Controls[i].Width += m_nPosAccCtrlWidthCorrection;
                            }
                        }
                        else
                        {
                            Controls[i].Location = new Point(m_nBorderSizeWidth, (int)fNextStartYPos);
                            fNextStartYPos += Controls[i].Height + fTotalSpaceInBetween;
                        }
                    }

                    log.DebugFormat("OnResize Statusbar: X: {0} Y: {1} W: {2} H: {3}",
                        Location.X, Location.Y, Size.Width, Size.Height);
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in OnResize: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region ISurveyStatusbar2

        /// <summary>
        /// Maps to the form's Text, which shows only when the undocked bar has a frame.
        /// </summary>
        public string Caption
        {
            get { return ((Form)this).Text; }
            set { ((Form)this).Text = value; }
        }

        /// <summary>
        /// Reading Handle creates the native window if it does not yet exist.
        /// </summary>
        public IntPtr WindowHandle
        {
            get { return ((Form)this).Handle; }
        }

        /// <summary>
        /// Setting the style casts it to WinForms DockStyle by its numeric value and calls
        /// SetParentWindow with the current host to apply it. It does not undock or redock; the
        /// drag path calls DockWindow around it.
        /// </summary>
        public DockingStyle DockingStyle
        {
            get
            {
                return m_eDockingStyle;
            }
            set
            {
                m_eDockingStyle = value;

                Dock = (DockStyle)m_eDockingStyle;
                SetParentWindow(m_hwndParent);
            }
        }

        /// <summary>
        /// If hidden, docks first so the host shrinks before the bar appears, hands focus back to
        /// the host, then applies any size and position saved by SetPosition. These override the
        /// docked placement. If already visible, it only repaints.
        /// </summary>
        public void Show()
        {
            try
            {
                log.Debug("Show Statusbar");

                if (!Visible)
                {
                    DockWindow(true);

                    base.Show();
                    NativeMethods.SetFocus(m_hwndParent);

                    if (m_InitialWindowSize != null)
                    {
                        Size = m_InitialWindowSize.Value;

                        m_InitialWindowSize = null;
                    }

                    if (m_InitiallWindowPos != null)
                    {
                        Location = m_InitiallWindowPos.Value;

                        m_InitiallWindowPos = null;
                    }
                }
                else
                {
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in Show: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// If visible, undocks first so the host takes back the bar's room, then hides the form; a
        /// hidden bar is left as it is.
        /// </summary>
        public void Hide()
        {
            try
            {
                log.Debug("Hide Statusbar");

                if (Visible)
                {
                    DockWindow(false);

                    base.Hide();
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in Hide: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }

        public bool IsVisible()
        {
            return Visible;
        }


        /// <summary>
        /// For Undocked and Fill styles, a zero handle makes an Undocked bar a framed, sizable,
        /// TopMost window between 50 and 800 pixels wide with its height fixed; a non-zero handle
        /// makes the bar a Win32 child of that window. For edge styles a zero handle is ignored.
        /// Otherwise the bar is hidden and shown around the host change, so it undocks from the old
        /// host and docks to the new one.
        /// </summary>
        public void SetParentWindow(IntPtr hwndParent)
        {
            try
            {
                log.Debug("SetParentWindow");

                if ((this.DockingStyle == DockingStyle.Undocked) || (m_eDockingStyle == DockingStyle.Fill))
                {
                    if (hwndParent == IntPtr.Zero)
                    {
                        if (this.DockingStyle == DockingStyle.Undocked)
                        {
                            // in undocked mode we get the bounds by our self
                            ControlBox = true;
                            MaximizeBox = false;
                            MinimizeBox = false;
                            TopMost = true;
                            ShowIcon = false;
                            ShowInTaskbar = false;
                            FormBorderStyle = FormBorderStyle.Sizable;
                            // Minimum and maximum use the same current height, so the user can
                            // resize only the width.
                            MinimumSize = new Size(50, Size.Height);
                            MaximumSize = new Size(800, Size.Height);
                        }
                    }
                    else
                    {
                        IntPtr ptrWindow = Handle;

                        // Replaces the whole style with child-window bits so the bar is drawn
                        // inside its host and clipped by its siblings and children.
                        int newStyle = WS_CHILD | WS_CLIPSIBLINGS | WS_CLIPCHILDREN;
                        NativeMethods.SetWindowLong(ptrWindow, (int)NativeMethods.GWL.GWL_STYLE, newStyle);
                        newStyle = WS_EX_CONTROLPARENT;
                        NativeMethods.SetWindowLong(ptrWindow, (int)NativeMethods.GWL.GWL_EXSTYLE, newStyle);

                        // FRAMECHANGED makes the new style take effect without moving, sizing or
                        // reordering the window.
                        NativeMethods.SetWindowPos(ptrWindow, NativeMethods.HWND.TOP, 0, 0, 0, 0,
                                   (NativeMethods.SWP.NOSIZE | NativeMethods.SWP.NOMOVE | NativeMethods.SWP.NOZORDER |
                                    NativeMethods.SWP.NOACTIVATE | NativeMethods.SWP.FRAMECHANGED));

                        NativeMethods.SetParent(ptrWindow, hwndParent);
                    }

                    m_hwndParent = hwndParent;
                }
                else
                {
                    if (hwndParent != IntPtr.Zero)
                    {
                        // Hide and Show are only needed when the bar is on screen and the host
                        // really changes.
                        bool bSetParentWindow = Visible && (m_hwndParent != hwndParent);

                        if (bSetParentWindow)
                        {
                            Hide();
                        }

                        m_hwndParent = hwndParent;

                        CheckDockingWindow();

                        if (bSetParentWindow)
                        {
                            Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception in SetParentWindow: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }

        }

        /// <summary>
        /// While visible, applies the size and position at once and drops any saved request; while
        /// hidden, saves them for the next Show. The log shows the current bounds, so a saved
        /// request does not appear in it.
        /// </summary>
        public void SetPosition(int x, int y, int cx, int cy)
        {
            if (IsVisible())
            {
                Size = new Size(cx, cy);
                Location = new Point(x, y);

                m_InitialWindowSize = null;
                m_InitiallWindowPos = null;
            }
            else
            {
                m_InitialWindowSize = new Size(cx, cy);
                m_InitiallWindowPos = new Point(x, y);
            }

            log.DebugFormat("SetPosition X: {0} Y: {1} W: {2} H: {3}",
            Location.X, Location.Y, Size.Width, Size.Height);
        }

        /// <summary>
        /// Reports the current Location and Size, which can differ from a request still waiting for
        /// Show.
        /// </summary>
        public void GetPosition(out int x, out int y, out int cx, out int cy)
        {
            x = Location.X;
            y = Location.Y;
            cx = Size.Width;
            cy = Size.Height;
        }

        /// <summary>
        /// Repaints only while visible, so calls on a hidden bar are no-ops.
        /// </summary>
        public void Refresh()
        {
            try
            {
                if (Visible)
                {
                    base.Refresh();
                }
            }
            catch(Exception ex)
            {
                log.DebugFormat("Exception in Refresh: Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region ISurveyStatusbar2 Events

        /// <summary>
        /// Raised from the closing handler after the bar has hidden itself.
        /// </summary>
        public event SurveyStatusbarEvents.OnStatusbarClosedEventHandler OnStatusbarClosed;

        #endregion
    }
}
