/*
 * Lets managed code subscribe to COM connection-point events of the data-form and input-form
 * controls through ordinary C# events. The event provider looks up one connection point on a
 * container object the first time a handler is added. For each added handler it creates a sink
 * helper, advises the connection point with it, and keeps the helper and its cookie in a list.
 * Removing a handler finds its helper, unadvises it, and releases the connection point once the
 * list is empty. Sink helpers receive the COM callbacks and forward each one to the delegate
 * stored for that event.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using GalsaTor;
using LorreDex;
namespace FenraVio
{	
	internal sealed partial class _IDataFormsEvents_EventProvider : _IDataFormsEvents_Event, IDisposable 
	{
		/// <summary>
		/// Object supplied to the constructor; Init queries it for the connection point each time a
		/// connection is (re)established.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One sink helper per added handler, in the order they were added; null before the first
		/// add and again after the last handler is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no live connection, and each add accessor uses that as its cue to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Called from the add accessors under the lock, so the connection point and the helper
		/// list are always created together.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// Interface identifier of the outgoing events interface that the container is asked
			// for.
			Guid eventsInterfaceId = new System.Guid(new byte[]{0x88, 0xe9, 0xb8, 0x2b, 0x2c, 0xde, 0xcc, 0x4e, 0xba, 0x56, 0xc0, 0xd7, 0xdf, 0xcf, 0x84, 0x05});
			// A failing HRESULT is raised as an exception before m_ConnectionPoint is assigned, so
			// it stays null and the next add tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint); 
			m_ConnectionPoint = connectionPoint;
			// A fresh list is safe here because Init only runs while m_ConnectionPoint is null,
			// either at start or after the last remove dropped the old list.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Every event below follows this add/remove pattern and differs only in which delegate
		/// slot of the sink helper it fills and compares.
		/// </summary>
		public event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed
		{
			add
			{
				// Locking on the provider serializes all adds and removes, so Init, the list and
				// the connection point never change under another thread.
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					// Each handler gets its own helper and its own Advise call, so subscribing the
					// same delegate twice yields two COM connections and two callbacks per event.
					this.m_ConnectionPoint.Advise(helper, out cookie);
					// The cookie returned by Advise is the only key Unadvise accepts, so it is
					// stored on the helper for the remove accessor.
					helper.m_dwCookie = cookie;
					helper.m_DataFormClosedDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					// Removing before any add, or after everything was removed, is a no-op.
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						// Only the first helper whose slot equals value is removed, so a delegate
						// added twice needs two removes; delegate Equals compares target and
						// method.
						if ((null != helper.m_DataFormClosedDelegate ) && (helper.m_DataFormClosedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// cnt is the count before RemoveAt, so 1 means this helper was the
							// last. With two helpers, the first remove sees cnt 2 and keeps the
							// connection; the second sees cnt 1 and releases it.
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Stopping here matters because RemoveAt shifted later items down and
							// cnt no longer matches the list.
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Same subscription pattern, using the m_StartSpatialEditDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_StartSpatialEditDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_StartSpatialEditDelegate ) && (helper.m_StartSpatialEditDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// Same subscription pattern, using the m_SummaryFormClosedDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_SummaryFormClosedDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_SummaryFormClosedDelegate ) && (helper.m_SummaryFormClosedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// Same subscription pattern, using the m_StartOffsetMeasurementDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_StartOffsetMeasurementDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_StartOffsetMeasurementDelegate ) && (helper.m_StartOffsetMeasurementDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// Same subscription pattern, using the m_SelectAOIDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_SelectAOIEventHandler SelectAOI
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_SelectAOIDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_SelectAOIDelegate ) && (helper.m_SelectAOIDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// Same subscription pattern, using the m_MultilayerSummaryFormClosedDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_MultilayerSummaryFormClosedDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_MultilayerSummaryFormClosedDelegate ) && (helper.m_MultilayerSummaryFormClosedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// Same subscription pattern, using the m_TableDataFormsDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_TableDataFormsDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_TableDataFormsDelegate ) && (helper.m_TableDataFormsDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// Same subscription pattern, using the m_GetKeyDelegate slot.
		/// </summary>
		public event _IDataFormsEvents_GetKeyEventHandler GetKey
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null)
						Init();
                
					_IDataFormsEvents_SinkHelper helper = new _IDataFormsEvents_SinkHelper();
					int cookie = 0;

					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_GetKeyDelegate = value;
					this.m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for(int i = 0; i < cnt; i++ )
					{
						_IDataFormsEvents_SinkHelper helper = (_IDataFormsEvents_SinkHelper) m_aEventSinkHelpers[i];
						if ((null != helper.m_GetKeyDelegate ) && (helper.m_GetKeyDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt  == 1 )
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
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
		/// The cast throws InvalidCastException right away if the object does not implement
		/// IConnectionPointContainer; no COM call is made until the first handler is added.
		/// </summary>
		public _IDataFormsEvents_EventProvider(Object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}
        public void Dispose()
        {
            // Reflection's Invoke dispatches virtually, so any finalizer this partial class
            // declares runs now; SuppressFinalize then keeps the garbage collector from running it
            // a second time.
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this); 
        }
	}
	/// <summary>
	/// FHidden hides the type from type-library browsers, and ClassInterfaceType.None means COM
	/// sees only the implemented events interface.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IDynamicInputFormsEvents_SinkHelper : _IDynamicInputFormsEvents
	{
		/// <summary>
		/// Cookie from Advise, kept so the matching Unadvise can be issued.
		/// </summary>
		public Int32 m_dwCookie;

		internal _IDynamicInputFormsEvents_SinkHelper()
		{
			m_dwCookie = 0;
		}
	}
	internal sealed partial class _IDynamicInputFormsEvents_EventProvider : _IDynamicInputFormsEvents_Event, IDisposable 
	{
		/// <summary>
		/// Same state and lifecycle as in the data-forms provider: the container, a lazily created
		/// helper list, and a connection point that is null until Init runs.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Same lookup as the data-forms Init, but for the dynamic input forms events interface.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			Guid eventsInterfaceId = new System.Guid(new byte[]{
				0x58, 0x9d, 0xaa, 0xce, 0x61, 0x9e, 0x8e, 0x4a, 
				0x99, 0x16, 0x63, 0x13, 0x0D, 0xF5, 0x4A, 0xA4});
			m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint); 
			m_ConnectionPoint = connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// The cast fails immediately for an object that is not a connection-point container.
		/// </summary>
		public _IDynamicInputFormsEvents_EventProvider(Object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}
        /// <summary>
        /// Same reflective finalize-then-suppress sequence as the data-forms provider.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
	}
	/// <summary>
	/// COM calls these methods on the control's events interface; each one forwards to its delegate
	/// slot and quietly does nothing when that slot is null.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IInputFormCtrlEvents_SinkHelper : _IInputFormCtrlEvents
	{
		/// <summary>
		/// One slot per event; an add accessor fills just one slot per helper, so a helper normally
		/// serves a single event.
		/// </summary>
		public _IInputFormCtrlEvents_DataChangedEventHandler m_DataChangedDelegate;
		public _IInputFormCtrlEvents_OKDataEventHandler m_OKDataDelegate;
		public _IInputFormCtrlEvents_TabChangedEventHandler m_TabChangedDelegate;
		public _IInputFormCtrlEvents_GetParentInputFormEventHandler m_GetParentInputFormDelegate;
		public _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler m_InputCtrlStartSpatialEditDelegate;
		public _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler m_InputCtrlStartOffsetMeasurementDelegate;
		/// <summary>
		/// Cookie from Advise, needed later for Unadvise.
		/// </summary>
		public Int32 m_dwCookie;

		/// <summary>
		/// Arguments are passed through unchanged; with no handler assigned, the notification is
		/// dropped.
		/// </summary>
		public void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
		{
			if (null != this.m_DataChangedDelegate)
				this.m_DataChangedDelegate( ohTable,  bstrDatabaseField,  lRecordIndex);
		}

		/// <summary>
		/// The flag is passed by reference, so a value the handler sets flows back to the COM
		/// caller; with no handler it keeps the caller's value.
		/// </summary>
		public void OKData(ref bool pbInvalidArg)
		{
			if (null != this.m_OKDataDelegate)
				this.m_OKDataDelegate( ref pbInvalidArg);
		}

		public void TabChanged(short sIndex)
		{
			if (null != this.m_TabChangedDelegate)
				this.m_TabChangedDelegate( sIndex);
		}

		/// <summary>
		/// By-reference pass-through lets the handler supply the input form the caller receives.
		/// </summary>
		public void GetParentInputForm(ref InputForm ppiinputform)
		{
			if (null != this.m_GetParentInputFormDelegate)
				this.m_GetParentInputFormDelegate( ref ppiinputform);
		}

		/// <summary>
		/// All seven arguments, including the callback object, go to the handler unchanged, so the
		/// handler can call back through piinputformctrlcallback.
		/// </summary>
		public void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, IInputFormCtrlCallback piinputformctrlcallback)
		{
			if (null != this.m_InputCtrlStartSpatialEditDelegate)
				this.m_InputCtrlStartSpatialEditDelegate( bOffsetInsert,  bCableLocInsert,  oh_pdbtable,  lRecordIndex,  pimeasure,  piunkCableLocPoint,  piinputformctrlcallback);
		}

		/// <summary>
		/// Forwards the measurement type and callback object as they are.
		/// </summary>
		public void InputCtrlStartOffsetMeasurement(int lMeasurementType, IInputFormCtrlCallback piinputformctrlcallback)
		{
			if (null != this.m_InputCtrlStartOffsetMeasurementDelegate)
				this.m_InputCtrlStartOffsetMeasurementDelegate( lMeasurementType,  piinputformctrlcallback);
		}

		/// <summary>
		/// Setting the fields here restates their defaults: cookie zero and every slot empty until
		/// an add accessor assigns one.
		/// </summary>
		internal _IInputFormCtrlEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_DataChangedDelegate = null;
			m_OKDataDelegate = null;
			m_TabChangedDelegate = null;
			m_GetParentInputFormDelegate = null;
			m_InputCtrlStartSpatialEditDelegate = null;
			m_InputCtrlStartOffsetMeasurementDelegate = null;
		}
	}
}
