/*
 * User control that hands its window messages and menu commands to an engine object of type
 * WndProc, stored in m_wndproc through WndProcPtr. Most public methods do nothing in design mode
 * or while no engine is attached. The GlobalData and GPSToolbar getters have no such guard and
 * need the engine set. Gesture handlers turn pan and zoom gestures into engine calls according to
 * GesturesEnabled and the MultitouchControl setting. FileOptions and
 * featuretoolbar_EnableGestureHandling keep GesturesEnabled and the zoom toolbar's drag-zoom
 * button in step with that setting.
 */
namespace TalleZa
{
    using LorreDex;
    using IxvoMex;
    using DravoNia;
    using ZenreRel;
    using DralaRix;
    using SDTVIEWMENULib;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Windows7.Multitouch;

    public partial class ucMidaLia : UserControl
    {
        /// <summary>
        /// When true, engine forwarding is bypassed: messages go to the base class and commands do
        /// nothing.
        /// </summary>
        private bool m_bDesignMode;
        /// <summary>
        /// True only while the engine reports CP_STATE_PAN through m_wndproc_SetModeImage.
        /// </summary>
        private bool m_bPanMode;
        private readonly GestureHandler m_gestureHandler;
        /// <summary>
        /// When true, the gesture-setting code always hides the zoom toolbar.
        /// </summary>
        private bool m_bTouchUI;
        private bool m_bMultitouchInitialized;
        private SystemOptions m_systemoptions;
        private GlobalData m_globaldata;
        private MapWindow m_mapwindow;
        private FeatureToolbar m_featuretoolbar;
        /// <summary>
        /// Engine that receives messages, commands and gestures; members that check it for null do
        /// nothing until WndProcPtr assigns it.
        /// </summary>
        private WndProc m_wndproc;
        private IContainer components;
        
        public bool MultiTouchInitialized
        {
            get
            {
                return this.m_bMultitouchInitialized;
            }
        }

        private void m_gestureHandler_TwoFingerTap(object sender, GestureEventArgs e)
        {
            if (!this.m_bDesignMode && (this.m_wndproc != null) && ((this.m_globaldata != null) && ((this.m_systemoptions != null) && this.m_globaldata.GesturesEnabled)))
            {
                MULTITOUCH_CONTROL multitouchControl = this.m_systemoptions.MultitouchControl;
            }
        }

        /// <summary>
        /// With gestures disabled, every pan event, the first included, goes to the engine's Pan.
        /// With gestures enabled and MultitouchControl other than MC_MANUAL, the begin event is
        /// dropped, and later events send both the current and the previous location to GesturePan.
        /// With MC_MANUAL, nothing is sent.
        /// </summary>
        private void m_gestureHandler_Pan(object sender, GestureEventArgs e)
        {
            if (!this.m_bDesignMode && ((this.m_wndproc != null) && ((this.m_globaldata != null) && (this.m_systemoptions != null))))
            {
                if (!this.m_globaldata.GesturesEnabled)
                {
                    this.m_wndproc.Pan(e.IsBegin, e.Location.X, e.Location.Y);
                }
                else
                {
                    MULTITOUCH_CONTROL multitouchControl = this.m_systemoptions.MultitouchControl;
                    if (multitouchControl != MULTITOUCH_CONTROL.MC_MANUAL)
                    {
                        if ((this.m_wndproc != null) && !e.IsBegin)
                        {
                            this.m_wndproc.GesturePan(e.IsBegin, e.Location.X, e.Location.Y, e.LastEvent.Location.X, e.LastEvent.Location.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packs two 16-bit words, with the low word in bits 0 to 15. For example, MakeLParam(10,
        /// 20) = (20 &lt;&lt; 16) | 10 = 1310730. LoWord is masked to 16 bits, so -1 becomes
        /// 0xFFFF; HiWord is not masked, and any bits shifted past bit 31 are lost.
        /// </summary>
        private static int MakeLParam(int LoWord, int HiWord)
        {
            return (((HiWord << 0x10) | (LoWord & 0xffff)));
        }

        /// <summary>
        /// Forwarded only when gestures are enabled and MultitouchControl is not MC_MANUAL, passing
        /// the gesture centre and its ZoomFactor.
        /// </summary>
        private void m_gestureHandler_Zoom(object sender, GestureEventArgs e)
        {
            if (!this.m_bDesignMode && ((this.m_wndproc != null) && ((this.m_globaldata != null) && ((this.m_systemoptions != null) && this.m_globaldata.GesturesEnabled))))
            {
                MULTITOUCH_CONTROL multitouchControl = this.m_systemoptions.MultitouchControl;
                if (multitouchControl != MULTITOUCH_CONTROL.MC_MANUAL)
                {
                    if (this.m_wndproc != null)
                    {
                        this.m_wndproc.GestureZoom(e.Center.X, e.Center.Y, e.ZoomFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Any state other than CP_STATE_PAN clears the flag.
        /// </summary>
        private void m_wndproc_SetModeImage(CP_APP_STATE app_state)
        {
            switch (app_state)
            {
                case CP_APP_STATE.CP_STATE_PAN:
                    this.m_bPanMode = true;
                    return;
            }
            this.m_bPanMode = false;
        }

        public WndProc WndProcPtr
        {
            set
            {
                this.m_wndproc = value;
            }
            get
            {
                return this.m_wndproc;
            }
        }

        /// <summary>
        /// Outside design mode, the engine sees each message first, and the base class runs only
        /// when the engine returns non-zero; a zero result stops the message there. With no engine
        /// attached the result stays 0, so no message reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (this.m_bDesignMode)
            {
                base.WndProc(ref m);
            }
            else
            {
                long engineResult = 0L;
                if (this.m_wndproc != null)
                {
                    engineResult = this.m_wndproc.WndProc((int)m.HWnd, (uint)m.Msg, (ushort)m.WParam, (int)m.LParam);
                }
                if (engineResult != 0L)
                {
                    base.WndProc(ref m);
                }
            }
        }

        /// <summary>
        /// Does nothing until multitouch is initialised. GesturesEnabled follows bEnable only under
        /// MC_AUTO and is false otherwise. The zoom toolbar keeps its visibility except in the
        /// touch UI, where it is hidden. When it is shown, its drag-zoom button appears only while
        /// gestures are off; for example, MC_AUTO with bEnable true hides drag zoom.
        /// </summary>
        private void featuretoolbar_EnableGestureHandling(bool bEnable)
        {
            if (this.MultiTouchInitialized)
            {
                if (this.m_systemoptions.MultitouchControl == MULTITOUCH_CONTROL.MC_AUTO)
                {
                    this.m_globaldata.GesturesEnabled = bEnable;
                }
                else
                {
                    this.m_globaldata.GesturesEnabled = false;
                }
                bool zoomToolbarVisible = this.m_mapwindow.ZoomToolbarVisible;
                if (this.m_bTouchUI)
                {
                    zoomToolbarVisible = false;
                }
                if (zoomToolbarVisible)
                {
                    ZoomToolbar zoomToolbar = (ZoomToolbar)this.m_globaldata.ZoomToolbar;
                    zoomToolbar.ShowDragZoom = !this.m_globaldata.GesturesEnabled;
                }
                this.m_mapwindow.ZoomToolbarVisible = zoomToolbarVisible;
            }
        }

        /// <summary>
        /// Asks the engine to redraw after each size change; with no engine attached the resize is
        /// ignored.
        /// </summary>
        private void ucMidaLia_Resize(object sender, EventArgs e)
        {
            if (this.m_wndproc != null)
            {
                this.m_wndproc.InvalidateRect();
            }
        }

        public void FileOpen()
        {
            if (!this.m_bDesignMode)
            {
                if (this.m_wndproc != null)
                {
                    this.m_wndproc.FileOpen();
                }
            }
        }

        /// <summary>
        /// MultitouchControl is read before m_wndproc.FileOptions() and compared with the same
        /// SystemOptions object afterwards. Only a change made during that call updates gestures
        /// and the zoom toolbar.
        /// </summary>
        public void FileOptions()
        {
            if (!this.m_bDesignMode)
            {
                if (this.m_wndproc != null)
                {
                    Options wndproc_options = (Options)this.m_wndproc.GlobalData.Options;
                    SystemOptions systemOptions = wndproc_options.SystemOptions;
                    MULTITOUCH_CONTROL multitouchControl = systemOptions.MultitouchControl;
                    this.m_wndproc.FileOptions();
                    GlobalData globalData = this.m_wndproc.GlobalData;
                    if (globalData != null)
                    {
                        if (multitouchControl != systemOptions.MultitouchControl)
                        {
                            multitouchControl = systemOptions.MultitouchControl;
                            // Unlike featuretoolbar_EnableGestureHandling, the new setting alone
                            // decides: MC_AUTO turns gestures on, and any other value turns them
                            // off.
                            if (multitouchControl == MULTITOUCH_CONTROL.MC_AUTO)
                            {
                                globalData.GesturesEnabled = true;
                            }
                            else
                            {
                                globalData.GesturesEnabled = false;
                            }
                            // The map window is reached through the engine's global data here, not
                            // through m_mapwindow.
                            MapClientWindow mapClientWindow = (MapClientWindow)this.m_wndproc.GlobalData.MapClientWindow;
                            MapWindow mapWindow = mapClientWindow.MapWindow;
                            bool zoomToolbarVisible = mapWindow.ZoomToolbarVisible;
                            if (this.m_bTouchUI)
                            {
                                zoomToolbarVisible = false;
                            }
                            if (zoomToolbarVisible)
                            {
                                ZoomToolbar zoomToolbar = (ZoomToolbar)globalData.ZoomToolbar;
                                zoomToolbar.ShowDragZoom = !globalData.GesturesEnabled;
                            }
                            mapWindow.ZoomToolbarVisible = zoomToolbarVisible;
                        }
                    }
                }
            }
        }

        public void FileExit()
        {
            if (!this.m_bDesignMode)
            {
                if( this.m_wndproc != null)
                {
                    this.m_wndproc.FileExit();
                }
            }
        }

        public bool ShowToolbars
        {
            set
            {
                if (this.m_wndproc != null)
                {
                    this.m_wndproc.ShowToolbars = value;
                }
            }
            // Reports false while no engine is attached, and the setter ignores values in that
            // case.
            get
            {
                return ((this.m_wndproc != null) && this.m_wndproc.ShowToolbars);
            }
        }

        public GlobalData GlobalData
        {
            get
            {
                return this.m_wndproc.GlobalData;
            }
        }

        public IGPSToolbar GPSToolbar
        {
            get
            {
                return this.m_wndproc.GPSToolbar;
            }
        }

        public void AddNewRecord()
        {
            if (!this.m_bDesignMode)
            {
                if (this.m_wndproc != null)
                {
                    this.m_wndproc.AddNewRecord();
                }
            }
        }

        public void NextMode()
        {
            if (!this.m_bDesignMode)
            {
                if (this.m_wndproc != null)
                {
                    this.m_wndproc.NextMode();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides resources and font scaling, wires the Load event and the Resize event that makes
        /// the engine redraw.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucMidaLia));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucMidaLia";
            this.Load += new System.EventHandler(this.ucMidaLia_Load);
            this.Resize += new System.EventHandler(this.ucMidaLia_Resize);
            this.ResumeLayout(false);
        }
    }
}
