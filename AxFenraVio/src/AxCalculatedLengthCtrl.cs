/*
 * Hosts a COM control inside Windows Forms and turns its COM event calls into .NET events.
 * AxCalculatedLengthCtrl lets AxHost create the COM object, keeps its interface in ocx, and
 * forwards InputControl and Init to it. When AxHost asks for event sinks, it builds an
 * AxCalculatedLengthCtrlEventMulticaster and ties it to the object's _IInputFormCtrlEvents
 * connection point. Each COM callback on the multicaster packs its arguments into an event object
 * and hands it to the matching RaiseOn method on the parent. Ref arguments are then copied back so
 * handlers can answer the COM caller.
 */
namespace AxFenraVio
{
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// AxHost uses this class id, also passed to the base constructor, to create the COM object;
    /// DataChanged is the default event that the designer wires up.
    /// </summary>
    [AxHost.ClsidAttribute("{be16eeb9-f6cd-48c0-8db2-a0931edba77b}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("DataChanged")]
    public class AxCalculatedLengthCtrl : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds; InputControl and Init check it and throw
        /// InvalidActiveXStateException rather than calling through null.
        /// </summary>
        private FenraVio.ICalculatedLengthCtrl ocx;
        /// <summary>
        /// Receives COM events and forwards them to this control's .NET events; it is created in
        /// CreateSink.
        /// </summary>
        private AxCalculatedLengthCtrlEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the connection-point link made in CreateSink so DetachSink can disconnect the same
        /// sink later.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public AxCalculatedLengthCtrl() : 
                base("be16eeb9-f6cd-48c0-8db2-a0931edba77b")
        {
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization, because the value exists
        /// only once the live COM object is attached.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual FenraVio.IInputControl InputControl
        {
            get
            {
                // At design time, or before AxHost has attached the object, there is no interface
                // to read from, so the wrapper reports an ActiveX state error.
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("InputControl", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InputControl;
            }
        }

        /// <summary>
        /// Raised from RaiseOnDataChanged when the COM control reports a changed field; sender is
        /// this control, not the multicaster.
        /// </summary>
        public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;

        public event _IInputFormCtrlEvents_OKDataEventHandler OKData;

        public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;

        public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;

        public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;

        public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;

        /// <summary>
        /// Passes all five arguments unchanged to the COM object's Init, after the same
        /// attached-object check as InputControl.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, FenraVio.IInputControl piinputcontrol)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
        }

        /// <summary>
        /// AxHost calls this after AttachInterfaces, so ocx is already set; the multicaster is
        /// registered for the _IInputFormCtrlEvents interface. Any exception is caught, and the
        /// control then receives no events.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxCalculatedLengthCtrlEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Ends event delivery by disconnecting the cookie from CreateSink; an exception, including
        /// one from a cookie that was never set, is caught.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Casts the object AxHost created to the control's interface; if the cast throws, ocx
        /// keeps its previous value.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((FenraVio.ICalculatedLengthCtrl)(this.GetOcx()));
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Invokes DataChanged only when at least one handler is subscribed, so COM events with no
        /// listeners do nothing.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
        {
            if ((this.DataChanged != null))
            {
                this.DataChanged(sender, e);
            }
        }

        /// <summary>
        /// Handlers may change e.pbInvalidArg; the multicaster copies that value back to the COM
        /// caller after this returns.
        /// </summary>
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

        /// <summary>
        /// Handlers are expected to set e.ppiinputform; the multicaster returns it through the ref
        /// argument.
        /// </summary>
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
    
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the _IInputFormCtrlEvents methods this class
    /// implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxCalculatedLengthCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {

        private AxCalculatedLengthCtrl parent;

        /// <summary>
        /// Keeps the owning control so every callback can reach its RaiseOn methods.
        /// </summary>
        public AxCalculatedLengthCtrlEventMulticaster(AxCalculatedLengthCtrl parent)
        {
            this.parent = parent;
        }
        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }
        
        /// <summary>
        /// Round trip: the incoming flag goes into e, handlers run, and whatever e.pbInvalidArg
        /// then holds is written back. For example, false in and a handler setting true gives true
        /// to the COM caller.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg)
        {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(this.parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }
        
        public virtual void TabChanged(short sIndex)
        {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(this.parent, e);
        }
        
        /// <summary>
        /// Same round trip for the form reference: the value a handler leaves in e.ppiinputform
        /// replaces the caller's reference.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }
        
        /// <summary>
        /// All seven arguments, including the callback interface, go to handlers unchanged; nothing
        /// is written back.
        /// </summary>
        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }
        
        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }
    }
}
