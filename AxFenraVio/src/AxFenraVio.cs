/*
 * Wraps two COM controls for use as Windows Forms controls through AxHost, and provides sink
 * classes that turn the controls' COM event callbacks into .NET events. AxHost first calls
 * AttachInterfaces, which casts the created control to its interface and stores it in ocx. It then
 * calls CreateSink, which connects a multicaster to the control's _IInputFormCtrlEvents connection
 * point. Each COM callback reaches a multicaster method, which packs the arguments into an
 * event-args object and passes it to the host's internal Raise method. That method invokes any
 * handlers subscribed to the matching public event. For ref parameters, the value left in the args
 * object is copied back to the COM caller.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LorreDex;
using FenraVio;
using GalsaTor;

namespace AxFenraVio
{
	/// <summary>
	/// COM event sink for an AxTextCtrl host. With ClassInterfaceType.None, COM sees only the
	/// _IInputFormCtrlEvents interface it implements. Each callback forwards to the parent's
	/// matching Raise method and passes the parent, not the sink, as sender.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxTextCtrlEventMulticaster : _IInputFormCtrlEvents
	{
		/// <summary>
		/// Host whose events receive the forwarded callbacks; set once in the constructor.
		/// </summary>
		private AxTextCtrl parent;

		public AxTextCtrlEventMulticaster(AxTextCtrl parent)
		{
			this.parent = parent;
		}

		public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
		{
			_IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
			this.parent.RaiseOnDataChanged(this.parent, e);
		}

		/// <summary>
		/// Handlers can change e.pbInvalidArg, and the value is copied back into the ref parameter
		/// for the COM caller. Example: the control passes false and a handler sets e.pbInvalidArg
		/// to true, so the control receives true. With no handlers the incoming value comes back
		/// unchanged.
		/// </summary>
		public virtual void OKData(ref bool pbInvalidArg)
		{
			_IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
			this.parent.RaiseOnOKData(this.parent, e);
			pbInvalidArg = e.pbInvalidArg;
		}

		public virtual void TabChanged(short sIndex)
		{
			_IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
			this.parent.RaiseOnTabChanged(this.parent, e);
		}

		/// <summary>
		/// Handlers may replace e.ppiinputform, and whatever the args hold after they run is
		/// written back to the caller's ref parameter.
		/// </summary>
		public virtual void GetParentInputForm(ref InputForm ppiinputform)
		{
			_IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
			this.parent.RaiseOnGetParentInputForm(this.parent, e);
			ppiinputform = e.ppiinputform;
		}

		/// <summary>
		/// All seven arguments, including the callback interface, are passed through as given, and
		/// nothing is copied back.
		/// </summary>
		public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, IInputFormCtrlCallback piinputformctrlcallback)
		{
			_IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
			this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
		}

		public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, IInputFormCtrlCallback piinputformctrlcallback)
		{
			_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
			this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
		}
	}

	/// <summary>
	/// Hosts the COM control with this CLSID. The designer treats DataChanged as its default event.
	/// </summary>
	[AxHost.ClsidAttribute("{6d37f032-6a82-4245-95d8-7c97bc9022ce}")]
	[DesignTimeVisible(true)]
	[DefaultEvent("DataChanged")]
	public class AxEditCtrl : AxHost
	{
		/// <summary>
		/// Typed interface to the hosted control. It stays null until AttachInterfaces succeeds,
		/// and every member that calls into the control checks it first.
		/// </summary>
		private IEditCtrl ocx;

		/// <summary>
		/// Sink object passed to the connection point in CreateSink; this field holds a reference
		/// to it alongside the cookie.
		/// </summary>
		private AxEditCtrlEventMulticaster eventMulticaster;

		/// <summary>
		/// Connection made by CreateSink; DetachSink uses it to disconnect the sink.
		/// </summary>
		private ConnectionPointCookie cookie;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(2)]
		public virtual IInputControl InputControl
		{
			get
			{
				// Reading this before the control is attached, or after the cast in
				// AttachInterfaces failed, throws instead of returning null.
				if (this.ocx == null)
					throw new InvalidActiveXStateException("InputControl", ActiveXInvokeKind.PropertyGet);
				return this.ocx.@InputControl;
			}
		}

		/// <summary>
		/// Backing delegate for DataChanged; null while nobody is subscribed.
		/// </summary>
		private _IInputFormCtrlEvents_DataChangedEventHandler DataChangedEvent;

		public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged
		{
			add
			{
				// Lock-free add: combine with a snapshot, then store only if the field still
				// equals that snapshot. Example: the field holds A and this thread adds B, but
				// another thread stores AC first. CompareExchange then returns AC, which is not
				// the snapshot A, so the loop retries and stores ACB.
				_IInputFormCtrlEvents_DataChangedEventHandler current = this.DataChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref DataChangedEvent, (_IInputFormCtrlEvents_DataChangedEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				// Lock-free remove using the same retry loop. Delegate.Remove returns the list
				// unchanged if value is not subscribed, and returns null when the last handler is
				// removed.
				_IInputFormCtrlEvents_DataChangedEventHandler current = this.DataChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref DataChangedEvent, (_IInputFormCtrlEvents_DataChangedEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// Backing delegate for OKData; add and remove use the same compare-and-swap loop as
		/// DataChanged.
		/// </summary>
		private _IInputFormCtrlEvents_OKDataEventHandler OKDataEvent;

		public event _IInputFormCtrlEvents_OKDataEventHandler OKData
		{
			add
			{
				_IInputFormCtrlEvents_OKDataEventHandler current = this.OKDataEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref OKDataEvent, (_IInputFormCtrlEvents_OKDataEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_OKDataEventHandler current = this.OKDataEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref OKDataEvent, (_IInputFormCtrlEvents_OKDataEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// Backing delegate for TabChanged, updated by the same retry loop.
		/// </summary>
		private _IInputFormCtrlEvents_TabChangedEventHandler TabChangedEvent;

		public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged
		{
			add
			{
				_IInputFormCtrlEvents_TabChangedEventHandler current = this.TabChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref TabChangedEvent, (_IInputFormCtrlEvents_TabChangedEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_TabChangedEventHandler current = this.TabChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref TabChangedEvent, (_IInputFormCtrlEvents_TabChangedEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// Backing delegate for GetParentInputForm, updated by the same retry loop.
		/// </summary>
		private _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputFormEvent;

		public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm
		{
			add
			{
				_IInputFormCtrlEvents_GetParentInputFormEventHandler current = this.GetParentInputFormEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref GetParentInputFormEvent, (_IInputFormCtrlEvents_GetParentInputFormEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_GetParentInputFormEventHandler current = this.GetParentInputFormEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref GetParentInputFormEvent, (_IInputFormCtrlEvents_GetParentInputFormEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// Backing delegate for InputCtrlStartSpatialEdit, updated by the same retry loop.
		/// </summary>
		private _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEditEvent;

		public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit
		{
			add
			{
				_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler current = this.InputCtrlStartSpatialEditEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartSpatialEditEvent, (_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler current = this.InputCtrlStartSpatialEditEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartSpatialEditEvent, (_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// Backing delegate for InputCtrlStartOffsetMeasurement, updated by the same retry loop.
		/// </summary>
		private _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurementEvent;

		public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement
		{
			add
			{
				_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler current = this.InputCtrlStartOffsetMeasurementEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartOffsetMeasurementEvent, (_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler current = this.InputCtrlStartOffsetMeasurementEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartOffsetMeasurementEvent, (_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// AxHost uses this CLSID string to create the COM control; it matches the ClsidAttribute
		/// on the class.
		/// </summary>
		public AxEditCtrl() : base("6d37f032-6a82-4245-95d8-7c97bc9022ce")
		{
		}

		/// <summary>
		/// Passes all six arguments to the control in the same order. It throws
		/// InvalidActiveXStateException if the interface was never obtained.
		/// </summary>
		public virtual void Init(int oh_hwndMap, int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, IInputControl piinputcontrol)
		{
			if (this.ocx == null)
				throw new InvalidActiveXStateException("Init", ActiveXInvokeKind.MethodInvoke);
			this.ocx.Init(oh_hwndMap, pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
		}

		/// <summary>
		/// Builds the sink and subscribes it to the control's _IInputFormCtrlEvents. Any exception
		/// is swallowed, and the control then works without raising events. This relies on
		/// AttachInterfaces having set ocx first.
		/// </summary>
		protected override void CreateSink()
		{
			try {
				this.eventMulticaster = new AxEditCtrlEventMulticaster(this);
				this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IInputFormCtrlEvents));
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Disconnects the sink from the control. If CreateSink never stored a cookie, the
		/// resulting exception is caught, so detaching does not throw.
		/// </summary>
		protected override void DetachSink()
		{
			try {
				this.cookie.Disconnect();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Casts the AxHost-created object to IEditCtrl. If the cast throws, the exception is
		/// caught and ocx stays null, so InputControl and Init later throw
		/// InvalidActiveXStateException.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try {
				this.ocx = (IEditCtrl) this.GetOcx();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Called by the multicaster. With no subscribers it does nothing, and the args object
		/// keeps the values it was built with.
		/// </summary>
		internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
		{
			if (this.DataChangedEvent != null) {
				this.DataChangedEvent(sender, e);
			}
		}

		/// <summary>
		/// Handlers run in subscription order and share one args object, so the last one to set
		/// pbInvalidArg decides the value sent back.
		/// </summary>
		internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e)
		{
			if (this.OKDataEvent != null) {
				this.OKDataEvent(sender, e);
			}
		}

		/// <summary>
		/// Invokes TabChanged handlers if any are subscribed.
		/// </summary>
		internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e)
		{
			if (this.TabChangedEvent != null) {
				this.TabChangedEvent(sender, e);
			}
		}

		/// <summary>
		/// As with OKData, all handlers share one args object, so the last assignment to
		/// ppiinputform is the one returned.
		/// </summary>
		internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e)
		{
			if (this.GetParentInputFormEvent != null) {
				this.GetParentInputFormEvent(sender, e);
			}
		}

		/// <summary>
		/// Invokes spatial-edit handlers if any are subscribed; the args object is not read
		/// afterward.
		/// </summary>
		internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e)
		{
			if (this.InputCtrlStartSpatialEditEvent != null) {
				this.InputCtrlStartSpatialEditEvent(sender, e);
			}
		}

		/// <summary>
		/// Invokes offset-measurement handlers if any are subscribed; the args object is not read
		/// afterward.
		/// </summary>
		internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e)
		{
			if (this.InputCtrlStartOffsetMeasurementEvent != null) {
				this.InputCtrlStartOffsetMeasurementEvent(sender, e);
			}
		}
	}

	/// <summary>
	/// Sink for AxEditCtrl: the same forwarding as the AxTextCtrl sink, but aimed at an AxEditCtrl
	/// parent.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxEditCtrlEventMulticaster : _IInputFormCtrlEvents
	{
		/// <summary>
		/// Host that receives every forwarded callback.
		/// </summary>
		private AxEditCtrl parent;

		public AxEditCtrlEventMulticaster(AxEditCtrl parent)
		{
			this.parent = parent;
		}

		public virtual void DataChanged(int ohTable, string bstrDatabaseField, int lRecordIndex)
		{
			_IInputFormCtrlEvents_DataChangedEvent e = new _IInputFormCtrlEvents_DataChangedEvent(ohTable, bstrDatabaseField, lRecordIndex);
			this.parent.RaiseOnDataChanged(this.parent, e);
		}

		/// <summary>
		/// The ref flag makes a round trip: it is copied into the args, exposed to handlers, and
		/// written back to the COM caller.
		/// </summary>
		public virtual void OKData(ref bool pbInvalidArg)
		{
			_IInputFormCtrlEvents_OKDataEvent e = new _IInputFormCtrlEvents_OKDataEvent(pbInvalidArg);
			this.parent.RaiseOnOKData(this.parent, e);
			pbInvalidArg = e.pbInvalidArg;
		}

		public virtual void TabChanged(short sIndex)
		{
			_IInputFormCtrlEvents_TabChangedEvent e = new _IInputFormCtrlEvents_TabChangedEvent(sIndex);
			this.parent.RaiseOnTabChanged(this.parent, e);
		}

		/// <summary>
		/// The form reference is copied back from the args after the handlers return.
		/// </summary>
		public virtual void GetParentInputForm(ref InputForm ppiinputform)
		{
			_IInputFormCtrlEvents_GetParentInputFormEvent e = new _IInputFormCtrlEvents_GetParentInputFormEvent(ppiinputform);
			this.parent.RaiseOnGetParentInputForm(this.parent, e);
			ppiinputform = e.ppiinputform;
		}

		/// <summary>
		/// Arguments are forwarded unchanged; no ref parameters, so nothing flows back.
		/// </summary>
		public virtual void InputCtrlStartSpatialEdit(bool bOffsetInsert, bool bCableLocInsert, int oh_pdbtable, int lRecordIndex, Measure pimeasure, object piunkCableLocPoint, IInputFormCtrlCallback piinputformctrlcallback)
		{
			_IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e = new _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent(bOffsetInsert, bCableLocInsert, oh_pdbtable, lRecordIndex, pimeasure, piunkCableLocPoint, piinputformctrlcallback);
			this.parent.RaiseOnInputCtrlStartSpatialEdit(this.parent, e);
		}

		public virtual void InputCtrlStartOffsetMeasurement(int lMeasurementType, IInputFormCtrlCallback piinputformctrlcallback)
		{
			_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e = new _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent(lMeasurementType, piinputformctrlcallback);
			this.parent.RaiseOnInputCtrlStartOffsetMeasurement(this.parent, e);
		}
	}

	/// <summary>
	/// Hosts a second COM control with its own CLSID. It has the same events, sink lifecycle and
	/// null checks as AxEditCtrl, but its Init has no leading map argument.
	/// </summary>
	[DefaultEvent("DataChanged")]
	[AxHost.ClsidAttribute("{e1fd1f3b-a93f-4be6-8520-b6f5802a205d}")]
	[DesignTimeVisible(true)]
	public class AxASTMF2897DecoderCtrl : AxHost
	{
		/// <summary>
		/// Null until AttachInterfaces casts the control to IASTMF2897DecoderCtrl; checked by
		/// InputControl and Init.
		/// </summary>
		private IASTMF2897DecoderCtrl ocx;

		/// <summary>
		/// Sink instance created in CreateSink and referenced here alongside the cookie.
		/// </summary>
		private AxASTMF2897DecoderCtrlEventMulticaster eventMulticaster;

		/// <summary>
		/// Connection handle stored by CreateSink and released in DetachSink.
		/// </summary>
		private ConnectionPointCookie cookie;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DispId(2)]
		public virtual IInputControl InputControl
		{
			get
			{
				// Throws InvalidActiveXStateException rather than returning null when the
				// interface is missing.
				if (this.ocx == null)
					throw new InvalidActiveXStateException("InputControl", ActiveXInvokeKind.PropertyGet);
				return this.ocx.@InputControl;
			}
		}

		private _IInputFormCtrlEvents_DataChangedEventHandler DataChangedEvent;

		public event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged
		{
			add
			{
				// Same compare-and-swap retry as in AxEditCtrl. A concurrent change makes
				// CompareExchange return a different list, and the combine is redone on that list.
				_IInputFormCtrlEvents_DataChangedEventHandler current = this.DataChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref DataChangedEvent, (_IInputFormCtrlEvents_DataChangedEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_DataChangedEventHandler current = this.DataChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref DataChangedEvent, (_IInputFormCtrlEvents_DataChangedEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// OKData backing delegate, guarded by the same retry loops.
		/// </summary>
		private _IInputFormCtrlEvents_OKDataEventHandler OKDataEvent;

		public event _IInputFormCtrlEvents_OKDataEventHandler OKData
		{
			add
			{
				_IInputFormCtrlEvents_OKDataEventHandler current = this.OKDataEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref OKDataEvent, (_IInputFormCtrlEvents_OKDataEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_OKDataEventHandler current = this.OKDataEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref OKDataEvent, (_IInputFormCtrlEvents_OKDataEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		private _IInputFormCtrlEvents_TabChangedEventHandler TabChangedEvent;

		public event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged
		{
			add
			{
				_IInputFormCtrlEvents_TabChangedEventHandler current = this.TabChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref TabChangedEvent, (_IInputFormCtrlEvents_TabChangedEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_TabChangedEventHandler current = this.TabChangedEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref TabChangedEvent, (_IInputFormCtrlEvents_TabChangedEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		/// <summary>
		/// GetParentInputForm backing delegate; its handlers decide the form passed back to the
		/// control.
		/// </summary>
		private _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputFormEvent;

		public event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm
		{
			add
			{
				_IInputFormCtrlEvents_GetParentInputFormEventHandler current = this.GetParentInputFormEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref GetParentInputFormEvent, (_IInputFormCtrlEvents_GetParentInputFormEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_GetParentInputFormEventHandler current = this.GetParentInputFormEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref GetParentInputFormEvent, (_IInputFormCtrlEvents_GetParentInputFormEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		private _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEditEvent;

		public event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit
		{
			add
			{
				_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler current = this.InputCtrlStartSpatialEditEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartSpatialEditEvent, (_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler current = this.InputCtrlStartSpatialEditEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartSpatialEditEvent, (_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		private _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurementEvent;

		public event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement
		{
			add
			{
				_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler current = this.InputCtrlStartOffsetMeasurementEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartOffsetMeasurementEvent, (_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler) Delegate.Combine(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
			remove
			{
				_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler current = this.InputCtrlStartOffsetMeasurementEvent, snapshot;
				do
				{
					snapshot = current;
					current = Interlocked.CompareExchange(ref InputCtrlStartOffsetMeasurementEvent, (_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler) Delegate.Remove(snapshot, (value)), snapshot);
				}
				while ((object) current != (object) snapshot);
			}
		}

		public AxASTMF2897DecoderCtrl() : base("e1fd1f3b-a93f-4be6-8520-b6f5802a205d")
		{
		}

		/// <summary>
		/// Forwards five arguments, one fewer than AxEditCtrl.Init, in the given order. It throws
		/// if the control interface was never obtained.
		/// </summary>
		public virtual void Init(int pohCurrentTable, int lRecord, int pohScratchpadTable, bool bCreatingNewRecord, IInputControl piinputcontrol)
		{
			if (this.ocx == null)
				throw new InvalidActiveXStateException("Init", ActiveXInvokeKind.MethodInvoke);
			this.ocx.Init(pohCurrentTable, lRecord, pohScratchpadTable, bCreatingNewRecord, piinputcontrol);
		}

		/// <summary>
		/// Connects the decoder's sink. A failure is swallowed, which leaves the cookie null and no
		/// events raised.
		/// </summary>
		protected override void CreateSink()
		{
			try {
				this.eventMulticaster = new AxASTMF2897DecoderCtrlEventMulticaster(this);
				this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IInputFormCtrlEvents));
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Any exception from Disconnect, including one from a missing cookie, is caught here.
		/// </summary>
		protected override void DetachSink()
		{
			try {
				this.cookie.Disconnect();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// A failed cast is swallowed and leaves ocx null for later checks.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try {
				this.ocx = (IASTMF2897DecoderCtrl) this.GetOcx();
			} catch (Exception) {
			}
		}

		internal void RaiseOnDataChanged(object sender, _IInputFormCtrlEvents_DataChangedEvent e)
		{
			if (this.DataChangedEvent != null) {
				this.DataChangedEvent(sender, e);
			}
		}

		/// <summary>
		/// Handlers share one args object, and the multicaster reads pbInvalidArg back after this
		/// returns.
		/// </summary>
		internal void RaiseOnOKData(object sender, _IInputFormCtrlEvents_OKDataEvent e)
		{
			if (this.OKDataEvent != null) {
				this.OKDataEvent(sender, e);
			}
		}

		internal void RaiseOnTabChanged(object sender, _IInputFormCtrlEvents_TabChangedEvent e)
		{
			if (this.TabChangedEvent != null) {
				this.TabChangedEvent(sender, e);
			}
		}

		internal void RaiseOnGetParentInputForm(object sender, _IInputFormCtrlEvents_GetParentInputFormEvent e)
		{
			if (this.GetParentInputFormEvent != null) {
				this.GetParentInputFormEvent(sender, e);
			}
		}

		internal void RaiseOnInputCtrlStartSpatialEdit(object sender, _IInputFormCtrlEvents_InputCtrlStartSpatialEditEvent e)
		{
			if (this.InputCtrlStartSpatialEditEvent != null) {
				this.InputCtrlStartSpatialEditEvent(sender, e);
			}
		}

		internal void RaiseOnInputCtrlStartOffsetMeasurement(object sender, _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEvent e)
		{
			if (this.InputCtrlStartOffsetMeasurementEvent != null) {
				this.InputCtrlStartOffsetMeasurementEvent(sender, e);
			}
		}
	}
}
