/*
 * Declares the managed face of a set of COM classes for data-entry forms and their input controls.
 * Every class is marked ComImport and every method is extern with InternalCall, so a call has no
 * managed body and is forwarded by the runtime's COM interop to the native object. The interfaces
 * marked CoClass let managed code write new InputFormDlg() or new InputFormDlgEventsWrapper() and
 * receive an instance of the matching Class type. An InputFormDlgEventsWrapper is passed into
 * InputFormDlgClass.Init, and both classes name _IInputFormDlgEvents as their event source
 * interface. The three enums give named integer values, and each one ends in a member that counts
 * the values before it.
 */
namespace FenraVio {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System;
    
    
    
    /// <summary>
    ///The InputFormDlg class.
    ///</summary>
    [ComImport()]
    [CoClass(typeof(InputFormDlgClass))]
    [Guid("4AB29F95-766B-4EF6-B57D-44FED50DBE6F")]
    public interface InputFormDlg : IInputFormDlg, _IInputFormDlgEvents_Event {
    }
    
    [ComImport()]
    [Guid("772D315B-C36F-4D01-A714-1FDA9F8D30C2")]
    [ComSourceInterfaces("FenraVio._IInputFormDlgEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class InputFormDlgClass : IInputFormDlg, InputFormDlg, _IInputFormDlgEvents_Event {
        
        /// <summary>
        /// Handle-like arguments (map window, point, tables, icon and parent) cross as 32-bit int
        /// values tagged stdole.OLE_HANDLE, so the caller must already hold them as ints. The form,
        /// image list, global data and events wrapper cross as COM interface pointers. pfltZoom is
        /// passed by reference, not by value. Argument order is part of the COM signature, so
        /// reordering these parameters breaks the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Init([In, MarshalAs(UnmanagedType.Interface)] DynamicInputForm pidynamicinputform, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] bool bCreatingNewRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndlMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] ref float pfltZoom, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] CDF_FORM_CAPABILITIES form_capabilities, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pvCustomInputFormParent, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata, [In, MarshalAs(UnmanagedType.Interface)] InputFormDlgEventsWrapper piinputformdlgeventswrapper, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent, [In] bool bAllowNew, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hiconGPS, [In] bool bBackgroundAveragingMode);
        
        /// <summary>
        /// By the default COM interop rule, bool parameters cross as VARIANT_BOOL, so true reaches
        /// the native side as -1 and not 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Show([In] bool bShow);
        
        /// <summary>
        /// The enum crosses as its underlying integer, so the CDF_GPS_SIGNAL_STATUS member values
        /// must keep the numbering the native side expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void OnGPSSignalStatus([In] CDF_GPS_SIGNAL_STATUS gps_signal_status);
        
        /// <summary>
        /// A DispId is the number a late-bound IDispatch caller uses to reach a method, so
        /// renumbering one breaks callers that invoke by that number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void DestroyWindow();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void OnGPSEnabled([In] bool bEnabled);
        
        /// <summary>
        /// The DralaRix.GPSData argument is marshalled as an interface pointer, and its lifetime is
        /// governed by COM reference counting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void OnUpdatePosition([In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPSData pigpsdata);
        
        /// <summary>
        /// The in-progress flag travels together with two 32-bit counters: the current sample and
        /// the total number of samples.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void OnAveragingProgress([In] bool bInProgress, [In] int lSample, [In] int lNumSamples);
        
        /// <summary>
        /// The icon arrives as an OLE_HANDLE int, the same form Init uses for oh_hiconGPS.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void OnGPSIconChanged([In, ComAliasName("stdole.OLE_HANDLE")] int oh_icon);
        
        /// <summary>
        /// Like the GPS signal status, the DGPS status and source enums cross as plain integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void OnDGPSStatus([In] CDF_DGPS_STATUS dgps_status);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void OnDGPSSource([In] CDF_DGPS_SOURCE dgps_source);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void CloseForm([In] bool bRevertCheckpoint);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void UpdateWindow([In] ref bool pbExitImmediately);
        
        /// <summary>
        /// The same name and signature also appear on IndexingCtrlClass and InputCtrlClass, where
        /// they carry no DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
    }
    
    /// <summary>
    /// This interface declares no members. It adds only a COM interface identity, which
    /// InputFormDlgEventsWrapper inherits and which a cast can query for.
    /// </summary>
    [ComImport()]
    [TypeLibType((short)4160)]
    [Guid("FEAC8A2E-1051-4069-91F1-D7D1E8EF3351")]
    public interface _IInputFormDlgEventsWrapper {
    }
    
    /// <summary>
    ///The InputFormDlgEventsWrapper class.
    ///</summary>
    [ComImport()]
    [CoClass(typeof(InputFormDlgEventsWrapperClass))]
    [Guid("69B3E08B-BD58-4BF1-8C40-47FBEB4ED4E3")]
    public interface InputFormDlgEventsWrapper : IInputFormDlgEventsWrapper, _IInputFormDlgEventsWrapper {
    }
    
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("D2D3E160-F79B-4A70-800B-5E6F1E51C2BB")]
    [ComSourceInterfaces("FenraVio._IInputFormDlgEvents\0\0")]
    public partial class InputFormDlgEventsWrapperClass : IInputFormDlgEventsWrapper, InputFormDlgEventsWrapper, _IInputFormDlgEvents_Event {
        
        /// <summary>
        /// The wrapper names the same _IInputFormDlgEvents source interface as InputFormDlgClass,
        /// and InputFormDlgClass.Init receives the wrapper as a parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void FireNullifySpatialQueriesMessage();
        
        /// <summary>
        /// pbCancelClose is [In, Out], so its value is copied back after the call. The caller
        /// should set it before the call and read it afterwards; bOKExit travels inward only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void FireCloseModelessForm([In, Out] ref bool pbCancelClose, [In] bool bOKExit);
        
        /// <summary>
        /// The bool result returns from the native side as VARIANT_BOOL and is converted back into
        /// a managed bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern bool FireNew([In] bool bOffsetNew);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void FireUpdateCurrentPositionMessageShown([In] bool bShown);
        
        /// <summary>
        /// ppinformform is an [In, Out] interface reference: the caller passes its current value,
        /// which may be null, and gets back whatever pointer the callee leaves there. Test the
        /// result for null before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void FireGetParentInputForm([In, Out, MarshalAs(UnmanagedType.Interface)] ref GalsaTor.InputForm ppinformform);
    }
    
    /// <summary>
    /// NUMBER_OF_MIN_MAX_TYPES is 2, the count of the two real values before it. It is a count and
    /// not a valid type.
    /// </summary>
    public enum MIN_MAX_TYPE {
        
        /// <summary>
        /// Because this member is 0, default(MIN_MAX_TYPE) and any zero-initialised field select
        /// it.
        /// </summary>
        MIN_MAX_IS_DOUBLE = 0,
        
        MIN_MAX_IS_DATETIME = 1,
        
        /// <summary>
        /// A new type must be inserted before this member, with the next free value, so that the
        /// count stays equal to the number of real values, for example rising from 2 to 3.
        /// Renumbering existing members would change what the integers crossing COM mean.
        /// </summary>
        NUMBER_OF_MIN_MAX_TYPES = 2,
    }
    
    /// <summary>
    /// Three real sources, numbered 0 to 2, are followed by their count, which equals 3.
    /// </summary>
    public enum LIST_CONTROL_DATA_SOURCE {
        
        /// <summary>
        /// Being 0, this member is the default for an unset LIST_CONTROL_DATA_SOURCE.
        /// </summary>
        LIST_DATA_SOURCE_STATIC = 0,
        
        LIST_DATA_SOURCE_DEPENDENT_STATIC = 1,
        
        LIST_DATA_SOURCE_QUERIED = 2,
        
        NUMBER_OF_LIST_CONTROL_DATA_SOURCES = 3,
    }
    
    /// <summary>
    /// LOGICAL_CONTROL_DISABLED is 0, so a zero-initialised value means no logical control.
    /// NUMBER_OF_LOGICAL_CONTROL_TYPES is 3.
    /// </summary>
    public enum LOGICAL_CONTROL_TYPE {
        
        LOGICAL_CONTROL_DISABLED = 0,
        
        LOGICAL_ENABLE_DISABLE = 1,
        
        LOGICAL_SHOW_HIDE = 2,
        
        NUMBER_OF_LOGICAL_CONTROL_TYPES = 3,
    }
    
    [ComImport()]
    [Guid("70536674-B17D-4F3F-940F-86AEF927C8DC")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    public partial class NarrativeControlClass : IInputControl, NarrativeControl, _IInputControlEvents_Event, INarrativeControl, IRecordSource {
        
        /// <summary>
        /// A file write takes a CSVFile interface together with a 16-bit sLevel. ReadFile below
        /// takes the same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// The destination is typed as IInputControl, so at the managed level any object
        /// implementing that interface can be passed, not only another NarrativeControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void CopyTo([In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
    }
    
    /// <summary>
    /// The source-interface string names an assembly-qualified type in GalsaTor. Changing
    /// that assembly's name, version or key token breaks the event binding.
    /// </summary>
    [ComImport()]
    [Guid("21CE3322-7A55-4500-8D51-FFF075E84A61")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
    public partial class IndexingCtrlClass : IIndexingCtrl, IndexingCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl {
        
        /// <summary>
        /// Unlike InputFormDlgClass.Init, this Init takes capabilities as a raw uint instead of a
        /// CDF enum. The map handle and top-left point also arrive as plain ints (l_phandleMap,
        /// l_pllpointTopLeft) with no OLE_HANDLE tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] uint dwFormCapabilities, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void ReleaseInputForm();
        
        /// <summary>
        /// Each of the four Update...Listening methods takes bOKToListen and returns a bool.
        /// InputCtrlClass declares the same four without DispIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern bool UpdateRFIDListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern bool UpdateCableLocListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool UpdateOffsetListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern bool UpdateBCRListening([In] bool bOKToListen);
        
        /// <summary>
        /// Members without DispId implement GalsaTor.IInputFormCtrl and take their dispatch
        /// identity from that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// bFinalValidation travels inward only. pbInvalidArg is [In, Out], so the callee can set
        /// it, and the caller reads it after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
        
        /// <summary>
        /// This UpdateWindow takes no argument and returns a bool. It is distinct from
        /// InputFormDlgClass.UpdateWindow, which takes a ref bool and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// The extern property has a getter and a setter, each forwarded through InternalCall. The
        /// setter's value is marked [In].
        /// </summary>
        public virtual extern bool DesignMode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        
        /// <summary>
        /// bstrDatabaseField is marshalled as a BSTR, which the marshaller allocates for the call.
        /// The table arrives as an OLE_HANDLE int and the record as a 32-bit index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([In] int lRecord);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
    }
    
    [ComImport()]
    [Guid("6DE17E1F-A0E8-4F93-8F2F-890D66C57368")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
    public partial class InputCtrlClass : IInputCtrl, InputCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl, GalsaTor.IInputFormCtrlEx {
        
        /// <summary>
        /// This Init implements IInputCtrl and returns a bool. The overload with the longer
        /// parameter list comes from the GalsaTor form-control interfaces, and the two are
        /// told apart only by their parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern bool Init([In, MarshalAs(UnmanagedType.Interface)] InputControls piinputcontrols);
        
        /// <summary>
        /// The control index is a 16-bit short, the same type InputControlsClass uses for Delete,
        /// MoveForward and MoveBack.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SelectCtrl([In] short sIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void ReleaseInputForm();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void ReleaseAllSelectedCtrls();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// This has the same signature and direction rules as IndexingCtrlClass.OK: pbInvalidArg is
        /// copied back to the caller after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();
        
        public virtual extern bool DesignMode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([In] int lRecord);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
        
        /// <summary>
        /// Unlike IndexingCtrlClass.Init, this overload takes capabilities as the GalsaTor
        /// FORM_CAPABILITIES enum plus a DF_FORMAT_TYPE, and takes no IInputControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int ohCurrentTable, [In] int lRecordIndex, [In, ComAliasName("stdole.OLE_HANDLE")] int ohScratchpadTable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] GalsaTor.DF_FORMAT_TYPE format_type, [In] GalsaTor.FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
        
        /// <summary>
        /// Init also takes bAveragingInProgress, and this property lets the flag be read or changed
        /// after Init.
        /// </summary>
        public virtual extern bool AveragingInProgress {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        
        /// <summary>
        /// Having no DispId, these listening methods take their dispatch identity from the GalsaTor
        /// interfaces, as the Cancel comment describes for IndexingCtrlClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateRFIDListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateCableLocListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateOffsetListening([In] bool bOKToListen);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateBCRListening([In] bool bOKToListen);
    }
    
    
    [ComImport()]
    [Guid("23972626-78F7-4F4D-9432-47720A43D37C")]
    [ComSourceInterfaces("FenraVio._IInputControlsEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class InputControlsClass : IInputControls, InputControls, _IInputControlsEvents_Event {
        
        /// <summary>
        /// Here ReadFile is DispId 2 and WriteFile is DispId 3, while NarrativeControlClass numbers
        /// WriteFile 7 and ReadFile 8. Dispatch numbers belong to each class and need not match
        /// across classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// The parameter shares its name with its enum type, INPUT_CONTROL_TYPE. The new control
        /// comes back as an IInputControl interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IInputControl Add([In] INPUT_CONTROL_TYPE INPUT_CONTROL_TYPE);
        
        /// <summary>
        /// The index is a 16-bit short, so it ranges from -32768 to 32767 at the interop boundary.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Delete([In] short sIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void DeleteAll();
        
        /// <summary>
        /// The destination has no direction attribute, so by default an interface passed by value
        /// is marshalled inward only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void CopyTo([MarshalAs(UnmanagedType.Interface)] InputControls pinputcontrolsDestination);
        
        /// <summary>
        /// Like MoveBack below, MoveForward takes the 16-bit index of the control to move within
        /// the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void MoveForward([In] short sIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void MoveBack([In] short sIndex);
    }
}
