/*
 * Declares the COM-facing layer of the LorreDex library. The coclass interfaces pair each default
 * interface with its class through CoClass, so `new X()` on the interface builds the class. The
 * _IXEvents_Event interfaces send event subscriptions, through ComEventInterface, to the two event
 * provider classes. IMessage is declared as a dispatch-capable interface, and extern members are
 * added to partial coclasses that the runtime implements. Each provider keeps a connection point
 * and a list of sink helpers, locks on itself while changing them, and gives up both in its
 * Finalize.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
	// What tlbimp writes besides the types above: the coclass interfaces (X for XClass : IX, X), the
	// _IXEvents_Event interfaces, IMessage, and the merged members of the embedded copies (010, 007).

	[ComImport, Guid("11795F1D-1108-4B06-820D-66A43D9BF5A7"), CoClass(typeof(GlobalDataClass))]
	public interface GlobalData : IGlobalData, _IGlobalDataEvents_Event { }

	/// <summary>
	/// Each coclass interface here adds no members and is only the name that callers create and
	/// hold.
	/// </summary>
	[ComImport, Guid("72B29828-AEC8-49F8-8DF8-83E8233C0645"), CoClass(typeof(LayersImageListClass))]
	public interface LayersImageList : ILayersImageList { }

	[ComImport, Guid("D5DA1EDE-27DE-4E5E-98A2-5CCEC70D4425"), CoClass(typeof(MeasureClass))]
	public interface Measure : IMeasure { }

	/// <summary>
	/// Message and IMessage carry the same Guid, so a QueryInterface for either asks the object for
	/// one interface ID.
	/// </summary>
	[ComImport, Guid("1F8E5EA2-5A08-482D-8881-703F8F467B72"), CoClass(typeof(MessageClass))]
	public interface Message : IMessage { }

	[ComImport, Guid("620FDDAE-01DB-42DD-A210-74DF6FB03597"), CoClass(typeof(ProgramStateClass))]
	public interface ProgramState : IProgramState { }

	[ComImport, Guid("021BFED6-CEA2-4EB9-896B-7706D1D5235D"), CoClass(typeof(ReferencePositionClass))]
	public interface ReferencePosition : IReferencePosition { }

	[ComImport, Guid("E3CB11FE-E334-4577-97FF-B9FC80FEAFFF"), CoClass(typeof(UnitsOptionsClass))]
	public interface UnitsOptions : IUnitsOptions { }

	[ComImport, Guid("325E8D4F-1E72-4B4B-B51B-B3BBD1F247B9"), CoClass(typeof(UtilityClass))]
	public interface Utility : IUtility { }

	/// <summary>
	/// InputPanel also inherits the event interface, so IsUpChanged can be subscribed through the
	/// coclass interface itself and is routed to _IInputPanelEvents_EventProvider.
	/// </summary>
	[ComImport, Guid("43D1A1D9-0314-4BAB-ADDF-B78BF1079F23"), CoClass(typeof(InputPanelClass))]
	public interface InputPanel : IInputPanel, _IInputPanelEvents_Event { }

	/// <summary>
	/// Default interface of MessageClass, written from its members. No copy of the type library
	/// holds its IID, so the Guid here is a placeholder.
	/// </summary>
	[ComImport, Guid("1F8E5EA2-5A08-482D-8881-703F8F467B72"), TypeLibType(4160)]
	public interface IMessage
	{
		/// <summary>
		/// Early-bound calls through a ComImport interface use vtable slots in declaration order,
		/// so adding, removing or reordering a member here shifts the slots of every member after
		/// it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void ReadRegistry([In][MarshalAs(UnmanagedType.BStr)] string bstrValueName);

		/// <summary>
		/// Blocks until the dialog closes and returns its MESSAGE_RESULT. The parent window is
		/// passed as an int OLE_HANDLE and the texts as BSTRs. The last parameter has the same name
		/// as its enum type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		MESSAGE_RESULT DoModal([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In][MarshalAs(UnmanagedType.BStr)] string bstrMessage, [In][MarshalAs(UnmanagedType.BStr)] string bstrTitle, [In] MESSAGE_OPTIONS MESSAGE_OPTIONS);

		/// <summary>
		/// Takes the same arguments as DoModal but returns nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void ShowModelessDialog([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In][MarshalAs(UnmanagedType.BStr)] string bstrMessage, [In][MarshalAs(UnmanagedType.BStr)] string bstrTitle, [In] MESSAGE_OPTIONS MESSAGE_OPTIONS);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		void DestroyWindow();

		/// <summary>
		/// Takes no value name, unlike ReadRegistry.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		void WriteRegistry();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
		void ReadConfiguration([In][MarshalAs(UnmanagedType.BStr)] string bstrValueName);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		void WriteConfiguration([In][MarshalAs(UnmanagedType.BStr)] string bstrValueName);
	}

	/// <summary>
	/// The runtime builds a _IGlobalDataEvents_EventProvider when a handler is first added through
	/// this interface, and it routes each add and remove through that provider.
	/// </summary>
	[ComEventInterface(typeof(_IGlobalDataEvents), typeof(_IGlobalDataEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IGlobalDataEvents_Event
	{
		event _IGlobalDataEvents_UpdateAppStateEventHandler UpdateAppState;
		event _IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler UpdateAppActiveLayerIconIndex;
		event _IGlobalDataEvents_ShowEditDataDialogEventHandler ShowEditDataDialog;
		event _IGlobalDataEvents_UpdateSelectionStatusEventHandler UpdateSelectionStatus;
		event _IGlobalDataEvents_CancelAddNewFeatureEventHandler CancelAddNewFeature;
		event _IGlobalDataEvents_ActiveTableChangedEventHandler ActiveTableChanged;
	}

	/// <summary>
	/// Like the GlobalData event interface, but with a single event.
	/// </summary>
	[ComEventInterface(typeof(_IInputPanelEvents), typeof(_IInputPanelEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IInputPanelEvents_Event
	{
		event _IInputPanelEvents_IsUpChangedEventHandler IsUpChanged;
	}

	public partial class GlobalDataClass
	{
		/// <summary>
		/// These members come back as bare IUnknown objects, so a caller must cast to the interface
		/// it needs, which makes the runtime call QueryInterface.
		/// </summary>
		[DispId(6)]
		public virtual extern object FeatureToolbar { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

		[DispId(8)]
		public virtual extern object ZoomToolbar { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

		[DispId(9)]
		public virtual extern object Persistence { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

		[DispId(16)]
		public virtual extern object Options { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

		/// <summary>
		/// A cast to IxvoMex.MapClientWindow queries this object for that interface, and its
		/// MapWindow is reached that way.
		/// </summary>
		[DispId(24)]
		public virtual extern object MapClientWindow { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

		/// <summary>
		/// Get-only and marshalled as an interface, so it comes back already typed as ProgramState,
		/// unlike the object-typed members above.
		/// </summary>
		[DispId(32)]
		public virtual extern ProgramState ProgramState { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(35)]
		public virtual extern bool GesturesEnabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		[DispId(36)]
		public virtual extern bool MultitouchScreen { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		/// <summary>
		/// Read-only and returned as an int handle, not as an interface.
		/// </summary>
		[DispId(37)]
		public virtual extern int ProjectPtr { [MethodImpl(MethodImplOptions.InternalCall)][return: ComAliasName("stdole.OLE_HANDLE")] get; }

		/// <summary>
		/// Extern events. Their add and remove accessors have no body here and are supplied by the
		/// runtime for the coclass.
		/// </summary>
		public virtual extern event _IGlobalDataEvents_UpdateAppStateEventHandler UpdateAppState;
		public virtual extern event _IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler UpdateAppActiveLayerIconIndex;
		// IGlobalData has methods of these two names; those are implemented explicitly in GlobalDataClass.cs.
		public virtual extern event _IGlobalDataEvents_ShowEditDataDialogEventHandler ShowEditDataDialog;
		public virtual extern event _IGlobalDataEvents_UpdateSelectionStatusEventHandler UpdateSelectionStatus;
		public virtual extern event _IGlobalDataEvents_CancelAddNewFeatureEventHandler CancelAddNewFeature;
		public virtual extern event _IGlobalDataEvents_ActiveTableChangedEventHandler ActiveTableChanged;
	}

	public partial class ProgramStateClass
	{
		/// <summary>
		/// Both properties can be read and set, and they use enum types declared elsewhere in the
		/// library.
		/// </summary>
		[DispId(12)]
		public virtual extern USER_MODE UserMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		[DispId(19)]
		public virtual extern TOOLBAR_DOCK_SIDE MainToolbarDockSide { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
	}

	public partial class LayersImageListClass
	{
		/// <summary>
		/// An int handle, read-only, unlike the two settable properties after it.
		/// </summary>
		[DispId(6)]
		public virtual extern int ImageList { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(14)]
		public virtual extern BUTTON_SIZE ButtonSize { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		[DispId(19)]
		public virtual extern bool StandardMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
	}

	public partial class InputPanelClass
	{
		public virtual extern event _IInputPanelEvents_IsUpChangedEventHandler IsUpChanged;
	}

	// The providers' add_X/remove_X methods as C# events, and the Finalize that their Dispose calls:
	// it unadvises every sink still connected and releases the connection point.
	internal sealed partial class _IGlobalDataEvents_EventProvider
	{
		/// <summary>
		/// Each explicit accessor only forwards the handler to the provider's add_X or remove_X
		/// method, which keeps the sink list and the connection point.
		/// </summary>
		event _IGlobalDataEvents_UpdateAppStateEventHandler _IGlobalDataEvents_Event.UpdateAppState { add { add_UpdateAppState(value); } remove { remove_UpdateAppState(value); } }
		event _IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler _IGlobalDataEvents_Event.UpdateAppActiveLayerIconIndex { add { add_UpdateAppActiveLayerIconIndex(value); } remove { remove_UpdateAppActiveLayerIconIndex(value); } }
		event _IGlobalDataEvents_ShowEditDataDialogEventHandler _IGlobalDataEvents_Event.ShowEditDataDialog { add { add_ShowEditDataDialog(value); } remove { remove_ShowEditDataDialog(value); } }
		event _IGlobalDataEvents_UpdateSelectionStatusEventHandler _IGlobalDataEvents_Event.UpdateSelectionStatus { add { add_UpdateSelectionStatus(value); } remove { remove_UpdateSelectionStatus(value); } }
		event _IGlobalDataEvents_CancelAddNewFeatureEventHandler _IGlobalDataEvents_Event.CancelAddNewFeature { add { add_CancelAddNewFeature(value); } remove { remove_CancelAddNewFeature(value); } }
		event _IGlobalDataEvents_ActiveTableChangedEventHandler _IGlobalDataEvents_Event.ActiveTableChanged { add { add_ActiveTableChanged(value); } remove { remove_ActiveTableChanged(value); } }

		/// <summary>
		/// Locks on the provider, the same object that guards the sink list, so cleanup cannot
		/// interleave with an add or remove on another thread.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				// Once the connection point has been released it is null, so a second call returns
				// here and does nothing.
				if (m_ConnectionPoint == null)
					return;
				// Unadvises every sink still held by its cookie, while the connection point is
				// still alive.
				foreach (_IGlobalDataEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				// The release comes only after every Unadvise, because each Unadvise call goes
				// through this connection point.
				Marshal.ReleaseComObject(m_ConnectionPoint);
				// Clearing both fields makes any later call take the early return.
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class _IInputPanelEvents_EventProvider
	{
		event _IInputPanelEvents_IsUpChangedEventHandler _IInputPanelEvents_Event.IsUpChanged { add { add_IsUpChanged(value); } remove { remove_IsUpChanged(value); } }

		/// <summary>
		/// The same cleanup as the GlobalData provider: under the lock, unadvise each sink, release
		/// the connection point, then clear both fields.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IInputPanelEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
