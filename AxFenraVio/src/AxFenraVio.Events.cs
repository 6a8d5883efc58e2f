// Added: the event-argument classes AxImp writes for GalsaTor._IInputFormCtrlEvents (the delegates that
// carry them are in AxNarrativeCtrlAndEventDelegates.cs). Each holds the event's parameters as fields; by-ref parameters
// are read back by the multicasters after the handlers ran.
namespace AxFenraVio
{
    /// <summary>
    /// Public fields, filled once from the DataChanged arguments; the combo-box multicaster does
    /// not read them back after the handlers run.
    /// </summary>
    public class _IInputFormCtrlEvents_DataChangedEvent
    {
        public int ohTable;
        public string bstrDatabaseField;
        public int lRecordIndex;

        public _IInputFormCtrlEvents_DataChangedEvent(int ohTable, string bstrDatabaseField, int lRecordIndex)
        {
            this.ohTable = ohTable;
            this.bstrDatabaseField = bstrDatabaseField;
            this.lRecordIndex = lRecordIndex;
        }
    }

    /// <summary>
    /// The one field that travels both ways: the multicaster copies the caller's flag in, handlers
    /// may overwrite it, and the value left here is returned through OKData's ref parameter.
    /// </summary>
    public class _IInputFormCtrlEvents_OKDataEvent
    {
        public bool pbInvalidArg;

        public _IInputFormCtrlEvents_OKDataEvent(bool pbInvalidArg)
        {
            this.pbInvalidArg = pbInvalidArg;
        }
    }

    /// <summary>
    /// Carries the short tab index exactly as the control reported it.
    /// </summary>
    public class _IInputFormCtrlEvents_TabChangedEvent
    {
        public short sIndex;

        public _IInputFormCtrlEvents_TabChangedEvent(short sIndex)
        {
            this.sIndex = sIndex;
        }
    }

    /// <summary>
    /// Starts with the caller's form reference, which may be null; whatever a handler stores here
    /// is handed back through the ref parameter of GetParentInputForm.
    /// </summary>
    public class _IInputFormCtrlEvents_GetParentInputFormEvent
    {
        public GalsaTor.InputForm ppiinputform;

        public _IInputFormCtrlEvents_GetParentInputFormEvent(GalsaTor.InputForm ppiinputform)
        {
            this.ppiinputform = ppiinputform;
        }
    }

    /// <summary>
    /// Seven fields in the order of the event's parameters. The cable-location point arrives as a
    /// plain object and the callback as an interface; only the references are assigned.
    /// </summary>
    public class _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent
    {
        public bool bOffsetInsert;
        public bool bCableLocInsert;
        public int oh_pdbtable;
        public int lRecordIndex;
        public LorreDex.Measure pimeasure;
        public object piunkCableLocPoint;
        public GalsaTor.IInputFormCtrlCallback piinputformctrlcallback;

        public _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            this.bOffsetInsert = bOffsetInsert;
            this.bCableLocInsert = bCableLocInsert;
            this.oh_pdbtable = oh_pdbtable;
            this.lRecordIndex = lRecordIndex;
            this.pimeasure = pimeasure;
            this.piunkCableLocPoint = piunkCableLocPoint;
            this.piinputformctrlcallback = piinputformctrlcallback;
        }
    }

    /// <summary>
    /// Pairs the measurement-type number with the callback the handler receives.
    /// </summary>
    public class _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent
    {
        public int lMeasurementType;
        public GalsaTor.IInputFormCtrlCallback piinputformctrlcallback;

        public _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(int lMeasurementType, GalsaTor.IInputFormCtrlCallback piinputformctrlcallback)
        {
            this.lMeasurementType = lMeasurementType;
            this.piinputformctrlcallback = piinputformctrlcallback;
        }
    }
}
