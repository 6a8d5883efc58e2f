/*
 * A COM group-box form control that can be created directly and implements several control
 * interfaces. Its events come through GalsaTor._IInputFormCtrlEvents, which ComSourceInterfaces
 * names together with its assembly, in the double-null-terminated list form. One Init overload
 * binds an IInputControl, and the other supplies the record context: table and scratchpad handles,
 * record index, window and handle maps, zoom, mode flags, format, capabilities, image list and
 * global data. OK, Cancel and UpdateWindow then drive editing, and four Update…Listening calls
 * switch device listening on or off.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using LorreDex;
    using GalsaTor;
    
    
    [ComImport()]
    [ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neut" +
        "ral, PublicKeyToken=null\x0\x0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("56E7F6F9-211F-4482-B320-6AB8C756CE95")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class GroupBoxCtrlClass : IGroupBoxCtrl, GroupBoxCtrl, _IInputFormCtrlEvents_Event, IInputFormCtrl, IInputFormCtrlEx
    {
        
        /// <summary>
        /// This overload carries DispId 1. The wider Init below has no DispId, and C# tells the two
        /// apart only by their parameter lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Init([In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// pbInvalidArg is marshalled in and out, so whatever the COM object stores in it is copied
        /// back into the caller's variable after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateWindow();
        
        /// <summary>
        /// DesignMode is exposed as a pair of accessor-named methods rather than a C# property, so
        /// callers invoke get_DesignMode and set_DesignMode directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        public virtual extern bool get_DesignMode();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        public virtual extern void set_DesignMode([In] bool pVal);
        
        /// <summary>
        /// ohTable is an OLE_HANDLE carried as a 32-bit int. It is passed together with the field
        /// name and the record index that the update refers to.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdatedData([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In] [MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateRecord([In] int lRecord);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnableSetFocusHandler([In] bool bEnable);
        
        /// <summary>
        /// The window map, handle map and top-left point arrive as plain 32-bit ints, while zoom is
        /// passed by reference. The three bool flags state whether a new record is being created,
        /// whether attributes are repeated, and whether averaging is under way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int ohCurrentTable, [In] int lRecordIndex, [In] [ComAliasName("stdole.OLE_HANDLE")] int ohScratchpadTable, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] DF_FORMAT_TYPE format_type, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In] [MarshalAs(UnmanagedType.Interface)] LayersImageList pilayersimagelist, [In] [MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata);
        
        /// <summary>
        /// AveragingInProgress follows the same accessor-pair pattern as DesignMode. It can also be
        /// set through the bAveragingInProgress argument of the wider Init.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        public virtual extern bool get_AveragingInProgress();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        public virtual extern void set_AveragingInProgress([In] bool pVal);
        
        /// <summary>
        /// Each Update…Listening method takes whether listening is allowed and returns the bool
        /// that the COM object reports.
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
}
