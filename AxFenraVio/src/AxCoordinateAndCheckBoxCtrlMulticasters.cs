/*
 * Receives COM events from two ActiveX input controls and turns each into a .NET event on the
 * wrapper that owns it. The wrapper's CreateSink hands each multicaster to a
 * ConnectionPointCookie, so the COM object calls these methods directly. Each method packs its
 * arguments into an event-args object and calls the matching internal Raise method on the parent,
 * passing the parent as sender. For the two by-ref callbacks, the value a handler leaves in the
 * args object is copied back to the COM caller.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LorreDex;
using GalsaTor;

namespace AxFenraVio {
    #region Event source for control: AxCoordinateCtrl
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so the connection point
    /// sees this object only through _IInputFormCtrlEvents.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxCoordinateCtrlEventMulticaster :
        GalsaTor._IInputFormCtrlEvents {

        /// <summary>
        /// The wrapper whose Raise methods receive every event; in the shown code it is the control
        /// that built this sink in its CreateSink.
        /// </summary>
        private AxCoordinateCtrl parent;

        public AxCoordinateCtrlEventMulticaster(AxCoordinateCtrl parent) {
            this.parent = parent;
        }

        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex) {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            parent.RaiseOnDataChanged(parent, e);
        }

        /// <summary>
        /// pbInvalidArg flows both ways: its incoming value seeds the args object, handlers may
        /// change e.pbInvalidArg, and the result is written back. With no handler attached, the
        /// caller gets its own value back unchanged; if a handler sets it from false to true, the
        /// control receives true.
        /// </summary>
        public virtual void OKData(ref bool pbInvalidArg) {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            parent.RaiseOnOKData(parent, e);
            pbInvalidArg = e.pbInvalidArg;
        }

        public virtual void TabChanged(short sIndex) {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            parent.RaiseOnTabChanged(parent, e);
        }

        /// <summary>
        /// ppiinputform starts as whatever the control passed in, and after the handlers run it
        /// holds e.ppiinputform, which is still the original reference if no handler replaced it.
        /// </summary>
        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform) {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            parent.RaiseOnGetParentInputForm(parent, e);
            ppiinputform = e.ppiinputform;
        }

        /// <summary>
        /// Nothing is copied back to the control after the handlers run; the measure, point and
        /// callback objects are passed on in the args as received.
        /// </summary>
        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback) {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            parent.RaiseOnInputCtrlStartSpatialEdit(parent, e);
        }

        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback) {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            parent.RaiseOnInputCtrlStartOffsetMeasurement(parent, e);
        }

    }
    #endregion

    #region Event source for control: AxCheckBoxCtrl
    /// <summary>
    /// Same shape as the coordinate sink, but it dispatches to an AxCheckBoxCtrl; both classes
    /// implement the same event interface and must match it member for member.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxCheckBoxCtrlEventMulticaster :
        GalsaTor._IInputFormCtrlEvents {

        private AxCheckBoxCtrl parent;

        public AxCheckBoxCtrlEventMulticaster(AxCheckBoxCtrl parent) {
            this.parent = parent;
        }

        public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex) {
            _IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
            parent.RaiseOnDataChanged(parent, e);
        }

        public virtual void OKData(ref bool pbInvalidArg) {
            _IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
            parent.RaiseOnOKData(parent, e);
            // Without this copy-back, a handler's change to e.pbInvalidArg would never reach the
            // control.
            pbInvalidArg = e.pbInvalidArg;
        }

        public virtual void TabChanged(short sIndex) {
            _IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
            parent.RaiseOnTabChanged(parent, e);
        }

        public virtual void GetParentInputForm(ref GalsaTor.InputForm ppiinputform) {
            _IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
            parent.RaiseOnGetParentInputForm(parent, e);
            // Returns the form a handler chose, or the incoming one when no handler replaced it.
            ppiinputform = e.ppiinputform;
        }

        public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback) {
            _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
            parent.RaiseOnInputCtrlStartSpatialEdit(parent, e);
        }

        /// <summary>
        /// Like the spatial-edit event, this only passes the measurement type and callback to
        /// handlers; nothing is returned to the control.
        /// </summary>
        public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback) {
            _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
            parent.RaiseOnInputCtrlStartOffsetMeasurement(parent, e);
        }

    }
    #endregion

}
