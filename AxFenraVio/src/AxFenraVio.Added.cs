// Added: the AxImp wrappers the repo lacks: AxTextCtrl and AxFormTabCtrl (their multicasters are in
// AxFenraVio.cs and AxSummaryCtrlAndFormTabMulticaster.cs) and the multicaster of AxComboBoxCtrl (AxSetValuesAndComboBoxCtrls.cs). Each
// wraps the members of the control's default interface and raises GalsaTor._IInputFormCtrlEvents.
namespace AxFenraVio
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// An AxHost wrapper. AxHost calls AttachInterfaces to fetch the control's ITextCtrl,
    /// CreateSink to register a multicaster on the control's _IInputFormCtrlEvents connection
    /// point, and DetachSink to drop that connection. Each COM event reaches a Raise method below,
    /// which fires this wrapper's event. Every override swallows its exceptions, so a control that
    /// cannot be reached leaves ocx null and the events silent instead of throwing.
    /// </summary>
    [AxHost.Clsid("{5545d903-9801-40cc-ba40-ffafe53665db}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("DataChanged")]
    public class AxTextCtrl : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces gets an object that casts to ITextCtrl; Init refuses to run
        /// while it is null.
        /// </summary>
        private FenraVio.ITextCtrl ocx;
        /// <summary>
        /// The sink registered with the connection point; it is built with this wrapper as its
        /// parent.
        /// </summary>
        private AxTextCtrlEventMulticaster eventMulticaster;
        /// <summary>
        /// Set only when the connection point accepted the sink. If CreateSink failed it stays
        /// null, and the exception DetachSink then hits is caught there.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// The CLSID string passed to AxHost matches the Clsid attribute on the class; AxHost uses
        /// it to create the control.
        /// </summary>
        public AxTextCtrl() : base("5545d903-9801-40cc-ba40-ffafe53665db") { }

        /// <summary>
        /// These six events are raised only through the internal Raise methods, each of which
        /// passes on the sender and argument object it was given.
        /// </summary>
        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;
        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        /// <summary>
        /// Passes the five arguments through unchanged. Before AttachInterfaces has succeeded, it
        /// throws InvalidActiveXStateException naming Init instead of a NullReferenceException.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol)
        {
            if (this.ocx == null)
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }

        /// <summary>
        /// The multicaster is created before the connection step. The ConnectionPointCookie
        /// constructor looks up the _IInputFormCtrlEvents connection point on ocx and advises the
        /// sink; when that cannot be done, the exception is caught here and cookie stays unset.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxTextCtrlEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (Exception) { }
        }

        protected override void DetachSink()
        {
            // cookie is null when CreateSink did not finish, so Disconnect can throw here; the
            // catch lets teardown go on.
            try { this.cookie.Disconnect(); }
            catch (Exception) { }
        }

        protected override void AttachInterfaces()
        {
            // A null from GetOcx casts to null. An object that lacks ITextCtrl throws
            // InvalidCastException, which is caught, so ocx keeps its earlier value.
            try { this.ocx = (FenraVio.ITextCtrl)this.GetOcx(); }
            catch (Exception) { }
        }

        /// <summary>
        /// Each Raise method checks for subscribers first, because invoking a null event delegate
        /// would throw.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e) { if (this.DataChanged != null) this.DataChanged(sender, e); }
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e) { if (this.OKData != null) this.OKData(sender, e); }
        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e) { if (this.TabChanged != null) this.TabChanged(sender, e); }
        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e) { if (this.GetParentInputForm != null) this.GetParentInputForm(sender, e); }
        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e) { if (this.InputCtrlStartSpatialEdit != null) this.InputCtrlStartSpatialEdit(sender, e); }
        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e) { if (this.InputCtrlStartOffsetMeasurement != null) this.InputCtrlStartOffsetMeasurement(sender, e); }
    }

    /// <summary>
    /// Same lifecycle as AxTextCtrl, for a control whose default interface is IFormTabCtrl; its
    /// forwarding methods share the Ocx guard below.
    /// </summary>
    [AxHost.Clsid("{06cda33e-0c51-43d3-a7b9-460a0e3aaebb}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("DataChanged")]
    public class AxFormTabCtrl : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds. The forwarding methods read it only through
        /// Ocx(member); CreateSink reads it directly.
        /// </summary>
        private FenraVio.IFormTabCtrl ocx;
        private AxFormTabCtrlEventMulticaster eventMulticaster;
        private AxHost.ConnectionPointCookie cookie;

        public AxFormTabCtrl() : base("06cda33e-0c51-43d3-a7b9-460a0e3aaebb") { }

        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;
        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        /// <summary>
        /// Returns the attached interface or throws InvalidActiveXStateException carrying the
        /// caller's name, so SelectTab called before attachment reports SelectTab as the failing
        /// method invoke.
        /// </summary>
        private FenraVio.IFormTabCtrl Ocx(string member)
        {
            if (this.ocx == null)
                throw new AxHost.InvalidActiveXStateException(member, AxHost.ActiveXInvokeKind.MethodInvoke);
            return this.ocx;
        }

        /// <summary>
        /// Each method gets the interface through Ocx under its own name, passes its arguments
        /// through, and returns the control's result, if it has one, unchanged.
        /// </summary>
        public virtual bool Init(FenraVio.FormTabs piformtabs) { return Ocx("Init").Init(piformtabs); }
        public virtual void SelectTab(short sIndex) { Ocx("SelectTab").SelectTab(sIndex); }
        public virtual void SelectTabAndCtrl(short sTabIndex, short sCtrlIndex) { Ocx("SelectTabAndCtrl").SelectTabAndCtrl(sTabIndex, sCtrlIndex); }
        public virtual void UpdateTab(short sTabIndex) { Ocx("UpdateTab").UpdateTab(sTabIndex); }
        public virtual void SelectTabAndReleaseAllSelectedCtrls(short sTabIndex) { Ocx("SelectTabAndReleaseAllSelectedCtrls").SelectTabAndReleaseAllSelectedCtrls(sTabIndex); }
        public virtual bool UpdateRFIDListener(short sIndex) { return Ocx("UpdateRFIDListener").UpdateRFIDListener(sIndex); }
        public virtual bool UpdateCableLocListener(short sIndex) { return Ocx("UpdateCableLocListener").UpdateCableLocListener(sIndex); }
        public virtual bool UpdateOffsetListener(short sIndex) { return Ocx("UpdateOffsetListener").UpdateOffsetListener(sIndex); }
        public virtual bool UpdateBCRListener(short sIndex) { return Ocx("UpdateBCRListener").UpdateBCRListener(sIndex); }

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxFormTabCtrlEventMulticaster(this);
                // As in AxTextCtrl, a failure to connect is caught and leaves cookie null.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (Exception) { }
        }

        protected override void DetachSink()
        {
            try { this.cookie.Disconnect(); }
            catch (Exception) { }
        }

        protected override void AttachInterfaces()
        {
            try { this.ocx = (FenraVio.IFormTabCtrl)this.GetOcx(); }
            catch (Exception) { }
        }

        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e) { if (this.DataChanged != null) this.DataChanged(sender, e); }
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e) { if (this.OKData != null) this.OKData(sender, e); }
        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e) { if (this.TabChanged != null) this.TabChanged(sender, e); }
        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e) { if (this.GetParentInputForm != null) this.GetParentInputForm(sender, e); }
        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e) { if (this.InputCtrlStartSpatialEdit != null) this.InputCtrlStartSpatialEdit(sender, e); }
        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e) { if (this.InputCtrlStartOffsetMeasurement != null) this.InputCtrlStartOffsetMeasurement(sender, e); }
    }

    /// <summary>
    /// Receives _IInputFormCtrlEvents calls for an AxComboBoxCtrl and turns each one into that
    /// control's managed event. The COM arguments are packed into the matching event-argument
    /// object and passed to the parent's Raise method, with the parent as sender.
    /// ClassInterfaceType.None means COM sees only the interfaces the class implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxComboBoxCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {
        /// <summary>
        /// Set once in the constructor; every callback dereferences it, so the multicaster must be
        /// built with a non-null parent.
        /// </summary>
        private AxComboBoxCtrl parent;

        public AxComboBoxCtrlEventMulticaster(AxComboBoxCtrl parent)
        {
            this.parent = parent;
        }

        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            this.parent.RaiseOnDataChanged(this.parent, new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex));
        }

        /// <summary>
        /// A by-ref round trip: the event object starts with the caller's value, handlers may
        /// change its field, and the field is copied back. With pbInvalidArg false on entry and one
        /// handler setting it to true, the caller sees true; several handlers share the one object,
        /// so the last write wins.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg)
        {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }

        public virtual void TabChanged(short sIndex)
        {
            this.parent.RaiseOnTabChanged(this.parent, new _IInputFormCtrlEvents_TabChangedEvent(sIndex));
        }

        /// <summary>
        /// The same round trip for the input form: a handler assigns e.ppiinputform and the caller
        /// receives it through the ref parameter; with no handler, the incoming value goes back.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }

        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            // All seven arguments, the callback included, go to the handlers in declaration order;
            // nothing is returned to the caller.
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback));
        }

        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback));
        }
    }
}
