/*
 * Declares managed proxies for COM components: each class is a ComImport type whose Guid selects
 * the component that constructing it creates, and whose extern InternalCall methods forward every
 * call to that component, with strings marshalled as BSTRs and bools as VARIANT_BOOLs. Data moves
 * between the types through shared interfaces. CSVFileClass implements CSVFile, the parameter that
 * each Control class's WriteFile and ReadFile take. Each Control class implements IInputControl,
 * which every CopyTo and the Ctrl classes' Init accept. The capability values are bit flags: -1
 * sets every bit, and -33, equal to ~32, sets every bit except advanced mode's 32.
 */
namespace FenraVio {
    /// <summary>Enum CDF_FORM_CAPABILITIES</summary>
    public enum CDF_FORM_CAPABILITIES {
        /// <summary>CDF_NO_SPATIAL_OR_OFFSET_CAPABILITIES = 0</summary>
        CDF_NO_SPATIAL_OR_OFFSET_CAPABILITIES = 0,
        /// <summary>CDF_SUMMARY_DATAFORM_GOTO = 1</summary>
        CDF_SUMMARY_DATAFORM_GOTO = 1,
        /// <summary>CDF_SUMMARY_DATAFORM_SPATIAL_EDIT = 2</summary>
        CDF_SUMMARY_DATAFORM_SPATIAL_EDIT = 2,
        /// <summary>CDF_SPATIAL_SUMMARY_CREATE = 4</summary>
        CDF_SPATIAL_SUMMARY_CREATE = 4,
        /// <summary>CDF_OFFSET_CREATE = 8</summary>
        CDF_OFFSET_CREATE = 8,
        /// <summary>CDF_OFFSET_MEASUREMENT = 16</summary>
        CDF_OFFSET_MEASUREMENT = 16,
        /// <summary>CDF_ADVANCED_MODE = 32</summary>
        CDF_ADVANCED_MODE = 32,
        /// <summary>CDF_ALL_FORM_CAPABILITIES_EXCEPT_ADVANCED_MODE = -33</summary>
        CDF_ALL_FORM_CAPABILITIES_EXCEPT_ADVANCED_MODE = -33,
        /// <summary>CDF_ALL_FORM_CAPABILITIES = -1</summary>
        CDF_ALL_FORM_CAPABILITIES = -1,
    }

    /// <summary>Enum CDF_GPS_SIGNAL_STATUS</summary>
    public enum CDF_GPS_SIGNAL_STATUS {
        /// <summary>CDF_GPS_SIGNAL_DISCONNECTED = 0</summary>
        CDF_GPS_SIGNAL_DISCONNECTED = 0,
        /// <summary>CDF_GPS_SIGNAL_CONNECTING = 1</summary>
        CDF_GPS_SIGNAL_CONNECTING = 1,
        /// <summary>CDF_GPS_SIGNAL_SEARCHING = 2</summary>
        CDF_GPS_SIGNAL_SEARCHING = 2,
        /// <summary>CDF_GPS_SIGNAL_HIGH_DOP = 3</summary>
        CDF_GPS_SIGNAL_HIGH_DOP = 3,
        /// <summary>CDF_GPS_SIGNAL_HIGH_ERROR = 4</summary>
        CDF_GPS_SIGNAL_HIGH_ERROR = 4,
        /// <summary>CDF_GPS_SIGNAL_READY = 5</summary>
        CDF_GPS_SIGNAL_READY = 5,
        /// <summary>CDF_NUM_GPS_SIGNAL_STATUSES = 6</summary>
        CDF_NUM_GPS_SIGNAL_STATUSES = 6,
    }

    /// <summary>Enum CF_OFFSET_MEASUREMENT_TYPE</summary>
    public enum CF_OFFSET_MEASUREMENT_TYPE {
        /// <summary>CF_OM_1S_HEIGHT = 0</summary>
        CF_OM_1S_HEIGHT = 0,
        /// <summary>CF_OM_2S_MISSING_LINE = 1</summary>
        CF_OM_2S_MISSING_LINE = 1,
        /// <summary>CF_OM_2S_AREA = 2</summary>
        CF_OM_2S_AREA = 2,
        /// <summary>CF_OM_3S_HEIGHT = 3</summary>
        CF_OM_3S_HEIGHT = 3,
        /// <summary>CF_OM_MS_LENGTH = 4</summary>
        CF_OM_MS_LENGTH = 4,
        /// <summary>CF_OM_MS_MC_AREA = 5</summary>
        CF_OM_MS_MC_AREA = 5,
        /// <summary>NUMBER_CF_OF_OFFSET_MEASUREMENT_TYPES = 6</summary>
        NUMBER_CF_OF_OFFSET_MEASUREMENT_TYPES = 6,
    }

    /// <summary>Enum COMBO_CONTROL_TYPE</summary>
    public enum COMBO_CONTROL_TYPE {
        /// <summary>COMBO_CONTROL_COMBO = 0</summary>
        COMBO_CONTROL_COMBO = 0,
        /// <summary>COMBO_CONTROL_LIST = 1</summary>
        COMBO_CONTROL_LIST = 1,
        /// <summary>NUMBER_OF_COMBO_CONTROL_TYPES = 2</summary>
        NUMBER_OF_COMBO_CONTROL_TYPES = 2,
    }

    /// <summary>Enum COORDINATE_DISPLAY</summary>
    public enum COORDINATE_DISPLAY {
        /// <summary>COORDINATE_APPLICATION = 0</summary>
        COORDINATE_APPLICATION = 0,
        /// <summary>COORDINATE_UTM = 1</summary>
        COORDINATE_UTM = 1,
        /// <summary>COORDINATE_LL_DEG = 2</summary>
        COORDINATE_LL_DEG = 2,
        /// <summary>COORDINATE_LL_DEG_MIN = 3</summary>
        COORDINATE_LL_DEG_MIN = 3,
        /// <summary>COORDINATE_LL_DEG_MIN_SEC = 4</summary>
        COORDINATE_LL_DEG_MIN_SEC = 4,
        /// <summary>NUMBER_OF_COORDINATE_DISPLAYS = 5</summary>
        NUMBER_OF_COORDINATE_DISPLAYS = 5,
    }

    /// <summary>Enum COORDINATE_LOCATION</summary>
    public enum COORDINATE_LOCATION {
        /// <summary>EXTENT_UL = 0</summary>
        EXTENT_UL = 0,
        /// <summary>EXTENT_CENTER = 1</summary>
        EXTENT_CENTER = 1,
        /// <summary>VERTEX_AVERAGE = 2</summary>
        VERTEX_AVERAGE = 2,
        /// <summary>NUMBER_OF_COORDINATE_LOCATIONS = 3</summary>
        NUMBER_OF_COORDINATE_LOCATIONS = 3,
    }

    /// <summary>Class CSVFileClass</summary>
    [System.Runtime.InteropServices.Guid("88AE35DC-A16D-429B-A80B-4C48BC604A84")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    public class CSVFileClass : ICSVFile, CSVFile {
        
        /// <summary>
        /// bstrPath crosses as a BSTR, so a null C# string reaches the component as a null BSTR.
        /// bReadOnly crosses as a VARIANT_BOOL, with true becoming -1 and false becoming 0.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OpenFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrPath, [System.Runtime.InteropServices.In()] bool bReadOnly);
        
        /// <summary>
        /// Takes no arguments and returns nothing, so whatever this ends is held inside the COM
        /// object that this class wraps. This class declares no fields.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CloseFile();
        
        /// <summary>
        /// pbstrValue is marked In and Out. The caller's current string is sent to the component,
        /// and the string the component leaves there replaces it on return. This happens separately
        /// from the bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadCell([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref string pbstrValue);
        
        /// <summary>
        /// The value and the end-of-line flag travel in the same call but are marshalled
        /// independently: the string as a BSTR and the flag as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteCell([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrValue, [System.Runtime.InteropServices.In()] bool bEndOfLine);
        
        /// <summary>
        /// sCellCount is a 16-bit signed value, so counts run from -32768 to 32767. An int cast
        /// down wraps: for example, (short)40000 is -25536, and that wrapped number is what the
        /// component receives.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteEmptyCells([System.Runtime.InteropServices.In()] short sCellCount);
        
        /// <summary>
        /// psCellCount is passed by reference in both directions. The component sees the starting
        /// count the caller sets, and the count it writes back lands in the caller's variable,
        /// alongside the bool result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadEmptyCells([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref short psCellCount);
        
        /// <summary>
        /// Nothing crosses the boundary in either direction, so any effect can only show up in the
        /// component's answers to later calls on this instance.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableRereadOfCell();
        
        /// <summary>
        /// sBlankCells comes first and, like the other short counts, is limited to 16 bits. Header
        /// and value are two separate BSTR arguments, so either one can be null on its own.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteHeaderAndValue([System.Runtime.InteropServices.In()] short sBlankCells, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrHeader, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrValue);
        
        /// <summary>
        /// pbValue is exchanged as a VARIANT_BOOL in both directions. On the way back, any nonzero
        /// value the component stores becomes true in C#, so only 0 reads as false.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadBooleanCell([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbValue);
        
        /// <summary>
        /// Three flags travel as VARIANT_BOOLs in the order value, yes/no format, end of line.
        /// Because they share a type, swapping two of them still compiles, so named arguments are
        /// the only guard on the order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteBooleanCell([System.Runtime.InteropServices.In()] bool bValue, [System.Runtime.InteropServices.In()] bool bYesNoFormat, [System.Runtime.InteropServices.In()] bool bEndOfLine);
        
        /// <summary>
        /// The parameter order differs from WriteBooleanCell: here the format flag comes before the
        /// value. A call copied from that method with positional arguments therefore passes the two
        /// flags swapped.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteHeaderAndBooleanValue([System.Runtime.InteropServices.In()] short sBlankCells, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrHeader, [System.Runtime.InteropServices.In()] bool bYesNoFormat, [System.Runtime.InteropServices.In()] bool bValue);
        
        /// <summary>
        /// Unlike most members here, this parameter has no In attribute. A by-value bool is
        /// input-only anyway, so the flag is still sent one way as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadLine(bool bReplaceCellDelimiters);
        
        /// <summary>
        /// DispId 15 is the number a late-bound IDispatch caller uses to reach this member.
        /// Changing the attribute without changing the component would route such calls to a
        /// different member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableRereadOfLastCell();
        
        /// <summary>
        /// With DispId 17, this is the last member declared on the CSV proxy. Like the other reread
        /// members, it sends nothing and receives nothing across the boundary.
        /// </summary>
        [System.Runtime.InteropServices.DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableRereadOfLine();
    }

    /// <summary>Class CalculatedAreaClass</summary>
    [System.Runtime.InteropServices.Guid("2E505584-74F3-4F57-B528-DEFE5E06A1D5")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    public class CalculatedAreaClass : ICalculatedArea, CalculatedArea {
        
        /// <summary>
        /// Dispatch IDs are scoped to each interface, so DispIds 5 to 8 here are numbered
        /// independently of the CSV proxy's. The same 5 in CalculatedLengthClass refers to that
        /// class's own Hide.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Hide();
        
        /// <summary>
        /// ohTableSpatial is tagged as an OLE_HANDLE but is marshalled as a plain 32-bit int, as is
        /// l_hwndUpdate. pdblValue is a ref double with no In or Out tag, so it is marshalled both
        /// ways and the caller sees any value the component stores.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTableSpatial, [System.Runtime.InteropServices.In()] int lRecordSpatial, [System.Runtime.InteropServices.In()] FORMS_AREA_UNITS area_units, [System.Runtime.InteropServices.In()] int l_hwndUpdate, [System.Runtime.InteropServices.In()] ref double pdblValue);
        
        /// <summary>
        /// dblArea is a 64-bit double passed by value. The bool comes back from the component as a
        /// VARIANT_BOOL, where any nonzero result reads as true.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ValidateData([System.Runtime.InteropServices.In()] double dblArea);
        
        /// <summary>
        /// Takes the same table handle, record, units, window and ref value as Show, with
        /// bstrUpdateLabel inserted third. The two calls are therefore not interchangeable by
        /// position, even though they share most parameter types.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AutoCalculate([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTableSpatial, [System.Runtime.InteropServices.In()] int lRecordSpatial, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrUpdateLabel, [System.Runtime.InteropServices.In()] FORMS_AREA_UNITS area_units, [System.Runtime.InteropServices.In()] int l_hwndUpdate, [System.Runtime.InteropServices.In()] ref double pdblValue);
    }

    /// <summary>Class CalculatedAreaControlClass</summary>
    [System.Runtime.InteropServices.Guid("D9198601-B4DC-4B7E-BBFD-DA95E8803C95")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    public partial class CalculatedAreaControlClass : IInputControl, CalculatedAreaControl, _IInputControlEvents_Event, ICalculatedAreaControl, IRecordSource {
        
        /// <summary>
        /// picsvfile is marshalled as a COM interface pointer, so a CSVFileClass instance, which
        /// implements CSVFile, can be passed straight in. sLevel is a 16-bit signed value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// Shares WriteFile's parameter list exactly, so the same CSVFile object and sLevel value
        /// can be handed to both. The interface pointer is passed in only, so the caller's
        /// reference is never replaced.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// The destination can be any IInputControl. Each of the four Control classes here
        /// implements that interface, so a CalculatedAreaControlClass can be given a
        /// CheckBoxControlClass as its destination and the call still type-checks.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrolDestination);
    }

    /// <summary>Class CalculatedAreaCtrlClass</summary>
    [System.Runtime.InteropServices.Guid("5E3D091B-D8BD-4A7D-8B85-CDB8B8B6A679")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=n" +
        "eutral, PublicKeyToken=null\0\0")]
    public partial class CalculatedAreaCtrlClass : ICalculatedAreaCtrl, CalculatedAreaCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl {
        
        /// <summary>
        /// pohCurrentTable and pohScratchpadTable are both OLE_HANDLE-tagged ints, placed first and
        /// third with the int record number between them. Swapping the two handles, or a handle and
        /// the record, compiles silently. piinputcontrol accepts any of the Control classes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrol);
        
        /// <summary>
        /// Unlike Init, this member and the remaining Ctrl members carry no DispId attribute. They
        /// still forward to the COM object through InternalCall, like every other extern member.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// pbInvalidArg is sent in and read back. The component sees whatever the caller assigned
        /// before the call, and the C# variable is overwritten with the component's value on
        /// return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);
        
        /// <summary>
        /// Takes no arguments and returns a bool. Like the other bool results, it arrives as a
        /// VARIANT_BOOL, so -1 and any other nonzero value both read as true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// SpecialName marks this as a property getter on the COM side. Together with
        /// set_DesignMode below it forms one DesignMode value: read through this method and written
        /// through the setter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern bool get_DesignMode();
        
        /// <summary>
        /// pVal is the new DesignMode value, passed in only as a VARIANT_BOOL. Reading it back goes
        /// through get_DesignMode, which asks the component.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);
        
        /// <summary>
        /// Takes three independent arguments: a table handle marshalled as a 32-bit int, a BSTR
        /// field name and an int record index. Each is passed in only, so nothing here is written
        /// back to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTable, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);
        
        /// <summary>
        /// lRecord is a 32-bit int, the same type as the lRecord argument of Init, so a record
        /// number passed to Init can be passed here without conversion.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);
        
        /// <summary>
        /// bEnable crosses as a VARIANT_BOOL, with true sent as -1 and false as 0, and nothing
        /// comes back to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    /// <summary>Class CalculatedLengthClass</summary>
    [System.Runtime.InteropServices.Guid("1B350E99-AE74-4FF7-82F1-4485476473F0")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    public class CalculatedLengthClass : ICalculatedLength, CalculatedLength {
        
        /// <summary>
        /// The length proxy's members match the area proxy's one for one, with the same DispIds 5
        /// to 8. Only the unit enum type and the name of the validated double differ.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Hide();
        
        /// <summary>
        /// Has the same layout as the area Show, with FORMS_DISTANCE_UNITS in third place. Passing
        /// an area unit value here does not compile, because the two unit parameters are different
        /// enum types.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTableSpatial, [System.Runtime.InteropServices.In()] int lRecordSpatial, [System.Runtime.InteropServices.In()] FORMS_DISTANCE_UNITS distance_units, [System.Runtime.InteropServices.In()] int l_hwndUpdate, [System.Runtime.InteropServices.In()] ref double pdblValue);
        
        /// <summary>
        /// dblLength goes in by value as a double, so a NaN or an infinity is passed through
        /// unchanged. The bool verdict comes back as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ValidateData([System.Runtime.InteropServices.In()] double dblLength);
        
        /// <summary>
        /// pdblValue is the only by-reference argument, so it is the only argument the component
        /// can write back to the caller. The method itself returns void.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AutoCalculate([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTableSpatial, [System.Runtime.InteropServices.In()] int lRecordSpatial, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrUpdateLabel, [System.Runtime.InteropServices.In()] FORMS_DISTANCE_UNITS distance_units, [System.Runtime.InteropServices.In()] int l_hwndUpdate, [System.Runtime.InteropServices.In()] ref double pdblValue);
    }

    /// <summary>Class CalculatedLengthControlClass</summary>
    [System.Runtime.InteropServices.Guid("EA5B4097-C17F-4581-AA87-1DAE68941D53")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    public partial class CalculatedLengthControlClass : IInputControl, CalculatedLengthControl, _IInputControlEvents_Event, ICalculatedLengthControl, IRecordSource {
        
        /// <summary>
        /// WriteFile, ReadFile and CopyTo use DispIds 7, 8 and 9 in all four Control classes, so a
        /// late-bound caller can use the same numbers on any of them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// The CSVFile argument is an interface pointer to the caller's own object, not a copy. Any
        /// state the component changes in that object is therefore visible through the caller's
        /// reference.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// The destination is passed as an IInputControl interface pointer, not by ref, so the
        /// caller's variable still refers to the same object after the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrolDestination);
    }

    /// <summary>Class CalculatedLengthCtrlClass</summary>
    [System.Runtime.InteropServices.Guid("BE16EEB9-F6CD-48C0-8DB2-A0931EDBA77B")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=n" +
        "eutral, PublicKeyToken=null\0\0")]
    public partial class CalculatedLengthCtrlClass : ICalculatedLengthCtrl, CalculatedLengthCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl {
        
        /// <summary>
        /// bCreatingNewRecord is the only bool among the five arguments. Because C# has no implicit
        /// conversion between bool and int, putting it in the place of a neighbouring int argument,
        /// or the reverse, fails to compile.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrol);
        
        /// <summary>
        /// Sends no arguments and returns void. Compared with OK below, it has no validation flag
        /// and no value written back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// bFinalValidation is in only, while pbInvalidArg is in and out. Both are VARIANT_BOOLs,
        /// so pbInvalidArg comes back true for any nonzero value the component stores.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);
        
        /// <summary>
        /// Apart from get_DesignMode, this is the only argument-free member of this class that
        /// returns a value. That bool is the only information it sends back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// Each call goes to the component, so the value reflects whatever the component holds at
        /// that moment. It is marshalled from a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern bool get_DesignMode();
        
        /// <summary>
        /// Pairs with the getter above by name. SpecialName marks it as the setter half of
        /// DesignMode, taking the new value in pVal as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);
        
        /// <summary>
        /// bstrDatabaseField is a BSTR passed in only, and a null C# string arrives as a null BSTR.
        /// The two ints on either side of it are plain 32-bit values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTable, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);
        
        /// <summary>
        /// Takes a single 32-bit record argument, so record numbers run up to 2147483647. A long
        /// narrowed with a cast wraps before it reaches the component.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);
        
        /// <summary>
        /// Has the same signature as in the other Ctrl classes. Each instance wraps its own COM
        /// object, created from this class's Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    /// <summary>Class CalculationControlClass</summary>
    [System.Runtime.InteropServices.Guid("D59888BA-3083-42F8-B0DA-BF302FF436F9")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    public partial class CalculationControlClass : IInputControl, CalculationControl, _IInputControlEvents_Event, ICalculationControl, IRecordSource {
        
        /// <summary>
        /// Like the area and length controls, this one accepts the CSV proxy through its CSVFile
        /// interface. The same CSVFileClass object can therefore be passed to several controls in
        /// turn.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// sLevel is a short passed by value, so literals above 32767 need a cast, and a cast value
        /// wraps: for example, (short)32768 becomes -32768.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// UnmanagedType.Interface means the component receives a pointer of the parameter's own
        /// interface type, IInputControl, rather than a generic IUnknown or IDispatch pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrolDestination);
    }

    /// <summary>Class CalculationCtrlClass</summary>
    [System.Runtime.InteropServices.Guid("0F93288A-CBE2-4E2B-A417-255E1D6E4E6D")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=n" +
        "eutral, PublicKeyToken=null\0\0")]
    public partial class CalculationCtrlClass : ICalculationCtrl, CalculationCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl {
        
        /// <summary>
        /// This five-argument Init matches the other two Ctrl classes exactly, including DispId 1.
        /// One caller can therefore initialise any of them with the same handles, record and
        /// IInputControl.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrol);
        
        /// <summary>
        /// Has nothing to marshal in either direction. Unlike OK, which writes back pbInvalidArg,
        /// it returns no value to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// Passing pbInvalidArg requires the ref keyword and a definitely assigned variable,
        /// because the parameter is a C# ref. The value the caller assigned is what the component
        /// sees first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);
        
        /// <summary>
        /// Has no parameters. The bool it returns is marshalled from a VARIANT_BOOL, so a nonzero
        /// native value other than -1 still compares equal to true in C#.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// The getter takes no parameters, and its result is marshalled from a VARIANT_BOOL into a
        /// C# bool on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern bool get_DesignMode();
        
        /// <summary>
        /// Writing false sends 0 and writing true sends -1, the VARIANT_BOOL encoding that bool
        /// parameters use by default in COM interop.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);
        
        /// <summary>
        /// ohTable carries the OLE_HANDLE alias only as metadata. In C# it is an int, so any 32-bit
        /// value compiles.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] [System.Runtime.InteropServices.In()] int ohTable, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In()] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);
        
        /// <summary>
        /// lRecord is sent in only and nothing is returned, so the caller can learn of any
        /// resulting change only through later calls to the component.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);
        
        /// <summary>
        /// This class's events come from the GalsaTor input-form event interface named in
        /// ComSourceInterfaces, which is separate from the FenraVio input-control event interface
        /// named on the Control classes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    /// <summary>Class CheckBoxControlClass</summary>
    [System.Runtime.InteropServices.Guid("2F404288-ECE4-4FBC-B3A1-2D38F113CC69")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    public partial class CheckBoxControlClass : IInputControl, CheckBoxControl, _IInputControlEvents_Event, ICheckBoxControl, IRecordSource {
        
        /// <summary>
        /// CheckBoxControlClass is the fourth Control class. It shares the same WriteFile, ReadFile
        /// and CopyTo surface with the same DispIds, and the same FenraVio input-control event
        /// source, as the calculation controls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// Because picsvfile is declared with the CSVFile interface type, only objects that
        /// implement it, such as CSVFileClass, compile as arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
        
        /// <summary>
        /// The argument is any IInputControl, so passing this same instance as its own destination
        /// also compiles; the proxy adds no check that the two objects differ.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.In()] IInputControl piinputcontrolDestination);
    }
}
