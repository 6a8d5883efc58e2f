using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
	/// <summary>
	/// Members are bound by DispId and vtable order; reordering or renumbering breaks calls into
	/// the component.
	/// </summary>
	[ComImport]
	[TypeLibType(4160)]
	[Guid("11795F1D-1108-4B06-820D-66A43D9BF5A7")]
	public interface IGlobalData
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		void NotifyAppStateChanged([In] APP_STATE APP_STATE);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		void NotifyAppActiveLayerIconIndexChanged([In] int lIndex);

		/// <summary>
		/// Handle and callback marshalling must match the class member exactly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		void ShowEditDataDialog([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] bool bNewFeature, [In] int lSelectedrecord, [In] [MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		void NotifySelectionStatusChanged([In] SELECTION_STATUS SELECTION_STATUS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		void CancelAddNewFeature([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] [MarshalAs(UnmanagedType.IUnknown)] object piunkCloseFormCallback);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		void NotifyActiveTableChanged([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);
	}
}
