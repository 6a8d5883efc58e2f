/*
 * Declares wrappers for COM coclasses. Each class is marked ComImport with a CLSID in its Guid
 * attribute, so constructing it with new asks COM to create the object. Every extern method gets
 * its body from the runtime, which forwards the call to the COM object through the interface
 * method it implements. The Ctrl classes implement GalsaTor.IInputFormCtrl and receive an
 * IInputControl in Init. The Control classes implement IInputControl and IRecordSource and read
 * and write through a CSVFile. Warning 1591 for missing XML docs is off for these declarations and
 * restored after them.
 */
#pragma warning disable 1591

namespace FenraVio
{
    using System.Runtime.InteropServices;

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AB1626C4-63D2-4506-957E-7B563A00EBB7")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=ne" +
        "utral, PublicKeyToken=null\0\0")]
    public partial class NarrativeCtrlClass : FenraVio.INarrativeCtrl, FenraVio.NarrativeCtrl, FenraVio._IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
    {
        /// <summary>
        /// Init passes the current and scratchpad tables as OLE_HANDLE values carried as 32-bit
        /// ints, along with a record number, a new-record flag and the input control. Its argument
        /// lists differ between the Ctrl classes here. This one has five arguments.
        /// OffsetMeasurementCtrlClass inserts dwFormCapabilities and PictureCtrlClass inserts
        /// GlobalData before the input control, while RROffsetCtrlClass puts GlobalData after it. A
        /// call written for one class cannot be reused on another.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrol);

        /// <summary>
        /// Methods without a DispId, such as Cancel, implicitly implement the interface method with
        /// the same name and signature, and the call goes through that interface slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();

        /// <summary>
        /// bFinalValidation is passed in only. pbInvalidArg is a ref marked both In and Out, so the
        /// caller's value goes to the COM object and whatever the object leaves there overwrites
        /// the caller's variable on return. The caller should initialise it before the call and
        /// read it afterwards. A failing HRESULT is thrown as a managed exception instead of
        /// returning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);

        /// <summary>
        /// Takes no arguments and returns the bool produced by the COM method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();

        /// <summary>
        /// SpecialName marks this and set_DesignMode as the accessor pair of a DesignMode property,
        /// so both read and write that same property on the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern bool get_DesignMode();

        /// <summary>
        /// Setter half of the DesignMode pair that get_DesignMode reads. pVal is passed in only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);

        /// <summary>
        /// Passes a table handle, a field name and a record index. The field name is marshaled as a
        /// BSTR: the interop layer allocates a copy for the call and frees it afterwards, and a
        /// null string crosses as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int ohTable, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);

        /// <summary>
        /// The record number is a signed 32-bit int. Every record and index argument in this file
        /// has that width, so values above int.MaxValue cannot be passed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);

        /// <summary>
        /// One in-only flag and no result. A rejected call can show up only as an exception from a
        /// failing HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    /// <summary>
    /// Wraps the offset-measurement input control, whose settings live in form definition files.
    /// Events come from the FenraVio input-control event interface, not from the form-control
    /// library.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("5C1D7965-3EBF-4256-B229-68FE1B93FF81")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
    public partial class OffsetMeasurementControlClass : FenraVio.IInputControl, FenraVio.OffsetMeasurementControl, FenraVio._IInputControlEvents_Event, FenraVio.IOffsetMeasurementControl, FenraVio.IRecordSource
    {
        /// <summary>
        /// Late-bound callers use dispatch id 7 to reach WriteFile. Every Control class in this
        /// file uses the same numbers: 7 for WriteFile, 8 for ReadFile and 9 for CopyTo.
        /// SetValueClass and SetValuesClass use other ids for methods of the same names. The
        /// CSVFile is passed as a COM interface and sLevel as a 16-bit short.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Takes the same argument list as WriteFile: a CSVFile marshaled as an interface and a
        /// short level, both passed in only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// The destination is typed as the general IInputControl rather than
        /// OffsetMeasurementControl, so the managed signature accepts any input control. Any
        /// failure HRESULT the COM object returns is thrown as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrolDestination);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("B6C3353C-E4D4-4E9B-AD00-5FE5A949915F")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=ne" +
        "utral, PublicKeyToken=null\0\0")]
    public partial class OffsetMeasurementCtrlClass : FenraVio.IOffsetMeasurementCtrl, FenraVio.OffsetMeasurementCtrl, FenraVio._IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
    {
        /// <summary>
        /// This Init has six arguments. dwFormCapabilities, an unsigned 32-bit value, sits between
        /// bCreatingNewRecord and the input control, so the five-argument call used for
        /// NarrativeCtrlClass does not fit. The table handles are still OLE_HANDLE values carried
        /// as ints.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.In()] uint dwFormCapabilities, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrol);

        /// <summary>
        /// Takes nothing and returns nothing. Its outcome can be seen only through later calls on
        /// the object or through an exception from a failing HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();

        /// <summary>
        /// Same contract as NarrativeCtrlClass.OK: bFinalValidation goes in, and pbInvalidArg is
        /// copied in before the call and copied back after it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);

        /// <summary>
        /// Has no DispId in this class. The runtime binds it to the matching method of the
        /// implemented interface and calls through that slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();

        /// <summary>
        /// Getter of the DesignMode pair. SpecialName ties it to set_DesignMode below as the
        /// accessors of one property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern bool get_DesignMode();

        /// <summary>
        /// Writes the value that get_DesignMode returns. pVal is in-only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);

        /// <summary>
        /// Same three arguments as in the other Ctrl classes: an OLE_HANDLE table as int, a BSTR
        /// field name and an int record index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int ohTable, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);

        /// <summary>
        /// A caller holding a long or unsigned record count must range-check it before narrowing to
        /// int for this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);

        /// <summary>
        /// Passes one in-only flag and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7512EF00-45F1-4837-8C40-FD38FF2C3EDE")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
    public partial class PictureControlClass : FenraVio.IInputControl, FenraVio.PictureControl, FenraVio._IInputControlEvents_Event, FenraVio.IPictureControl, FenraVio.IRecordSource
    {
        /// <summary>
        /// Shares dispatch id 7 and its signature with the other Control classes, so late-bound
        /// code written for one of them invokes the same id here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 8. sLevel is a signed 16-bit value, so only levels from -32768 to 32767 can
        /// be expressed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 9. The parameter type does not limit the destination to another picture
        /// control; any IInputControl is accepted by the managed signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrolDestination);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F493EF69-AF81-487D-B47B-24681F7BFCD7")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=ne" +
        "utral, PublicKeyToken=null\0\0")]
    public partial class PictureCtrlClass : FenraVio.IPictureCtrl, FenraVio.PictureCtrl, FenraVio._IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
    {
        /// <summary>
        /// This Init has six arguments, with a LorreDex.GlobalData interface inserted before the
        /// input control. RROffsetCtrlClass takes the same two interfaces in the opposite order, so
        /// arguments must follow each class's own signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrol);

        /// <summary>
        /// No arguments and no result. A failing HRESULT is raised as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();

        /// <summary>
        /// pbInvalidArg is an in/out ref bool, so the caller's variable receives whatever value the
        /// COM object leaves in it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);

        /// <summary>
        /// Returns the COM method's bool result directly to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();

        /// <summary>
        /// Getter half of the DesignMode accessor pair.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern bool get_DesignMode();

        /// <summary>
        /// Setter half of the DesignMode accessor pair. The value is passed in only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);

        /// <summary>
        /// The record index is an int, and the table handle is an OLE_HANDLE carried as an int, the
        /// same width Init uses for its handles.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int ohTable, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);

        /// <summary>
        /// Takes one int record number and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);

        /// <summary>
        /// One in-only bool and no result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    /// <summary>
    /// The record sources are numbered 0, 1 and 2 in sequence. NUMBER_OF_RECORD_SOURCE_TYPES equals
    /// 3, the count of real sources, so it can size an array indexed by source or bound a loop. A
    /// new source must go before it, and the count must rise by one to keep this true.
    /// </summary>
    public enum RECORD_SOURCE
    {
        /// <summary>
        /// As value 0, CURRENT_RECORD is what a default-initialised RECORD_SOURCE field or array
        /// element holds.
        /// </summary>
        CURRENT_RECORD = 0,
        QUERIED_RECORD = 1,
        UNBOUND_RECORD = 2,
        /// <summary>
        /// Count member, not a source. Any value equal to or above it lies outside the named
        /// sources. An enum variable can still hold such a value, because C# does not check casts
        /// to enum types.
        /// </summary>
        NUMBER_OF_RECORD_SOURCE_TYPES = 3,
    }

    /// <summary>
    /// Three requirement levels numbered 0, 1 and 2, followed by their count.
    /// </summary>
    public enum REQUIRED_FIELD
    {
        /// <summary>
        /// Being 0, NOT_REQUIRED is the value of a default-initialised REQUIRED_FIELD.
        /// </summary>
        NOT_REQUIRED = 0,
        REQUIRED_ALWAYS = 1,
        REQUIRED_ONLY_ON_FINAL_VALIDATION = 2,
        /// <summary>
        /// Count member equal to 3. A loop over the levels runs from 0 up to, but not including,
        /// this value.
        /// </summary>
        NUM_REQUIRED_FIELDS = 3,
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E46458EC-88AE-4773-A2BF-397726B07595")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
    public partial class RROffsetControlClass : FenraVio.IInputControl, FenraVio.RROffsetControl, FenraVio._IInputControlEvents_Event, FenraVio.IRROffsetControl, FenraVio.IRecordSource
    {
        /// <summary>
        /// RROffsetControlClass uses the same dispatch id 7 and CSVFile-plus-short signature for
        /// WriteFile as the other Control classes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 8, with the same arguments as WriteFile. Both are passed in only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 9. The destination is any IInputControl, and a failure HRESULT becomes an
        /// exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrolDestination);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("636DA0D4-F229-4E66-9FC8-EA77B16C4E20")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=ne" +
        "utral, PublicKeyToken=null\0\0")]
    public partial class RROffsetCtrlClass : FenraVio.IRROffsetCtrl, FenraVio.RROffsetCtrl, FenraVio._IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
    {
        /// <summary>
        /// Here the input control comes fifth and LorreDex.GlobalData sixth, the reverse of
        /// PictureCtrlClass.Init. Positional arguments given in the wrong order fail to compile,
        /// because the two parameters have different interface types.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [System.Runtime.InteropServices.In()] int lRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [System.Runtime.InteropServices.In()] bool bCreatingNewRecord, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrol, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);

        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();

        /// <summary>
        /// pbInvalidArg is copied to the COM object and copied back after the call, replacing the
        /// caller's value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OK([System.Runtime.InteropServices.In()] bool bFinalValidation, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool pbInvalidArg);

        /// <summary>
        /// Returns the bool from the COM method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();

        /// <summary>
        /// Getter of DesignMode, paired through SpecialName with set_DesignMode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern bool get_DesignMode();

        /// <summary>
        /// Setter of DesignMode. pVal is in-only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual extern void set_DesignMode([System.Runtime.InteropServices.In()] bool pVal);

        /// <summary>
        /// The field name travels as a BSTR; the table handle and record index travel as ints.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")] int ohTable, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDatabaseField, [System.Runtime.InteropServices.In()] int lRecordIndex);

        /// <summary>
        /// Takes the record number as a signed 32-bit int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([System.Runtime.InteropServices.In()] int lRecord);

        /// <summary>
        /// Takes one in-only flag and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([System.Runtime.InteropServices.In()] bool bEnable);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("581C430B-A51E-40E0-901A-57598A898F7C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
    public partial class RadioControlClass : FenraVio.IInputControl, FenraVio.RadioControl, FenraVio._IInputControlEvents_Event, FenraVio.IRadioControl, FenraVio.IRecordSource
    {
        /// <summary>
        /// RadioControlClass keeps dispatch id 7 for WriteFile, matching the other Control classes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 8, taking the same CSVFile and short level as WriteFile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 9. The destination can be any IInputControl.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrolDestination);
    }

    /// <summary>
    /// Five set-value sources numbered 0 to 4, closed by a count member equal to 5.
    /// </summary>
    public enum SETVALUE_SOURCE
    {
        /// <summary>
        /// SV_STATIC is 0, so a default-initialised SETVALUE_SOURCE holds it.
        /// </summary>
        SV_STATIC = 0,
        SV_TEMPORARY = 1,
        SV_QUERY = 2,
        SV_NULLIFY = 3,
        SV_CURRENT_RECORD = 4,
        /// <summary>
        /// Count member equal to the five sources above it. A sixth source would take value 5 and
        /// push this to 6.
        /// </summary>
        NUMBER_OF_SETVALUE_SOURCES = 5,
    }

    /// <summary>
    /// Three summary modes numbered 0 to 2, with a closing count equal to 3.
    /// </summary>
    public enum SUMMARY_MODE
    {
        /// <summary>
        /// SM_ONE_TO_MANY is 0 and is therefore the default SUMMARY_MODE value.
        /// </summary>
        SM_ONE_TO_MANY = 0,
        SM_ONE_TO_ONE = 1,
        SM_SELF_REFERENCE = 2,
        /// <summary>
        /// Count member. Valid modes are the values below 3.
        /// </summary>
        NUMBER_OF_SUMMARY_MODES = 3,
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("4452F081-D7D4-43CE-9154-4100CE19020A")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class SetValueClass : FenraVio.ISetValue, FenraVio.SetValue
    {
        /// <summary>
        /// No ComSourceInterfaces attribute is applied here, so this class declares no event
        /// source. Its dispatch ids are 3 for CopyTo, 4 for ReadFile and 5 for WriteFile, unlike
        /// the Control classes' 9, 8 and 7, so late-bound calls by number cannot be shared between
        /// them. CopyTo takes a SetValue destination, not an IInputControl.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.SetValue pisetvalueDestination);

        /// <summary>
        /// Dispatch id 4, with the same CSVFile and short level arguments as the Control classes'
        /// ReadFile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 5, taking the same argument list as ReadFile above.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("764C9FFC-9EE1-4312-BF51-D5DD3F40E6B9")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class SetValuesClass : FenraVio.ISetValues, FenraVio.SetValues
    {
        /// <summary>
        /// SetValuesClass also names no event source interface. DeleteAll takes no arguments and
        /// returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DeleteAll();

        /// <summary>
        /// Returns a SetValue interface reference wrapped for managed use. A null interface pointer
        /// from the COM side comes back as null, so callers should check the result before using
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern FenraVio.SetValue Add();

        /// <summary>
        /// Removes by an int index passed in only. The index has the same 32-bit width as the other
        /// record and index arguments in this file.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Delete([System.Runtime.InteropServices.In()] int lIndex);

        /// <summary>
        /// The destination is typed as the SetValues collection interface, so the copy goes from
        /// one collection to another, not to a single SetValue.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.SetValues pisetvaluessDestination);

        /// <summary>
        /// Dispatch id 7 here means ReadFile. On the Control classes the same id means WriteFile,
        /// so numbers must be matched per interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 8 here means WriteFile, while on the Control classes it means ReadFile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("4B44FA52-D9DC-4C6C-ADDA-8F6B17E00E09")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
    public partial class SetValuesControlClass : FenraVio.IInputControl, FenraVio.SetValuesControl, FenraVio._IInputControlEvents_Event, FenraVio.ISetValuesControl, FenraVio.IRecordSource
    {
        /// <summary>
        /// SetValuesControlClass follows the Control pattern: dispatch id 7 for WriteFile, with a
        /// CSVFile interface and a short level.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void WriteFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 8, with the same arguments as WriteFile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ReadFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.CSVFile picsvfile, [System.Runtime.InteropServices.In()] short sLevel);

        /// <summary>
        /// Dispatch id 9. The destination is any IInputControl, not a SetValues collection, unlike
        /// SetValuesClass.CopyTo.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] FenraVio.IInputControl piinputcontrolDestination);
    }
}
#pragma warning restore 1591
