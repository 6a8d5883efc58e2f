/*
 * Hosts a COM ActiveX control on a Windows Forms surface and turns its callbacks into .NET events.
 * AxNarrativeCtrl gets the control's INarrativeCtrl interface in AttachInterfaces. It forwards
 * InputControl and Init to that interface and throws InvalidActiveXStateException while it is
 * absent. CreateSink connects an AxNarrativeCtrlEventMulticaster to the control. The multicaster
 * packs each callback's arguments into an event object and calls the matching internal Raise
 * method on its owner, which invokes the subscribers. For OKData and GetParentInputForm, values
 * that handlers write into the event object are copied back into the COM by-ref arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
namespace AxFenraVio {
    /// <summary>
    /// The CLSID here and the string passed to the base constructor name the same COM class. AxHost
    /// creates the control from the constructor's value, so the two must be changed together.
    /// </summary>
    [ClsidAttribute("{ab1626c4-63d2-4506-957e-7b563a00ebb7}")]
    [DesignTimeVisibleAttribute(true)]
    [DefaultEventAttribute("DataChanged")]
    public class AxNarrativeCtrl : AxHost {
        
        /// <summary>
        /// Stays null until AttachInterfaces casts the hosted object successfully. Every public
        /// member checks it and throws InvalidActiveXStateException while it is null.
        /// </summary>
        private FenraVio.INarrativeCtrl ocx;
        
        /// <summary>
        /// Created in CreateSink and kept in this field so the sink object stays referenced for as
        /// long as the connection point holds it.
        /// </summary>
        private AxNarrativeCtrlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the connection made in CreateSink; DetachSink disconnects through it. If
        /// CreateSink threw before assigning it, the Disconnect call in DetachSink throws, and its
        /// catch absorbs that.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        public AxNarrativeCtrl() : 
                base("ab1626c4-63d2-4506-957e-7b563a00ebb7") {
        }

        /// <summary>
        /// Hidden from the property grid and from designer-generated code, so the value is read
        /// only at run time, when the control may be attached. DispId 2 is the dispatch id this
        /// property carries for COM.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual  FenraVio.IInputControl InputControl {
            // Getter only: it returns the interface the control reports and offers no way to
            // replace it from .NET.
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InputControl", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }

        #region Events

        /// <summary>
        /// Each of these fields backs one event; null means no subscribers. The add and remove
        /// accessors are the only code that writes them, and the Raise methods only read them.
        /// </summary>
        private _IInputFormCtrlEvents_DataChangedEventHandler dataChangedHandler;
        
        private _IInputFormCtrlEvents_OKDataEventHandler okDataHandler;
        
        private _IInputFormCtrlEvents_TabChangedEventHandler tabChangedHandler;
        
        private _IInputFormCtrlEvents_GetParentInputFormEventHandler getParentInputFormHandler;
        
        private _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler inputCtrlStartSpatialEditHandler;
        
        private _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler inputCtrlStartOffsetMeasurementHandler;
        
        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged {
            // The add accessor is lock-free. It builds a new combined delegate from a snapshot and
            // stores it only if the field still equals that snapshot; otherwise CompareExchange
            // returns the newer value and the loop retries. For example, if the field holds A
            // while two threads add B and C, one store yields A+B; the other sees A+B instead of
            // A, retries, and stores A+B+C.
            add {
                _IInputFormCtrlEvents_DataChangedEventHandler current;
                _IInputFormCtrlEvents_DataChangedEventHandler previous;
                current = this.dataChangedHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_DataChangedEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_DataChangedEventHandler)(Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.dataChangedHandler, updated, previous);
                } while ((current != previous));
            }
            // Delegate.Remove takes out the last occurrence of value, so removing A from A+B+A
            // leaves A+B. A value that was never added leaves the list unchanged, and removing the
            // only handler sets the field back to null. The same compare-and-swap retry as in add
            // keeps concurrent changes from being lost.
            remove {
                _IInputFormCtrlEvents_DataChangedEventHandler current;
                _IInputFormCtrlEvents_DataChangedEventHandler previous;
                current = this.dataChangedHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_DataChangedEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_DataChangedEventHandler)(Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.dataChangedHandler, updated, previous);
                } while ((current != previous));
            }
        }
        
        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as DataChanged. Handlers may set
        /// pbInvalidArg on the event object, and that value is returned to the control.
        /// </summary>
        public event _IInputFormCtrlEvents_OKDataEventHandler OKData {
            add {
                _IInputFormCtrlEvents_OKDataEventHandler current;
                _IInputFormCtrlEvents_OKDataEventHandler previous;
                current = this.okDataHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_OKDataEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_OKDataEventHandler)(Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.okDataHandler, updated, previous);
                } while ((current != previous));
            }
            remove {
                _IInputFormCtrlEvents_OKDataEventHandler current;
                _IInputFormCtrlEvents_OKDataEventHandler previous;
                current = this.okDataHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_OKDataEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_OKDataEventHandler)(Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.okDataHandler, updated, previous);
                } while ((current != previous));
            }
        }
        
        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as DataChanged; handlers receive the
        /// tab index the control reports.
        /// </summary>
        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged {
            add {
                _IInputFormCtrlEvents_TabChangedEventHandler current;
                _IInputFormCtrlEvents_TabChangedEventHandler previous;
                current = this.tabChangedHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_TabChangedEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_TabChangedEventHandler)(Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.tabChangedHandler, updated, previous);
                } while ((current != previous));
            }
            remove {
                _IInputFormCtrlEvents_TabChangedEventHandler current;
                _IInputFormCtrlEvents_TabChangedEventHandler previous;
                current = this.tabChangedHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_TabChangedEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_TabChangedEventHandler)(Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.tabChangedHandler, updated, previous);
                } while ((current != previous));
            }
        }
        
        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as DataChanged. Handlers answer the
        /// control by setting ppiinputform on the event object.
        /// </summary>
        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm {
            add {
                _IInputFormCtrlEvents_GetParentInputFormEventHandler current;
                _IInputFormCtrlEvents_GetParentInputFormEventHandler previous;
                current = this.getParentInputFormHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_GetParentInputFormEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_GetParentInputFormEventHandler)(Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.getParentInputFormHandler, updated, previous);
                } while ((current != previous));
            }
            remove {
                _IInputFormCtrlEvents_GetParentInputFormEventHandler current;
                _IInputFormCtrlEvents_GetParentInputFormEventHandler previous;
                current = this.getParentInputFormHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_GetParentInputFormEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_GetParentInputFormEventHandler)(Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.getParentInputFormHandler, updated, previous);
                } while ((current != previous));
            }
        }
        
        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as DataChanged; no value flows back
        /// to the control through the event object.
        /// </summary>
        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit {
            add {
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler current;
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler previous;
                current = this.inputCtrlStartSpatialEditHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler)(Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.inputCtrlStartSpatialEditHandler, updated, previous);
                } while ((current != previous));
            }
            remove {
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler current;
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler previous;
                current = this.inputCtrlStartSpatialEditHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler)(Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.inputCtrlStartSpatialEditHandler, updated, previous);
                } while ((current != previous));
            }
        }
        
        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as DataChanged; handlers get the
        /// measurement type and a callback object.
        /// </summary>
        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement {
            add {
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler current;
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler previous;
                current = this.inputCtrlStartOffsetMeasurementHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler)(Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.inputCtrlStartOffsetMeasurementHandler, updated, previous);
                } while ((current != previous));
            }
            remove {
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler current;
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler previous;
                current = this.inputCtrlStartOffsetMeasurementHandler;
                do {
                    previous = current;
                    _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler updated;
                    updated = ((_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler)(Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.inputCtrlStartOffsetMeasurementHandler, updated, previous);
                } while ((current != previous));
            }
        }
        #endregion

        /// <summary>
        /// Passes all five arguments to the control unchanged, so their meaning and valid ranges
        /// are whatever the control expects. Calling this before the control is attached throws
        /// instead of reaching COM.
        /// </summary>
        public virtual  void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }

        
        /// <summary>
        /// Passes this.ocx to the connection point, so it depends on AttachInterfaces having set
        /// that field first. A new multicaster is created on each call.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxNarrativeCtrlEventMulticaster(this);
                // The sink is registered against GalsaTor._IInputFormCtrlEvents, so the
                // control's events reach the multicaster only if it fires that interface. Any
                // failure here is swallowed, leaving the host with no events and no error.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// Any exception from Disconnect is discarded, including the one raised when no connection
        /// was ever made.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// GetOcx returns the hosted object, and the cast throws if that object does not implement
        /// INarrativeCtrl. The exception is swallowed and ocx stays null, so later member calls
        /// fail with InvalidActiveXStateException instead of here.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((FenraVio.INarrativeCtrl)(this.GetOcx()));
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// Invoked only by the multicaster, with the AxNarrativeCtrl as sender. The handlers run
        /// synchronously on the thread that delivered the COM callback.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e) {
            if ((this.dataChangedHandler != null)) {
                this.dataChangedHandler(sender, e);
            }
        }

        /// <summary>
        /// Handlers run before this returns, so any change they make to e.pbInvalidArg is visible
        /// when the multicaster copies it back.
        /// </summary>
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e) {
            if ((this.okDataHandler != null)) {
                this.okDataHandler(sender, e);
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed; the control's callback still completes
        /// normally.
        /// </summary>
        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e) {
            if ((this.tabChangedHandler != null)) {
                this.tabChangedHandler(sender, e);
            }
        }

        /// <summary>
        /// With no subscribers the event object is left untouched, so the multicaster returns the
        /// ppiinputform value it started with.
        /// </summary>
        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e) {
            if ((this.getParentInputFormHandler != null)) {
                this.getParentInputFormHandler(sender, e);
            }
        }

        /// <summary>
        /// The event object is passed straight to the handlers; nothing is read back from it after
        /// they return.
        /// </summary>
        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e) {
            if ((this.inputCtrlStartSpatialEditHandler != null)) {
                this.inputCtrlStartSpatialEditHandler(sender, e);
            }
        }

        /// <summary>
        /// As with the spatial-edit event, nothing from the event object is returned to the
        /// control.
        /// </summary>
        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e) {
            if ((this.inputCtrlStartOffsetMeasurementHandler != null)) {
                this.inputCtrlStartOffsetMeasurementHandler(sender, e);
            }
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None stops a class interface from being generated. COM therefore reaches
    /// this object only through the implemented GalsaTor._IInputFormCtrlEvents interface, which is
    /// the type CreateSink registers.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxNarrativeCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents {
        
        /// <summary>
        /// The owning host control; each callback forwards to it and names it as the event sender.
        /// </summary>
        private AxNarrativeCtrl parent;
        
        public AxNarrativeCtrlEventMulticaster(AxNarrativeCtrl parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// Copies the three callback arguments into a new event object on each call and forwards it
        /// to the owner.
        /// </summary>
        public virtual  void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex) {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }
        
        /// <summary>
        /// Makes a round trip for the by-ref flag. For example, if the control passes false and a
        /// handler sets e.pbInvalidArg to true, the control receives true once this method returns.
        /// </summary>
        public virtual  void OKData(ref bool pbInvalidArg) {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }
        
        /// <summary>
        /// The short tab index is wrapped as it arrives and passed to the owner.
        /// </summary>
        public virtual  void TabChanged(short sIndex) {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(this.parent, e);
        }
        
        /// <summary>
        /// Makes the same round trip as OKData. The incoming form reference seeds the event object,
        /// and whatever a handler leaves in e.ppiinputform is returned to the control.
        /// </summary>
        public virtual  void GetParentInputForm(ref GalsaTor.InputForm ppiinputform) {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }
        
        /// <summary>
        /// Passes all seven arguments, including the callback object, to the handlers. The method
        /// has no by-ref parameters, so nothing is returned to the control.
        /// </summary>
        public virtual  void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, System.Object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback) {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }
        
        /// <summary>
        /// Hands the measurement type and callback object to the handlers without checking either
        /// value.
        /// </summary>
        public virtual  void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback) {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }
    }
}
namespace AxFenraVio {

    /// <summary>
    /// Each delegate is the handler type for one AxNarrativeCtrl event. Because the multicaster
    /// always passes its parent, sender is the AxNarrativeCtrl, not the COM object.
    /// </summary>
    public delegate void _IInputFormCtrlEvents_DataChangedEventHandler(object sender, _IInputFormCtrlEvents_DataChangedEvent e);
    public delegate void _IInputFormCtrlEvents_OKDataEventHandler(object sender, _IInputFormCtrlEvents_OKDataEvent e);
    public delegate void _IInputFormCtrlEvents_TabChangedEventHandler(object sender, _IInputFormCtrlEvents_TabChangedEvent e);
    public delegate void _IInputFormCtrlEvents_GetParentInputFormEventHandler(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e);
    public delegate void _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e);
    public delegate void _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e);
}
