/*
 * Gives managed code a view of a native COM class. Every method here is an extern marked
 * InternalCall, so COM interop carries each call to the native object and no managed body runs.
 * The class implements IGlobalData and _IGlobalDataEvents_Event, the event interface that
 * _IGlobalDataEvents_EventProvider also implements. ShowEditDataDialog and CancelAddNewFeature can
 * be called only through an IGlobalData reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
	[ComImport]
	[TypeLibType(2)]
	[Guid("7F295480-36BF-4F45-A1B8-B75B4EDA2363")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("LorreDex._IGlobalDataEvents\0\0")]
	public partial class GlobalDataClass : IGlobalData, GlobalData, _IGlobalDataEvents_Event
	{
		/// <summary>
		/// These DispIds (12, 14, 17, 20, 21, 26) match the same members of IGlobalData, so change
		/// the two together.
		/// </summary>
		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void NotifyAppStateChanged([In] APP_STATE APP_STATE);

		/// <summary>
		/// lIndex is passed on as given, with no range check on the managed side.
		/// </summary>
		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void NotifyAppActiveLayerIconIndexChanged([In] int lIndex);

		/// <summary>
		/// oh_pdbtable is an OLE_HANDLE passed as int; the callback is marshalled as IUnknown.
		/// Implemented explicitly, as is CancelAddNewFeature: the class's events of the same names
		/// take the public names.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		extern void IGlobalData.ShowEditDataDialog([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] bool bNewFeature, [In] int lSelectedrecord, [In] [MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern void NotifySelectionStatusChanged([In] SELECTION_STATUS SELECTION_STATUS);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IGlobalData.CancelAddNewFeature([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] [MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		public virtual extern void NotifyActiveTableChanged([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);
	}
}
