/*
 * Declares the dispatch-only event interface a COM source raises for global data changes, plus one
 * managed delegate per event method. TypeLibType 4096 is FDispatchable. With InterfaceIsIDispatch,
 * calls arrive through IDispatch::Invoke keyed by DispId, so those ids, not method order, decide
 * which method runs. Each delegate repeats its method's parameters exactly and is
 * ComVisible(false), keeping it a managed-only type for binding handlers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
    [Guid("A6869F16-2365-419D-B768-70A47F9D5D27")]
    [TypeLibType((short)4096)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IGlobalDataEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void UpdateAppState([In] APP_STATE APP_STATE);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void UpdateAppActiveLayerIconIndex([In] int lIndex);

        /// <summary>
        /// The table handle arrives as a 32-bit OLE_HANDLE int and the callback as a raw IUnknown
        /// object; neither is converted before the handler sees it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void ShowEditDataDialog([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdtable, [In] bool bNewFeature, [In] int lSelectedrecord, [In][MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void UpdateSelectionStatus([In] SELECTION_STATUS SELECTION_STATUS);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void CancelAddNewFeature([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In][MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void ActiveTableChanged([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);
    }

    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM. Its parameters match ActiveTableChanged
    /// one for one.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IGlobalDataEvents_ActiveTableChangedEventHandler([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);

    [ComVisible(false)]
    public delegate void _IGlobalDataEvents_CancelAddNewFeatureEventHandler([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In][MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

    [ComVisible(false)]
    public delegate void _IGlobalDataEvents_ShowEditDataDialogEventHandler([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdtable, [In] bool bNewFeature, [In] int lSelectedrecord, [In][MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

    [ComVisible(false)]
    public delegate void _IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler([In] int lIndex);

    [ComVisible(false)]
    public delegate void _IGlobalDataEvents_UpdateAppStateEventHandler([In] APP_STATE APP_STATE);

    [ComVisible(false)]
    public delegate void _IGlobalDataEvents_UpdateSelectionStatusEventHandler([In] SELECTION_STATUS SELECTION_STATUS);
}
