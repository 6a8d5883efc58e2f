/*
 * Declares the COM interop surface of a GPS library. It holds coclass interfaces that the new
 * operator turns into instances of the named classes, the dispatch source interfaces, and the
 * delegates and *_Event interfaces that managed handlers attach through. It also holds the event
 * providers that link those handlers to the COM objects' connection points.
 * _IGPSToolbarEvents_EventProvider does that linking in full: each added handler is wrapped in its
 * own sink, advised on the connection point found through IConnectionPointContainer, and kept with
 * its cookie. Removing a handler unadvises its sink, and the last removal releases the connection
 * point; the other providers' Finalize methods perform the same release for every sink still
 * listed.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DralaRix
{
	// What tlbimp writes besides the types above: the coclass interfaces (X for XClass : IX, X), the
	// source interfaces with their _IXEvents_Event interfaces, delegates, sink helpers and providers,
	// and the members merged from the embedded copy in 004 (IGPSToolbar.GPS and the
	// _IGPSStatusBarEvents_ButtonClickedEventHandler delegate).

	[ComImport, Guid("AA6BCFEB-C1FB-4AB7-A6B3-63459EAED91A"), CoClass(typeof(GPSClass))]
	public interface GPS : IGPS, _IGPSEvents_Event { }

	/// <summary>
	/// CoClass lets C# code write new GPSData(), which creates a GPSDataClass and returns it typed
	/// as this interface; the same holds for each interface below that names a coclass.
	/// </summary>
	[ComImport, Guid("C62BEF0E-1F7F-4A75-8B73-7C6FCD057530"), CoClass(typeof(GPSDataClass))]
	public interface GPSData : IGPSData { }

	[ComImport, Guid("5FC02FE8-D591-40DB-8B26-2178422508F1"), CoClass(typeof(GPSMetadataClass))]
	public interface GPSMetadata : IGPSMetadata { }

	/// <summary>
	/// Also carries _IGPSOptionsEvents_Event, whose source interface has no members, so there is
	/// nothing on it to subscribe to.
	/// </summary>
	[ComImport, Guid("731EB2C1-77E1-4685-A9A0-BB31ED3E72D1"), CoClass(typeof(GPSOptionsClass))]
	public interface GPSOptions : IGPSOptions, _IGPSOptionsEvents_Event { }

	[ComImport, Guid("BBBF195D-37FE-477C-90EC-629DA1C64905"), CoClass(typeof(GPSStatusBarClass))]
	public interface GPSStatusBar : IGPSStatusBar, _IGPSStatusBarEvents_Event { }

	[ComImport, Guid("0D24D546-A8BD-48EC-A8BB-982147416FC7"), CoClass(typeof(GPSToolbarClass))]
	public interface GPSToolbar : IGPSToolbar, _IGPSToolbarEvents_Event { }

	[ComImport, Guid("F81605BD-9719-4D29-AA82-241BCA41C24B"), CoClass(typeof(DGPSOperationDetailsClass))]
	public interface DGPSOperationDetails : IDGPSOperationDetails { }

	/// <summary>
	/// Handlers for DGPSClicked are attached through the _IDGPSStatusEvents_Event part of this
	/// interface.
	/// </summary>
	[ComImport, Guid("7F917F0B-9FA6-4C89-B152-DE3830AEBCA4"), CoClass(typeof(DGPSStatusClass))]
	public interface DGPSStatus : IDGPSStatus, _IDGPSStatusEvents_Event { }

	// The post-processing server is absent: creating these three gives the managed stand-ins
	// (PostProcessStandIn.cs); the *Class types stay the interop views of the native classes.
	[ComImport, Guid("8918A8E1-DFDF-445D-B976-FF39FF7D8767"), CoClass(typeof(PostProcessStandIn))]
	public interface PostProcess : IPostProcess, _IPostProcessEvents_Event { }

	[ComImport, Guid("71E4BC48-89EE-401D-BEAF-C969111F654B"), CoClass(typeof(PostProcessVertexesStandIn))]
	public interface PostProcessVertexes : IPostProcessVertexes { }

	[ComImport, Guid("315CDFAC-5F3B-4E3F-83D3-927CD5E94BA5"), CoClass(typeof(GPSMetadataOptionsStandIn))]
	public interface GPSMetadataOptions : IGPSMetadataOptions { }

	// No copy holds a creatable class for these two.
	[ComImport, Guid("EA78690B-19C8-491E-902E-2997945BC76D")]
	public interface Satellite : ISatellite { }

	/// <summary>
	/// Like Satellite, this names no coclass, so new Satellites() does not compile; values of this
	/// type can only come back from other calls.
	/// </summary>
	[ComImport, Guid("7D5908DD-5E0F-4FC2-9279-F4BF8B7E6ADB")]
	public interface Satellites : ISatellites { }

	// Further interfaces GPSClass implements. No copy of the type library holds their members or
	// IIDs (the Guids are placeholders); no caller uses them beyond the class declaration.
	[ComImport, Guid("D8B5D2DA-7C71-4D3A-8AB6-CB957BB815A3"), TypeLibType(4160)]
	public interface IGPSLockParams { }

	[ComImport, Guid("DCD5181F-F08A-41E0-B9D1-00DA48AA923B"), TypeLibType(4160)]
	public interface IDGPSParams { }

	[ComImport, Guid("A8EB2CEB-48CA-4F28-B231-86330F53825D"), TypeLibType(4160)]
	public interface ITrimbleDGPSParams { }

	[ComImport, Guid("FA7A0B84-7E90-4E64-8B4F-35F14B5BE3D0"), TypeLibType(4160)]
	public interface ITrimblePostProcessing { }

	[ComImport, Guid("21498D63-A42B-4637-A588-10EFE9890D54"), TypeLibType(4160)]
	public interface ITrimbleCoordinateTransformer { }

	/// <summary>
	/// Result of IRROffset.VertexOffsetType. No copy of the type library holds its members and no
	/// caller names one, so it carries none.
	/// </summary>
	public enum VERTEX_OFFSET_TYPE
	{
	}

	// The outgoing (source) interfaces. The IIDs are those the event providers look up; no copy holds
	// _IGPSToolbarEvents' IID, nor the DispIds, which are numbered here in the order of the sinks.
	[ComImport, Guid("4C30F266-97D3-49FD-A0A2-32D6DF07C320"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
	public interface _IGPSEvents
	{
		/// <summary>
		/// Dispatch calls are matched to these methods by DispId, not by name, so changing a number
		/// routes the COM call to a different method.
		/// </summary>
		[DispId(1)]
		void Error([In] int errorCode, [In, MarshalAs(UnmanagedType.BStr)] string description, [In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string helpFile, [In] uint helpContext);
		[DispId(2)]
		void GPSData([In, MarshalAs(UnmanagedType.Interface)] GPSData Data);
		/// <summary>
		/// Percent is in/out: a handler may change it, and the new value is returned to the COM
		/// caller.
		/// </summary>
		[DispId(3)]
		void AveragingProgress([In, MarshalAs(UnmanagedType.Interface)] GPSData Data, [In, Out] ref int Percent);
		[DispId(4)]
		void Status([In] bool Created);
	}

	[ComImport, Guid("ADF1EE1B-417D-4F91-89A8-BCFA22D1D3A9"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
	public interface _IGPSOptionsEvents
	{
	}

	[ComImport, Guid("9093B6E4-04DD-4729-895A-B79C1212A46B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
	public interface _IGPSToolbarEvents
	{
		[DispId(1)]
		void GPSEnabled([In] bool Enable);
		[DispId(2)]
		void InsertVertexMode([In] bool Update, [In] bool VertexMode);
		/// <summary>
		/// Status, name, ID and FillID are in/out, so whatever the handlers leave in them is
		/// returned to the object that raised the event; the coordinates, units and GPSData only go
		/// in.
		/// </summary>
		[DispId(3)]
		void InsertLatLongPoint([In] double Lat, [In] double Long, [In] double Hgt, [In] GPS_UNITS Units, [In, MarshalAs(UnmanagedType.Interface)] GPSData pData, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrStatus, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrName, [In, Out] ref Guid ID, [In, Out] ref Guid FillID);
		/// <summary>
		/// Same parameter list and in/out rules as InsertLatLongPoint.
		/// </summary>
		[DispId(4)]
		void MoveLatLongPoint([In] double Lat, [In] double Long, [In] double Hgt, [In] GPS_UNITS Units, [In, MarshalAs(UnmanagedType.Interface)] GPSData pData, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrStatus, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrName, [In, Out] ref Guid ID, [In, Out] ref Guid FillID);
		[DispId(5)]
		void GPSToolbarHeightChanged([In] int Height);
		[DispId(6)]
		void BusyUI([In] bool Busy);
		[DispId(7)]
		void UpdatePosition([In, MarshalAs(UnmanagedType.Interface)] GPSData Data);
		[DispId(8)]
		void Cancel([In] GPS_CANCEL Cancel);
		[DispId(9)]
		void GPSSignalStatus([In] GPS_SIGNAL_STATUS Status);
		/// <summary>
		/// This is a different event from _IGPSEvents.AveragingProgress: it carries only a done
		/// flag, not the data and a percentage.
		/// </summary>
		[DispId(10)]
		void AveragingProgress([In] bool Done);
		[DispId(11)]
		void GPSIconChanged([In] int Index);
		[DispId(12)]
		void DGPSStatus([In] DGPS_STATUS Status);
		[DispId(13)]
		void DGPSSource([In] DGPS_SOURCE Signal);
		[DispId(14)]
		void GPSToolbarBand([In] GPS_TOOLBAR_BAND Band, [In] bool Shown);
	}

	[ComImport, Guid("43DB4580-0E84-4F14-8E90-303902C5CB6F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
	public interface _IGPSStatusBarEvents
	{
		/// <summary>
		/// The only event of the status bar; it takes no arguments, and
		/// _IGPSStatusBarEvents_SinkHelper below implements it.
		/// </summary>
		[DispId(1)]
		void ButtonClicked();
	}

	[ComImport, Guid("AE2663F1-DA54-4BEB-BFB2-6FDDC1207F02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
	public interface _IDGPSStatusEvents
	{
		/// <summary>
		/// In/out: a handler may set the flag, and the new value returns to the COM caller.
		/// </summary>
		[DispId(1)]
		void DGPSClicked([In, Out] ref bool pbShowAdvancedView);
	}

	[ComImport, Guid("31ADB422-EB32-4446-95DE-AB5E1D80D66E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
	public interface _IPostProcessEvents
	{
		/// <summary>
		/// Two plain counts, passed in only.
		/// </summary>
		[DispId(1)]
		void Progress([In] int current, [In] int total);
	}

	/// <summary>
	/// Each delegate repeats its source method's signature and marshalling, so a handler is invoked
	/// with the same arguments the COM call delivered; ComVisible(false) keeps the delegates out of
	/// what COM sees.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IGPSEvents_ErrorEventHandler([In] int errorCode, [In, MarshalAs(UnmanagedType.BStr)] string description, [In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string helpFile, [In] uint helpContext);

	[ComVisible(false)]
	public delegate void _IGPSEvents_GPSDataEventHandler([In, MarshalAs(UnmanagedType.Interface)] GPSData Data);

	/// <summary>
	/// The ref Percent here is what lets a handler's change reach the COM caller.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IGPSEvents_AveragingProgressEventHandler([In, MarshalAs(UnmanagedType.Interface)] GPSData Data, [In, Out] ref int Percent);

	[ComVisible(false)]
	public delegate void _IGPSEvents_StatusEventHandler([In] bool Created);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_GPSEnabledEventHandler([In] bool Enable);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_InsertVertexModeEventHandler([In] bool Update, [In] bool VertexMode);

	/// <summary>
	/// Keeps the four ref parameters of the source method, so handlers receive status, name, ID and
	/// FillID and can replace them.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_InsertLatLongPointEventHandler([In] double Lat, [In] double Long, [In] double Hgt, [In] GPS_UNITS Units, [In, MarshalAs(UnmanagedType.Interface)] GPSData pData, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrStatus, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrName, [In, Out] ref Guid ID, [In, Out] ref Guid FillID);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_MoveLatLongPointEventHandler([In] double Lat, [In] double Long, [In] double Hgt, [In] GPS_UNITS Units, [In, MarshalAs(UnmanagedType.Interface)] GPSData pData, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrStatus, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrName, [In, Out] ref Guid ID, [In, Out] ref Guid FillID);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_GPSToolbarHeightChangedEventHandler([In] int Height);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_BusyUIEventHandler([In] bool Busy);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_UpdatePositionEventHandler([In, MarshalAs(UnmanagedType.Interface)] GPSData Data);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_CancelEventHandler([In] GPS_CANCEL Cancel);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_GPSSignalStatusEventHandler([In] GPS_SIGNAL_STATUS Status);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_AveragingProgressEventHandler([In] bool Done);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_GPSIconChangedEventHandler([In] int Index);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_DGPSStatusEventHandler([In] DGPS_STATUS Status);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_DGPSSourceEventHandler([In] DGPS_SOURCE Signal);

	[ComVisible(false)]
	public delegate void _IGPSToolbarEvents_GPSToolbarBandEventHandler([In] GPS_TOOLBAR_BAND Band, [In] bool Shown);

	/// <summary>
	/// Takes no arguments; _IGPSStatusBarEvents_SinkHelper invokes it directly.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IGPSStatusBarEvents_ButtonClickedEventHandler();

	[ComVisible(false)]
	public delegate void _IDGPSStatusEvents_DGPSClickedEventHandler([In, Out] ref bool pbShowAdvancedView);

	[ComVisible(false)]
	public delegate void _IPostProcessEvents_ProgressEventHandler([In] int current, [In] int total);

	/// <summary>
	/// ComEventInterface ties this event interface to its source interface and to the provider
	/// class that implements the add and remove calls; handlers attached through a coclass
	/// interface that inherits it go through that provider.
	/// </summary>
	[ComEventInterface(typeof(_IGPSEvents), typeof(_IGPSEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IGPSEvents_Event
	{
		event _IGPSEvents_ErrorEventHandler Error;
		event _IGPSEvents_GPSDataEventHandler GPSData;
		event _IGPSEvents_AveragingProgressEventHandler AveragingProgress;
		event _IGPSEvents_StatusEventHandler Status;
	}

	[ComEventInterface(typeof(_IGPSOptionsEvents), typeof(_IGPSOptionsEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IGPSOptionsEvents_Event
	{
	}

	/// <summary>
	/// Its fourteen events match the _IGPSToolbarEvents methods one to one, and
	/// _IGPSToolbarEvents_EventProvider implements them.
	/// </summary>
	[ComEventInterface(typeof(_IGPSToolbarEvents), typeof(_IGPSToolbarEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IGPSToolbarEvents_Event
	{
		event _IGPSToolbarEvents_GPSEnabledEventHandler GPSEnabled;
		event _IGPSToolbarEvents_InsertVertexModeEventHandler InsertVertexMode;
		event _IGPSToolbarEvents_InsertLatLongPointEventHandler InsertLatLongPoint;
		event _IGPSToolbarEvents_MoveLatLongPointEventHandler MoveLatLongPoint;
		event _IGPSToolbarEvents_GPSToolbarHeightChangedEventHandler GPSToolbarHeightChanged;
		event _IGPSToolbarEvents_BusyUIEventHandler BusyUI;
		event _IGPSToolbarEvents_UpdatePositionEventHandler UpdatePosition;
		event _IGPSToolbarEvents_CancelEventHandler Cancel;
		event _IGPSToolbarEvents_GPSSignalStatusEventHandler GPSSignalStatus;
		event _IGPSToolbarEvents_AveragingProgressEventHandler AveragingProgress;
		event _IGPSToolbarEvents_GPSIconChangedEventHandler GPSIconChanged;
		event _IGPSToolbarEvents_DGPSStatusEventHandler DGPSStatus;
		event _IGPSToolbarEvents_DGPSSourceEventHandler DGPSSource;
		event _IGPSToolbarEvents_GPSToolbarBandEventHandler GPSToolbarBand;
	}

	[ComEventInterface(typeof(_IGPSStatusBarEvents), typeof(_IGPSStatusBarEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IGPSStatusBarEvents_Event
	{
		event _IGPSStatusBarEvents_ButtonClickedEventHandler ButtonClicked;
	}

	[ComEventInterface(typeof(_IDGPSStatusEvents), typeof(_IDGPSStatusEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IDGPSStatusEvents_Event
	{
		event _IDGPSStatusEvents_DGPSClickedEventHandler DGPSClicked;
	}

	[ComEventInterface(typeof(_IPostProcessEvents), typeof(_IPostProcessEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IPostProcessEvents_Event
	{
		event _IPostProcessEvents_ProgressEventHandler Progress;
	}

	public partial class GPSClass
	{
		/// <summary>
		/// The same four events on the class itself; they are declared extern, so their accessors
		/// have no managed body.
		/// </summary>
		public virtual extern event _IGPSEvents_ErrorEventHandler Error;
		public virtual extern event _IGPSEvents_GPSDataEventHandler GPSData;
		public virtual extern event _IGPSEvents_AveragingProgressEventHandler AveragingProgress;
		public virtual extern event _IGPSEvents_StatusEventHandler Status;
	}

	public partial class GPSToolbarClass
	{
		/// <summary>
		/// Read-only property returning the GPS interface. InternalCall marks the getter as
		/// implemented by the runtime, and the result is marshalled as an interface pointer.
		/// </summary>
		[DispId(15)]
		public virtual extern GPS GPS { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }

		/// <summary>
		/// The fourteen toolbar events again, extern like those of GPSClass.
		/// </summary>
		public virtual extern event _IGPSToolbarEvents_GPSEnabledEventHandler GPSEnabled;
		public virtual extern event _IGPSToolbarEvents_InsertVertexModeEventHandler InsertVertexMode;
		public virtual extern event _IGPSToolbarEvents_InsertLatLongPointEventHandler InsertLatLongPoint;
		public virtual extern event _IGPSToolbarEvents_MoveLatLongPointEventHandler MoveLatLongPoint;
		public virtual extern event _IGPSToolbarEvents_GPSToolbarHeightChangedEventHandler GPSToolbarHeightChanged;
		public virtual extern event _IGPSToolbarEvents_BusyUIEventHandler BusyUI;
		public virtual extern event _IGPSToolbarEvents_UpdatePositionEventHandler UpdatePosition;
		public virtual extern event _IGPSToolbarEvents_CancelEventHandler Cancel;
		public virtual extern event _IGPSToolbarEvents_GPSSignalStatusEventHandler GPSSignalStatus;
		public virtual extern event _IGPSToolbarEvents_AveragingProgressEventHandler AveragingProgress;
		public virtual extern event _IGPSToolbarEvents_GPSIconChangedEventHandler GPSIconChanged;
		public virtual extern event _IGPSToolbarEvents_DGPSStatusEventHandler DGPSStatus;
		public virtual extern event _IGPSToolbarEvents_DGPSSourceEventHandler DGPSSource;
		public virtual extern event _IGPSToolbarEvents_GPSToolbarBandEventHandler GPSToolbarBand;
	}

	public partial class GPSStatusBarClass
	{
		public virtual extern event _IGPSStatusBarEvents_ButtonClickedEventHandler ButtonClicked;
	}

	public partial class DGPSStatusClass
	{
		public virtual extern event _IDGPSStatusEvents_DGPSClickedEventHandler DGPSClicked;
	}

	public partial class PostProcessClass
	{
		/// <summary>
		/// Get and set are both implemented by the runtime; the setter's value is marshalled in
		/// only.
		/// </summary>
		[DispId(10)]
		public virtual extern double RequiredHorizontalEstimatedAccuracy { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		[DispId(11)]
		public virtual extern double RequiredVerticalEstimatedAccuracy { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		public virtual extern event _IPostProcessEvents_ProgressEventHandler Progress;
	}

	/// <summary>
	/// Receives ButtonClicked from COM and forwards it to the one delegate it holds. FHidden hides
	/// the class in type-library views, and ClassInterfaceType.None exposes only
	/// _IGPSStatusBarEvents to COM.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IGPSStatusBarEvents_SinkHelper : _IGPSStatusBarEvents
	{
		/// <summary>
		/// Public so the code that creates the sink can set it; while it is null, the call is
		/// dropped.
		/// </summary>
		public _IGPSStatusBarEvents_ButtonClickedEventHandler m_ButtonClickedDelegate;
		/// <summary>
		/// The Advise cookie for this sink, needed to Unadvise it later.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// The constructor is internal, so only this assembly creates sinks.
		/// </summary>
		internal _IGPSStatusBarEvents_SinkHelper() { }

		public void ButtonClicked()
		{
			// A sink created without a delegate ignores the call instead of throwing.
			if (m_ButtonClickedDelegate != null)
				m_ButtonClickedDelegate();
		}
	}

	/// <summary>
	/// Connects managed handlers to the COM object's _IGPSToolbarEvents connection point: one sink and one
	/// Advise cookie per added handler; the connection point is released with the last handler.
	/// </summary>
	internal sealed class _IGPSToolbarEvents_EventProvider : _IGPSToolbarEvents_Event, IDisposable
	{
		/// <summary>
		/// Source of the connection point; it is queried only when the first sink is added.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Sinks currently advised, in the order they were added. The list is created together with
		/// the connection point and cleared together with it, so the two are both null or both set.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null before the first Add and after Dispose; Add treats null as the cue to look the
		/// connection point up again.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		public _IGPSToolbarEvents_EventProvider(object container)
		{
			// The cast is explicit, so an object that is not a connection-point container fails
			// here, at construction.
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Runs under the provider's lock, so two first adds cannot both look up the connection
		/// point. The cookie from Advise is stored on the sink before the sink is listed, so Remove
		/// and Dispose always find the cookie they need; if Advise throws, the sink is not listed.
		/// </summary>
		private void Add(_IGPSToolbarEvents_SinkHelper sink)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					// The IID comes from the Guid attribute on _IGPSToolbarEvents, and it must
					// match the IID the object's connection point registers.
					Guid iid = typeof(_IGPSToolbarEvents).GUID;
					m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);
					m_aEventSinkHelpers = new ArrayList();
				}
				int cookie;
				m_ConnectionPoint.Advise(sink, out cookie);
				sink.m_dwCookie = cookie;
				m_aEventSinkHelpers.Add(sink);
			}
		}

		// Removes the first sink holding an equal handler; a handler added twice needs two removes.
		private void Remove(Func<_IGPSToolbarEvents_SinkHelper, Delegate> handlerOf, Delegate handler)
		{
			lock (this)
			{
				// Removing a handler when nothing was ever added, or after Dispose, does nothing.
				if (m_aEventSinkHelpers == null)
					return;
				// Sinks for other events return null from handlerOf and are skipped. Equals
				// compares delegates by target and method, so an equal but separately created
				// delegate still matches.
				foreach (_IGPSToolbarEvents_SinkHelper sink in m_aEventSinkHelpers)
				{
					if (handlerOf(sink) == null || !handlerOf(sink).Equals(handler))
						continue;
					// The removal, the Unadvise and the return all happen before the enumerator
					// moves again, so the list changed inside the foreach is never advanced over.
					m_aEventSinkHelpers.Remove(sink);
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
					// Dispose runs while this lock is held; Monitor locks are reentrant, so the
					// nested lock in Dispose does not block. With the list empty, Dispose
					// unadvises nothing and releases the connection point.
					if (m_aEventSinkHelpers.Count == 0)
						Dispose();
					return;
				}
			}
		}

		/// <summary>
		/// Each add builds a new sink that holds only this event's delegate, so every handler costs
		/// one Advise and one cookie; the remove passes a selector for the same field.
		/// </summary>
		public event _IGPSToolbarEvents_GPSEnabledEventHandler GPSEnabled
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_GPSEnabledDelegate = value }); }
			remove { Remove(sink => sink.m_GPSEnabledDelegate, value); }
		}

		public event _IGPSToolbarEvents_InsertVertexModeEventHandler InsertVertexMode
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_InsertVertexModeDelegate = value }); }
			remove { Remove(sink => sink.m_InsertVertexModeDelegate, value); }
		}

		public event _IGPSToolbarEvents_InsertLatLongPointEventHandler InsertLatLongPoint
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_InsertLatLongPointDelegate = value }); }
			remove { Remove(sink => sink.m_InsertLatLongPointDelegate, value); }
		}

		public event _IGPSToolbarEvents_MoveLatLongPointEventHandler MoveLatLongPoint
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_MoveLatLongPointDelegate = value }); }
			remove { Remove(sink => sink.m_MoveLatLongPointDelegate, value); }
		}

		public event _IGPSToolbarEvents_GPSToolbarHeightChangedEventHandler GPSToolbarHeightChanged
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_GPSToolbarHeightChangedDelegate = value }); }
			remove { Remove(sink => sink.m_GPSToolbarHeightChangedDelegate, value); }
		}

		public event _IGPSToolbarEvents_BusyUIEventHandler BusyUI
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_BusyUIDelegate = value }); }
			remove { Remove(sink => sink.m_BusyUIDelegate, value); }
		}

		public event _IGPSToolbarEvents_UpdatePositionEventHandler UpdatePosition
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_UpdatePositionDelegate = value }); }
			remove { Remove(sink => sink.m_UpdatePositionDelegate, value); }
		}

		public event _IGPSToolbarEvents_CancelEventHandler Cancel
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_CancelDelegate = value }); }
			remove { Remove(sink => sink.m_CancelDelegate, value); }
		}

		public event _IGPSToolbarEvents_GPSSignalStatusEventHandler GPSSignalStatus
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_GPSSignalStatusDelegate = value }); }
			remove { Remove(sink => sink.m_GPSSignalStatusDelegate, value); }
		}

		public event _IGPSToolbarEvents_AveragingProgressEventHandler AveragingProgress
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_AveragingProgressDelegate = value }); }
			remove { Remove(sink => sink.m_AveragingProgressDelegate, value); }
		}

		public event _IGPSToolbarEvents_GPSIconChangedEventHandler GPSIconChanged
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_GPSIconChangedDelegate = value }); }
			remove { Remove(sink => sink.m_GPSIconChangedDelegate, value); }
		}

		public event _IGPSToolbarEvents_DGPSStatusEventHandler DGPSStatus
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_DGPSStatusDelegate = value }); }
			remove { Remove(sink => sink.m_DGPSStatusDelegate, value); }
		}

		public event _IGPSToolbarEvents_DGPSSourceEventHandler DGPSSource
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_DGPSSourceDelegate = value }); }
			remove { Remove(sink => sink.m_DGPSSourceDelegate, value); }
		}

		public event _IGPSToolbarEvents_GPSToolbarBandEventHandler GPSToolbarBand
		{
			add { Add(new _IGPSToolbarEvents_SinkHelper { m_GPSToolbarBandDelegate = value }); }
			remove { Remove(sink => sink.m_GPSToolbarBandDelegate, value); }
		}

		/// <summary>
		/// Unadvises every listed sink, releases the connection point and clears both fields, so
		/// the next Add starts over with a fresh lookup. A second call returns at the null check.
		/// </summary>
		public void Dispose()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IGPSToolbarEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				// ReleaseComObject drops this reference to the connection point; the field is
				// nulled right after, so nothing touches the released object.
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	// The providers' add_X/remove_X methods as C# events, and the Finalize that their Dispose
	// calls: it unadvises every sink still connected and releases the connection point.
	internal sealed partial class _IGPSEvents_EventProvider
	{
		/// <summary>
		/// Explicit implementations, reachable only through an _IGPSEvents_Event reference; each
		/// accessor hands the delegate to the add_ or remove_ method of the same name.
		/// </summary>
		event _IGPSEvents_ErrorEventHandler _IGPSEvents_Event.Error { add { add_Error(value); } remove { remove_Error(value); } }
		event _IGPSEvents_GPSDataEventHandler _IGPSEvents_Event.GPSData { add { add_GPSData(value); } remove { remove_GPSData(value); } }
		event _IGPSEvents_AveragingProgressEventHandler _IGPSEvents_Event.AveragingProgress { add { add_AveragingProgress(value); } remove { remove_AveragingProgress(value); } }
		event _IGPSEvents_StatusEventHandler _IGPSEvents_Event.Status { add { add_Status(value); } remove { remove_Status(value); } }

		/// <summary>
		/// Same teardown as _IGPSToolbarEvents_EventProvider.Dispose, for _IGPSEvents sinks: it
		/// unadvises each listed sink, releases the connection point and clears both fields; a
		/// second call finds the point null and returns.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IGPSEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class _IGPSOptionsEvents_EventProvider
	{
		/// <summary>
		/// The same teardown, for _IGPSOptionsEvents sinks.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IGPSOptionsEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class _IGPSStatusBarEvents_EventProvider
	{
		/// <summary>
		/// Explicit implementation that routes ButtonClicked to add_ButtonClicked and
		/// remove_ButtonClicked.
		/// </summary>
		event _IGPSStatusBarEvents_ButtonClickedEventHandler _IGPSStatusBarEvents_Event.ButtonClicked { add { add_ButtonClicked(value); } remove { remove_ButtonClicked(value); } }

		/// <summary>
		/// The same teardown, for _IGPSStatusBarEvents sinks.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IGPSStatusBarEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class _IDGPSStatusEvents_EventProvider
	{
		event _IDGPSStatusEvents_DGPSClickedEventHandler _IDGPSStatusEvents_Event.DGPSClicked { add { add_DGPSClicked(value); } remove { remove_DGPSClicked(value); } }

		/// <summary>
		/// The same teardown, for _IDGPSStatusEvents sinks.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IDGPSStatusEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class _IPostProcessEvents_EventProvider
	{
		event _IPostProcessEvents_ProgressEventHandler _IPostProcessEvents_Event.Progress { add { add_Progress(value); } remove { remove_Progress(value); } }

		/// <summary>
		/// The same teardown, for _IPostProcessEvents sinks.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IPostProcessEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
