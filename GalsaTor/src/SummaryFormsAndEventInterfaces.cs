/*
 * Declares COM interop types for summary and multilayer summary data forms: two creatable
 * coclasses whose extern members the runtime forwards to the underlying COM object, the SD_EXIT
 * result code, and two IDispatch event interfaces with delegates for some of their events. Both
 * coclasses name _IDataFormsEvents as their event source, so subscribers to either one are called
 * through that interface's DispIds. DoModal returns an SD_EXIT, and the same enum type is passed
 * back through the SummaryFormClosed and MultilayerSummaryFormClosed events, so modal results and
 * close events share one set of outcome codes.
 */
namespace GalsaTor {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;

    /// <summary>
    /// Handler for the event at DispId 6 of _IDataFormsEvents, with the same parameters.
    /// pbCancelClose is passed by reference, so a value the handler assigns goes back to the event
    /// source. ComVisible(false) keeps the delegate out of what COM clients see.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler([In] ref bool pbCancelClose, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] SD_EXIT SD_EXIT, [In] [MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);

    /// <summary>
    /// Handler for SelectAOI at DispId 5. It takes no arguments and returns nothing, so the handler
    /// can send nothing back through this call.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_SelectAOIEventHandler();

    /// <summary>
    /// Has the same signature as the multilayer handler above but is bound to SummaryFormClosed at
    /// DispId 3. One method could therefore handle both, with the SD_EXIT argument carrying the
    /// exit reason for either form.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_SummaryFormClosedEventHandler([In] ref bool pbCancelClose, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] SD_EXIT SD_EXIT, [In] [MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);

    /// <summary>
    /// Handler for OKData at DispId 2 of _IInputFormCtrlEvents. pbInvalidArg is by reference, so
    /// the value the handler leaves in it is returned to the source.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IInputFormCtrlEvents_OKDataEventHandler([In] ref bool pbInvalidArg);

    /// <summary>
    /// Handler for TabChanged at DispId 3. sIndex is a 16-bit short, matching the interface
    /// declaration.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IInputFormCtrlEvents_TabChangedEventHandler([In] short sIndex);

    [ComImport, ComSourceInterfaces("GalsaTor._IDataFormsEvents\0\0")]
    [Guid("3323E58B-589E-410A-9C77-2C09E562FEF9")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class MultilayerSummaryFormClass : IMultilayerSummaryForm, MultilayerSummaryForm, _IDataFormsEvents_Event {
        
        // Dispatch ID: 1
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bRepeatAttributes, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [MarshalAs(UnmanagedType.Interface), In] LorreDex.LayersImageList pilayersimagelist, [MarshalAs(UnmanagedType.Interface), In] LorreDex.GlobalData piglobaldata);
        
        // Dispatch ID: 3
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern SD_EXIT DoModal([MarshalAs(UnmanagedType.BStr), In] string bstrQualifiedTableName, [In] ref int plSelectedRecord, [MarshalAs(UnmanagedType.Interface), In] DataForms pidataforms);
        
        // Dispatch ID: 4
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CreateDlg([In] int lDlgType);
        
        // Dispatch ID: 7
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [MarshalAs(UnmanagedType.BStr), In] string bstrQualifiedTableName, [In] int lInitiallySelectedRecord, [MarshalAs(UnmanagedType.Interface), In] DataForms pidataforms, [MarshalAs(UnmanagedType.Interface), In] CloseFormCallback picloseformcallback);
        
        // Dispatch ID: 8
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DestroyModelessDialog();
        
        // Dispatch ID: 10
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowWindow([In] bool bShow);
        
        // Dispatch ID: 11
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReadConfiguration();
        
        // Dispatch ID: 12
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WriteConfiguration();
    }

    /// <summary>
    /// Exit code returned by DoModal and passed to both summary-close events.
    /// </summary>
    public enum SD_EXIT {

        /// <summary>
        /// Zero, the default value of the enum, so an SD_EXIT that was never assigned reads as
        /// SD_CANCEL.
        /// </summary>
        SD_CANCEL = 0,

        /// <summary>
        /// Numeric values are fixed because they cross the COM boundary as integers; renumbering
        /// would change what native code receives.
        /// </summary>
        SD_OK = 1,

        SD_GOTO = 2,

        /// <summary>
        /// Highest real exit code; the values from SD_CANCEL up to here run 0 to 3 without gaps.
        /// </summary>
        SD_SPATIAL_EDIT = 3,

        /// <summary>
        /// Equals the number of members declared before it (four, for 0 through 3), so it can serve
        /// as a count or an upper bound and is not itself one of those four exit codes.
        /// </summary>
        NUM_SD_EXITS = 4,
    }

    [ComImport, ComSourceInterfaces("GalsaTor._IDataFormsEvents\0\0")]
    [Guid("B922FCA2-2777-4647-8D05-9BD72489BEB9")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class SummaryFormClass : ISummaryForm, SummaryForm, _IDataFormsEvents_Event, IAOISelectionCallback {
        
        // Dispatch ID: 1
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bRepeatAttributes, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [MarshalAs(UnmanagedType.Interface), In] LorreDex.LayersImageList pilayersimagelist, [MarshalAs(UnmanagedType.Interface), In] LorreDex.GlobalData piglobaldata);
        
        // Dispatch ID: 3
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern SD_EXIT DoModal([MarshalAs(UnmanagedType.BStr), In] string bstrQualifiedTableName, [In] ref int plSelectedRecord, [MarshalAs(UnmanagedType.Interface), In] DataForms pidataforms);
        
        // Dispatch ID: 4
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CreateDlg([In] int lDlgType);
        
        // Dispatch ID: 7
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [MarshalAs(UnmanagedType.BStr), In] string bstrQualifiedTableName, [In] int lInitiallySelectedRecord, [MarshalAs(UnmanagedType.Interface), In] DataForms pidataforms, [In] int lFormIndex, [MarshalAs(UnmanagedType.Interface), In] CloseFormCallback picloseformcallback);
        
        // Dispatch ID: 8
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DestroyModelessDialog();
        
        // Dispatch ID: 10
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowWindow([In] bool bShow, [In] int lFormIndex);
        
        /// <summary>
        /// Declared without a DispId, unlike the form members above. It receives the area as an
        /// OLE_HANDLE-typed int, so callers pass a handle value, not a managed rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AOI([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pllrcAOI);
        
        /// <summary>
        /// Takes no arguments and, like AOI, is an extern call whose body runs in the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelSelection();
    }

    /// <summary>
    /// Because this is an IDispatch interface, the source calls each event through Invoke by its
    /// DispId, so the DispId numbers must stay as declared; the order of the methods here does not
    /// affect dispatch.
    /// </summary>
    [ComImport]
    [Guid("2BB8E988-DE2C-4ECC-BA56-C0D7DFCF8405")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(0x1000)]
    public interface _IDataFormsEvents {
        
        /// <summary>
        /// pbCancelClose is by reference, so the sink's value is returned to the caller; bOKExit is
        /// a plain flag, not an SD_EXIT.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DataFormClosed([In] ref bool pbCancelClose, [In] bool bOKExit, [MarshalAs(UnmanagedType.Interface), In] CloseFormCallback picloseformcallback);
        
        /// <summary>
        /// Has the same parameter list as InputCtrlStartSpatialEdit in _IInputFormCtrlEvents, so a
        /// sink for that event can pass its arguments straight into this one. piunkCableLocPoint
        /// arrives only as IUnknown and must be cast before use.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartSpatialEdit([In] bool bOffsetInsert, [In] bool bCableLocInsert, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecordIndex, [MarshalAs(UnmanagedType.Interface), In] LorreDex.Measure pimeasure, [MarshalAs(UnmanagedType.IUnknown), In] object piunkCableLocPoint, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);
        
        /// <summary>
        /// Same shape as MultilayerSummaryFormClosed at DispId 6; only the DispId tells the two
        /// apart.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SummaryFormClosed([In] ref bool pbCancelClose, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] SD_EXIT SD_EXIT, [MarshalAs(UnmanagedType.Interface), In] CloseFormCallback picloseformcallback);
        
        /// <summary>
        /// Mirrors InputCtrlStartOffsetMeasurement at DispId 6 of the input control events, taking
        /// the same measurement type and callback.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartOffsetMeasurement([In] int lMeasurementType, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SelectAOI();
        
        /// <summary>
        /// The SD_EXIT parameter is named after its own type, so inside an implementation the name
        /// refers to the parameter and enum members must be qualified.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MultilayerSummaryFormClosed([In] ref bool pbCancelClose, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] SD_EXIT SD_EXIT, [MarshalAs(UnmanagedType.Interface), In] CloseFormCallback picloseformcallback);
        
        /// <summary>
        /// ppidataforms is marshalled in both directions, so the sink can replace the interface
        /// pointer and the source sees the new one after the call.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TableDataForms([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [MarshalAs(UnmanagedType.Interface), In, Out] ref DataForms ppidataforms);
        
        /// <summary>
        /// Both strings are in/out BSTRs, so values the sink assigns are returned to the source;
        /// lNewRecord is input only.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetKey([MarshalAs(UnmanagedType.BStr), In, Out] ref string pbstrAttribute, [MarshalAs(UnmanagedType.BStr), In, Out] ref string pbstrValue, [In] int lNewRecord);
    }

    /// <summary>
    /// IDispatch event interface for input form controls; as with _IDataFormsEvents, calls are
    /// matched by DispId.
    /// </summary>
    [ComImport]
    [Guid("3ABABCF6-B76C-46A9-B286-95D545903EF3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(0x1000)]
    public interface _IInputFormCtrlEvents {
        
        /// <summary>
        /// lRecordIndex has no [In] attribute, but a by-value int is only passed inward anyway.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DataChanged([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTable, [MarshalAs(UnmanagedType.BStr), In] string bstrDatabaseField, int lRecordIndex);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OKData([In] ref bool pbInvalidArg);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TabChanged([In] short sIndex);
        
        /// <summary>
        /// Like TableDataForms, it returns an interface through an in/out reference, so the sink
        /// supplies the parent form by assigning the parameter.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetParentInputForm([MarshalAs(UnmanagedType.Interface), In, Out] ref InputForm ppiinputform);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InputCtrlStartSpatialEdit([In] bool bOffsetInsert, [In] bool bCableLocInsert, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecordIndex, [MarshalAs(UnmanagedType.Interface), In] LorreDex.Measure pimeasure, [MarshalAs(UnmanagedType.IUnknown), In] object piunkCableLocPoint, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);
        
        /// <summary>
        /// The source's counterpart of StartOffsetMeasurement above, with the same two parameters.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InputCtrlStartOffsetMeasurement([In] int lMeasurementType, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);
    }
}
