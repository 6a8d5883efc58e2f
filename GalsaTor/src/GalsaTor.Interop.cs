/*
 * Declares the managed side of the forms server's creatable interfaces and events. Each ComImport
 * interface with a CoClass attribute lets C# code use new on the interface to create the named
 * class; for FormsUtil that is the managed FormsUtilStandIn, so a plain constructor runs. Events
 * flow from the COM source to a sink helper that a provider has advised on the object's connection
 * point, and from the sink to the delegate a caller added. The _IXEvents_Event interfaces name
 * their provider through ComEventInterface, and the partial classes add matching extern events to
 * the COM classes.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace GalsaTor
{
	// What tlbimp writes besides the types above: the coclass interfaces (X for XClass : IX, X), the
	// _IXEvents_Event interfaces, the event delegates, sink helpers and providers, and the members
	// merged from the embedded copy in 004 (IInputFormCtrlEx.AveragingInProgress).

	[ComImport, Guid("90730C24-47FB-4BD4-B9FC-F0EDAE2FA234"), CoClass(typeof(CloseFormCallbackClass))]
	public interface CloseFormCallback : ICloseFormCallback { }

	/// <summary>
	/// Besides the methods of IDataForms, this interface carries the _IDataFormsEvents_Event
	/// events, so handlers can be added straight on a DataForms reference.
	/// </summary>
	[ComImport, Guid("5E1AEA18-16B2-47BC-9A42-491233EC91BC"), CoClass(typeof(DataFormsClass))]
	public interface DataForms : IDataForms, _IDataFormsEvents_Event { }

	/// <summary>
	/// The native forms server is absent: creating a FormsUtil gives the managed stand-in
	/// (FormsUtilStandIn.cs). FormsUtilClass stays the interop view of the native class.
	/// </summary>
	[ComImport, Guid("9A651688-A044-44DC-901C-45AC04EF3429"), CoClass(typeof(FormsUtilStandIn))]
	public interface FormsUtil : IFormsUtil { }

	/// <summary>
	/// InputForm, MultilayerSummaryForm and SummaryForm share the same _IDataFormsEvents_Event set
	/// as DataForms instead of an event interface of their own.
	/// </summary>
	[ComImport, Guid("C8E73910-8A11-42CF-BAE9-97553D8780F9"), CoClass(typeof(InputFormClass))]
	public interface InputForm : IInputForm, _IDataFormsEvents_Event { }

	/// <summary>
	/// InputFormCtrl is the one interface here tied to the second event set,
	/// _IInputFormCtrlEvents_Event.
	/// </summary>
	[ComImport, Guid("6D778D78-CF47-4D06-B9BB-A40656EF5D99"), CoClass(typeof(InputFormCtrlClass))]
	public interface InputFormCtrl : IInputFormCtrl, _IInputFormCtrlEvents_Event { }

	[ComImport, Guid("26082D9A-8420-4EDF-8A73-9378FE92BBE1"), CoClass(typeof(MultilayerSummaryFormClass))]
	public interface MultilayerSummaryForm : IMultilayerSummaryForm, _IDataFormsEvents_Event { }

	[ComImport, Guid("3E451FF6-96EA-4587-B572-587CA26443D0"), CoClass(typeof(SummaryFormClass))]
	public interface SummaryForm : ISummaryForm, _IDataFormsEvents_Event { }

	/// <summary>
	/// ComVisible(false) keeps these handler delegates out of what COM sees; they are called from
	/// managed sink helpers, and pbCancelClose reaches the handler by reference.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_DataFormClosedEventHandler([In] ref bool pbCancelClose, [In] bool bOKExit, [MarshalAs(UnmanagedType.Interface), In] CloseFormCallback picloseformcallback);

	/// <summary>
	/// The oh_ parameters carry handles as 32-bit ints, marked OLE_HANDLE for the type library;
	/// piunkCableLocPoint arrives as a bare IUnknown object that a handler must cast to use.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_StartSpatialEditEventHandler([In] bool bOffsetInsert, [In] bool bCableLocInsert, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecordIndex, [MarshalAs(UnmanagedType.Interface), In] LorreDex.Measure pimeasure, [MarshalAs(UnmanagedType.IUnknown), In] object piunkCableLocPoint, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);

	[ComVisible(false)]
	public delegate void _IDataFormsEvents_StartOffsetMeasurementEventHandler([In] int lMeasurementType, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);

	/// <summary>
	/// ppidataforms is a ref DataForms, so a handler can assign a DataForms object for the table
	/// handle it is given.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_TableDataFormsEventHandler([In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [MarshalAs(UnmanagedType.Interface), In] ref DataForms ppidataforms);

	/// <summary>
	/// Both strings are marshalled as BSTRs and passed by reference, so a handler can read and
	/// replace each; lNewRecord comes by value.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_GetKeyEventHandler([MarshalAs(UnmanagedType.BStr), In] ref string pbstrAttribute, [MarshalAs(UnmanagedType.BStr), In] ref string pbstrValue, [In] int lNewRecord);

	/// <summary>
	/// Here the field name arrives by value, as a BSTR with no ref, so a handler cannot replace it.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IInputFormCtrlEvents_DataChangedEventHandler([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTable, [MarshalAs(UnmanagedType.BStr), In] string bstrDatabaseField, int lRecordIndex);

	/// <summary>
	/// Marked [In, Out]: marshalling copies this reference both ways, so an InputForm the handler
	/// stores travels back to the caller.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IInputFormCtrlEvents_GetParentInputFormEventHandler([MarshalAs(UnmanagedType.Interface), In, Out] ref InputForm ppiinputform);

	/// <summary>
	/// Same parameters as the StartSpatialEdit handler, raised through the InputFormCtrl event set
	/// instead of the data-forms one.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler([In] bool bOffsetInsert, [In] bool bCableLocInsert, [In] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecordIndex, [MarshalAs(UnmanagedType.Interface), In] LorreDex.Measure pimeasure, [MarshalAs(UnmanagedType.IUnknown), In] object piunkCableLocPoint, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);

	/// <summary>
	/// Same signature as the StartOffsetMeasurement handler, for the InputFormCtrl event set.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler([In] int lMeasurementType, [MarshalAs(UnmanagedType.Interface), In] IInputFormCtrlCallback piinputformctrlcallback);

	/// <summary>
	/// ComEventInterface ties these events to the _IDataFormsEvents source interface and to the
	/// provider class that the runtime creates with the COM object to handle adds and removes.
	/// </summary>
	[ComEventInterface(typeof(_IDataFormsEvents), typeof(_IDataFormsEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IDataFormsEvents_Event
	{
		/// <summary>
		/// Eight events, each matching one method of the sink helper and one event of the provider
		/// below.
		/// </summary>
		event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed;
		event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit;
		event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed;
		event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement;
		event _IDataFormsEvents_SelectAOIEventHandler SelectAOI;
		event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed;
		event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms;
		event _IDataFormsEvents_GetKeyEventHandler GetKey;
	}

	/// <summary>
	/// Same wiring for the six InputFormCtrl events, with _IInputFormCtrlEvents_EventProvider as
	/// the provider.
	/// </summary>
	[ComEventInterface(typeof(_IInputFormCtrlEvents), typeof(_IInputFormCtrlEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
	public interface _IInputFormCtrlEvents_Event
	{
		event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
		event _IInputFormCtrlEvents_OKDataEventHandler OKData;
		event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
		event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
		event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
		event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
	}

	public partial class DataFormsClass
	{
		/// <summary>
		/// These extern events have no C# body; each repeats one member of _IDataFormsEvents_Event
		/// by name and handler type, in the same order.
		/// </summary>
		public virtual extern event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed;
		public virtual extern event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit;
		public virtual extern event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed;
		public virtual extern event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement;
		public virtual extern event _IDataFormsEvents_SelectAOIEventHandler SelectAOI;
		public virtual extern event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed;
		public virtual extern event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms;
		public virtual extern event _IDataFormsEvents_GetKeyEventHandler GetKey;
	}

	public partial class InputFormClass
	{
		/// <summary>
		/// InputFormClass, MultilayerSummaryFormClass and SummaryFormClass declare the same eight
		/// events as DataFormsClass, matching the event set their interfaces share.
		/// </summary>
		public virtual extern event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed;
		public virtual extern event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit;
		public virtual extern event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed;
		public virtual extern event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement;
		public virtual extern event _IDataFormsEvents_SelectAOIEventHandler SelectAOI;
		public virtual extern event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed;
		public virtual extern event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms;
		public virtual extern event _IDataFormsEvents_GetKeyEventHandler GetKey;
	}

	public partial class MultilayerSummaryFormClass
	{
		public virtual extern event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed;
		public virtual extern event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit;
		public virtual extern event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed;
		public virtual extern event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement;
		public virtual extern event _IDataFormsEvents_SelectAOIEventHandler SelectAOI;
		public virtual extern event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed;
		public virtual extern event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms;
		public virtual extern event _IDataFormsEvents_GetKeyEventHandler GetKey;
	}

	public partial class SummaryFormClass
	{
		public virtual extern event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed;
		public virtual extern event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit;
		public virtual extern event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed;
		public virtual extern event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement;
		public virtual extern event _IDataFormsEvents_SelectAOIEventHandler SelectAOI;
		public virtual extern event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed;
		public virtual extern event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms;
		public virtual extern event _IDataFormsEvents_GetKeyEventHandler GetKey;
	}

	public partial class InputFormCtrlClass
	{
		/// <summary>
		/// DispId 2 is the dispatch id used when the property is reached late-bound through
		/// IDispatch; InternalCall on each accessor means the runtime provides its body.
		/// </summary>
		[DispId(2)]
		public virtual extern bool AveragingInProgress { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }

		/// <summary>
		/// The six events repeat _IInputFormCtrlEvents_Event member for member.
		/// </summary>
		public virtual extern event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
		public virtual extern event _IInputFormCtrlEvents_OKDataEventHandler OKData;
		public virtual extern event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
		public virtual extern event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
		public virtual extern event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
		public virtual extern event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
	}

	/// <summary>
	/// Implements the _IDataFormsEvents source interface so it can be passed to Advise;
	/// ClassInterfaceType.None gives COM no class interface, only that one.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IDataFormsEvents_SinkHelper : _IDataFormsEvents
	{
		/// <summary>
		/// One slot per event; a sink made by the provider fills exactly one of them and leaves the
		/// rest null.
		/// </summary>
		public _IDataFormsEvents_DataFormClosedEventHandler m_DataFormClosedDelegate;
		public _IDataFormsEvents_StartSpatialEditEventHandler m_StartSpatialEditDelegate;
		public _IDataFormsEvents_SummaryFormClosedEventHandler m_SummaryFormClosedDelegate;
		public _IDataFormsEvents_StartOffsetMeasurementEventHandler m_StartOffsetMeasurementDelegate;
		public _IDataFormsEvents_SelectAOIEventHandler m_SelectAOIDelegate;
		public _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler m_MultilayerSummaryFormClosedDelegate;
		public _IDataFormsEvents_TableDataFormsEventHandler m_TableDataFormsDelegate;
		public _IDataFormsEvents_GetKeyEventHandler m_GetKeyDelegate;
		/// <summary>
		/// The cookie Advise returned for this sink, which Unadvise needs to disconnect it.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Internal, so code outside this assembly cannot create a sink.
		/// </summary>
		internal _IDataFormsEvents_SinkHelper() { }

		/// <summary>
		/// A source calls each advised sink for each event it fires; every method here forwards
		/// only when its slot is set and otherwise returns at once, so sinks made for other events
		/// do nothing.
		/// </summary>
		public void DataFormClosed(ref bool pbCancelClose, bool bOKExit, CloseFormCallback picloseformcallback)
		{
			// pbCancelClose goes to the handler by reference, so a value it assigns leaves this
			// method through the same parameter.
			if (m_DataFormClosedDelegate != null)
				m_DataFormClosedDelegate(ref pbCancelClose, bOKExit, picloseformcallback);
		}

		public void StartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, IInputFormCtrlCallback piinputformctrlcallback)
		{
			if (m_StartSpatialEditDelegate != null)
				m_StartSpatialEditDelegate(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
		}

		public void SummaryFormClosed(ref bool pbCancelClose, int oh_pdbtable, int lRecord, SD_EXIT SD_EXIT, CloseFormCallback picloseformcallback)
		{
			if (m_SummaryFormClosedDelegate != null)
				m_SummaryFormClosedDelegate(ref pbCancelClose, oh_pdbtable, lRecord, SD_EXIT, picloseformcallback);
		}

		public void StartOffsetMeasurement(int lMeasurementType, IInputFormCtrlCallback piinputformctrlcallback)
		{
			if (m_StartOffsetMeasurementDelegate != null)
				m_StartOffsetMeasurementDelegate(lMeasurementType, piinputformctrlcallback);
		}

		public void SelectAOI()
		{
			if (m_SelectAOIDelegate != null)
				m_SelectAOIDelegate();
		}

		public void MultilayerSummaryFormClosed(ref bool pbCancelClose, int oh_pdbtable, int lRecord, SD_EXIT SD_EXIT, CloseFormCallback picloseformcallback)
		{
			if (m_MultilayerSummaryFormClosedDelegate != null)
				m_MultilayerSummaryFormClosedDelegate(ref pbCancelClose, oh_pdbtable, lRecord, SD_EXIT, picloseformcallback);
		}

		/// <summary>
		/// ppidataforms is forwarded by reference, so a DataForms the handler assigns is what the
		/// caller sees afterwards.
		/// </summary>
		public void TableDataForms(int oh_pdbtable, ref DataForms ppidataforms)
		{
			if (m_TableDataFormsDelegate != null)
				m_TableDataFormsDelegate(oh_pdbtable, ref ppidataforms);
		}

		/// <summary>
		/// Both strings are forwarded by reference, so replacements made by the handler come back
		/// out of this method.
		/// </summary>
		public void GetKey(ref string pbstrAttribute, ref string pbstrValue, int lNewRecord)
		{
			if (m_GetKeyDelegate != null)
				m_GetKeyDelegate(ref pbstrAttribute, ref pbstrValue, lNewRecord);
		}
	}

	/// <summary>
	/// Same shape as _IDataFormsEvents_SinkHelper, for the _IInputFormCtrlEvents source interface
	/// and its six events.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IInputFormCtrlEvents_SinkHelper : _IInputFormCtrlEvents
	{
		public _IInputFormCtrlEvents_DataChangedEventHandler m_DataChangedDelegate;
		public _IInputFormCtrlEvents_OKDataEventHandler m_OKDataDelegate;
		public _IInputFormCtrlEvents_TabChangedEventHandler m_TabChangedDelegate;
		public _IInputFormCtrlEvents_GetParentInputFormEventHandler m_GetParentInputFormDelegate;
		public _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler m_InputCtrlStartSpatialEditDelegate;
		public _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler m_InputCtrlStartOffsetMeasurementDelegate;
		public int m_dwCookie;

		internal _IInputFormCtrlEvents_SinkHelper() { }

		public void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
		{
			if (m_DataChangedDelegate != null)
				m_DataChangedDelegate(ohTable, bstrDatabaseField, lRecordIndex);
		}

		/// <summary>
		/// pbInvalidArg is passed through by reference, so a handler's assignment reaches the
		/// caller of OKData.
		/// </summary>
		public void OKData(ref bool pbInvalidArg)
		{
			if (m_OKDataDelegate != null)
				m_OKDataDelegate(ref pbInvalidArg);
		}

		/// <summary>
		/// The tab index arrives as a 16-bit short and is passed on unchanged.
		/// </summary>
		public void TabChanged(short sIndex)
		{
			if (m_TabChangedDelegate != null)
				m_TabChangedDelegate(sIndex);
		}

		/// <summary>
		/// A handler may assign ppiinputform; the ref parameter carries that assignment back out.
		/// </summary>
		public void GetParentInputForm(ref InputForm ppiinputform)
		{
			if (m_GetParentInputFormDelegate != null)
				m_GetParentInputFormDelegate(ref ppiinputform);
		}

		public void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, LorreDex.Measure pimeasure, object piunkCableLocPoint, IInputFormCtrlCallback piinputformctrlcallback)
		{
			if (m_InputCtrlStartSpatialEditDelegate != null)
				m_InputCtrlStartSpatialEditDelegate(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
		}

		public void InputCtrlStartOffsetMeasurement(int lMeasurementType, IInputFormCtrlCallback piinputformctrlcallback)
		{
			if (m_InputCtrlStartOffsetMeasurementDelegate != null)
				m_InputCtrlStartOffsetMeasurementDelegate(lMeasurementType, piinputformctrlcallback);
		}
	}

	/// <summary>
	/// Connects managed handlers to the COM object's _IDataFormsEvents connection point: one sink and one
	/// Advise cookie per added handler; the connection point is released with the last handler.
	/// </summary>
	internal sealed class _IDataFormsEvents_EventProvider : _IDataFormsEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once in the constructor and used only to look up the connection point.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Sinks currently advised, in the order they were added; null until the first Add and
		/// again after Dispose.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null before the first handler and after Dispose; Add uses that to look the connection
		/// point up again on demand.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// container must be the COM object and implement IConnectionPointContainer, or the cast
		/// throws InvalidCastException.
		/// </summary>
		public _IDataFormsEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		private void Add(_IDataFormsEvents_SinkHelper sink)
		{
			// lock(this) serialises Add, Remove and Dispose, so the connection point cannot be
			// released while a sink is being advised on it.
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Guid iid = typeof(_IDataFormsEvents).GUID;
					// Looked up by the IID of _IDataFormsEvents, the interface every sink
					// implements.
					m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);
					m_aEventSinkHelpers = new ArrayList();
				}
				int cookie;
				// Advise runs before the sink is listed: if it throws, the list never holds a
				// cookie that Advise did not issue.
				m_ConnectionPoint.Advise(sink, out cookie);
				sink.m_dwCookie = cookie;
				m_aEventSinkHelpers.Add(sink);
			}
		}

		// Removes the first sink holding an equal handler; a handler added twice needs two removes.
		private void Remove(Func<_IDataFormsEvents_SinkHelper, Delegate> handlerOf, Delegate handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				foreach (_IDataFormsEvents_SinkHelper sink in m_aEventSinkHelpers)
				{
					// The null test skips sinks made for other events; Delegate.Equals matches
					// equal target and method, not only the same delegate instance.
					if (handlerOf(sink) == null || !handlerOf(sink).Equals(handler))
						continue;
					// The loop must end after this change, since an ArrayList enumerator throws if
					// moved on after its list changes; hence the return below.
					m_aEventSinkHelpers.Remove(sink);
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
					// Dispose takes the same lock again, which Monitor allows on the same thread;
					// it then releases the connection point and nulls both fields.
					if (m_aEventSinkHelpers.Count == 0)
						Dispose();
					return;
				}
			}
		}

		public event _IDataFormsEvents_DataFormClosedEventHandler DataFormClosed
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_DataFormClosedDelegate = value }); }
			// Each lambda picks the slot that the matching add filled, so removal only matches
			// sinks made for this event.
			remove { Remove(sink => sink.m_DataFormClosedDelegate, value); }
		}

		public event _IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_StartSpatialEditDelegate = value }); }
			remove { Remove(sink => sink.m_StartSpatialEditDelegate, value); }
		}

		public event _IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_SummaryFormClosedDelegate = value }); }
			remove { Remove(sink => sink.m_SummaryFormClosedDelegate, value); }
		}

		public event _IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_StartOffsetMeasurementDelegate = value }); }
			remove { Remove(sink => sink.m_StartOffsetMeasurementDelegate, value); }
		}

		public event _IDataFormsEvents_SelectAOIEventHandler SelectAOI
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_SelectAOIDelegate = value }); }
			remove { Remove(sink => sink.m_SelectAOIDelegate, value); }
		}

		public event _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_MultilayerSummaryFormClosedDelegate = value }); }
			remove { Remove(sink => sink.m_MultilayerSummaryFormClosedDelegate, value); }
		}

		public event _IDataFormsEvents_TableDataFormsEventHandler TableDataForms
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_TableDataFormsDelegate = value }); }
			remove { Remove(sink => sink.m_TableDataFormsDelegate, value); }
		}

		public event _IDataFormsEvents_GetKeyEventHandler GetKey
		{
			add { Add(new _IDataFormsEvents_SinkHelper { m_GetKeyDelegate = value }); }
			remove { Remove(sink => sink.m_GetKeyDelegate, value); }
		}

		public void Dispose()
		{
			// A second call, or a call after Remove has emptied the list, stops at the null check
			// below.
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IDataFormsEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				// Releasing the connection point's runtime wrapper drops its COM reference now
				// instead of at finalization.
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				// Nulling both fields lets a later Add start over with a fresh connection point
				// and list.
				m_aEventSinkHelpers = null;
			}
		}
	}

	// The provider's add_X/remove_X methods as C# events.
	internal sealed partial class _IInputFormCtrlEvents_EventProvider
	{
		/// <summary>
		/// Explicit implementations: these events are reachable only through an
		/// _IInputFormCtrlEvents_Event reference, not as members of the provider itself.
		/// </summary>
		event _IInputFormCtrlEvents_DataChangedEventHandler _IInputFormCtrlEvents_Event.DataChanged { add { add_DataChanged(value); } remove { remove_DataChanged(value); } }
		event _IInputFormCtrlEvents_OKDataEventHandler _IInputFormCtrlEvents_Event.OKData { add { add_OKData(value); } remove { remove_OKData(value); } }
		event _IInputFormCtrlEvents_TabChangedEventHandler _IInputFormCtrlEvents_Event.TabChanged { add { add_TabChanged(value); } remove { remove_TabChanged(value); } }
		event _IInputFormCtrlEvents_GetParentInputFormEventHandler _IInputFormCtrlEvents_Event.GetParentInputForm { add { add_GetParentInputForm(value); } remove { remove_GetParentInputForm(value); } }
		event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler _IInputFormCtrlEvents_Event.InputCtrlStartSpatialEdit { add { add_InputCtrlStartSpatialEdit(value); } remove { remove_InputCtrlStartSpatialEdit(value); } }
		/// <summary>
		/// InputCtrlStartOffsetMeasurement follows the same pattern, passing each handler to its
		/// add_ and remove_ method unchanged.
		/// </summary>
		event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler _IInputFormCtrlEvents_Event.InputCtrlStartOffsetMeasurement { add { add_InputCtrlStartOffsetMeasurement(value); } remove { remove_InputCtrlStartOffsetMeasurement(value); } }
	}
}
