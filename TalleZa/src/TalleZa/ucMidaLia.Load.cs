namespace TalleZa
{
    using IxvoMex;
    using DravoNia;
    using ZenreRel;
    using System;
    using System.ComponentModel;
    using Windows7.Multitouch.WinForms;

    /// <summary>
    /// Setup half of ucMidaLia. The host attaches the map engine through WndProcPtr before the control
    /// loads; Load then takes the engine's shared objects and wires the engine and toolbar events.
    /// </summary>
    public partial class ucMidaLia
    {
        public ucMidaLia()
        {
            this.InitializeComponent();
            this.m_bDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            if (!this.m_bDesignMode)
            {
                this.m_gestureHandler = Factory.CreateGestureHandler(this);
                this.m_gestureHandler.Pan += this.m_gestureHandler_Pan;
                this.m_gestureHandler.Zoom += this.m_gestureHandler_Zoom;
                this.m_gestureHandler.TwoFingerTap += this.m_gestureHandler_TwoFingerTap;
            }
        }

        private void ucMidaLia_Load(object sender, EventArgs e)
        {
            if (this.m_bDesignMode || (this.m_wndproc == null))
            {
                return;
            }
            this.m_globaldata = this.m_wndproc.GlobalData;
            this.m_systemoptions = ((Options)this.m_globaldata.Options).SystemOptions;
            this.m_mapwindow = ((MapClientWindow)this.m_globaldata.MapClientWindow).MapWindow;
            this.m_featuretoolbar = (FeatureToolbar)this.m_globaldata.FeatureToolbar;
            this.m_featuretoolbar.EnableGestureHandling += this.featuretoolbar_EnableGestureHandling;
            this.m_wndproc.SetModeImage += this.m_wndproc_SetModeImage;
            // A multitouch screen runs the touch interface; gestures need the handler as well.
            this.m_bTouchUI = this.m_globaldata.MultitouchScreen;
            this.m_bMultitouchInitialized = this.m_bTouchUI && (this.m_gestureHandler != null);
        }
    }
}
