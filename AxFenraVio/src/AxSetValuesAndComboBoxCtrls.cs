/*
 * Wraps two ActiveX input controls as Windows Forms AxHost controls and carries the COM events
 * they fire back to .NET subscribers. Each wrapper sets ocx to the control's COM interface in
 * AttachInterfaces, forwards Init and the InputControl property to it, and throws
 * InvalidActiveXStateException while ocx is still null. CreateSink connects a sink object for
 * _IInputFormCtrlEvents to the control through a ConnectionPointCookie, and DetachSink disconnects
 * it. The shown multicasters pack each event's arguments into an event object and call the
 * parent's matching RaiseOn method, which invokes a delegate field kept current by lock-free add
 * and remove accessors. For OKData and GetParentInputForm, whatever the event object holds after
 * the handlers return is copied back to the COM caller through the ref parameter.
 */
namespace AxFenraVio
{
    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so the COM side
    /// reaches this object only through _IInputFormCtrlEvents, the interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxASTMF2897DecoderCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {
        
        /// <summary>
        /// Owner whose RaiseOn methods receive every event; it is also passed as the sender, so
        /// subscribers see the wrapper control rather than this sink object.
        /// </summary>
        private AxASTMF2897DecoderCtrl parent;
        
        /// <summary>
        /// The parent is stored as given and each event method dereferences it, so it has to be
        /// non-null by the time the COM control fires events.
        /// </summary>
        public AxASTMF2897DecoderCtrlEventMulticaster(AxASTMF2897DecoderCtrl parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// The table handle, field name and record index are wrapped unchanged in a DataChanged
        /// event object and handed to the parent, whose subscribers run synchronously on the thread
        /// that delivered the COM call.
        /// </summary>
        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }
        
        /// <summary>
        /// Two-way event: the incoming flag seeds the event object, the parent's handlers run, and
        /// the flag is then read back so the COM caller sees the handlers' answer.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg)
        {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            // Example: the control passes false and a handler sets e.pbInvalidArg to true, so true
            // is returned to the control; with no subscribers the value passed in comes back
            // unchanged.
            pbInvalidArg = e.pbInvalidArg;
        }
        
        /// <summary>
        /// One-way notification; the short tab index goes to the handlers with no range check.
        /// </summary>
        public virtual void TabChanged(short sIndex)
        {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(this.parent, e);
        }
        
        /// <summary>
        /// Lets subscribers supply the input form: the current reference goes into the event
        /// object, and whatever e.ppiinputform holds after the handlers run is written back to the
        /// COM caller; with no subscribers the reference passed in is returned as is.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }
        
        /// <summary>
        /// All seven arguments, including the measure, the untyped cable-location object and the
        /// callback interface, are forwarded as received; nothing flows back to the COM caller
        /// through this method.
        /// </summary>
        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }
        
        /// <summary>
        /// Forwards the measurement type and callback object unchanged; like the other one-way
        /// events, the COM caller gets nothing back from here.
        /// </summary>
        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }
    }
    
    /// <summary>
    /// DefaultEvent makes DataChanged the event the designer wires up when the control is
    /// double-clicked, and the ClsidAttribute records the same class id that the constructor passes
    /// to AxHost.
    /// </summary>
    [System.ComponentModel.DefaultEvent("DataChanged")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{3583c2b6-bc2d-4e09-9c0e-3296064a95f6}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxSetValuesCtrl : System.Windows.Forms.AxHost
    {
        
        /// <summary>
        /// Typed COM interface of the hosted control; null until AttachInterfaces succeeds, which
        /// is why InputControl and Init check it before use.
        /// </summary>
        private FenraVio.ISetValuesCtrl ocx;
        
        /// <summary>
        /// Sink object built in CreateSink; the connection cookie below refers to it.
        /// </summary>
        private AxSetValuesCtrlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Connection handle set in CreateSink; DetachSink calls Disconnect on it so the control
        /// stops calling the sink.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Backing delegate for DataChanged; null means no subscribers. The event's accessors
        /// replace it atomically and RaiseOnDataChanged reads it.
        /// </summary>
        private _IInputFormCtrlEvents_DataChangedEventHandler DataChangedEvent;
        
        /// <summary>
        /// This and the next four fields back the remaining events the same way as
        /// DataChangedEvent, one delegate per event, each null until its first subscriber arrives.
        /// </summary>
        private _IInputFormCtrlEvents_OKDataEventHandler OKDataEvent;
        
        private _IInputFormCtrlEvents_TabChangedEventHandler TabChangedEvent;
        
        private _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputFormEvent;
        
        private _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEditEvent;
        
        private _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurementEvent;
        
        /// <summary>
        /// Hands the class id to AxHost, which uses it to create the COM control later rather than
        /// in this constructor; ocx and the event sink are set up afterwards through
        /// AttachInterfaces and CreateSink.
        /// </summary>
        public AxSetValuesCtrl() : 
                base("3583c2b6-bc2d-4e09-9c0e-3296064a95f6")
        {
        }
        
        /// <summary>
        /// Browsable(false) hides the property from the property grid and Hidden keeps the designer
        /// from writing it into generated code; DispId 2 is the dispatch id the property is reached
        /// under.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Runtime.InteropServices.DispId(2)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual FenraVio.IInputControl InputControl
        {
            get
            {
                // Before AttachInterfaces has set ocx, reading the property throws
                // InvalidActiveXStateException naming the property and a property get, instead of
                // a NullReferenceException.
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InputControl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }
        
        /// <summary>
        /// Custom accessors give lock-free, thread-safe subscription: each builds a new delegate
        /// list from a snapshot, tries to swap it in, and retries if another thread changed the
        /// field in between.
        /// </summary>
        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged
        {
            add
            {
                // Snapshot of the current list; inside the loop each retry starts from the latest
                // value CompareExchange reported.
                _IInputFormCtrlEvents_DataChangedEventHandler handler = this.DataChangedEvent;;
                _IInputFormCtrlEvents_DataChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    // Delegate.Combine treats a null list as empty, so the first subscriber
                    // becomes the whole list; delegates are immutable, so the snapshot itself is
                    // never modified.
                    _IInputFormCtrlEvents_DataChangedEventHandler newHandler = ((_IInputFormCtrlEvents_DataChangedEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    // CompareExchange stores newHandler only if the field still equals
                    // eventHandler and returns what it found either way. Example: thread A reads
                    // list L, thread B stores L+b first, A's exchange finds L+b and fails, and A
                    // retries to store L+b+a, so no subscriber is lost.
                    handler = System.Threading.Interlocked.CompareExchange(ref this.DataChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                // Removal mirrors adding, with the same snapshot, rebuild and compare-and-retry
                // steps.
                _IInputFormCtrlEvents_DataChangedEventHandler handler = this.DataChangedEvent;;
                _IInputFormCtrlEvents_DataChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    // Delegate.Remove drops the last occurrence of value, returns the list
                    // unchanged when value is not in it, and yields null when the last handler is
                    // removed, which the raise method reads as no subscribers.
                    _IInputFormCtrlEvents_DataChangedEventHandler newHandler = ((_IInputFormCtrlEvents_DataChangedEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.DataChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same compare-and-retry accessors as DataChanged, applied to the OKData delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_OKDataEventHandler OKData
        {
            add
            {
                _IInputFormCtrlEvents_OKDataEventHandler handler = this.OKDataEvent;;
                _IInputFormCtrlEvents_OKDataEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_OKDataEventHandler newHandler = ((_IInputFormCtrlEvents_OKDataEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.OKDataEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_OKDataEventHandler handler = this.OKDataEvent;;
                _IInputFormCtrlEvents_OKDataEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_OKDataEventHandler newHandler = ((_IInputFormCtrlEvents_OKDataEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.OKDataEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same lock-free accessors, for the TabChanged delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged
        {
            add
            {
                _IInputFormCtrlEvents_TabChangedEventHandler handler = this.TabChangedEvent;;
                _IInputFormCtrlEvents_TabChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_TabChangedEventHandler newHandler = ((_IInputFormCtrlEvents_TabChangedEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.TabChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_TabChangedEventHandler handler = this.TabChangedEvent;;
                _IInputFormCtrlEvents_TabChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_TabChangedEventHandler newHandler = ((_IInputFormCtrlEvents_TabChangedEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.TabChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same lock-free accessors, for the GetParentInputForm delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm
        {
            add
            {
                _IInputFormCtrlEvents_GetParentInputFormEventHandler handler = this.GetParentInputFormEvent;;
                _IInputFormCtrlEvents_GetParentInputFormEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_GetParentInputFormEventHandler newHandler = ((_IInputFormCtrlEvents_GetParentInputFormEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.GetParentInputFormEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_GetParentInputFormEventHandler handler = this.GetParentInputFormEvent;;
                _IInputFormCtrlEvents_GetParentInputFormEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_GetParentInputFormEventHandler newHandler = ((_IInputFormCtrlEvents_GetParentInputFormEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.GetParentInputFormEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same lock-free accessors, for the InputCtrlStartSpatialEdit delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit
        {
            add
            {
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler handler = this.InputCtrlStartSpatialEditEvent;;
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartSpatialEditEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler handler = this.InputCtrlStartSpatialEditEvent;;
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartSpatialEditEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same lock-free accessors, for the InputCtrlStartOffsetMeasurement delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement
        {
            add
            {
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler handler = this.InputCtrlStartOffsetMeasurementEvent;;
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartOffsetMeasurementEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler handler = this.InputCtrlStartOffsetMeasurementEvent;;
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartOffsetMeasurementEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Passes the table handles, record index, new-record flag and input control straight to
        /// the COM control; like InputControl it throws InvalidActiveXStateException, here reported
        /// as a method invoke, while ocx is null.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Init", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }
        
        /// <summary>
        /// Hooks up events for this wrapper: the multicaster is created with this wrapper as parent
        /// and advised on the control's connection point for _IInputFormCtrlEvents; it uses ocx, so
        /// it relies on AttachInterfaces having set it.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxSetValuesCtrlEventMulticaster(this);
                // ConnectionPointCookie finds the connection point for the given interface on ocx
                // and advises the sink. Any exception is swallowed, leaving cookie unset, and in
                // that case no events reach subscribers.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Unadvises the sink so the COM control stops calling into this wrapper; any exception
        /// from Disconnect, including one thrown when CreateSink never set cookie, is swallowed.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// GetOcx returns the underlying COM object, and the cast queries it for ISetValuesCtrl; if
        /// that fails the exception is swallowed and ocx stays null, so later InputControl and Init
        /// calls throw InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((FenraVio.ISetValuesCtrl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Called by the multicaster on the thread the COM event arrives on; subscribers run in the
        /// order they were added, and with no subscribers the event is dropped.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
        {
            if ((this.DataChangedEvent != null))
            {
                this.DataChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Handlers run one after another on the same event object, so a later handler sees, and
        /// can overwrite, the flag an earlier one set; the multicaster reads back only the final
        /// value.
        /// </summary>
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e)
        {
            if ((this.OKDataEvent != null))
            {
                this.OKDataEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Tab changes with no subscribers are dropped; otherwise every handler receives the same
        /// event object.
        /// </summary>
        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e)
        {
            if ((this.TabChangedEvent != null))
            {
                this.TabChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// With no subscribers, e stays as constructed and the multicaster hands back the form
        /// reference the control passed in.
        /// </summary>
        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e)
        {
            if ((this.GetParentInputFormEvent != null))
            {
                this.GetParentInputFormEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Subscribers get the spatial-edit event object built by the multicaster; nothing from it
        /// is read back afterwards.
        /// </summary>
        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e)
        {
            if ((this.InputCtrlStartSpatialEditEvent != null))
            {
                this.InputCtrlStartSpatialEditEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same raise pattern for the offset-measurement event; nothing is read back after the
        /// handlers return.
        /// </summary>
        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e)
        {
            if ((this.InputCtrlStartOffsetMeasurementEvent != null))
            {
                this.InputCtrlStartOffsetMeasurementEvent(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Sink for AxSetValuesCtrl; as with the first multicaster, no class interface is generated and
    /// the connection point reaches it through _IInputFormCtrlEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSetValuesCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {
        
        /// <summary>
        /// The wrapper that created this sink in CreateSink; it is also the sender of every event
        /// raised from here.
        /// </summary>
        private AxSetValuesCtrl parent;
        
        /// <summary>
        /// Keeps the parent reference; it must be non-null before the first event arrives, since
        /// every method below calls into it.
        /// </summary>
        public AxSetValuesCtrlEventMulticaster(AxSetValuesCtrl parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// Wraps the changed-field details in an event object and raises DataChanged on the
        /// set-values wrapper.
        /// </summary>
        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }
        
        /// <summary>
        /// Round-trips the validity flag: copied into the event object, exposed to the handlers,
        /// then copied back into the ref parameter for the COM control.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg)
        {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            // If no handler changes e.pbInvalidArg, the flag the control passed in is what it gets
            // back.
            pbInvalidArg = e.pbInvalidArg;
        }
        
        /// <summary>
        /// Forwards the new tab index to the wrapper's TabChanged subscribers.
        /// </summary>
        public virtual void TabChanged(short sIndex)
        {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(this.parent, e);
        }
        
        /// <summary>
        /// The form reference is carried in the event object so a handler can replace it; the final
        /// value of e.ppiinputform is what the COM caller receives.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }
        
        /// <summary>
        /// Forwards every spatial-edit argument unchanged, including the callback interface, and
        /// returns nothing to the control.
        /// </summary>
        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }
        
        /// <summary>
        /// Forwards the measurement type and callback unchanged to the wrapper's subscribers.
        /// </summary>
        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }
    }
    
    /// <summary>
    /// Combo box counterpart of AxSetValuesCtrl, with its own class id and the IComboBoxCtrl
    /// interface; Init, InputControl and the events follow the same rules.
    /// </summary>
    [System.ComponentModel.DefaultEvent("DataChanged")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{d1df8af2-e77d-4e14-b9c3-ee4df8081c11}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxComboBoxCtrl : System.Windows.Forms.AxHost
    {
        
        /// <summary>
        /// Null until AttachInterfaces casts the COM object to IComboBoxCtrl; InputControl and Init
        /// check it before use.
        /// </summary>
        private FenraVio.IComboBoxCtrl ocx;
        
        /// <summary>
        /// Sink object built in CreateSink for this wrapper.
        /// </summary>
        private AxComboBoxCtrlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Connection handle from CreateSink, disconnected in DetachSink.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Backing delegate for DataChanged, null while nobody is subscribed; this and the next
        /// five fields work like their set-values counterparts.
        /// </summary>
        private _IInputFormCtrlEvents_DataChangedEventHandler DataChangedEvent;
        
        private _IInputFormCtrlEvents_OKDataEventHandler OKDataEvent;
        
        private _IInputFormCtrlEvents_TabChangedEventHandler TabChangedEvent;
        
        private _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputFormEvent;
        
        private _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEditEvent;
        
        private _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurementEvent;
        
        /// <summary>
        /// Hands this control's class id to AxHost, which creates the COM control from it later;
        /// ocx and the sink come afterwards.
        /// </summary>
        public AxComboBoxCtrl() : 
                base("d1df8af2-e77d-4e14-b9c3-ee4df8081c11")
        {
        }
        
        /// <summary>
        /// Hidden from the property grid and designer code generation; DispId 2 is the property's
        /// dispatch id.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual FenraVio.IInputControl InputControl
        {
            get
            {
                // While ocx is null the getter throws InvalidActiveXStateException for a property
                // get.
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InputControl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }
        
        /// <summary>
        /// Lock-free subscription: Delegate.Combine builds a new list and CompareExchange installs
        /// it only if no other thread changed the field meanwhile, otherwise the loop retries with
        /// the newer list.
        /// </summary>
        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged
        {
            add
            {
                _IInputFormCtrlEvents_DataChangedEventHandler handler = this.DataChangedEvent;;
                _IInputFormCtrlEvents_DataChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_DataChangedEventHandler newHandler = ((_IInputFormCtrlEvents_DataChangedEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.DataChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            // Removal uses Delegate.Remove in the same retry loop; removing a handler that was
            // never added leaves the list as it was.
            remove
            {
                _IInputFormCtrlEvents_DataChangedEventHandler handler = this.DataChangedEvent;;
                _IInputFormCtrlEvents_DataChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_DataChangedEventHandler newHandler = ((_IInputFormCtrlEvents_DataChangedEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.DataChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same compare-and-retry accessors for the OKData delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_OKDataEventHandler OKData
        {
            add
            {
                _IInputFormCtrlEvents_OKDataEventHandler handler = this.OKDataEvent;;
                _IInputFormCtrlEvents_OKDataEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_OKDataEventHandler newHandler = ((_IInputFormCtrlEvents_OKDataEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.OKDataEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_OKDataEventHandler handler = this.OKDataEvent;;
                _IInputFormCtrlEvents_OKDataEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_OKDataEventHandler newHandler = ((_IInputFormCtrlEvents_OKDataEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.OKDataEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same compare-and-retry accessors for the TabChanged delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged
        {
            add
            {
                _IInputFormCtrlEvents_TabChangedEventHandler handler = this.TabChangedEvent;;
                _IInputFormCtrlEvents_TabChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_TabChangedEventHandler newHandler = ((_IInputFormCtrlEvents_TabChangedEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.TabChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_TabChangedEventHandler handler = this.TabChangedEvent;;
                _IInputFormCtrlEvents_TabChangedEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_TabChangedEventHandler newHandler = ((_IInputFormCtrlEvents_TabChangedEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.TabChangedEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same compare-and-retry accessors for the GetParentInputForm delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm
        {
            add
            {
                _IInputFormCtrlEvents_GetParentInputFormEventHandler handler = this.GetParentInputFormEvent;;
                _IInputFormCtrlEvents_GetParentInputFormEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_GetParentInputFormEventHandler newHandler = ((_IInputFormCtrlEvents_GetParentInputFormEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.GetParentInputFormEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_GetParentInputFormEventHandler handler = this.GetParentInputFormEvent;;
                _IInputFormCtrlEvents_GetParentInputFormEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_GetParentInputFormEventHandler newHandler = ((_IInputFormCtrlEvents_GetParentInputFormEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.GetParentInputFormEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same compare-and-retry accessors for the InputCtrlStartSpatialEdit delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit
        {
            add
            {
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler handler = this.InputCtrlStartSpatialEditEvent;;
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartSpatialEditEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler handler = this.InputCtrlStartSpatialEditEvent;;
                _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartSpatialEditEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Same compare-and-retry accessors for the InputCtrlStartOffsetMeasurement delegate.
        /// </summary>
        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement
        {
            add
            {
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler handler = this.InputCtrlStartOffsetMeasurementEvent;;
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler)(System.Delegate.Combine(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartOffsetMeasurementEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
            remove
            {
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler handler = this.InputCtrlStartOffsetMeasurementEvent;;
                _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler newHandler = ((_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler)(System.Delegate.Remove(eventHandler, value)));;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.InputCtrlStartOffsetMeasurementEvent, newHandler, eventHandler);
                } while ((handler != eventHandler));
            }
        }
        
        /// <summary>
        /// Forwards the table handles, record index, new-record flag and input control to the combo
        /// box COM control, throwing InvalidActiveXStateException as a method invoke while ocx is
        /// null.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Init", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }
        
        /// <summary>
        /// Creates the combo box sink for this wrapper and advises it on the control's connection
        /// point for _IInputFormCtrlEvents; it uses ocx, so it relies on AttachInterfaces having
        /// set it.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxComboBoxCtrlEventMulticaster(this);
                // Any exception while connecting is swallowed, leaving cookie unset, and then no
                // events are delivered.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Unadvises the sink; any exception, including one from a cookie that was never set, is
        /// swallowed.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// The cast queries the COM object for IComboBoxCtrl; on failure ocx stays null and later
        /// InputControl and Init calls throw InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((FenraVio.IComboBoxCtrl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Invokes DataChanged subscribers in the order they were added; with none, the event is
        /// dropped.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
        {
            if ((this.DataChangedEvent != null))
            {
                this.DataChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// All handlers share one event object, so the last value written to its flag is the one
        /// available afterwards.
        /// </summary>
        internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e)
        {
            if ((this.OKDataEvent != null))
            {
                this.OKDataEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Raises TabChanged to current subscribers, if any.
        /// </summary>
        internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e)
        {
            if ((this.TabChangedEvent != null))
            {
                this.TabChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// With no subscribers, e keeps the form reference it was created with.
        /// </summary>
        internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e)
        {
            if ((this.GetParentInputFormEvent != null))
            {
                this.GetParentInputFormEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Raises the spatial-edit event to current subscribers, if any.
        /// </summary>
        internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e)
        {
            if ((this.InputCtrlStartSpatialEditEvent != null))
            {
                this.InputCtrlStartSpatialEditEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Raises the offset-measurement event to current subscribers, if any; a null delegate
        /// means nobody is listening.
        /// </summary>
        internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e)
        {
            if ((this.InputCtrlStartOffsetMeasurementEvent != null))
            {
                this.InputCtrlStartOffsetMeasurementEvent(sender, e);
            }
        }
    }
}
