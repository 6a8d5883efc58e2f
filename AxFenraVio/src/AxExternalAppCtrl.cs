/*
 * Wraps a COM external-application control for Windows Forms, mirroring its InputControl property,
 * its Init method and its six events. AxHost calls AttachInterfaces to cast the created COM object
 * to IExternalAppCtrl and store it in ocx. CreateSink then connects an
 * AxExternalAppCtrlEventMulticaster to that object's _IInputFormCtrlEvents connection point, and
 * DetachSink disconnects it. Incoming COM events go through the multicaster into the RaiseOn
 * methods here and on to subscribers. InputControl and Init require ocx and throw
 * InvalidActiveXStateException while it is null.
 */
using System;
namespace AxFenraVio
{

    #region Control Wrapper

    /// <summary>
    /// DataChanged becomes the handler a designer wires up on double-click. The CLSID attribute
    /// matches the string given to the base constructor, which AxHost uses to create the COM
    /// object.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.ComponentModel.DefaultEvent("DataChanged")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{6de28ee6-30b0-4709-9020-3d301692c21c}")]
    public class AxExternalAppCtrl : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Set in AttachInterfaces and null until then, or if the cast fails. The guards in
        /// InputControl and Init test it.
        /// </summary>
        private FenraVio.IExternalAppCtrl ocx;
        private AxExternalAppCtrlEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the registration made by CreateSink so that DetachSink can release the same one.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        public AxExternalAppCtrl() : 
                base("6de28ee6-30b0-4709-9020-3d301692c21c")
        {
        }

        /// <summary>
        /// Kept out of the property grid and out of designer-generated code, because the getter
        /// needs the live COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual FenraVio.IInputControl InputControl
        {
            get
            {
                // Accessing this before attachment raises a typed AxHost exception rather than a
                // NullReferenceException.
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
        /// Unlike the calculation control's Init, this also takes a GlobalData object. All six
        /// arguments go to the COM object unchanged. Call it only once the control has been created
        /// and attached.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol, LorreDex.GlobalData piglobaldata)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Init", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol, piglobaldata);
        }

        /// <summary>
        /// Builds the sink and registers it on the COM object's event interface using ocx, so ocx
        /// must already be set by AttachInterfaces. A failure here leaves the control without
        /// events and is not rethrown.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxExternalAppCtrlEventMulticaster(this);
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
                // Stops COM callbacks into the multicaster. If CreateSink failed before assigning
                // cookie, it is null and the resulting exception is absorbed here.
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
                // The cast throws if the created object does not implement IExternalAppCtrl, and
                // ocx then keeps its previous value.
                this.ocx = ((FenraVio.IExternalAppCtrl)(this.GetOcx()));
            }
            catch (System.Exception e)
            {
            }
        }

        /// <summary>
        /// Invoked by the multicaster for each COM DataChanged call. With no subscribers nothing
        /// happens, and the control itself is passed as sender.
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
