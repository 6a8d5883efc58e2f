/*
 * Hosts two ActiveX input controls as Windows Forms controls through AxHost. Each wrapper's base
 * constructor names the COM class to create. AttachInterfaces casts the created object to the
 * control's interface and stores it in ocx. CreateSink then registers a multicaster as the COM
 * event sink, and DetachSink undoes that registration. Events travel from the COM object through
 * the multicaster into the internal Raise methods and out to the public .NET events. Init and
 * InputControl forward to ocx and throw InvalidActiveXStateException until ocx has been set.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

using LorreDex;
using GalsaTor;

namespace AxFenraVio {
    #region Control wrapper: AxCoordinateCtrl
    /// <summary>
    /// The CLSID here matches the string given to the base constructor; AxHost creates the ActiveX
    /// object from it.
    /// </summary>
    [AxHost.ClsidAttribute("{b69e2937-39ce-453b-ad17-547e7cba5c3e}")]
    [DefaultEvent("DataChanged")]
    [DesignTimeVisible(true)]
    public class AxCoordinateCtrl : AxHost {

        /// <summary>
        /// Null until AttachInterfaces succeeds; a failed cast is swallowed there, which leaves
        /// this null and makes Init and InputControl throw.
        /// </summary>
        private FenraVio.ICoordinateCtrl ocx;

        /// <summary>
        /// Kept in a field so the sink object stays referenced for as long as the connection
        /// exists.
        /// </summary>
        private AxCoordinateCtrlEventMulticaster eventMulticaster;

        /// <summary>
        /// Returned when the sink connects and needed by DetachSink to disconnect; it stays null if
        /// connecting threw.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;

        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;

        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;

        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;

        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;

        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        /// <summary>
        /// Passes the same CLSID as the attribute, without braces, so AxHost knows which COM class
        /// to instantiate.
        /// </summary>
        public AxCoordinateCtrl() : base("b69e2937-39ce-453b-ad17-547e7cba5c3e") {
        }

        /// <summary>
        /// DispId 2 is the dispatch id of this property on the COM interface; Browsable(false) and
        /// Hidden keep it out of the property grid and out of designer-generated code.
        /// </summary>
        [DispId(2)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual FenraVio.IInputControl InputControl {
            get {
                // Reading before the COM object is attached raises AxHost's standard invalid-state
                // error rather than a NullReferenceException.
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InputControl", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }

        /// <summary>
        /// Forwards all five arguments unchanged to the COM control; it is usable only after
        /// AttachInterfaces has set ocx.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }

        /// <summary>
        /// Uses ocx, so it depends on AttachInterfaces having run first. If ocx is null or the
        /// control rejects the connection, the exception is discarded and no events reach the .NET
        /// handlers.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxCoordinateCtrlEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IInputFormCtrlEvents));
            }
            catch (Exception ) {
            }
        }

        /// <summary>
        /// If cookie was never set, the resulting exception is discarded as well, so detaching
        /// never throws.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (Exception ) {
            }
        }

        /// <summary>
        /// Called by AxHost once the ActiveX object exists; GetOcx returns that object, and the
        /// cast fails if it does not implement ICoordinateCtrl.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((FenraVio.ICoordinateCtrl)(this.GetOcx()));
            }
            catch (Exception ) {
            }
        }

        /// <summary>
        /// Each Raise method checks for subscribers first, so events from the control are dropped
        /// quietly when nothing is attached; sender is the wrapper the multicaster passed in.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e) {
            if ((this.DataChanged != null)) {
                this.DataChanged(sender, e);
            }
        }

        /// <summary>
        /// Handlers run in subscription order on the same args object, so a later handler sees an
        /// earlier one's change to pbInvalidArg before the multicaster copies it back.
        /// </summary>
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e) {
            if ((this.OKData != null)) {
                this.OKData(sender, e);
            }
        }

        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e) {
            if ((this.TabChanged != null)) {
                this.TabChanged(sender, e);
            }
        }

        /// <summary>
        /// A handler that wants to supply the form sets e.ppiinputform here; the multicaster reads
        /// it back once all handlers have returned.
        /// </summary>
        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e) {
            if ((this.GetParentInputForm != null)) {
                this.GetParentInputForm(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e) {
            if ((this.InputCtrlStartSpatialEdit != null)) {
                this.InputCtrlStartSpatialEdit(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e) {
            if ((this.InputCtrlStartOffsetMeasurement != null)) {
                this.InputCtrlStartOffsetMeasurement(sender, e);
            }
        }
    }
    #endregion

     #region Control wrapper: AxCheckBoxCtrl
     /// <summary>
     /// Same wrapper pattern as AxCoordinateCtrl, differing only in the CLSID and in the COM
     /// interface that ocx is cast to.
     /// </summary>
     [DesignTimeVisible(true)]
     [DefaultEvent("DataChanged")]
     [AxHost.ClsidAttribute("{e3be2c4b-d4b7-4014-913a-ad326a0202a0}")]
     public class AxCheckBoxCtrl : AxHost {

        /// <summary>
        /// Stays null when the created object does not implement ICheckBoxCtrl, because
        /// AttachInterfaces discards the cast failure.
        /// </summary>
        private FenraVio.ICheckBoxCtrl ocx;

        private AxCheckBoxCtrlEventMulticaster eventMulticaster;

        private AxHost.ConnectionPointCookie cookie;

        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;

        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;

        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;

        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;

        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;

        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        /// <summary>
        /// This string must match the ClsidAttribute above, or the designer and the runtime would
        /// refer to different COM classes.
        /// </summary>
        public AxCheckBoxCtrl() : base("e3be2c4b-d4b7-4014-913a-ad326a0202a0") {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual FenraVio.IInputControl InputControl {
            get {
                // Guards against use before the ActiveX object is attached, mirroring the
                // coordinate wrapper.
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InputControl", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }

        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }

        /// <summary>
        /// Needs ocx from AttachInterfaces; any failure to connect is swallowed, which leaves the
        /// control without events.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxCheckBoxCtrlEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IInputFormCtrlEvents));
            }
            catch (Exception ) {
            }
        }

        /// <summary>
        /// A null or already-disconnected cookie raises an exception that is discarded here.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (Exception ) {
            }
        }

        /// <summary>
        /// Runs when AxHost has created the COM object; a failed cast leaves ocx null.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((FenraVio.ICheckBoxCtrl)(this.GetOcx()));
            }
            catch (Exception ) {
            }
        }

        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e) {
            if ((this.DataChanged != null)) {
                this.DataChanged(sender, e);
            }
        }

        /// <summary>
        /// The same args object goes to every OKData subscriber, so the last handler to write
        /// pbInvalidArg decides the value that is sent back.
        /// </summary>
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e) {
            if ((this.OKData != null)) {
                this.OKData(sender, e);
            }
        }

        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e) {
            if ((this.TabChanged != null)) {
                this.TabChanged(sender, e);
            }
        }

        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e) {
            if ((this.GetParentInputForm != null)) {
                this.GetParentInputForm(sender, e);
            }
        }

        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e) {
            if ((this.InputCtrlStartSpatialEdit != null)) {
                this.InputCtrlStartSpatialEdit(sender, e);
            }
        }

        /// <summary>
        /// The final event on this control; like the rest, it is ignored when no handler is
        /// attached.
        /// </summary>
        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e) {
            if ((this.InputCtrlStartOffsetMeasurement != null)) {
                this.InputCtrlStartOffsetMeasurement(sender, e);
            }
        }
     }
     #endregion
}
