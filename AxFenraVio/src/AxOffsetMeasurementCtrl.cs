/*
 * Wraps a second COM control for Windows Forms in the same way, with an AxHost subclass and an
 * event multicaster that share the _IInputFormCtrlEvents event set. AxOffsetMeasurementCtrl gets
 * the object's interface in AttachInterfaces and checks it on each forwarded call. It registers
 * AxOffsetMeasurementCtrlEventMulticaster in CreateSink and removes it in DetachSink. COM
 * callbacks come into the multicaster, become event-argument objects and reach subscribers through
 * the parent's RaiseOn methods. Its Init takes one more argument, dwFormCapabilities, than the
 * other control's Init.
 */
namespace AxFenraVio
{
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// This class id tells AxHost which COM class to create, and the constructor passes the same
    /// id; DataChanged is the event the designer wires by default.
    /// </summary>
    [ClsidAttribute("{b6c3353c-e4d4-4e9b-ad00-5fe5a949915f}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("DataChanged")]
    public class AxOffsetMeasurementCtrl : AxHost
    {
        /// <summary>
        /// Set only by AttachInterfaces; until then every forwarding member throws
        /// InvalidActiveXStateException.
        /// </summary>
        private FenraVio.IOffsetMeasurementCtrl ocx;
        /// <summary>
        /// Event sink built in CreateSink; it holds a reference back to this control.
        /// </summary>
        private AxOffsetMeasurementCtrlEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection-point registration that DetachSink must disconnect to stop callbacks.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public AxOffsetMeasurementCtrl() : 
                base("b6c3353c-e4d4-4e9b-ad00-5fe5a949915f")
        {
        }
        
        /// <summary>
        /// Available only at run time, so it is kept out of the property grid and out of
        /// designer-written code.
        /// </summary>
        [BrowsableAttribute(false)]
        [DispId(2)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual FenraVio.IInputControl InputControl
        {
            get
            {
                // A missing interface means the COM object is not attached yet, so the call cannot
                // reach it.
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("InputControl", AxHost.ActiveXInvokeKind.PropertyGet);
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
        /// Forwards all six arguments, dwFormCapabilities included, to the COM object's Init.
        /// </summary>
        public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, uint dwFormCapabilities, FenraVio.IInputControl piinputcontrol)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, dwFormCapabilities, piinputcontrol);
        }

        /// <summary>
        /// Runs after AttachInterfaces, so ocx is available when the cookie is made; if building
        /// the sink or cookie throws, the exception is caught and events never arrive.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxOffsetMeasurementCtrlEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GalsaTor._IInputFormCtrlEvents));
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Disconnects the sink registered in CreateSink; a failure here is caught and does not
        /// stop teardown.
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
        /// If GetOcx returns an object without this interface, the cast throws, the catch ignores
        /// it, and the null checks then refuse calls.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((FenraVio.IOffsetMeasurementCtrl)(this.GetOcx()));
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Each RaiseOn method runs its handlers only when some are subscribed; the multicaster
        /// decides the sender, which is always this control.
        /// </summary>
        internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
        {
            if ((this.DataChanged != null))
            {
                this.DataChanged(sender, e);
            }
        }

        /// <summary>
        /// After this returns, the multicaster copies e.pbInvalidArg back to the COM caller, so
        /// handlers decide the result.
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
        /// A handler fills e.ppiinputform, and the value then goes back out through the COM ref
        /// parameter.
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
    /// COM sees only the event interface methods because no class interface is generated.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxOffsetMeasurementCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {

        private AxOffsetMeasurementCtrl parent;

        public AxOffsetMeasurementCtrlEventMulticaster(AxOffsetMeasurementCtrl parent)
        {
            this.parent = parent;
        }
        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(this.parent, e);
        }
        /// <summary>
        /// The bool makes a round trip through e: with no handler it goes back as it came in, and a
        /// handler setting it to true sends true back.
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
        /// The reference given back to COM is e.ppiinputform as the handlers left it.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(this.parent, e);
            ppiinputform = e.ppiinputform;
        }
        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
        }
        /// <summary>
        /// The measurement type and callback go to handlers as given; nothing is returned to the
        /// COM caller.
        /// </summary>
        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
        }
    }
}
