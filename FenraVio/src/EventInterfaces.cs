// Added: the event types that tlbimp writes for the FenraVio type library and that are defined
// nowhere else in the repo (source interfaces, their _Event interfaces and the event delegates).
// The dispinterface IIDs are the ones the event providers in this folder ask FindConnectionPoint for.
// FenraVio coclasses raise GalsaTor._IInputFormCtrlEvents and _IDataFormsEvents; tlbimp writes their
// helpers (delegates, _Event interfaces, providers, sink helpers) into this assembly, here in the
// FenraVio namespace as the existing providers and sink helpers are.
namespace FenraVio
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares the COM event plumbing of the FenraVio types: dispinterface source interfaces, the
    /// _Event interfaces that tie each source to a provider, the handler delegates, and the release
    /// step the providers share. When code adds or removes a handler on an _Event interface, the
    /// runtime routes the call to the provider type named in that interface's ComEventInterface
    /// attribute. EventSinks.Release later unadvises each held sink by its cookie and lets go of
    /// the connection point. Each provider partial class at the end supplies ReleaseEventSinks by
    /// handing its own connection point, sink list and a cookie reader to that one helper.
    /// </summary>
    [ComImport, Guid("675A2B50-FE7B-4FF7-A8E3-5EEB09721185"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
    public interface _IInputControlEvents { }

    /// <summary>
    /// Declares no methods, like the other source dispinterfaces here, so it contributes only the
    /// IID that the connection point is looked up by.
    /// </summary>
    [ComImport, Guid("9261D640-70BF-4E6A-BEAD-4D28C6355512"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
    public interface _IInputControlsEvents { }

    [ComImport, Guid("A889E0CD-9A0F-4956-89B7-BA90CBB2F8EF"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
    public interface _ITabEvents { }

    [ComImport, Guid("50F10FF2-E7B2-4F55-A14A-654A3390D05E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
    public interface _IFormTabsEvents { }

    [ComImport, Guid("03B16482-01D4-495D-B931-74F0C9250E08"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
    public interface _IDynamicInputFormEvents { }

    [ComImport, Guid("CEAA9D58-9E61-4A8E-9916-63130DF54AA4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(4096)]
    public interface _IDynamicInputFormsEvents { }

    /// <summary>
    /// An _Event interface with no events, like the five after it, still binds its source to a
    /// provider but offers nothing to subscribe to.
    /// </summary>
    [ComEventInterface(typeof(_IInputControlEvents), typeof(_IInputControlEvents_EventProvider)), TypeLibType(16)]
    public interface _IInputControlEvents_Event { }

    [ComEventInterface(typeof(_IInputControlsEvents), typeof(_IInputControlsEvents_EventProvider)), TypeLibType(16)]
    public interface _IInputControlsEvents_Event { }

    [ComEventInterface(typeof(_ITabEvents), typeof(_ITabEvents_EventProvider)), TypeLibType(16)]
    public interface _ITabEvents_Event { }

    [ComEventInterface(typeof(_IFormTabsEvents), typeof(_IFormTabsEvents_EventProvider)), TypeLibType(16)]
    public interface _IFormTabsEvents_Event { }

    [ComEventInterface(typeof(_IDynamicInputFormEvents), typeof(_IDynamicInputFormEvents_EventProvider)), TypeLibType(16)]
    public interface _IDynamicInputFormEvents_Event { }

    [ComEventInterface(typeof(_IDynamicInputFormsEvents), typeof(_IDynamicInputFormsEvents_EventProvider)), TypeLibType(16)]
    public interface _IDynamicInputFormsEvents_Event { }

    /// <summary>
    /// Adding a handler to any of these four events routes through
    /// _IInputFormDlgEvents_EventProvider, each event with its own delegate type.
    /// </summary>
    [ComEventInterface(typeof(_IInputFormDlgEvents), typeof(_IInputFormDlgEvents_EventProvider)), TypeLibType(16)]
    public interface _IInputFormDlgEvents_Event
    {
        event _IInputFormDlgEvents_NullifySpatialQueriesMessageEventHandler NullifySpatialQueriesMessage;
        event _IInputFormDlgEvents_CloseModelessFormEventHandler CloseModelessForm;
        event _IInputFormDlgEvents_NewEventHandler New;
        event _IInputFormDlgEvents_UpdateCurrentPositionMessageShownEventHandler UpdateCurrentPositionMessageShown;
    }

    /// <summary>
    /// The source interface is GalsaTor._IInputFormCtrlEvents, from outside this namespace, while
    /// the provider is the local _IInputFormCtrlEvents_EventProvider whose ReleaseEventSinks
    /// appears below.
    /// </summary>
    [ComEventInterface(typeof(GalsaTor._IInputFormCtrlEvents), typeof(_IInputFormCtrlEvents_EventProvider)), TypeLibType(16)]
    public interface _IInputFormCtrlEvents_Event
    {
        event _IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        event _IInputFormCtrlEvents_OKDataEventHandler OKData;
        event _IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        event _IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        event _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        event _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    /// <summary>
    /// Adding a handler to any of these eight events goes through _IDataFormsEvents_EventProvider
    /// against the GalsaTor._IDataFormsEvents source.
    /// </summary>
    [ComEventInterface(typeof(GalsaTor._IDataFormsEvents), typeof(_IDataFormsEvents_EventProvider)), TypeLibType(16)]
    public interface _IDataFormsEvents_Event
    {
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
    /// ComVisible(false) keeps each delegate out of what COM sees. Here the table handle is a
    /// 32-bit int and the field name arrives as a BSTR.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IInputFormCtrlEvents_DataChangedEventHandler([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, int lRecordIndex);
    /// <summary>
    /// The form reference is passed in and out by ref, so a handler answers the event by assigning
    /// the parent input form to ppiinputform.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IInputFormCtrlEvents_GetParentInputFormEventHandler([In, Out, MarshalAs(UnmanagedType.Interface)] ref GalsaTor.InputForm ppiinputform);
    /// <summary>
    /// Carries two bools, a table handle, a record index, a LorreDex measure, a cable-location
    /// point as a bare IUnknown object and a callback.
    /// _IDataFormsEvents_StartSpatialEditEventHandler has exactly the same parameter list.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler([In] bool bOffsetInsert, [In] bool bCableLocInsert, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecordIndex, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.Measure pimeasure, [In, MarshalAs(UnmanagedType.IUnknown)] object piunkCableLocPoint, [In, MarshalAs(UnmanagedType.Interface)] GalsaTor.IInputFormCtrlCallback piinputformctrlcallback);
    [ComVisible(false)]
    public delegate void _IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler([In] int lMeasurementType, [In, MarshalAs(UnmanagedType.Interface)] GalsaTor.IInputFormCtrlCallback piinputformctrlcallback);
    /// <summary>
    /// pbCancelClose is passed by ref so a handler can write to it. The form-close callback comes
    /// third.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_DataFormClosedEventHandler([In] ref bool pbCancelClose, [In] bool bOKExit, [In, MarshalAs(UnmanagedType.Interface)] GalsaTor.CloseFormCallback picloseformcallback);
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_StartSpatialEditEventHandler([In] bool bOffsetInsert, [In] bool bCableLocInsert, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecordIndex, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.Measure pimeasure, [In, MarshalAs(UnmanagedType.IUnknown)] object piunkCableLocPoint, [In, MarshalAs(UnmanagedType.Interface)] GalsaTor.IInputFormCtrlCallback piinputformctrlcallback);
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_StartOffsetMeasurementEventHandler([In] int lMeasurementType, [In, MarshalAs(UnmanagedType.Interface)] GalsaTor.IInputFormCtrlCallback piinputformctrlcallback);
    /// <summary>
    /// ppidataforms is by ref, letting a handler hand back a DataForms object for the table whose
    /// handle is oh_pdbtable.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_TableDataFormsEventHandler([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In, MarshalAs(UnmanagedType.Interface)] ref GalsaTor.DataForms ppidataforms);
    /// <summary>
    /// Both strings are BSTRs passed by ref, so a handler can replace either. lNewRecord is a plain
    /// int.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDataFormsEvents_GetKeyEventHandler([In, MarshalAs(UnmanagedType.BStr)] ref string pbstrAttribute, [In, MarshalAs(UnmanagedType.BStr)] ref string pbstrValue, [In] int lNewRecord);

    // The Dispose of these providers (partial classes in FenraVio.cs) calls ReleaseEventSinks, which
    // tlbimp writes as the provider's Finalize: unadvise every sink still held, release the point.
    internal static class EventSinks
    {
        /// <summary>
        /// Takes the provider's fields by ref, so clearing them here clears the provider's own
        /// fields. cookie maps each stored sink helper to the cookie that Unadvise needs for it.
        /// </summary>
        internal static void Release(ref System.Runtime.InteropServices.ComTypes.IConnectionPoint point, ref System.Collections.ArrayList sinks, Func<object, int> cookie)
        {
            // A null point means nothing was connected or a release already ran, since the end of
            // this method nulls it, so a second call does nothing.
            if (point == null) return;
            // An exception from the cookie reader, Unadvise or ReleaseComObject ends the work in
            // the try block and is discarded, so Release itself does not throw.
            try
            {
                // A null sink list goes straight to releasing the point. Otherwise each sink is
                // unadvised with the cookie the delegate reads from it; for example, helpers
                // holding cookies 3 and 7 give Unadvise(3) and then Unadvise(7).
                if (sinks != null)
                    foreach (object sink in sinks)
                        point.Unadvise(cookie(sink));
                // ReleaseComObject drops the runtime wrapper's reference to the connection point
                // after the sinks are off it.
                Marshal.ReleaseComObject(point);
            }
            catch (Exception) { }
            // Both fields are cleared whether or not the try block finished.
            point = null;
            sinks = null;
        }
    }
    internal sealed partial class _IInputControlsEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_IInputControlsEvents_SinkHelper)s).m_dwCookie); } }
    internal sealed partial class _IFormTabsEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_IFormTabsEvents_SinkHelper)s).m_dwCookie); } }
    internal sealed partial class _ITabEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_ITabEvents_SinkHelper)s).m_dwCookie); } }
    internal sealed partial class _IInputControlEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_IInputControlEvents_SinkHelper)s).m_dwCookie); } }
    internal sealed partial class _IDynamicInputFormEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_IDynamicInputFormEvents_SinkHelper)s).m_dwCookie); } }
    internal sealed partial class _IInputFormCtrlEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_IInputFormCtrlEvents_SinkHelper)s).m_dwCookie); } }
    internal sealed partial class _IInputFormDlgEvents_EventProvider { private void ReleaseEventSinks() { EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, s => ((_IInputFormDlgEvents_SinkHelper)s).m_dwCookie); } }
}
