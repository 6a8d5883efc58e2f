/*
 * Acts as the COM event sink for AxExternalAppCtrl, implementing _IInputFormCtrlEvents. Each
 * callback from the COM control is turned into an event object and raised through the parent's
 * RaiseOn method, with the parent as sender. For the two by-ref callbacks, the event object's
 * field is read back after the handlers run, so a subscriber's answer reaches the COM caller.
 */
namespace AxFenraVio
{
    /// <summary>
    /// No class interface is exposed, so COM sees this object only as the event interface the
    /// connection point asks for.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxExternalAppCtrlEventMulticaster : GalsaTor._IInputFormCtrlEvents
    {
        /// <summary>
        /// The control that raises the .NET events; assigned once by the constructor.
        /// </summary>
        private AxExternalAppCtrl parent;
        public AxExternalAppCtrlEventMulticaster(AxExternalAppCtrl parent)
        {
            this.parent = parent;
        }

        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            this.parent.RaiseOnDataChanged(parent, e);
        }

        /// <summary>
        /// The incoming flag is placed in the event object, and the value handlers leave in
        /// e.pbInvalidArg is written back to the caller. With no subscriber, the caller gets its
        /// own value back.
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
        /// A handler answers by setting e.ppiinputform, which then overwrites the caller's
        /// reference. Without one, the original reference comes back.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform)
        {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            this.parent.RaiseOnGetParentInputForm(parent, e);
            ppiinputform = e.ppiinputform;
        }

        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartSpatialEdit(parent, e);
        }

        /// <summary>
        /// Both arguments pass straight into the event object. A handler replies to the COM
        /// control, if at all, through the callback interface.
        /// </summary>
        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            this.parent.RaiseOnInputCtrlStartOffsetMeasurement(parent, e);
        }
    }
}
