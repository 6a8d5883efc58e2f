/*
 * Declares COM class wrappers for form edit controls, tab controls, an equation evaluator,
 * external-app controls and form formats, along with enums for field types, screen formats and
 * area and distance units. Each class is marked ComImport with a fixed class GUID, so creating one
 * with new asks COM to build that class. Each extern member marked InternalCall with
 * MethodCodeType.Runtime has no managed body: the runtime forwards the call to the COM object,
 * passing strings as BSTR, interfaces as interface pointers and OLE_HANDLE values as plain int.
 * Classes that carry ComSourceInterfaces also expose the COM object's events through their _Event
 * interfaces.
 */
#pragma warning disable 1591

namespace FenraVio
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The EditCtrl Class.
    /// </summary>
    [Guid("6D37F032-6A82-4245-95D8-7C97BC9022CE")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class EditCtrlClass : IEditCtrl, EditCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
    {
        
        /// <summary>
        /// The ComSourceInterfaces string on this class names one event interface by its
        /// assembly-qualified name. That name is closed by the double null the attribute expects at
        /// the end of its list. The three handles arrive as int; ComAliasName only records the
        /// type-library alias and does not change how the value is marshaled.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
        
        /// <summary>
        /// Like every member here, this has no managed body; the call goes straight to the COM
        /// object behind the instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// pbInvalidArg is [In, Out] by ref, so the caller's value goes in and whatever the COM
        /// side leaves in it is copied back after the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
        
        /// <summary>
        /// The bool result is marshaled back from COM. This wrapper only passes it on and does not
        /// act on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// An extern property whose getter and setter are each forwarded to COM separately, so
        /// reading it twice makes two COM calls.
        /// </summary>
        public virtual extern bool DesignMode
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            // The param target applies In to the setter's implicit value argument, so the value is
            // only sent one way.
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        /// <summary>
        /// bstrDatabaseField is marshaled as a BSTR; a null string goes across as a null BSTR, and
        /// what that means is up to the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
        
        /// <summary>
        /// lRecord is a plain 32-bit record number with no handle alias, unlike the table handles
        /// passed to Init.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateRecord([In] int lRecord);
        
        /// <summary>
        /// Takes a single bool and returns nothing, so the caller gets no confirmation that the
        /// change took effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
    }
    
    /// <summary>
    /// The Equation Class.
    /// </summary>
    [Guid("5A0CCF7E-EF45-4E79-A262-DF201CA2B2A9")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EquationClass : IEquation, Equation
    {
        
        /// <summary>
        /// EquationClass has no event source, so it offers only these two calls. The equation text
        /// is passed as a BSTR and the check comes back as a bool.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ValidateParens([In, MarshalAs(UnmanagedType.BStr)] string bstrEquation);
        
        /// <summary>
        /// Evaluate takes the same table handle, record number and scratchpad handle triple that
        /// Init uses on the edit controls, plus the equation text, and returns a double.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern double Evaluate([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableScratchpad, [In, MarshalAs(UnmanagedType.BStr)] string bstrEquation);
    }
    
    /// <summary>
    /// The ExternalAppControl Class.
    /// </summary>
    [Guid("EF18C71F-BD14-4AF9-B1E9-F4494F7AF2F2")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class ExternalAppControlClass : IInputControl, ExternalAppControl, _IInputControlEvents_Event, IExternalAppControl, IRecordSource
    {
        
        /// <summary>
        /// This class's event interface is named without an assembly, so the type is looked up by
        /// that bare name rather than in a named assembly the way the GalsaTor ones are. DispIds 7,
        /// 8 and 9 fix which late-bound member each call reaches.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        /// <summary>
        /// ReadFile has the same signature as WriteFile; both take a CSVFile interface and a short
        /// level, which is passed through unchanged.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// The destination is typed as IInputControl, which this class also implements, so another
        /// ExternalAppControlClass instance can be passed directly.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CopyTo([In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
    }

    /// <summary>
    /// The ExternalAppCtrl Class.
    /// </summary>
    [Guid("6DE28EE6-30B0-4709-9020-3D301692C21C")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class ExternalAppCtrlClass : IExternalAppCtrl, ExternalAppCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
    {
        
        /// <summary>
        /// This Init differs from EditCtrlClass.Init: it takes no map window handle and adds a
        /// LorreDex.GlobalData interface as its last argument. Callers that move between the two
        /// controls must change the argument list to match.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
        
        /// <summary>
        /// Same body-less forwarding as the other Cancel calls; nothing is done on the managed
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// As with the edit control, pbInvalidArg is copied back from COM after the call, so read
        /// it only after OK returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
        
        /// <summary>
        /// Returns the COM object's bool unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// Each access to the extern property makes its own COM call through the getter or setter
        /// below.
        /// </summary>
        public virtual extern bool DesignMode
        {
            // The getter is forwarded to COM on every read; no value is cached on the managed
            // side.
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            // In on the value parameter makes the setter a one-way send to COM.
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        /// <summary>
        /// Same shape as EditCtrlClass.UpdatedData: a table handle as int, a field name as BSTR and
        /// a record index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
        
        /// <summary>
        /// Forwards the record number as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateRecord([In] int lRecord);
        
        /// <summary>
        /// One bool in and no result back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
    }
     
     /// <summary>
     /// The FIELD_TYPE Enumeration.
     /// </summary>
    public enum FIELD_TYPE
    {
        
        /// <summary>
        /// FIELD_TYPE members have explicit values that are neither contiguous nor in ascending
        /// order, so each new member needs its own explicit value. Casting an unlisted int, for
        /// example (FIELD_TYPE)70, succeeds without error but matches no name.
        /// </summary>
        CHAR_FIELD = 67,
        
        MEMO_FIELD = 77,
        
        NUMERIC_FIELD = 78,
        
        I8_FIELD = 71,
        
        I16_FIELD = 72,
        
        I32_FIELD = 73,
        
        I64_FIELD = 74,
        
        SINGLE_FIELD = 98,
        
        DOUBLE_FIELD = 66,
        
        CURRENCY_FIELD = 89,
        
        GUID_FIELD = 117,
        
        AUTO_GUID_FIELD = 85,
        
        DATETIME_FIELD = 68,
        
        DATE_FIELD = 100,
        
        /// <summary>
        /// This zero member is what default(FIELD_TYPE) and an uninitialized field of this type
        /// hold.
        /// </summary>
        UNDEFINED_FIELD_TYPE = 0,
    }

    /// <summary>
    /// The FORMAT_TYPE Enumeration.
    /// </summary>
    public enum FORMAT_TYPE
    {
        
        /// <summary>
        /// FORMAT_TYPE is passed to FormatClass.Init and FormatsClass.Add, so these integers are
        /// what crosses to COM.
        /// </summary>
        FORMAT_QVGA_PORTRAIT = 0,
        
        FORMAT_QVGA_LANDSCAPE = 1,
        
        FORMAT_TABLET_PORTRAIT = 2,
        
        FORMAT_TABLET_LANDSCAPE = 3,
        
        FORMAT_VGA_PORTRAIT = 4,
        
        FORMAT_VGA_LANDSCAPE = 5,
        
        /// <summary>
        /// Equals the count of the six members before it (0 through 5), so a loop running i from 0
        /// while i &lt; 6 visits each format once.
        /// </summary>
        NUMBER_OF_FORMAT_TYPES = 6,
    }
    
    /// <summary>
    /// The FORMS_AREA_UNITS Enumeration.
    /// </summary>
    public enum FORMS_AREA_UNITS
    {
        
        /// <summary>
        /// Members run from 0 through 6 with no gaps, so a value can index an array of per-unit
        /// data directly.
        /// </summary>
        FORMS_AREA_SQUARE_METERS = 0,
        
        FORMS_AREA_SQUARE_KILOMETERS = 1,
        
        FORMS_AREA_SQUARE_FEET = 2,
        
        FORMS_AREA_SQUARE_YARDS = 3,
        
        FORMS_AREA_SQUARE_MILES = 4,
        
        FORMS_AREA_ACRES = 5,
        
        FORMS_AREA_HECTARES = 6,
        
        /// <summary>
        /// Holds 7, the number of unit members before it, which makes it usable as an exclusive
        /// bound or an array length.
        /// </summary>
        NUM_OF_FORMS_AREA_UNITS = 7,
    }
    
    /// <summary>
    /// The FORMS_DISTANCE_UNITS Enumeration.
    /// </summary>
    public enum FORMS_DISTANCE_UNITS
    {
        
        /// <summary>
        /// Distance units are numbered 0 through 4 in order, separately from the area units, so the
        /// same number means different units in the two enums.
        /// </summary>
        FORMS_DISTANCE_METERS = 0,
        
        FORMS_DISTANCE_KM = 1,
        
        FORMS_DISTANCE_FEET = 2,
        
        FORMS_DISTANCE_YARDS = 3,
        
        FORMS_DISTANCE_MILES = 4,
        
        /// <summary>
        /// Holds 5, the count of the five distance members before it.
        /// </summary>
        NUM_OF_FORMS_DISTANCE_UNITS = 5,
    }

    /// <summary>
    /// The FormTabCtrl Class.
    /// </summary>
    [Guid("06CDA33E-0C51-43D3-A7B9-460A0E3AAEBB")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class FormTabCtrlClass : IFormTabCtrl, FormTabCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl, GalsaTor.IInputFormCtrlEx
    {
        
        /// <summary>
        /// This class implements both GalsaTor.IInputFormCtrl and GalsaTor.IInputFormCtrlEx, and it
        /// carries two Init overloads. This one takes only a FormTabs interface and returns a bool.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Init([In, MarshalAs(UnmanagedType.Interface)] FormTabs piformtabs);
        
        /// <summary>
        /// The tab index is a short, so any value outside -32768 to 32767 has to be narrowed by the
        /// caller before the call.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SelectTab([In] short sIndex);
        
        /// <summary>
        /// Takes two shorts, a tab index and a control index, in that order.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SelectTabAndCtrl([In] short sTabIndex, [In] short sCtrlIndex);
        
        /// <summary>
        /// DispIds here skip 4, so the numbers are not member positions; each one fixes which
        /// late-bound member a call reaches.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateTab([In] short sTabIndex);
        
        /// <summary>
        /// Passes one tab index as a short and returns nothing.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SelectTabAndReleaseAllSelectedCtrls([In] short sTabIndex);
        
        /// <summary>
        /// Each Update...Listener call takes a short index and returns a bool from COM. These are
        /// separate members from the Update...Listening calls below, which take a bool instead.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateRFIDListener([In] short sIndex);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateCableLocListener([In] short sIndex);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateOffsetListener([In] short sIndex);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateBCRListener([In] short sIndex);
        
        /// <summary>
        /// Has no DispId, unlike the tab calls above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// pbInvalidArg is copied back from COM when the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// Getter and setter each call into COM on every access.
        /// </summary>
        public virtual extern bool DesignMode
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        /// <summary>
        /// Field name is sent as a BSTR together with an int table handle and record index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateRecord([In] int lRecord);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
        
        /// <summary>
        /// This fourteen-argument Init is told apart from the one-argument Init only by its
        /// parameter list. pfltZoom is passed by ref but marked only In, so the float goes to COM
        /// and changes made there are not expected back. The map handle and the two pointer-like
        /// values travel as plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int ohCurrentTable, [In] int lRecordIndex, [In, ComAliasName("stdole.OLE_HANDLE")] int ohScratchpadTable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] GalsaTor.DF_FORMAT_TYPE format_type, [In] GalsaTor.FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
        
        /// <summary>
        /// Carries a flag that the long Init also receives as bAveragingInProgress; reading or
        /// setting it afterwards goes through COM each time.
        /// </summary>
        public virtual extern bool AveragingInProgress
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        /// <summary>
        /// Each Update...Listening call takes one bool and returns a bool from COM.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateRFIDListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateCableLocListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateOffsetListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UpdateBCRListening([In] bool bOKToListen);
    }
    
    /// <summary>
    /// The FormTabs Class.
    /// </summary>
    [Guid("AFDAB9A2-0D77-4716-9E74-D8ED05EB3C8F")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("FenraVio._IFormTabsEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class FormTabsClass : IFormTabs, FormTabs, _IFormTabsEvents_Event
    {
        
        /// <summary>
        /// The CSVFile reader and writer take a short level, as Format and ExternalAppControl do.
        /// DispIds 2, 3, 5–8, 10 and 11 leave gaps.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Add takes no arguments and returns the new Tab as an interface pointer.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Tab Add();
        
        /// <summary>
        /// Delete removes by a short index; DeleteAll takes no arguments.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Delete([In] short sIndex);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeleteAll();
        
        /// <summary>
        /// The destination parameter carries no In attribute, unlike the other arguments in this
        /// class.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CopyTo([MarshalAs(UnmanagedType.Interface)] FormTabs pformtabsDestination);
        
        /// <summary>
        /// MoveForward and MoveBack each take one short index and return nothing, so the caller
        /// gets no new position back.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void MoveForward([In] short sIndex);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void MoveBack([In] short sIndex);
    }

    /// <summary>
    /// The Format Class.
    /// </summary>
    [Guid("40402FB1-7B02-4DAC-A5DA-C196CC77E5C8")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class FormatClass : IFormat, Format
    {
        
        /// <summary>
        /// Init takes a FORMAT_TYPE, sent as its integer value, and a ushort revision ranging from
        /// 0 to 65535.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Init([In] FORMAT_TYPE FORMAT_TYPE, [In] ushort wRevision);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// SkipToEndOfFormat and ReadFormat take the same CSVFile and short level pair as ReadFile.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SkipToEndOfFormat([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadFormat([In, MarshalAs(UnmanagedType.Interface)] CSVFile __MIDL__IFormat0000, [In] short sLevel);
    }
    
    /// <summary>
    /// The Formats Class.
    /// </summary>
    [Guid("C4C35E45-A5D4-451E-BBE5-C2525A97FE38")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class FormatsClass : IFormats, Formats
    {
        
        /// <summary>
        /// Add takes a FORMAT_TYPE and returns the resulting Format as an interface pointer, ready
        /// for that class's Init and file calls.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Format Add([In] FORMAT_TYPE FORMAT_TYPE);
        
        /// <summary>
        /// Unlike Format, whose file calls take a CSVFile and a level, Formats reads and writes by
        /// a path passed as a BSTR.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);
        
        /// <summary>
        /// Deletes by a short index; DeleteAll takes no index.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Delete([In] short sIndex);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeleteAll();
        
        /// <summary>
        /// WriteRegistry takes a library path as a BSTR and returns nothing.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WriteRegistry([In, MarshalAs(UnmanagedType.BStr)] string bstrLibraryPath);
    }
}
