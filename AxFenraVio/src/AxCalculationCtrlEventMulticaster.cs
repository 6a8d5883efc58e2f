/*
 * Receives the _IInputFormCtrlEvents calls that the COM calculation control makes through the
 * connection point set up by AxCalculationCtrl. Each method copies its arguments into an event
 * object and hands it to the owning control's matching RaiseOn method. That method raises the .NET
 * event with the control as sender. For by-ref parameters, the value left in the event object
 * after the handlers run is copied back, so subscribers can answer the COM caller.
 */
namespace AxFenraVio
{
    /// <summary>
    /// With ClassInterfaceType.None, no class interface is generated, so COM reaches this object
    /// only through the event interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxCalculationCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {
        /// <summary>
        /// The owning control, whose RaiseOn methods deliver each event; set once in the
        /// constructor.
        /// </summary>
        private AxCalculationCtrl parent;
        public AxCalculationCtrlEventMulticaster(AxCalculationCtrl parent)
        {
            this.parent = parent;
        }

        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(parent, e);
        }

        /// <summary>
        /// pbInvalidArg travels both ways. Its incoming value seeds the event object, and whatever
        /// handlers leave in e.pbInvalidArg goes back to the COM caller. With no handlers, it
        /// returns unchanged.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg)
        {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            this.parent.RaiseOnOKData(parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }

        public virtual void TabChanged(short sIndex)
        {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            this.parent.RaiseOnTabChanged(parent, e);
        }

        /// <summary>
        /// Lets a handler supply the form. The value in e.ppiinputform after raising replaces the
        /// caller's reference, and with no subscriber the original reference is returned.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(parent, e);
            ppiinputform = e.ppiinputform;
        }

        /// <summary>
        /// The measure, cable-location object and callback are passed through as given. Any reply
        /// to the COM control would go through the callback, not through a by-ref parameter.
        /// </summary>
        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(parent, e);
        }

        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(parent, e);
        }
    }
}
