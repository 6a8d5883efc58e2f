/*
 * Hosts a COM external-application control on a Windows Forms surface and exposes its one
 * property, its Init method and its six events as .NET members. AxHost calls AttachInterfaces to
 * cast the running COM object into ocx. CreateSink then registers an
 * AxCalculationCtrlEventMulticaster on that object's _IInputFormCtrlEvents connection point, and
 * DetachSink removes it again. COM events reach the multicaster, which calls the RaiseOn methods
 * here, and those forward to subscribers. InputControl and Init forward to ocx and throw
 * InvalidActiveXStateException while it is null.
 */
using System;
namespace AxFenraVio
{

    #region Control Wrapper

    /// <summary>
    /// The CLSID here and the string passed to the base constructor name the same COM class. AxHost
    /// builds its Guid from the constructor string. DefaultEvent makes DataChanged the handler a
    /// designer creates on double-click.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{0f93288a-cbe2-4e2b-a417-255e1d6e4e6d}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.ComponentModel.DefaultEvent("DataChanged")]
    public class AxCalculationCtrl : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed view of the COM object, set in AttachInterfaces. It stays null before that, or if
        /// the cast fails, and every public member checks it.
        /// </summary>
        private FenraVio.ICalculationCtrl ocx;
        private AxCalculationCtrlEventMulticaster eventMulticaster;
        /// <summary>
        /// Keeps the connection-point registration made in CreateSink so that DetachSink can undo
        /// exactly that registration.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        public AxCalculationCtrl() : 
                base("0f93288a-cbe2-4e2b-a417-255e1d6e4e6d")
        {
        }

        /// <summary>
        /// Hidden from the property grid and never written into designer code, since reading it
        /// needs the live COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual FenraVio.IInputControl InputControl
        {
            get
            {
                // Reading this before the COM object is attached throws a typed AxHost exception
                // instead of dereferencing null.
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InputControl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }

        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;

        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;

        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;

        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;

        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;

        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        /// <summary>
        /// Passes all five arguments unchanged to the COM control's Init. Call it only after the
        /// control has been created and attached, or it throws.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Init", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }

        /// <summary>
        /// The cookie ties the multicaster to ocx, so this depends on AttachInterfaces having
        /// already set ocx. If anything here throws, no COM events are delivered and the exception
        /// does not propagate.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxCalculationCtrlEventMulticaster(this);
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (System.Exception e)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // Unregisters the multicaster so the COM object stops calling into it. The cookie
                // is null if CreateSink did not get that far, and the catch covers that case too.
                this.cookie.Disconnect();
            }
            catch (System.Exception e)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the COM object AxHost created. If it does not implement
                // ICalculationCtrl, the cast throws and ocx keeps its previous value.
                this.ocx = ((FenraVio.ICalculationCtrl)(this.GetOcx()));
            }
            catch (System.Exception e)
            {
            }
        }

        /// <summary>
        /// Called only by the multicaster. The null check turns an event with no subscribers into a
        /// no-op. The sender passed along is this control, not the multicaster.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
        {
            if ((this.DataChanged != null))
            {
                this.DataChanged(sender, e);
            }
        }

        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e)
        {
            if ((this.OKData != null))
            {
                this.OKData(sender, e);
            }
        }

        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e)
        {
            if ((this.TabChanged != null))
            {
                this.TabChanged(sender, e);
            }
        }

        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e)
        {
            if ((this.GetParentInputForm != null))
            {
                this.GetParentInputForm(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e)
        {
            if ((this.InputCtrlStartSpatialEdit != null))
            {
                this.InputCtrlStartSpatialEdit(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e)
        {
            if ((this.InputCtrlStartOffsetMeasurement != null))
            {
                this.InputCtrlStartOffsetMeasurement(sender, e);
            }
        }
    }

    #endregion Control Wrapper
}
