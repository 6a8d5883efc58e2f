/*
 * Bridges COM connection-point events to .NET delegates for three event interfaces. Each event
 * provider keeps only a weak reference to the COM source. On the first subscription it looks up
 * the matching connection point and creates a list of sink helpers. Every add call creates a new
 * sink, advises it and stores the returned cookie with the one delegate that sink carries; the COM
 * source then calls the sink's methods, which forward to that delegate when it is set. A remove
 * call unadvises the first sink whose delegate equals the handler, and when that was the last sink
 * it releases the connection point so the next add starts over.
 */
namespace DralaRix {
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// Receives _IGPSEvents calls from the COM source. Each instance is advised on its own and is
	/// given only one delegate, so on a sink made for another event these methods find their
	/// delegate null and do nothing.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IGPSEvents_SinkHelper : _IGPSEvents {

		/// <summary>
		/// Cookie returned by Advise; the provider passes it to Unadvise to detach exactly this
		/// sink.
		/// </summary>
		public int m_dwCookie;
		public _IGPSEvents_ErrorEventHandler m_ErrorDelegate;
		public _IGPSEvents_GPSDataEventHandler m_GPSDataDelegate;
		public _IGPSEvents_AveragingProgressEventHandler m_AveragingProgressDelegate;
		public _IGPSEvents_StatusEventHandler m_StatusDelegate;

		/// <summary>
		/// Only the provider creates sinks, and it sets the cookie and delegate after Advise
		/// returns; a call arriving before then finds the delegate null and is ignored.
		/// </summary>
		internal _IGPSEvents_SinkHelper() {
			m_dwCookie = 0;
			m_ErrorDelegate = null;
			m_GPSDataDelegate = null;
			m_AveragingProgressDelegate = null;
			m_StatusDelegate = null;
		}

		public void Error(int errorCode, string description, string source, string helpFile, uint helpContext) {
			if (m_ErrorDelegate != null)
				m_ErrorDelegate(errorCode, description, source, helpFile, helpContext);
		}

		public void GPSData(GPSData Data) {
			if (m_GPSDataDelegate != null)
				m_GPSDataDelegate(Data);
		}

		/// <summary>
		/// Percent is passed by reference, so a value the handler writes goes back to the COM
		/// caller; with no handler it comes back unchanged.
		/// </summary>
		public void AveragingProgress(GPSData Data, ref int Percent) {
			if (m_AveragingProgressDelegate != null)
				m_AveragingProgressDelegate(Data, ref Percent);
		}

		public void Status(bool Created) {
			if (m_StatusDelegate != null)
				m_StatusDelegate(Created);
		}
	}

	internal sealed partial class _IGPSEvents_EventProvider : _IGPSEvents_Event, IDisposable {
		/// <summary>
		/// Weak, so the provider does not by itself keep the COM source alive.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per subscription; null before the first add and again after the
		/// last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null also marks the provider as uninitialised, which every add method tests before
		/// calling Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// The cast runs here, so an object that is not an IConnectionPointContainer throws
		/// InvalidCastException at construction rather than at the first subscription.
		/// </summary>
		public _IGPSEvents_EventProvider(object connectionPointContainer) {
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)connectionPointContainer, false);
		}

		private void Init() {
			IConnectionPoint cp = null;
			// Interface ID of _IGPSEvents, in the byte order taken by the Guid(byte[])
			// constructor; it selects which connection point the container returns.
			Guid IID__IGPSEvents = new Guid(new byte[] { 102, 242, 48, 76, 211, 151, 253, 73, 160, 162, 50, 214, 223, 7, 195, 32 });
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref IID__IGPSEvents, out cp);
			m_ConnectionPoint = cp;
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_Error(_IGPSEvents_ErrorEventHandler handler) {
			// Locking on this serialises all add and remove calls, so Init runs once and the list
			// and connection point always change together.
			lock (this) {
				if (m_ConnectionPoint == null) {
					Init();
				}
				_IGPSEvents_SinkHelper EventSink = new _IGPSEvents_SinkHelper();
				int cookie = 0;
				// Advise hands the sink to the COM source and returns the cookie that identifies
				// this subscription.
				m_ConnectionPoint.Advise(EventSink, out cookie);
				EventSink.m_dwCookie = cookie;
				EventSink.m_ErrorDelegate = handler;
				m_aEventSinkHelpers.Add(EventSink);
			}
		}

		public void remove_Error(_IGPSEvents_ErrorEventHandler handler) {
			lock (this) {
				if (m_aEventSinkHelpers != null) {
					// Count is read before removal, so a value of 1 means the sink found is the
					// last one.
					int index = m_aEventSinkHelpers.Count;
					for (int i = 0; i < index; i++) {
						_IGPSEvents_SinkHelper EventSink = (_IGPSEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((EventSink.m_ErrorDelegate != null) && (EventSink.m_ErrorDelegate.Equals(handler))) {
							// The loop breaks right after removal, so shifted indices never matter
							// and only the first match goes; a handler added twice needs two
							// remove calls, and an unknown handler changes nothing.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
							// Releasing the connection point and clearing both fields returns the
							// provider to its uninitialised state, so a later add calls Init
							// again.
							if (index <= 1) {
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same steps as add_Error, storing the handler in the GPSData slot.
		/// </summary>
		public void add_GPSData(_IGPSEvents_GPSDataEventHandler handler) {
			lock (this) {
				if (m_ConnectionPoint == null) {
					Init();
				}
				_IGPSEvents_SinkHelper EventSink = new _IGPSEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(EventSink, out cookie);
				EventSink.m_dwCookie = cookie;
				EventSink.m_GPSDataDelegate = handler;
				m_aEventSinkHelpers.Add(EventSink);
			}
		}

		/// <summary>
		/// Same search and teardown as remove_Error, matching on the GPSData slot.
		/// </summary>
		public void remove_GPSData(_IGPSEvents_GPSDataEventHandler handler) {
			lock (this) {
				if (m_aEventSinkHelpers != null) {
					int index = m_aEventSinkHelpers.Count;
					for (int i = 0; i < index; i++) {
						_IGPSEvents_SinkHelper EventSink = (_IGPSEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((EventSink.m_GPSDataDelegate != null) && (EventSink.m_GPSDataDelegate.Equals(handler))) {
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
							if (index <= 1) {
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same steps as add_Error, storing the handler in the AveragingProgress slot.
		/// </summary>
		public void add_AveragingProgress(_IGPSEvents_AveragingProgressEventHandler handler) {
			lock (this) {
				if (m_ConnectionPoint == null) {
					Init();
				}
				_IGPSEvents_SinkHelper EventSink = new _IGPSEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(EventSink, out cookie);
				EventSink.m_dwCookie = cookie;
				EventSink.m_AveragingProgressDelegate = handler;
				m_aEventSinkHelpers.Add(EventSink);
			}
		}

		/// <summary>
		/// Matches on the AveragingProgress slot; otherwise as remove_Error.
		/// </summary>
		public void remove_AveragingProgress(_IGPSEvents_AveragingProgressEventHandler handler) {
			lock (this) {
				if (m_aEventSinkHelpers != null) {
					int index = m_aEventSinkHelpers.Count;
					for (int i = 0; i < index; i++) {
						_IGPSEvents_SinkHelper EventSink = (_IGPSEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((EventSink.m_AveragingProgressDelegate != null) && (EventSink.m_AveragingProgressDelegate.Equals(handler))) {
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
							if (index <= 1) {
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same steps as add_Error, storing the handler in the Status slot.
		/// </summary>
		public void add_Status(_IGPSEvents_StatusEventHandler handler) {
			lock (this) {
				if (m_ConnectionPoint == null) {
					Init();
				}
				_IGPSEvents_SinkHelper EventSink = new _IGPSEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(EventSink, out cookie);
				EventSink.m_dwCookie = cookie;
				EventSink.m_StatusDelegate = handler;
				m_aEventSinkHelpers.Add(EventSink);
			}
		}

		/// <summary>
		/// Matches on the Status slot; otherwise as remove_Error.
		/// </summary>
		public void remove_Status(_IGPSEvents_StatusEventHandler handler) {
			lock (this) {
				if (m_aEventSinkHelpers != null) {
					int index = m_aEventSinkHelpers.Count;
					for (int i = 0; i < index; i++) {
						_IGPSEvents_SinkHelper EventSink = (_IGPSEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((EventSink.m_StatusDelegate != null) && (EventSink.m_StatusDelegate.Equals(handler))) {
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
							if (index <= 1) {
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Calls this class's Finalize, then tells the GC not to run the finalizer for this object
		/// again.
		/// </summary>
		public void Dispose() {
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Sink for _IGPSOptionsEvents that carries only a cookie and no delegate slots.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IGPSOptionsEvents_SinkHelper : _IGPSOptionsEvents {

		public int m_dwCookie;

		internal _IGPSOptionsEvents_SinkHelper() {
			m_dwCookie = 0;
		}
	}

	internal sealed partial class _IGPSOptionsEvents_EventProvider : _IGPSOptionsEvents_Event, IDisposable {
		/// <summary>
		/// These three fields play the same roles as in the _IGPSEvents provider.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		public _IGPSOptionsEvents_EventProvider(object connectionPointContainer) {
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)connectionPointContainer, false);
		}

		private void Init() {
			IConnectionPoint cp = null;
			// Interface ID of _IGPSOptionsEvents, used to find its connection point.
			Guid IID__IGPSOptionsEvents = new Guid(new byte[] { 27, 238, 241, 173, 125, 65, 145, 79, 137, 168, 188, 250, 34, 209, 211, 169 });
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref IID__IGPSOptionsEvents, out cp);
			m_ConnectionPoint = cp;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Calls Finalize, then stops the GC from finalizing this object a second time.
		/// </summary>
		public void Dispose() {
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Sink for _IGPSToolbarEvents, with one delegate slot per toolbar event; each method forwards
	/// only when its own slot is set.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IGPSToolbarEvents_SinkHelper : _IGPSToolbarEvents {

		public int m_dwCookie;
		public _IGPSToolbarEvents_GPSEnabledEventHandler m_GPSEnabledDelegate;
		public _IGPSToolbarEvents_InsertVertexModeEventHandler m_InsertVertexModeDelegate;
		public _IGPSToolbarEvents_InsertLatLongPointEventHandler m_InsertLatLongPointDelegate;
		public _IGPSToolbarEvents_MoveLatLongPointEventHandler m_MoveLatLongPointDelegate;
		public _IGPSToolbarEvents_GPSToolbarHeightChangedEventHandler m_GPSToolbarHeightChangedDelegate;
		public _IGPSToolbarEvents_BusyUIEventHandler m_BusyUIDelegate;
		public _IGPSToolbarEvents_UpdatePositionEventHandler m_UpdatePositionDelegate;
		public _IGPSToolbarEvents_CancelEventHandler m_CancelDelegate;
		public _IGPSToolbarEvents_GPSSignalStatusEventHandler m_GPSSignalStatusDelegate;
		public _IGPSToolbarEvents_AveragingProgressEventHandler m_AveragingProgressDelegate;
		public _IGPSToolbarEvents_GPSIconChangedEventHandler m_GPSIconChangedDelegate;
		public _IGPSToolbarEvents_DGPSStatusEventHandler m_DGPSStatusDelegate;
		public _IGPSToolbarEvents_DGPSSourceEventHandler m_DGPSSourceDelegate;
		public _IGPSToolbarEvents_GPSToolbarBandEventHandler m_GPSToolbarBandDelegate;

		internal _IGPSToolbarEvents_SinkHelper() {
			m_dwCookie = 0;
			m_GPSEnabledDelegate = null;
			m_InsertVertexModeDelegate = null;
			m_InsertLatLongPointDelegate = null;
			m_MoveLatLongPointDelegate = null;
			m_GPSToolbarHeightChangedDelegate = null;
			m_BusyUIDelegate = null;
			m_UpdatePositionDelegate = null;
			m_CancelDelegate = null;
			m_GPSSignalStatusDelegate = null;
			m_AveragingProgressDelegate = null;
			m_GPSIconChangedDelegate = null;
			m_DGPSStatusDelegate = null;
			m_DGPSSourceDelegate = null;
			m_GPSToolbarBandDelegate = null;
		}

		public void GPSEnabled(bool Enable) {
			if (m_GPSEnabledDelegate != null)
				m_GPSEnabledDelegate(Enable);
		}

		public void InsertVertexMode(bool Update, bool VertexMode) {
			if (m_InsertVertexModeDelegate != null)
				m_InsertVertexModeDelegate(Update, VertexMode);
		}

		/// <summary>
		/// The four ref arguments carry the handler's writes back to the COM caller; with no
		/// handler they return as passed in.
		/// </summary>
		public void InsertLatLongPoint(double Lat, double Long, double Hgt, GPS_UNITS Units, GPSData pData, ref string bstrStatus, ref string bstrName, ref Guid ID, ref Guid FillID) {
			if (m_InsertLatLongPointDelegate != null)
				m_InsertLatLongPointDelegate(Lat, Long, Hgt, Units, pData, ref bstrStatus, ref bstrName, ref ID, ref FillID);
		}

		/// <summary>
		/// Same signature and ref write-back as InsertLatLongPoint, routed to its own delegate
		/// slot.
		/// </summary>
		public void MoveLatLongPoint(double Lat, double Long, double Hgt, GPS_UNITS Units, GPSData pData, ref string bstrStatus, ref string bstrName, ref Guid ID, ref Guid FillID) {
			if (m_MoveLatLongPointDelegate != null)
				m_MoveLatLongPointDelegate(Lat, Long, Hgt, Units, pData, ref bstrStatus, ref bstrName, ref ID, ref FillID);
		}

		public void GPSToolbarHeightChanged(int Height) {
			if (m_GPSToolbarHeightChangedDelegate != null)
				m_GPSToolbarHeightChangedDelegate(Height);
		}

		public void BusyUI(bool Busy) {
			if (m_BusyUIDelegate != null)
				m_BusyUIDelegate(Busy);
		}

		public void UpdatePosition(GPSData Data) {
			if (m_UpdatePositionDelegate != null)
				m_UpdatePositionDelegate(Data);
		}

		public void Cancel(GPS_CANCEL Cancel) {
			if (m_CancelDelegate != null)
				m_CancelDelegate(Cancel);
		}

		public void GPSSignalStatus(GPS_SIGNAL_STATUS Status) {
			if (m_GPSSignalStatusDelegate != null)
				m_GPSSignalStatusDelegate(Status);
		}

		/// <summary>
		/// Unlike the _IGPSEvents method of the same name, this one passes only a completion flag,
		/// with no data or percentage.
		/// </summary>
		public void AveragingProgress(bool Done) {
			if (m_AveragingProgressDelegate != null)
				m_AveragingProgressDelegate(Done);
		}

		public void GPSIconChanged(int Index) {
			if (m_GPSIconChangedDelegate != null)
				m_GPSIconChangedDelegate(Index);
		}

		public void DGPSStatus(DGPS_STATUS Status) {
			if (m_DGPSStatusDelegate != null)
				m_DGPSStatusDelegate(Status);
		}

		public void DGPSSource(DGPS_SOURCE Signal) {
			if (m_DGPSSourceDelegate != null)
				m_DGPSSourceDelegate(Signal);
		}

		/// <summary>
		/// Passes both the band and its shown flag, so one handler covers showing and hiding every
		/// band.
		/// </summary>
		public void GPSToolbarBand(GPS_TOOLBAR_BAND Band, bool Shown) {
			if (m_GPSToolbarBandDelegate != null)
				m_GPSToolbarBandDelegate(Band, Shown);
		}
	}
}
