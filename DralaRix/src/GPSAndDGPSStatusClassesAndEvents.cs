/*
 * Connects .NET event handlers to COM connection points and declares the COM classes and enums
 * these GPS and DGPS status components use. Each event provider keeps one connection point and a
 * list of sink helpers, both locked on the provider itself. The first add finds the connection
 * point through the weakly held container, then advises a new sink helper that holds the handler
 * and its cookie. Each remove unadvises one matching helper; removing the last one releases the
 * connection point, and the next add looks it up again. The ComImport classes leave every method
 * call to the COM object created from their class GUID.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using LorreDex;
namespace DralaRix
{
	internal sealed partial class _IGPSStatusBarEvents_EventProvider : _IGPSStatusBarEvents_Event, IDisposable
	{
		/// <summary>
		/// Weak so the provider does not keep the COM container alive. Init reads Target, which
		/// returns null once the container is collected, so the container must outlive the first
		/// add.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per advised handler, in add order. It is null before the first add
		/// and again after the last matching remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// It is null until the first add, and null again after the last handler is removed. Add
		/// checks it for null to decide whether Init must run.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Called only from add while the lock is held. The 16 bytes form the GUID passed to
		/// FindConnectionPoint, and the list is recreated here, so the connection point and the
		/// list are always reset together.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tempCP;
			Guid tempGuid = new Guid(new byte[] { 0x80, 0x45, 0xDB, 0x43, 0x84, 0x0E, 0x14, 0x4F, 0x8E, 0x90, 0x30, 0x39, 0x02, 0xC5, 0xCB, 0x6F });
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tempGuid, out tempCP);
			m_ConnectionPoint = tempCP;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Each call advises a separate sink, so adding the same handler twice gives two sinks and
		/// two cookies, and it takes two removes to drop it.
		/// </summary>
		public void add_ButtonClicked(_IGPSStatusBarEvents_ButtonClickedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				// lockTaken becomes true only when the monitor is actually entered, so the finally
				// block never exits a lock this thread does not hold.
				Monitor.Enter(this, ref lockTaken);
				// After the last remove has released the connection point, this check makes the
				// next add find it again.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGPSStatusBarEvents_SinkHelper helper = new _IGPSStatusBarEvents_SinkHelper();
				int cookie = 0;
				// The connection point may call the sink as soon as Advise returns. The delegate
				// is assigned afterwards, and the helper's null check drops any call that arrives
				// before then.
				m_ConnectionPoint.Advise(helper, out cookie);
				// The cookie Advise returns is what Unadvise needs later, so it is stored on the
				// helper itself.
				helper.m_dwCookie = cookie;
				helper.m_ButtonClickedDelegate = handler;
				// The helper is listed only after Advise succeeds. If Advise throws, nothing is
				// added and the lock is still released.
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit( this);
			}
		}
		/// <summary>
		/// Removes only the first helper whose delegate equals the handler; delegate Equals
		/// compares the target and the method. A handler that was never added leaves everything
		/// unchanged.
		/// </summary>
		public void remove_ButtonClicked(_IGPSStatusBarEvents_ButtonClickedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					// The count is captured before RemoveAt, so after a match it still tells
					// whether the removed helper was the only one.
					int li_Count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (index < li_Count)
					{
						do
						{
							_IGPSStatusBarEvents_SinkHelper tempSinkHelper = (_IGPSStatusBarEvents_SinkHelper) m_aEventSinkHelpers[index];
							// The null check skips helpers whose delegate was never set, so Equals
							// is never called on a null delegate.
							if (tempSinkHelper.m_ButtonClickedDelegate != null && tempSinkHelper.m_ButtonClickedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								// Unadvise uses the cookie from the matching Advise, so it
								// disconnects only this sink. Any other sinks stay connected.
								m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
								// Example: with two handlers, li_Count is 2, so the first remove
								// breaks here and keeps the connection point. The second remove
								// sees li_Count 1 and goes on to release it.
								if (li_Count > 1)
									break;
								// After the last sink is gone the connection point RCW is released
								// and both fields are nulled. This is the state that makes the
								// next add call Init.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							++index;

						}
						while (index < li_Count);
					}
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit( this);
			}
		}
		/// <summary>
		/// The cast does a COM interface query, so an object without IConnectionPointContainer
		/// fails here rather than on the first add.
		/// </summary>
		public _IGPSStatusBarEvents_EventProvider(object connectionPointContainer) : base()
		{
			m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer, false);
		}
		/// <summary>
		/// Finalize runs the cleanup directly. SuppressFinalize then stops the garbage collector
		/// from running it a second time.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize( this);
		}
	}
}
namespace DralaRix
{
	/// <summary>
	/// NUM_ACCURACY_CONTROLS equals the number of real values 0 to 3, so it can serve as a count or
	/// loop bound and is not a setting itself.
	/// </summary>
	public enum ACCURACY_CONTROL
	{
		ACCURACY_CONTROL_NONE = 0,
		ACCURACY_CONTROL_LOCK_DURATION = 1,
		ACCURACY_CONTROL_PREDICTED_POSTPROCESSED_ACCURACY = 2,
		ACCURACY_CONTROL_ESTIMATED_ACCURACY = 3,
		NUM_ACCURACY_CONTROLS = 4
	}
}
namespace DralaRix
{
	public enum CARRIER_LOCK_STATUS
	{
		CARRIER_DISABLED = 0,
		CARRIER_LOCKED = 1,
		CARRIER_NO_LOCK = 2,
		NUM_CARRIER_LOCK_STATUSES = 3
	}
}
namespace DralaRix
{
	/// <summary>
	/// Receives DGPSClicked callbacks from the COM source and forwards them to one .NET delegate.
	/// Its provider creates one helper per handler.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IDGPSStatusEvents_SinkHelper : _IDGPSStatusEvents
	{
		public _IDGPSStatusEvents_DGPSClickedEventHandler m_DGPSClickedDelegate;
		public int m_dwCookie;
		/// <summary>
		/// The bool is passed by ref, so any value the handler writes goes back to the COM caller.
		/// With no delegate, the incoming value is left unchanged.
		/// </summary>
		public void DGPSClicked(ref bool pbShowAdvancedView)
		{
			if (m_DGPSClickedDelegate != null)
				m_DGPSClickedDelegate(ref pbShowAdvancedView);
			else
				return;
		}
		/// <summary>
		/// Internal, so only this assembly can create helpers. The cookie stays 0 until the
		/// provider stores the value from Advise.
		/// </summary>
		internal _IDGPSStatusEvents_SinkHelper() : base()
		{
			m_dwCookie = 0;
			m_DGPSClickedDelegate = null;
		}
	}
}
namespace DralaRix
{
	internal sealed partial class _IDGPSStatusEvents_EventProvider : _IDGPSStatusEvents_Event, IDisposable
	{
		private WeakReference m_wkConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Same lifecycle as the ButtonClicked provider, but FindConnectionPoint is asked for the
		/// DGPS events interface by its own GUID bytes.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tempCP;
			Guid tempGuid = new Guid(new byte[] { 0xF1, 0x63, 0x26, 0xAE, 0x54, 0xDA, 0xEB, 0x4B, 0xBF, 0xB2, 0x6F, 0xDD, 0xC1, 0x20, 0x7F, 0x2 });
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tempGuid, out tempCP);
			m_ConnectionPoint = tempCP;
			m_aEventSinkHelpers = new ArrayList();
		}
		public void add_DGPSClicked(_IDGPSStatusEvents_DGPSClickedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IDGPSStatusEvents_SinkHelper helper = new _IDGPSStatusEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_DGPSClickedDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit( this);
			}
		}
		/// <summary>
		/// Same rules as remove_ButtonClicked: only the first equal delegate is removed, and
		/// removing the last helper releases the connection point.
		/// </summary>
		public void remove_DGPSClicked(_IDGPSStatusEvents_DGPSClickedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int li_Count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (index < li_Count)
					{
						do
						{
							_IDGPSStatusEvents_SinkHelper tempSinkHelper = (_IDGPSStatusEvents_SinkHelper) m_aEventSinkHelpers[index];
							if (tempSinkHelper.m_DGPSClickedDelegate != null && tempSinkHelper.m_DGPSClickedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
								if (li_Count > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							++index;

						}
						while (index < li_Count);
					}
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit( this);
			}
		}
		public _IDGPSStatusEvents_EventProvider(object connectionPointContainer) : base()
		{
            m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer, false);
		}
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize( this);
		}
	}
}
namespace DralaRix
{
	public enum DGPS_BEACON_MODE
	{
		DGPS_BEACON_OFF = 0,
		DGPS_BEACON_MANUAL = 1,
		DGPS_BEACON_AUTO_POWER = 2,
		DGPS_BEACON_AUTO_RANGE = 3,
		NUM_DGPS_BEACON_MODES = 4
	}
}
namespace DralaRix
{
	public enum DGPS_BEACON_STATUS
	{
		DGPS_BEACON_HEALTHY = 0,
		DGPS_BEACON_UNHEALTHY = 1,
		DGPS_BEACON_UNMONITORED = 2,
		NUM_DGPS_BEACON_STATUSES = 3
	}
}
namespace DralaRix
{
	public enum DGPS_CHANNEL_STATUS
	{
		DGPS_CHANNEL_IDLE = 0,
		DGPS_CHANNEL_DISABLED = 1,
		DGPS_CHANNEL_SEARCHING = 2,
		DGPS_CHANNEL_TRACKING = 3,
		DGPS_CHANNEL_LOCKED = 4,
		NUM_DGPS_CHANNEL_STATUSES = 5
	}
}
namespace DralaRix
{
	public enum DGPS_COM_SATELLITE_SERVICE_STATUS
	{
		DGPS_COM_SATELLITE_SERVICE_STATUS_UNKNOWN = 0,
		DGPS_COM_SATELLITE_SERVICE_STATUS_ENABLE = 1,
		DGPS_COM_SATELLITE_SERVICE_STATUS_DISABLED = 2,
		NUM_DGPS_COM_SATELLITE_SERVICE_STATUSES = 3
	}
}
namespace DralaRix
{
	public enum DGPS_DECODER_STATUS
	{
		DGPS_DECODER_INITIALIZING = 0,
		DGPS_DECODER_READY = 1,
		DGPS_DECODER_CONFIRMED_NO_DATA = 2,
		DGPS_DECODER_DATA_RECEIVED = 3,
		DGPS_DECODER_DATA_FROM_COM_SATELLITE = 4,
		DGPS_DECODER_DECODER_AVAILABLE = 5,
		DGPS_DECODER_DECODER_RESET = 6,
		DGPS_DECODER_NEED_UPDATE_FROM_MASTER_STATION = 7,
		DGPS_DECODER_NO_OFFSORE_OPERATION_PERMITTED = 8,
		DGPS_DECODER_INVALID_REGION_OF_OPERATION = 9,
		DGPS_DECODER_INVALID_COM_SATELLITE_LINK = 10,
		NUM_DGPS_DECODER_STATUSES = 11
	}
}
namespace DralaRix
{
	public enum DGPS_EXTERNAL_SOURCE_STATUS
	{
		DGPS_EXTERNAL_SOURCE_NOT_CONNECTED = 0,
		DGPS_EXTERNAL_SOURCE_CONNECTED = 1,
		NUM_DGPS_EXTERNAL_SOURCE_STATUSES = 2
	}
}
namespace DralaRix
{
	public enum DGPS_POSITION_MODE
	{
		DGPS_BEST_POSITION = 0,
		DGPS_AUTONOMOUS_POSITION = 1,
		DGPS_CORRECTED_POSITION = 2,
		NUM_DGPS_POSITION_MODES = 3
	}
}
namespace DralaRix
{
	/// <summary>
	/// NUM_DGPS_REALTIME_PROTOCOLs uses a lowercase s, unlike the other count members, so code that
	/// refers to it must match that spelling.
	/// </summary>
	public enum DGPS_REALTIME_PROTOCOL
	{
		DGPS_RTCM = 0,
		DGPS_CMR = 1,
		NUM_DGPS_REALTIME_PROTOCOLs = 2
	}
}
namespace DralaRix
{
	public enum DGPS_SATELLITE_PROVIDER
	{
		DGPS_SATELLITE_NONE = 0,
		DGPS_SATELLITE_OMNI_STAR = 1,
		DGPS_SATELLITE_LAND_STAR = 2,
		NUM_DGPS_SATELLITE_PROVIDERS = 3
	}
}
namespace DralaRix
{
	public enum DGPS_SATELLITE_REFERENCE_STATION
	{
		DGPS_SATELLITE_REFERENCE_VIRTUAL = 0,
		DGPS_SATELLITE_REFERENCE_CLOSEST = 1,
		NUM_DGPS_SATELLITE_REFERENCE_STATIONS = 2
	}
}
namespace DralaRix
{
	/// <summary>
	/// The values run 0 to 12 and NUM_DGPS_SOURCES is 13, one more than the highest. The numbering
	/// differs from DGPS_STATUS_SOURCE, where DGPS_STATUS_SOURCE_INTEGRATED_WAAS is 3 but DGPS_WAAS
	/// here is 4, so casting between the two enums by number gives the wrong member.
	/// </summary>
	public enum DGPS_SOURCE
	{
		DGPS_NONE = 0,
		DGPS_BEACON = 1,
		DGPS_SATELLITE = 2,
		DGPS_EXTERNAL = 3,
		DGPS_WAAS = 4,
		DGPS_SBAS = 5,
		DGPS_RECEIVER_PORT = 6,
		DGPS_SERIAL_PORT = 7,
		DGPS_DIRECT_DIAL = 8,
		DGPS_INTERNET = 9,
		DGPS_RTCM_SOURCE = 10,
		DGPS_ALRINOR_SOURCE = 11,
		DGPS_TRIMBLE_CMR = 12,
		NUM_DGPS_SOURCES = 13
	}
}
namespace DralaRix
{
	public enum DGPS_STATUS
	{
		DGPS_NO_RECEIVER = 0,
		DGPS_OPERATING = 1,
		DGPS_NOT_OPERATING = 2,
		NUM_DGPS_STATUSES = 3
	}
}
namespace DralaRix
{
	/// <summary>
	/// Reports where the status comes from with a shorter list than DGPS_SOURCE.
	/// NUM_DGPS_STATUS_SOURCES is 6, the count of values 0 to 5.
	/// </summary>
	public enum DGPS_STATUS_SOURCE
	{
		DGPS_STATUS_SOURCE_NONE = 0,
		DGPS_STATUS_SOURCE_INTEGRATED_BEACON = 1,
		DGPS_STATUS_SOURCE_INTEGRATED_SATELLITE = 2,
		DGPS_STATUS_SOURCE_INTEGRATED_WAAS = 3,
		DGPS_STATUS_SOURCE_INTEGRATED_SBAS = 4,
		DGPS_STATUS_SOURCE_EXTERNAL = 5,
		NUM_DGPS_STATUS_SOURCES = 6
	}
}
namespace DralaRix
{
	public enum DGPS_VRS_MODE
	{
		DGPS_VRS_MODE_OFF = 0,
		DGPS_VRS_MODE_VIRTUAL = 1,
		DGPS_VRS_MODE_SINGLE_BASE = 2,
		NUM_DGPS_VRS_MODES = 3
	}
}
namespace DralaRix
{
	/// <summary>
	/// Forwards Progress callbacks to a .NET delegate in the same way as the DGPS sink helper. A
	/// null delegate turns each call into a no-op.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IPostProcessEvents_SinkHelper : _IPostProcessEvents
	{
		public _IPostProcessEvents_ProgressEventHandler m_ProgressDelegate;
		public int m_dwCookie;
		/// <summary>
		/// current and total are passed on as received; nothing is checked or scaled here.
		/// </summary>
		public void Progress(int current, int total)
		{
			if (m_ProgressDelegate != null)
				m_ProgressDelegate(current, total);
			else
				return;
		}
		internal _IPostProcessEvents_SinkHelper() : base()
		{
			m_dwCookie = 0;
			m_ProgressDelegate = null;
		}
	}
}
namespace DralaRix
{
	internal sealed partial class _IPostProcessEvents_EventProvider : _IPostProcessEvents_Event, IDisposable
	{
		private WeakReference m_wkConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Follows the same Init pattern as the other providers, with its own GUID bytes for the
		/// post-processing events interface.
		/// </summary>
		private void Init()
		{
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempCP;
			Guid tempGuid = new Guid(new byte[] { 0x22, 0xB4, 0xAD, 0x31, 0x32, 0xEB, 0x46, 0x44, 0x95, 0xDE, 0xAB, 0x5E, 0x1D, 0x80, 0xD6, 0x6E });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tempGuid, out tempCP);
			m_ConnectionPoint = tempCP;
			m_aEventSinkHelpers = new ArrayList();
		}
		public void add_Progress(_IPostProcessEvents_ProgressEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IPostProcessEvents_SinkHelper helper = new _IPostProcessEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ProgressDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit( this);
			}
		}
		public void remove_Progress(_IPostProcessEvents_ProgressEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int li_Count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (index < li_Count)
					{
						do
						{
							_IPostProcessEvents_SinkHelper tempSinkHelper = (_IPostProcessEvents_SinkHelper) m_aEventSinkHelpers[index];
							if (tempSinkHelper.m_ProgressDelegate != null && tempSinkHelper.m_ProgressDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
								if (li_Count > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							++index;

						}
						while (index < li_Count);
					}
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit( this);
			}
		}
		public _IPostProcessEvents_EventProvider(object connectionPointContainer) : base()
		{
            m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer, false);
		}
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize( this);
		}
	}
}
namespace DralaRix
{
	/// <summary>
	/// ComImport with extern InternalCall members: creating this class creates the COM object with
	/// this GUID, and every call goes to that object.
	/// </summary>
	[Guid("FAD9E50D-2320-4C5A-90D8-A74DC6A85139")]
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class DGPSOperationDetailsClass : DralaRix.IDGPSOperationDetails, DGPSOperationDetails
	{
		/// <summary>
		/// DispId fixes the dispatch number used for late-bound calls through IDispatch;
		/// early-bound calls go through the vtable instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void SetDefaults();
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] DGPSOperationDetails pidgpsoperationdetailsDestination);
	}
}
namespace DralaRix
{
	[Guid("0737CCB9-8528-491B-9DE3-E97022882CC0")]
	[ComImport]
	[ComSourceInterfaces(typeof(DralaRix._IDGPSStatusEvents))]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class DGPSStatusClass : IDGPSStatus, DGPSStatus, _IDGPSStatusEvents_Event
	{
		/// <summary>
		/// Both dimensions come back through out parameters in one COM call.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetPreferredWidthHeight(
			[Out] out int plWidth,
			[Out] out int plHeight);

		/// <summary>
		/// The GlobalData argument is marshaled as an interface pointer, and the two flags are
		/// passed to the COM object as bools.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Init(
			[In][MarshalAs(UnmanagedType.Interface)]LorreDex.GlobalData piglobaldata,
			[In]bool bEnableScaling,
			[In]bool bEnableExtDGPSControl);
	}
}
namespace DralaRix
{
	public enum GNSS_TYPE
	{
		GNSS_TYPE_GPS = 0,
		GNSS_TYPE_SBAS = 1,
		GNSS_TYPE_GLONASS = 2,
		GNSS_TYPE_GALILEO = 3,
		GNSS_TYPE_QZSS = 4,
		GNSS_TYPE_BEIDOU = 5,
		NUM_GNSS_TYPES = 6
	}
}
namespace DralaRix
{
	[Guid("85977C00-6B9D-42C3-9B74-EE78D3676112")]
	[ComImport]
	[ComSourceInterfaces(typeof(DralaRix._IGPSEvents))]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class GPSClass : DralaRix.IGPS, GPS, _IGPSEvents_Event, IReceiverIdentification, IGPSLockParams, IDGPSParams, ITrimbleDGPSParams, IGPSPostProcessing, ITrimblePostProcessing, IAlrinorPostProcessing, ILocationServicePostProcessing, ITrimbleCoordinateTransformer
	{
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReadRegistry();

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void WriteRegistry();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetPositionNow();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern GPS_TEST_STATUS Test();

		[DispId(18)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Init();

		[DispId(19)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Close();

		/// <summary>
		/// The third parameter has the same name as its enum type, GPS_BEARING_TYPE; callers pass a
		/// member of that enum in that position.
		/// </summary>
		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetOffsetPositionNow(
			[In]double dblSlopeDistance,
			[In]double dblBearing,
			[In]GPS_BEARING_TYPE GPS_BEARING_TYPE,
			[In]double dblInclination);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		public virtual extern void OffsetProcessed();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(31)]
		public virtual extern void NewPositionProcessed();

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReadConfiguration();

		[DispId(33)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void WriteConfiguration();
		/// <summary>
		/// These members have no DispId, so their dispatch numbers are not fixed in this
		/// declaration.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] IReceiverIdentification pireceiveridentification);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void InitReceiverIdentification();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CreateAndSetPostProcessingDirectory([In][MarshalAs(UnmanagedType.BStr)] string bstrBaseProjectDirectory);
		/// <summary>
		/// IAlrinorPostProcessing and ILocationServicePostProcessing both declare AccuracyControl and
		/// RequiredEstimatedAccuracy, so these are explicit implementations. Reach them by casting
		/// GPSClass to the wanted interface.
		/// </summary>
		extern ACCURACY_CONTROL IAlrinorPostProcessing.AccuracyControl
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		extern double IAlrinorPostProcessing.RequiredEstimatedAccuracy
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		/// <summary>
		/// Declared explicitly like the two properties above it, so it is also reached only through
		/// an IAlrinorPostProcessing reference.
		/// </summary>
		extern uint IAlrinorPostProcessing.MinCarrierLock
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		/// <summary>
		/// The point ID is marshaled as a BSTR; AbortPointOccupation and StartPointOccupation below
		/// take no arguments.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StopPointOccupation([In][MarshalAs(UnmanagedType.BStr)] string bstrPointID);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AbortPointOccupation();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartPointOccupation();
		extern ACCURACY_CONTROL ILocationServicePostProcessing.AccuracyControl
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		extern double ILocationServicePostProcessing.RequiredEstimatedAccuracy
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
	}
}
namespace DralaRix
{
	/// <summary>
	/// Another ComImport class: its three extern methods run in the COM object created from this
	/// GUID.
	/// </summary>
	[Guid("6DEE5A57-F164-4657-8139-79EC40D5C8CA")]
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class GPSDataClass : IGPSData, GPSData
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] GPSData pgpsdataDestination);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Init();

		/// <summary>
		/// Takes the same four offset arguments, with the same types and order, as
		/// GPSClass.GetOffsetPositionNow.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		public virtual extern void SetOffset(
			[In]double dblSlopeDistance,
			[In]double dblBearing,
			[In]GPS_BEARING_TYPE GPS_BEARING_TYPE,
			[In]double dblInclination);
	}
}
