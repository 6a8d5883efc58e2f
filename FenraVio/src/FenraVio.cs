/*
 * Lets .NET code subscribe to events raised by COM objects through the standard connection-point
 * mechanism. Each event provider wraps an object cast to IConnectionPointContainer and finds its
 * connection point lazily in Init. Each subscription creates a new sink helper, registers it with
 * Advise and keeps the returned cookie in that sink. Removing a subscription finds the matching
 * sink, calls Unadvise with its cookie, and releases the connection point once the last sink is
 * gone. Sink helpers implement the COM event interface and forward each incoming call to a stored
 * delegate, or do nothing when that delegate is null.
 */
namespace FenraVio
{
    /// <summary>
    /// ClassInterfaceType.None means COM callers see only the implemented event interface on this
    /// object, not an extra class interface; FHidden marks the type as hidden in type-library
    /// browsers.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IInputControlsEvents_SinkHelper : _IInputControlsEvents
    {
        /// <summary>
        /// Holds the cookie that the connection point's Advise returns for this sink; Unadvise
        /// needs the same value to disconnect the sink.
        /// </summary>
        public int m_dwCookie;
        
        internal _IInputControlsEvents_SinkHelper()
        {
            // Zero until the sink is registered and the owning provider stores the real cookie.
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _IInputControlsEvents_EventProvider : _IInputControlsEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// The source object passed to the constructor, viewed as a connection-point container;
        /// Init reads it to find the event connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sink helpers currently advised on m_ConnectionPoint, in subscription order; created by
        /// Init together with the connection point.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until Init runs; a null value is the signal that the connection must be set up
        /// again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for one fixed outgoing interface and starts an empty sink
        /// list, so the connection point and the list are always set up together.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The 16 bytes form the interface ID of the event interface that this provider listens
            // to; System.Guid reads them in its byte-array layout.
            System.Guid g = new System.Guid(new byte[] {
                        64,
                        214,
                        97,
                        146,
                        191,
                        112,
                        106,
                        78,
                        190,
                        173,
                        77,
                        40,
                        198,
                        53,
                        85,
                        18});
            // The container returns the connection point for that interface ID through the out
            // parameter.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = pCP;
            // A new list replaces any earlier one, so Init must only run while no sinks are held.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Takes the event source as a plain object; the connection point is not looked up until it
        /// is first needed.
        /// </summary>
        public _IInputControlsEvents_EventProvider(object ConnectionPointContainer)
        {
            // An explicit cast to a COM interface throws InvalidCastException if the object does
            // not support it; a null argument is accepted here and fails later, when Init uses it.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(ConnectionPointContainer));
        }
        
        /// <summary>
        /// Runs ReleaseEventSinks and then suppresses finalization, so the finalizer queue skips
        /// this instance after an explicit dispose.
        /// </summary>
        public void Dispose()
        {
            ReleaseEventSinks();
            // Called after ReleaseEventSinks so finalization is still suppressed once that cleanup
            // returns without an exception.
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Same sink pattern as the other helpers, for _IFormTabsEvents; it carries only the cookie
    /// field and adds no members of its own.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IFormTabsEvents_SinkHelper : _IFormTabsEvents
    {
        /// <summary>
        /// Cookie from Advise, kept so the sink can later be disconnected with Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        internal _IFormTabsEvents_SinkHelper()
        {
            // Stays zero until a provider registers this sink.
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _IFormTabsEvents_EventProvider : _IFormTabsEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Event source cast to IConnectionPointContainer in the constructor.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Advised sinks for this provider; null until Init.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point found by Init; null means not yet connected.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Gets the connection point for this provider's own interface ID and starts a fresh sink
        /// list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        242,
                        15,
                        241,
                        80,
                        178,
                        231,
                        85,
                        79,
                        161,
                        74,
                        101,
                        74,
                        51,
                        144,
                        208,
                        94});
            // The result is stored on the next line whatever the container returns through the out
            // parameter.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Stores the container only; no COM calls are made until Init.
        /// </summary>
        public _IFormTabsEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(ConnectionPointContainer));
        }
        
        /// <summary>
        /// Runs the same release-then-suppress sequence as the other providers.
        /// </summary>
        public void Dispose()
        {
            ReleaseEventSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Sink type for _ITabEvents; the attributes hide it and expose only the event interface to
    /// COM.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ITabEvents_SinkHelper : _ITabEvents
    {
        /// <summary>
        /// Advise cookie for this sink instance.
        /// </summary>
        public int m_dwCookie;
        
        internal _ITabEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _ITabEvents_EventProvider : _ITabEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Container from which this provider's connection point is obtained.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Remains null until Init succeeds.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Pairs the connection-point lookup with a new empty list of sinks.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        205,
                        224,
                        137,
                        168,
                        15,
                        154,
                        86,
                        73,
                        137,
                        183,
                        186,
                        144,
                        203,
                        178,
                        248,
                        239});
            // Asks the container for the connection point matching the bytes above.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Casting here means an object without IConnectionPointContainer is rejected at
        /// construction, before any subscription.
        /// </summary>
        public _ITabEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(ConnectionPointContainer));
        }
        
        /// <summary>
        /// Releases sinks through ReleaseEventSinks before suppressing finalization.
        /// </summary>
        public void Dispose()
        {
            ReleaseEventSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Sink type for _IInputControlEvents, following the same cookie-only pattern.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IInputControlEvents_SinkHelper : _IInputControlEvents
    {
        /// <summary>
        /// Cookie returned by Advise; needed for Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        internal _IInputControlEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _IInputControlEvents_EventProvider : _IInputControlEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// The event source as a connection-point container.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until Init runs.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Same lookup sequence as the other providers, with this provider's interface ID.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        80,
                        43,
                        90,
                        103,
                        123,
                        254,
                        247,
                        79,
                        168,
                        227,
                        94,
                        235,
                        9,
                        114,
                        17,
                        133});
            // The connection point comes back through the out parameter.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Only the container is stored; the connection is made later.
        /// </summary>
        public _IInputControlEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(ConnectionPointContainer));
        }
        
        /// <summary>
        /// Releases sinks, then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            ReleaseEventSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Sink type for _IDynamicInputFormEvents; it carries only the cookie.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IDynamicInputFormEvents_SinkHelper : _IDynamicInputFormEvents
    {
        /// <summary>
        /// Cookie from Advise for this sink.
        /// </summary>
        public int m_dwCookie;
        
        internal _IDynamicInputFormEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _IDynamicInputFormEvents_EventProvider : _IDynamicInputFormEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Container from which the connection point is obtained.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds the connection point for this interface ID and starts an empty sink list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        130,
                        100,
                        177,
                        3,
                        212,
                        1,
                        93,
                        73,
                        185,
                        49,
                        116,
                        240,
                        201,
                        37,
                        14,
                        8});
            // Stored as m_ConnectionPoint on the next line.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// The cast rejects objects that are not connection-point containers.
        /// </summary>
        public _IDynamicInputFormEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(ConnectionPointContainer));
        }
        
        /// <summary>
        /// Same disposal order as the other providers.
        /// </summary>
        public void Dispose()
        {
            ReleaseEventSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Receives _IInputFormDlgEvents calls from COM and forwards each one to its delegate field;
    /// the provider below creates one of these per subscription and fills exactly one delegate
    /// field.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IInputFormDlgEvents_SinkHelper : _IInputFormDlgEvents
    {
        /// <summary>
        /// Each delegate field is null unless this sink was created for that event, so one sink
        /// handles one event type.
        /// </summary>
        public _IInputFormDlgEvents_NullifySpatialQueriesMessageEventHandler m_NullifySpatialQueriesMessageDelegate;
        
        public _IInputFormDlgEvents_CloseModelessFormEventHandler m_CloseModelessFormDelegate;
        
        public _IInputFormDlgEvents_NewEventHandler m_NewDelegate;
        
        public _IInputFormDlgEvents_UpdateCurrentPositionMessageShownEventHandler m_UpdateCurrentPositionMessageShownDelegate;
        
        /// <summary>
        /// Cookie for Unadvise, set by the provider right after Advise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// COM calls every method on every advised sink, so this method does nothing on sinks
        /// created for other events.
        /// </summary>
        public void NullifySpatialQueriesMessage()
        {
            if ((m_NullifySpatialQueriesMessageDelegate != null))
            {
                m_NullifySpatialQueriesMessageDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Passing bCheckIfModified by ref lets the handler change the value COM sees after the
        /// call; with no delegate the value comes back unchanged.
        /// </summary>
        public void CloseModelessForm(ref bool bCheckIfModified, bool bSkipChecks)
        {
            if ((m_CloseModelessFormDelegate != null))
            {
                m_CloseModelessFormDelegate(ref bCheckIfModified, bSkipChecks);
                return;
            }
        }
        
        /// <summary>
        /// The COM side passes fSuccess by ref, but the delegate takes it as out, so any handler
        /// must assign it; with no handler the caller's value is left as it was.
        /// </summary>
        public void New(bool fBA, ref bool fSuccess)
        {
            if ((m_NewDelegate != null))
            {
                m_NewDelegate(fBA, out fSuccess);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the shown flag only when a handler was registered for this event.
        /// </summary>
        public void UpdateCurrentPositionMessageShown(bool fShown)
        {
            if ((m_UpdateCurrentPositionMessageShownDelegate != null))
            {
                m_UpdateCurrentPositionMessageShownDelegate(fShown);
                return;
            }
        }
        
        /// <summary>
        /// Starts with every delegate null and a zero cookie; the provider assigns one delegate
        /// after Advise.
        /// </summary>
        internal _IInputFormDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_NullifySpatialQueriesMessageDelegate = null;
            m_CloseModelessFormDelegate = null;
            m_NewDelegate = null;
            m_UpdateCurrentPositionMessageShownDelegate = null;
        }
    }
    
    internal sealed partial class _IInputFormDlgEvents_EventProvider : _IInputFormDlgEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Container of the dialog event source, cast in the constructor.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One sink per subscription across all four events; set to null when the last sink is
        /// removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null before the first subscription and again after the last one is removed; add uses
        /// that to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Sets up the connection point and an empty list together; the add accessors call it
        /// whenever m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        64,
                        222,
                        72,
                        81,
                        116,
                        157,
                        27,
                        76,
                        141,
                        134,
                        213,
                        51,
                        143,
                        148,
                        183,
                        145});
            // Finds the connection point for this dialog's event interface.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each add creates a separate sink and COM registration; each remove disconnects one
        /// matching sink.
        /// </summary>
        public event _IInputFormDlgEvents_NullifySpatialQueriesMessageEventHandler NullifySpatialQueriesMessage
        {
            add
            {
                // Locking on the provider makes add and remove, across all four events, run one at
                // a time.
                lock (this)
                {
                    // Reconnects lazily, both on first use and after the last sink was removed and
                    // the connection point released.
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    // A new sink per handler, so every handler gets its own cookie and can be
                    // removed on its own.
                    _IInputFormDlgEvents_SinkHelper oSink = new _IInputFormDlgEvents_SinkHelper();
                    int dwCookie = 0;
                    // Registers the sink with the COM source; the cookie returned identifies this
                    // registration.
                    m_ConnectionPoint.Advise(oSink, out dwCookie);
                    oSink.m_dwCookie = dwCookie;
                    // The delegate is set after Advise, so an event that arrives in between
                    // reaches a sink with a null delegate and is ignored.
                    oSink.m_NullifySpatialQueriesMessageDelegate = value;
                    m_aEventSinkHelpers.Add(oSink);
                }
            }
            // Disconnects the first sink whose delegate equals the handler; adding the same
            // handler twice needs two removes.
            remove
            {
                lock (this)
                {
                    // Nothing was ever added, or the last sink was already removed and the list
                    // discarded.
                    if ((m_aEventSinkHelpers == null))
                    {
                        return;
                    }
                    // The count is read before removal, and the check below uses this earlier
                    // value.
                    int iCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < iCount))
                    {
                        do
                        {
                            _IInputFormDlgEvents_SinkHelper oSinkHelper = ((_IInputFormDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Delegate equality compares target and method, so the handler passed
                            // in need not be the same delegate instance.
                            if (((oSinkHelper.m_NullifySpatialQueriesMessageDelegate != null) 
                                        && oSinkHelper.m_NullifySpatialQueriesMessageDelegate.Equals(value)))
                            {
                                // The sink leaves the list before Unadvise, so the list no longer
                                // contains it even if Unadvise throws.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
                                // Example: with 3 sinks, iCount is 3 and the connection stays
                                // open; with 1 sink, iCount is 1, so this sink was the last and
                                // teardown follows.
                                if ((1 < iCount))
                                {
                                    break;
                                }
                                // Releases the runtime callable wrapper for the connection point
                                // once no sinks remain.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Clearing both fields makes later removes return early and the
                                // next add run Init again.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // No match at this index, so move on; if nothing matches, the loop
                            // ends and no change is made.
                            i = (i + 1);
                        }
                        while ((i < iCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Same subscription scheme, storing the handler in the close-form slot of a new sink.
        /// </summary>
        public event _IInputFormDlgEvents_CloseModelessFormEventHandler CloseModelessForm
        {
            add
            {
                lock (this)
                {
                    // Connection is made on first use or re-made after the last removal.
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _IInputFormDlgEvents_SinkHelper oSink = new _IInputFormDlgEvents_SinkHelper();
                    int dwCookie = 0;
                    // Advise returns the cookie used to disconnect this sink.
                    m_ConnectionPoint.Advise(oSink, out dwCookie);
                    oSink.m_dwCookie = dwCookie;
                    oSink.m_CloseModelessFormDelegate = value;
                    m_aEventSinkHelpers.Add(oSink);
                }
            }
            // Removes one sink whose close handler equals the argument.
            remove
            {
                lock (this)
                {
                    if ((m_aEventSinkHelpers == null))
                    {
                        return;
                    }
                    // Snapshot of the count before RemoveAt, used to detect the last sink.
                    int iCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < iCount))
                    {
                        do
                        {
                            _IInputFormDlgEvents_SinkHelper oSinkHelper = ((_IInputFormDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((oSinkHelper.m_CloseModelessFormDelegate != null) 
                                        && oSinkHelper.m_CloseModelessFormDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
                                // More than one sink before removal means others remain, so the
                                // connection point is kept.
                                if ((1 < iCount))
                                {
                                    break;
                                }
                                // Last sink removed: the COM wrapper for the connection point is
                                // released and both fields are cleared.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < iCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Subscription for New follows the same one-sink-per-handler scheme.
        /// </summary>
        public event _IInputFormDlgEvents_NewEventHandler New
        {
            add
            {
                lock (this)
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _IInputFormDlgEvents_SinkHelper oSink = new _IInputFormDlgEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(oSink, out dwCookie);
                    oSink.m_dwCookie = dwCookie;
                    // Only the New slot is filled, so this sink ignores the other three events.
                    oSink.m_NewDelegate = value;
                    m_aEventSinkHelpers.Add(oSink);
                }
            }
            // Disconnects the first sink whose New handler equals the argument.
            remove
            {
                lock (this)
                {
                    if ((m_aEventSinkHelpers == null))
                    {
                        return;
                    }
                    int iCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    // An empty but non-null list can occur only if sinks were removed while iCount
                    // was above 1; the loop is skipped.
                    if ((0 < iCount))
                    {
                        do
                        {
                            _IInputFormDlgEvents_SinkHelper oSinkHelper = ((_IInputFormDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((oSinkHelper.m_NewDelegate != null) 
                                        && oSinkHelper.m_NewDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
                                if ((1 < iCount))
                                {
                                    break;
                                }
                                // Runs only when this removal emptied the list.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < iCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Subscription for the position-message event, one sink per handler.
        /// </summary>
        public event _IInputFormDlgEvents_UpdateCurrentPositionMessageShownEventHandler UpdateCurrentPositionMessageShown
        {
            add
            {
                lock (this)
                {
                    if ((m_ConnectionPoint == null))
                    {
                        // Rebuilds the connection point and list when none are held.
                        Init();
                    }
                    _IInputFormDlgEvents_SinkHelper oSink = new _IInputFormDlgEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(oSink, out dwCookie);
                    oSink.m_dwCookie = dwCookie;
                    // Fills the one delegate this sink will forward.
                    oSink.m_UpdateCurrentPositionMessageShownDelegate = value;
                    m_aEventSinkHelpers.Add(oSink);
                }
            }
            // Same matching and teardown rules as the other remove accessors.
            remove
            {
                lock (this)
                {
                    if ((m_aEventSinkHelpers == null))
                    {
                        return;
                    }
                    int iCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < iCount))
                    {
                        do
                        {
                            _IInputFormDlgEvents_SinkHelper oSinkHelper = ((_IInputFormDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((oSinkHelper.m_UpdateCurrentPositionMessageShownDelegate != null) 
                                        && oSinkHelper.m_UpdateCurrentPositionMessageShownDelegate.Equals(value)))
                            {
                                // Removal from the list comes before Unadvise, as in the other
                                // accessors.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
                                if ((1 < iCount))
                                {
                                    break;
                                }
                                // The wrapper is released only after the final Unadvise, which
                                // still needs it.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < iCount));
                    }
                }
            }
        }
        
        /// <summary>
        /// Casts the source once; Init later asks it for the connection point.
        /// </summary>
        public _IInputFormDlgEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(ConnectionPointContainer));
        }
        
        /// <summary>
        /// Disposal calls ReleaseEventSinks, then tells the GC not to finalize this instance.
        /// </summary>
        public void Dispose()
        {
            ReleaseEventSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Implements GalsaTor._IDataFormsEvents and forwards each callback to its own delegate field,
    /// or ignores the call when that field is null.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IDataFormsEvents_SinkHelper : GalsaTor._IDataFormsEvents
    {
        /// <summary>
        /// Each delegate field matches one interface method and is null until assigned.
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
        /// Cookie from the connection point's Advise, used for Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Changed is passed by ref so the handler can report a modification back to COM; the
        /// callback object is passed through as received.
        /// </summary>
        public void DataFormClosed(ref bool Changed, bool bCloseSpatialTools, GalsaTor.CloseFormCallback callback)
        {
            if ((m_DataFormClosedDelegate != null))
            {
                m_DataFormClosedDelegate(ref Changed, bCloseSpatialTools, callback);
                return;
            }
        }
        
        /// <summary>
        /// All seven arguments reach the handler unchanged and in the same order.
        /// </summary>
        public void StartSpatialEdit(bool NewShape, bool SelectedQueryEditing, int EditTool, int StatusTipID, LorreDex.Measure Area, object Shape, GalsaTor.IInputFormCtrlCallback callback)
        {
            if ((m_StartSpatialEditDelegate != null))
            {
                m_StartSpatialEditDelegate(NewShape, SelectedQueryEditing, EditTool, StatusTipID, Area, Shape, 
                    callback);
                return;
            }
        }
        
        /// <summary>
        /// Changed travels by ref; Row, Col and ExitMode go to the handler as values.
        /// </summary>
        public void SummaryFormClosed(ref bool Changed, int Row, int Col, GalsaTor.SD_EXIT ExitMode, GalsaTor.CloseFormCallback callback)
        {
            if ((m_SummaryFormClosedDelegate != null))
            {
                m_SummaryFormClosedDelegate(ref Changed, Row, Col, ExitMode, callback);
                return;
            }
        }
        
        /// <summary>
        /// Passes the status tip ID and callback straight to the handler.
        /// </summary>
        public void StartOffsetMeasurement(int StatusTipID, GalsaTor.IInputFormCtrlCallback callback)
        {
            if ((m_StartOffsetMeasurementDelegate != null))
            {
                m_StartOffsetMeasurementDelegate(StatusTipID, callback);
                return;
            }
        }
        
        /// <summary>
        /// Takes no arguments; ignored when no handler is set.
        /// </summary>
        public void SelectAOI()
        {
            if ((m_SelectAOIDelegate != null))
            {
                m_SelectAOIDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Same argument shape as SummaryFormClosed, with its own delegate.
        /// </summary>
        public void MultilayerSummaryFormClosed(ref bool Changed, int Row, int Col, GalsaTor.SD_EXIT ExitMode, GalsaTor.CloseFormCallback callback)
        {
            if ((m_MultilayerSummaryFormClosedDelegate != null))
            {
                m_MultilayerSummaryFormClosedDelegate(ref Changed, Row, Col, ExitMode, callback);
                return;
            }
        }
        
        /// <summary>
        /// TableDataFormsObj is by ref, so the handler can replace the object the caller receives.
        /// </summary>
        public void TableDataForms(int flag, ref GalsaTor.DataForms TableDataFormsObj)
        {
            if ((m_TableDataFormsDelegate != null))
            {
                m_TableDataFormsDelegate(flag, ref TableDataFormsObj);
                return;
            }
        }
        
        /// <summary>
        /// Both strings are by ref, so the handler fills or changes them; with no handler the
        /// caller gets back the values it passed.
        /// </summary>
        public void GetKey(ref string key, ref string cv_key, int callingFile)
        {
            if ((m_GetKeyDelegate != null))
            {
                m_GetKeyDelegate(ref key, ref cv_key, callingFile);
                return;
            }
        }
        
        /// <summary>
        /// Starts with a zero cookie and every delegate cleared.
        /// </summary>
        internal _IDataFormsEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_DataFormClosedDelegate = null;
            m_StartSpatialEditDelegate = null;
            m_SummaryFormClosedDelegate = null;
            m_StartOffsetMeasurementDelegate = null;
            m_SelectAOIDelegate = null;
            m_MultilayerSummaryFormClosedDelegate = null;
            m_TableDataFormsDelegate = null;
            m_GetKeyDelegate = null;
        }
    }
}
