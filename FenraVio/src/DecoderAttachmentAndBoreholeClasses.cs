/*
 * Declares two enumerations and the managed bindings for several COM controls: an event provider
 * that maps .NET event subscriptions onto COM connection-point advises, and ComImport wrapper
 * classes whose extern members forward each call to the COM object identified by the class Guid.
 * The provider finds its connection point lazily on the first add. It gives each subscribed
 * delegate its own sink helper and advise cookie, and on removing the last subscription it
 * unadvises, releases the connection point and clears its state, so a later add starts over. All
 * add and remove accessors lock the provider instance. The wrapper classes keep no managed state,
 * and BoreholeCtrlClass.Init takes one more argument, a GlobalData, than the other two Init
 * methods.
 */
namespace FenraVio
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// CDF_DGPS_SOURCE
	//

	public enum CDF_DGPS_SOURCE
	{
		/// <summary>
		/// Values run consecutively from zero, each defined as the previous member plus one, so
		/// inserting a member shifts every later value; for example CDF_DGPS_TRIMBLE_CMR is 12.
		/// </summary>
		CDF_DGPS_NONE = 0,
		CDF_DGPS_BEACON = (CDF_DGPS_NONE + 1),
		CDF_DGPS_SATELLITE = (CDF_DGPS_BEACON + 1),
		CDF_DGPS_EXTERNAL = (CDF_DGPS_SATELLITE + 1),
		CDF_DGPS_WAAS = (CDF_DGPS_EXTERNAL + 1),
		CDF_DGPS_SBAS = (CDF_DGPS_WAAS + 1),
		CDF_DGPS_RECEIVER_PORT = (CDF_DGPS_SBAS + 1),
		CDF_DGPS_SERIAL_PORT = (CDF_DGPS_RECEIVER_PORT + 1),
		CDF_DGPS_DIRECT_DIAL = (CDF_DGPS_SERIAL_PORT + 1),
		CDF_DGPS_INTERNET = (CDF_DGPS_DIRECT_DIAL + 1),
		CDF_DGPS_RTCM_SOURCE = (CDF_DGPS_INTERNET + 1),
		CDF_DGPS_ALRINOR_SOURCE = (CDF_DGPS_RTCM_SOURCE + 1),
		CDF_DGPS_TRIMBLE_CMR = (CDF_DGPS_ALRINOR_SOURCE + 1),
		/// <summary>
		/// Equals the number of members declared before it, 13 (NONE at 0 through TRIMBLE_CMR at
		/// 12), so it works as a count or loop bound.
		/// </summary>
		NUM_CDF_DGPS_SOURCES = (CDF_DGPS_TRIMBLE_CMR + 1)
	}


	// 
	// CDF_DGPS_STATUS
	//

	public enum CDF_DGPS_STATUS
	{
		/// <summary>
		/// Same consecutive scheme: NO_RECEIVER is 0, OPERATING is 1, NOT_OPERATING is 2.
		/// </summary>
		CDF_DGPS_NO_RECEIVER = 0,
		CDF_DGPS_OPERATING = (CDF_DGPS_NO_RECEIVER + 1),
		CDF_DGPS_NOT_OPERATING = (CDF_DGPS_OPERATING + 1),
		/// <summary>
		/// Count of the statuses above, 3.
		/// </summary>
		NUM_CDF_DGPS_STATUSES = (CDF_DGPS_NOT_OPERATING + 1)
	}

	// 
	// _IInputFormCtrlEvents Event Provider
	//

	internal sealed partial class _IInputFormCtrlEvents_EventProvider : _IInputFormCtrlEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and queried by Init every time the connection point has to
		/// be found again.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One sink helper per subscribed delegate, in subscription order; null before the first
		/// add and again after the last subscription is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not connected: add accessors call Init when they see null, and remove
		/// accessors release it and reset it to null when the last helper is removed.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Looks up the connection point and starts an empty helper list. Runs under the lock from
		/// an add accessor, both on the first add and after a full teardown, so a fresh list
		/// replaces the nulled one.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
			// The Guid constructor takes these sixteen bytes as the id of the outgoing interface
			// to look up.
			Guid tmp_guid = new Guid(new byte[] { 246,188,186,58,108,183,169,70,178,134,149,213,69,144,62,243});
			// The ComTypes declaration of FindConnectionPoint turns a failing HRESULT into an
			// exception, so an unsupported id makes the add fail before any helper is created and
			// m_ConnectionPoint stays null.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out pConnectionPoint);
			m_ConnectionPoint = pConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Each added handler gets its own helper and its own Advise, so adding the same delegate
		/// twice creates two advises; one remove undoes only the first match.
		/// </summary>
		public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged
		{
		add
		{
			// Locking the provider keeps Init, Advise and the list add together as one step with
			// respect to other add and remove calls on this instance.
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// The helper is the object handed to Advise; only its DataChanged field is set,
				// and remove relies on that to tell which event a helper serves.
				_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = new _IInputFormCtrlEvents_SinkHelper();
				int pdwCookie = 0;
				// Unadvise later needs this cookie, so it is stored on the helper before the
				// helper joins the list; if Advise throws, nothing is added.
				m_ConnectionPoint.Advise(pEventSinkHelper, out pdwCookie);
				pEventSinkHelper.m_dwCookie = pdwCookie;
				pEventSinkHelper.m_DataChangedDelegate = value;
				m_aEventSinkHelpers.Add(pEventSinkHelper);
			}
		}

		// Scans the helpers in order and stops at the first whose DataChanged delegate equals the
		// given one. Helpers added for other events have null here and are skipped, and removing a
		// delegate that was never added changes nothing.
		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					 // Taken before removal, so cnt == 1 means the helper being removed is the
					 // last one for any event, not just for DataChanged.
					 int cnt = m_aEventSinkHelpers.Count; 
					for (int i = 0; i < cnt; i++)
					{
						_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = (_IInputFormCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((pEventSinkHelper.m_DataChangedDelegate != null) && pEventSinkHelper.m_DataChangedDelegate.Equals(value))
						{
							// RemoveAt shifts later items down, which does not disturb the scan
							// because the loop breaks right after.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
							// Example: with one handler on DataChanged and one on OKData, cnt is
							// 2, so the first removal keeps the connection point. The second
							// removal sees cnt 1, releases it and nulls both fields, so the next
							// add runs Init again.
							if (cnt == 1)
							{
								 // ReleaseComObject drops the runtime callable wrapper's reference
								 // count on the connection point, so the field must not be used
								 // after this; it is cleared just below.
								 System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint); 

								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Same add and remove pattern as DataChanged, keyed on the helper's m_OKDataDelegate
		/// field.
		/// </summary>
		public event _IInputFormCtrlEvents_OKDataEventHandler OKData
		{
		add
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = new _IInputFormCtrlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pEventSinkHelper, out pdwCookie);
				pEventSinkHelper.m_dwCookie = pdwCookie;
				pEventSinkHelper.m_OKDataDelegate = value;
				m_aEventSinkHelpers.Add(pEventSinkHelper);
			}
		}

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					 int cnt = m_aEventSinkHelpers.Count; 
					for (int i = 0; i < cnt; i++)
					{
						_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = (_IInputFormCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((pEventSinkHelper.m_OKDataDelegate != null) && pEventSinkHelper.m_OKDataDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								 System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint); 

								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Same pattern again; helpers are matched on m_TabChangedDelegate, and the shared list and
		/// connection point mean the last-removal teardown counts helpers of all events.
		/// </summary>
		public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged
		{
		add
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = new _IInputFormCtrlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pEventSinkHelper, out pdwCookie);
				pEventSinkHelper.m_dwCookie = pdwCookie;
				pEventSinkHelper.m_TabChangedDelegate = value;
				m_aEventSinkHelpers.Add(pEventSinkHelper);
			}
		}

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					 int cnt = m_aEventSinkHelpers.Count; 
					for (int i = 0; i < cnt; i++)
					{
						_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = (_IInputFormCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((pEventSinkHelper.m_TabChangedDelegate != null) && pEventSinkHelper.m_TabChangedDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								 System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint); 

								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Same pattern, keyed on m_GetParentInputFormDelegate; each subscription still costs one
		/// Advise on the single shared connection point.
		/// </summary>
		public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm
		{
		add
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = new _IInputFormCtrlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pEventSinkHelper, out pdwCookie);
				pEventSinkHelper.m_dwCookie = pdwCookie;
				pEventSinkHelper.m_GetParentInputFormDelegate = value;
				m_aEventSinkHelpers.Add(pEventSinkHelper);
			}
		}

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					 int cnt = m_aEventSinkHelpers.Count; 
					for (int i = 0; i < cnt; i++)
					{
						_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = (_IInputFormCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((pEventSinkHelper.m_GetParentInputFormDelegate != null) && pEventSinkHelper.m_GetParentInputFormDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								 System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint); 

								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Same pattern, keyed on m_InputCtrlStartSpatialEditDelegate.
		/// </summary>
		public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit
		{
		add
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = new _IInputFormCtrlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pEventSinkHelper, out pdwCookie);
				pEventSinkHelper.m_dwCookie = pdwCookie;
				pEventSinkHelper.m_InputCtrlStartSpatialEditDelegate = value;
				m_aEventSinkHelpers.Add(pEventSinkHelper);
			}
		}

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					 int cnt = m_aEventSinkHelpers.Count; 
					for (int i = 0; i < cnt; i++)
					{
						_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = (_IInputFormCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((pEventSinkHelper.m_InputCtrlStartSpatialEditDelegate != null) && pEventSinkHelper.m_InputCtrlStartSpatialEditDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								 System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint); 

								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Same pattern, keyed on m_InputCtrlStartOffsetMeasurementDelegate; as with every event
		/// here, its removal can trigger the full teardown when its helper is the last in the list.
		/// </summary>
		public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement
		{
		add
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = new _IInputFormCtrlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pEventSinkHelper, out pdwCookie);
				pEventSinkHelper.m_dwCookie = pdwCookie;
				pEventSinkHelper.m_InputCtrlStartOffsetMeasurementDelegate = value;
				m_aEventSinkHelpers.Add(pEventSinkHelper);
			}
		}

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					 int cnt = m_aEventSinkHelpers.Count; 
					for (int i = 0; i < cnt; i++)
					{
						_IInputFormCtrlEvents_SinkHelper pEventSinkHelper = (_IInputFormCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((pEventSinkHelper.m_InputCtrlStartOffsetMeasurementDelegate != null) && pEventSinkHelper.m_InputCtrlStartOffsetMeasurementDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								 System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint); 

								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Stores the container only; no connection point is looked up until a handler is added.
		/// The explicit cast throws InvalidCastException if the object does not implement
		/// IConnectionPointContainer.
		/// </summary>
		public _IInputFormCtrlEvents_EventProvider(object pConnectionPointContainer)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pConnectionPointContainer;
		}
		/// <summary>
		/// Calls ReleaseEventSinks, then tells the garbage collector not to run a finalizer for
		/// this instance.
		/// </summary>
		public void Dispose()
		{
			ReleaseEventSinks();
			System.GC.SuppressFinalize(this);
		}
	}
}

namespace FenraVio
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// IASTMF2897DecoderControl Wrapper Class
	//

	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
	[Guid("598FB8B7-F870-4493-A23C-41589BDCFD53")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class ASTMF2897DecoderControlClass : IInputControl, ASTMF2897DecoderControl, _IInputControlEvents_Event, IASTMF2897DecoderControl, IRecordSource
	{
		//
		// CSVFile *, short
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void WriteFile(
			[In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, 
			[In] short sLevel);
		//
		// CSVFile *, short
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void ReadFile(
			[In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, 
			[In] short sLevel);
		//
		// IInputControl *
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void CopyTo(
			[In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
	}
}

namespace FenraVio
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// IASTMF2897DecoderCtrl Wrapper Class
	//

	[ComImport]
	[Guid("E1FD1F3B-A93F-4BE6-8520-B6F5802A205D")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	public partial class ASTMF2897DecoderCtrlClass : IASTMF2897DecoderCtrl, ASTMF2897DecoderCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
	{
		//
		// long, IInputControl *
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Init(
			[In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, 
			[In] int lRecord, 
			[In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, 
			[In] bool bCreatingNewRecord, 
			[In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
		/// <summary>
		/// Extern with InternalCall on a ComImport class: the runtime forwards the call to the COM
		/// object, and there is no managed body to edit.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Cancel();
		/// <summary>
		/// pbInvalidArg is a ref parameter marked In and Out, so the caller's current value is
		/// passed in and whatever the COM side writes comes back in the same variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OK(
			[In] bool bFinalValidation, 
			[In, Out] ref bool pbInvalidArg);
		/// <summary>
		/// The COM method's boolean result is returned to the caller as a managed bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateWindow();
		//
		// bool *
		//

		public virtual extern bool DesignMode
		{
			// Reading DesignMode makes a call into the COM object each time; no value is cached on
			// the managed side.
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// The new value is marshaled in only; nothing comes back from the setter.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		//
		// stdole.OLE_HANDLE, BSTR, long
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdatedData(
			[In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, 
			[In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, 
			[In] int lRecordIndex);
		//
		// long
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdateRecord(
			[In] int lRecord);
		//
		// bool
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void EnableSetFocusHandler(
			[In] bool bEnable);
	}
}

namespace FenraVio
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// IAttachmentControl Wrapper Class
	//

	[ComImport]
	[Guid("05D1054B-DEF7-469D-9B11-C6BC21E448EE")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
	public partial class AttachmentControlClass : IInputControl, AttachmentControl, _IInputControlEvents_Event, IAttachmentControl, IRecordSource
	{
		//
		// CSVFile *, short
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void WriteFile(
			[In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, 
			[In] short sLevel);
		//
		// CSVFile *, short
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void ReadFile(
			[In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, 
			[In] short sLevel);
		//
		// IInputControl *
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void CopyTo(
			[In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
	}
}

namespace FenraVio
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// IAttachmentCtrl Wrapper Class
	//

	[ComImport]
	[Guid("65B1BA69-F247-46F5-BD66-DC80ECCD1018")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class AttachmentCtrlClass : IAttachmentCtrl, AttachmentCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
	{
		//
		// long, IInputControl *
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Init(
			[In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, 
			[In] int lRecord, 
			[In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, 
			[In] bool bCreatingNewRecord, 
			[In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
		/// <summary>
		/// Forwarded to the COM object like the other extern members; Cancel takes no arguments and
		/// returns nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Cancel();
		/// <summary>
		/// The same by-reference In and Out flag as the decoder wrapper's OK: the value written by
		/// the COM side replaces the caller's variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OK(
			[In] bool bFinalValidation, 
			[In, Out] ref bool pbInvalidArg);
		/// <summary>
		/// Each call goes to the COM object and returns its boolean result.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateWindow();
		//
		// bool *
		//

		public virtual extern bool DesignMode
		{
			// Each read of DesignMode is a separate call into the COM object.
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// Setter value is passed in only.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		//
		// stdole.OLE_HANDLE, BSTR, long
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdatedData(
			[In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, 
			[In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, 
			[In] int lRecordIndex);
		//
		// long
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdateRecord(
			[In] int lRecord);
		//
		// bool
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void EnableSetFocusHandler(
			[In] bool bEnable);
	}
}

namespace FenraVio
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// IBoreholeControl Wrapper Class
	//

	[ComImport]
	[ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("FAE662E8-8917-4BFB-8A95-27F713B5E11F")]
	public partial class BoreholeControlClass : IInputControl, BoreholeControl, _IInputControlEvents_Event, IBoreholeControl, IRecordSource
	{
		//
		// CSVFile *, short
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void WriteFile(
			[In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, 
			[In] short sLevel);
		//
		// CSVFile *, short
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void ReadFile(
			[In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, 
			[In] short sLevel);
		//
		// IInputControl *
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void CopyTo(
			[In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
	}
}

namespace FenraVio
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;
	
	// 
	// IBoreholeCtrl Wrapper Class
	//

	[ComImport]
	[ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	[Guid("7706009B-E0FC-4FB4-B736-189FB8E87CA6")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class BoreholeCtrlClass : IBoreholeCtrl, BoreholeCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
	{
		//
		// LONG, IInputControl *, IGlobalData *
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Init(
			[In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, 
			[In] int lRecord, 
			[In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, 
			[In] bool bCreatingNewRecord, 
			[In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, 
			[In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// Cancel is forwarded unchanged to the COM object; only Init differs in signature from the
		/// other two Ctrl wrappers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Cancel();
		/// <summary>
		/// pbInvalidArg travels both ways: the caller's value goes in and the COM side's value is
		/// copied back on return.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OK(
			[In] bool bFinalValidation, 
			[In, Out] ref bool pbInvalidArg);
		/// <summary>
		/// Returns the COM method's boolean result.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateWindow();
		//
		// bool *
		//

		public virtual extern bool DesignMode
		{
			// Each read of DesignMode is a call into the COM object.
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// The setter passes its value in only.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		//
		// stdole.OLE_HANDLE, BSTR, LONG
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdatedData(
			[In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, 
			[In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, 
			[In] int lRecordIndex);
		//
		// LONG
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdateRecord(
			[In] int lRecord);
		//
		// bool
		//
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void EnableSetFocusHandler(
			[In] bool bEnable);
	}
}
