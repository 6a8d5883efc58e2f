/*
 * Hosts a COM summary control inside Windows Forms and turns the control's COM event callbacks
 * into ordinary .NET events. AxSummaryCtrl gets the control's ISummaryCtrl interface in
 * AttachInterfaces. In CreateSink it builds an AxSummaryCtrlEventMulticaster and connects it to
 * the control's _IInputFormCtrlEvents connection point, and DetachSink disconnects it. Each
 * callback is wrapped in a fresh event-args object and handed to the parent's RaiseOn method,
 * which invokes subscribed handlers with the parent as sender. For the two callbacks with ref
 * parameters, whatever the handlers leave in the args object is written back to the COM caller.
 */
namespace AxFenraVio
{
    using LorreDex;
    using FenraVio;
    using GalsaTor;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Forwards the same six _IInputFormCtrlEvents callbacks to an AxFormTabCtrl parent.
    /// ClassInterfaceType.None keeps COM from generating a class interface, so COM reaches these
    /// methods only through _IInputFormCtrlEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxFormTabCtrlEventMulticaster : _IInputFormCtrlEvents
    {
        /// <summary>
        /// Set once in the constructor and used by every callback as both the raiser and the
        /// sender; it is not null-checked.
        /// </summary>
        private AxFormTabCtrl parent;

        public AxFormTabCtrlEventMulticaster(AxFormTabCtrl parent)
        {
            this.parent = parent;
        }

        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }

        public virtual void GetParentInputForm(ref InputForm ppiinputform)
        {
            // The incoming form reference seeds the args, so handlers see what the COM caller
            // passed and may replace it.
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            // Copies the handler's choice back to the COM caller. With no subscriber the original
            // reference is returned unchanged.
            ppiinputform = e.ppiinputform;
        }

        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, 
            IInputFormCtrlCallback piinputformctrlcallback)
        {
            // The callback object is passed through untouched, so a handler can reply to the
            // control through it.
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }

        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, 
            int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, 
            IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }

        public virtual void OKData(ref bool pbInvalidArg)
        {
            // Handlers may change pbInvalidArg on the args. If it comes in false and a handler
            // sets it to true, the COM caller receives true.
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }

        public virtual void TabChanged(short sIndex)
        {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(this.parent, e);
        }
    }

    /// <summary>
    /// DefaultEvent makes DataChanged the event a designer wires up by default. The Clsid attribute
    /// carries the same CLSID string that the constructor passes to AxHost.
    /// </summary>
    [DefaultEvent("DataChanged"), AxHost.ClsidAttribute("{37634226-183d-40a2-b659-01feaac32acf}"), DesignTimeVisible(true)]
    public class AxSummaryCtrl : AxHost
    {
        /// <summary>
        /// Created in CreateSink and kept alive here so the connection point keeps a live sink for
        /// as long as the control is hosted.
        /// </summary>
        private AxSummaryCtrlEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the connection made in CreateSink; DetachSink uses it to disconnect.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Stays null until AttachInterfaces succeeds. Every property and method below throws
        /// InvalidActiveXStateException while it is null.
        /// </summary>
        private ISummaryCtrl ocx;

        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;

        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;

        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;

        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;

        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;

        /// <summary>
        /// AxHost uses this CLSID string to create the underlying ActiveX instance.
        /// </summary>
        public AxSummaryCtrl() : base("37634226-183d-40a2-b659-01feaac32acf")
        {
        }

        /// <summary>
        /// AxHost calls this once the control instance exists. If GetOcx fails or the cast to
        /// ISummaryCtrl fails, the exception is swallowed and ocx stays null.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = (ISummaryCtrl) base.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Depends on ocx already being set by AttachInterfaces, because the cookie connects the
        /// multicaster to that object. Any failure here is swallowed, leaving the control without
        /// event forwarding.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxSummaryCtrlEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IInputFormCtrlEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If CreateSink never produced a cookie, the resulting exception is caught here as well.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// All six RaiseOn methods share this pattern. When no handler is subscribed the event is
        /// silently dropped, and any exception from a handler propagates back into the
        /// multicaster's callback.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(sender, e);
            }
        }

        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e)
        {
            if (this.GetParentInputForm != null)
            {
                this.GetParentInputForm(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e)
        {
            if (this.InputCtrlStartOffsetMeasurement != null)
            {
                this.InputCtrlStartOffsetMeasurement(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e)
        {
            if (this.InputCtrlStartSpatialEdit != null)
            {
                this.InputCtrlStartSpatialEdit(sender, e);
            }
        }

        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e)
        {
            if (this.OKData != null)
            {
                this.OKData(sender, e);
            }
        }

        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e)
        {
            if (this.TabChanged != null)
            {
                this.TabChanged(sender, e);
            }
        }

        /// <summary>
        /// Each property and method wrapper follows the same shape: it throws
        /// InvalidActiveXStateException naming the member and the access kind when ocx is null, and
        /// otherwise delegates directly to the COM interface. DispId records the member's dispatch
        /// ID on the control's interface.
        /// </summary>
        [DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AveragingInProgress
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AveragingInProgress", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AveragingInProgress;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AveragingInProgress", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AveragingInProgress = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(3)]
        public virtual int RecordIndex
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("RecordIndex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RecordIndex;
            }
        }

        [Browsable(false), DispId(5), ComAliasName("System.Int32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int SummaryDBTable
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SummaryDBTable", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SummaryDBTable;
            }
        }

        [DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CtlEnabled
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Enabled;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Enabled = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(2), Browsable(false)]
        public virtual IInputControl InputControl
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("InputControl", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }

        /// <summary>
        /// Forwards all fourteen arguments in order. pfltZoom is passed by reference, so the
        /// caller's variable holds whatever value the control leaves in it when the call returns.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, 
            int oh_hwndMap, int l_phandleMap, int l_pllpointTopLeft, ref float pfltZoom, 
            bool bCreatingNewRecord, bool bRepeatAttributes, bool bAveragingInProgress, 
            uint dwFormCapabilities, IInputControl piinputcontrol, LayersImageList pilayersimagelist, 
            GlobalData piglobaldata)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, oh_hwndMap, l_phandleMap, l_pllpointTopLeft, ref pfltZoom, bCreatingNewRecord, bRepeatAttributes, bAveragingInProgress, dwFormCapabilities, piinputcontrol, pilayersimagelist, piglobaldata);
        }

        /// <summary>
        /// Delegates to the control's ReleaseInputForm; it throws the same state exception if ocx
        /// was never attached.
        /// </summary>
        public virtual void ReleaseInputForm()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ReleaseInputForm", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ReleaseInputForm();
        }

        /// <summary>
        /// This method and the three Update*Listening methods that follow pass the flag through and
        /// return the control's bool result unchanged.
        /// </summary>
        public virtual bool UpdateBCRListening(bool bOKToListen)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UpdateBCRListening", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UpdateBCRListening(bOKToListen);
        }

        public virtual bool UpdateCableLocListening(bool bOKToListen)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UpdateCableLocListening", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UpdateCableLocListening(bOKToListen);
        }

        public virtual bool UpdateOffsetListening(bool bOKToListen)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UpdateOffsetListening", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UpdateOffsetListening(bOKToListen);
        }

        public virtual bool UpdateRFIDListening(bool bOKToListen)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UpdateRFIDListening", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UpdateRFIDListening(bOKToListen);
        }
    }

    /// <summary>
    /// Built by AxSummaryCtrl.CreateSink and registered as its COM event sink. Every callback
    /// forwards to the parent's matching RaiseOn method.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxSummaryCtrlEventMulticaster : _IInputFormCtrlEvents
    {
        private AxSummaryCtrl parent;

        public AxSummaryCtrlEventMulticaster(AxSummaryCtrl parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The database field name and indexes are copied into the args as given; nothing is
        /// validated here.
        /// </summary>
        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }

        /// <summary>
        /// Same round trip as the tab control sink. A handler may supply or replace the parent
        /// InputForm, and that value is returned through the ref parameter.
        /// </summary>
        public virtual void GetParentInputForm(ref InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }

        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, 
            IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }

        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, 
            int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, 
            IInputFormCtrlCallback piinputformctrlcallback)
        {
            // All seven arguments, including the untyped cable-location object, are packed into
            // one args object for the handlers.
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }

        /// <summary>
        /// The value of pbInvalidArg after all handlers run is what the COM control sees when the
        /// call returns.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg)
        {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }

        /// <summary>
        /// The short tab index is forwarded without range checking.
        /// </summary>
        public virtual void TabChanged(short sIndex)
        {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(this.parent, e);
        }
    }
}
