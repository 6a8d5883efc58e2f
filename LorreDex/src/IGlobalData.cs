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
		/// <summary>
		/// The toolbar, persistence, options and window objects belong to other type libraries, so
		/// they cross as IUnknown; callers cast them to the interface they need.
		/// </summary>
		object FeatureToolbar { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(6)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(6)] set; }

		object ZoomToolbar { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(8)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(8)] set; }

		object Persistence { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(9)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(9)] set; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		void NotifyAppStateChanged([In] APP_STATE APP_STATE);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		void NotifyAppActiveLayerIconIndexChanged([In] int lIndex);

		object Options { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(16)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(16)] set; }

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

		object MapClientWindow { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(24)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)][DispId(24)] set; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		void NotifyActiveTableChanged([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);

		ProgramState ProgramState { [return: MarshalAs(UnmanagedType.Interface)][DispId(32)] get; }

		bool GesturesEnabled { [DispId(35)] get; [param: In][DispId(35)] set; }

		bool MultitouchScreen { [DispId(36)] get; [param: In][DispId(36)] set; }

		/// <summary>
		/// Native pointer of the open GeoDb project (006 wraps it in GARRALIA.GeoDb.Project). No copy
		/// of the type library holds its DispId, so it is appended after the known members.
		/// </summary>
		int ProjectPtr { [return: ComAliasName("stdole.OLE_HANDLE")][DispId(37)] get; }
	}
}
