/*
 * Bridges COM connection-point events to .NET events, and declares COM coclass wrappers whose
 * methods the runtime forwards to native objects. Adding a handler to an event provider finds the
 * connection point on the wrapped container on demand, creates one sink helper for that handler,
 * advises it and stores the helper with its cookie. The COM source then calls OnProgress or OnLog
 * on each advised helper, which forwards the call to the one delegate it holds. Removing a handler
 * unadvises its helper by cookie. Once the list held only that helper, it also releases the
 * connection point, so a later add starts over.
 */
#pragma warning disable 1591

namespace DiffCorr
{
    using PFOCorrectCommonLib;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    

    /// <summary>
    /// The IBaseDataManagerEvents_SinkHelper class is used internally 
    /// to handle outgoing events through the IBaseDataManagerEvents interface. This class is 
    /// handed to the underlying COM object through the 
    /// IBaseDataManagerEvents_EventProvider.add_OnProgress and 
    /// IBaseDataManagerEvents_EventProvider.add_OnLog methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IBaseDataManagerEvents_SinkHelper : IBaseDataManagerEvents
    {
        // Sink helper implementation of IBaseDataManagerEvents::OnProgress.
        public IBaseDataManagerEvents_OnProgressEventHandler m_OnProgressDelegate = null;
        /// <summary>
        /// Called by the COM source through the advised interface. It forwards only if a progress
        /// delegate was set, so a helper registered for OnLog ignores progress calls. Cancel is
        /// passed by reference, so a handler that sets it hands the value back to the caller.
        /// </summary>
        public void OnProgress(int EventId, string Text, ref bool Cancel)
        {
            if (m_OnProgressDelegate != null) m_OnProgressDelegate(EventId, Text, ref Cancel);
        }
        /// <summary>
        /// The provider's OnLog add accessor sets this field. Each helper the provider creates
        /// carries just one of the two delegates, and the other stays null. The remove accessors
        /// match helpers by this field.
        /// </summary>
        public IBaseDataManagerEvents_OnLogEventHandler m_OnLogDelegate = null;
        // Sink helper implementation of IBaseDataManagerEvents::OnLog.
        public void OnLog(tgaCorrectLogDetailLevel Level, string Text, ref bool Cancel)
        {
            // This uses the same null check as OnProgress: a helper advised only for progress
            // leaves this delegate null and drops log calls.
            if (m_OnLogDelegate != null) m_OnLogDelegate(Level, Text, ref Cancel);
        }
        /// <summary>
        /// The constructor is internal, so only code in this assembly creates helpers. The cookie
        /// stays 0 until Advise returns the real one.
        /// </summary>
        internal IBaseDataManagerEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
        /// <summary>
        /// This holds the cookie the connection point returned from Advise. Remove passes it to
        /// Unadvise to disconnect exactly this helper, so it must not change after registration.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class IBaseDataManagerEvents_EventProvider : IBaseDataManagerEvents_Event, IDisposable
    {
        // Event handler registration, implements the interface
        // IBaseDataManagerEvents_Event.
        public event IBaseDataManagerEvents_OnProgressEventHandler OnProgress
        {
            // Each add creates a separate helper and a separate Advise. Adding the same delegate
            // twice therefore gives two connections, and it is called twice per event. lock(this)
            // keeps a concurrent add and remove from racing on the shared list and connection
            // point.
            add
            {
                lock (this)
                {
                    // The first add, or the first add after the last handler was removed, looks up
                    // the connection point and makes a fresh helper list.
                    if (m_ConnectionPoint == null) Init();
                    IBaseDataManagerEvents_SinkHelper sinkHlpr = new IBaseDataManagerEvents_SinkHelper();
                    int cookie = 0;
                    // The helper is advised before its delegate is stored. An event raised in
                    // between meets the helper's null check and is dropped, rather than failing.
                    // If Advise throws, the helper never reaches the list.
                    m_ConnectionPoint.Advise(sinkHlpr, out cookie);
                    // The cookie is kept on the helper itself, since Unadvise needs it later and
                    // the list stores nothing else.
                    sinkHlpr.m_dwCookie = cookie;
                    sinkHlpr.m_OnProgressDelegate = value;
                    // Listing the helper is what lets remove find it again by delegate and recover
                    // its cookie.
                    m_aEventSinkHelpers.Add(sinkHlpr);
                }
            }
            // Remove does nothing when no handler was ever added or all were removed (the list is
            // null), or when no helper holds an equal delegate.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int index = 0;
                        // count is read before any removal, so inside the match branch count == 1
                        // means the list has just become empty.
                        int count = m_aEventSinkHelpers.Count;
                        IBaseDataManagerEvents_SinkHelper sinkHlpr;
                        while (index < count)
                        {
                            sinkHlpr = (IBaseDataManagerEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate equality compares target and method, so an equivalent new
                            // delegate instance also matches. Only progress helpers can match
                            // here, because log helpers have a null progress delegate. Example:
                            // with the list [P1 progress, L1 log], removing P1 matches at index 0.
                            if (sinkHlpr.m_OnProgressDelegate != null && sinkHlpr.m_OnProgressDelegate.Equals(value))
                            {
                                // Only the first matching helper is removed before the break, so a
                                // delegate added twice needs two removes.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // This disconnects only this helper's advise, using its stored
                                // cookie; the other helpers stay connected.
                                m_ConnectionPoint.Unadvise(sinkHlpr.m_dwCookie);
                                // Example: with a single helper, count is 1, so after removal
                                // nothing is left and the connection is torn down. With [P1, L1],
                                // removing P1 sees count 2, which keeps the connection point and
                                // L1's connection.
                                if (count == 1)
                                {
                                    // This releases the runtime wrapper's reference to the
                                    // connection point. Nulling the field next makes the following
                                    // add call Init again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    // A null list is the marker that remove checks for, so later
                                    // removes return without touching the released connection
                                    // point.
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                    }
                }
            }
        }
        // Event handler registration, implements the interface
        // IBaseDataManagerEvents_Event.
        public event IBaseDataManagerEvents_OnLogEventHandler OnLog
        {
            // This works the same way as the OnProgress add, except that only the log delegate is
            // set. Both events share one list and one connection point, so a live log handler
            // keeps the connection alive for progress handlers and the reverse.
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    IBaseDataManagerEvents_SinkHelper sinkHlpr = new IBaseDataManagerEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(sinkHlpr, out cookie);
                    sinkHlpr.m_dwCookie = cookie;
                    sinkHlpr.m_OnLogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHlpr);
                }
            }
            // Remove searches the shared list for a helper whose log delegate equals the value.
            // Progress helpers never match, because their log delegate is null.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int index = 0;
                        int count = m_aEventSinkHelpers.Count;
                        IBaseDataManagerEvents_SinkHelper sinkHlpr;
                        while (index < count)
                        {
                            sinkHlpr = (IBaseDataManagerEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHlpr.m_OnLogDelegate != null && sinkHlpr.m_OnLogDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHlpr.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Init looks up the connection point for the outgoing interface named by the IID below and
        /// starts an empty helper list. Only the add accessors call it, under the lock, when no
        /// connection point is held.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // The IID is built from raw bytes with the Guid(byte[]) constructor, which requires
            // exactly 16 bytes.
            Guid tmpIID = new Guid(new byte[] { 0x8b, 0x47, 0x6d, 0x63, 0x4f, 0xb8, 0xfa, 0x40, 0x92, 0, 0x34, 0x1b, 0x62, 0x3c, 0, 0xfd });
            // A failing HRESULT surfaces as an exception before either field changes, so the
            // provider stays uninitialized and the next add tries again.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            // A new list is created each time, because the previous one was dropped when the last
            // handler was removed.
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Casting the COM object queries it for IConnectionPointContainer. An object without that
        /// interface therefore fails here, rather than at the first add.
        /// </summary>
        public IBaseDataManagerEvents_EventProvider(Object connectionPointContainerObject)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainerObject;
        }
        /// <summary>
        /// C# cannot call Finalize directly, so Dispose invokes it through reflection. It then
        /// suppresses finalization, so the garbage collector does not run it again.
        /// </summary>
        public void Dispose()
        {
            GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// This is set once in the constructor and used only by Init to find the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// The list holds one helper per registered handler of either event. It is null before the
        /// first add and after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Both events share this connection point. Null means it has not been looked up yet or has
        /// already been released.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    }

    /// <summary>
    /// The ICorrectProcessorEvents_SinkHelper class is used internally 
    /// to handle outgoing events through the ICorrectProcessorEvents interface. This 
    /// class is handed to the underlying COM object through the 
    /// ICorrectProcessorEvents_EventProvider.add_OnProgress and 
    /// ICorrectProcessorEvents_EventProvider.add_OnLog methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class ICorrectProcessorEvents_SinkHelper : ICorrectProcessorEvents
    {
        // Sink helper implementation of ICorrectProcessorEvents::OnProgress.
        public ICorrectProcessorEvents_OnProgressEventHandler m_OnProgressDelegate = null;
        /// <summary>
        /// This forwards a progress call from the processor's COM source to the stored delegate, if
        /// there is one. Cancel flows back by reference.
        /// </summary>
        public void OnProgress(int EventId, string Text, ref bool Cancel)
        {
            if (m_OnProgressDelegate != null) m_OnProgressDelegate(EventId, Text, ref Cancel);
        }
        /// <summary>
        /// Only the OnLog add accessor sets this field, and it leaves m_OnProgressDelegate null on
        /// the same helper.
        /// </summary>
        public ICorrectProcessorEvents_OnLogEventHandler m_OnLogDelegate = null;
        // Sink helper implementation of ICorrectProcessorEvents::OnLog.
        public void OnLog(tgaCorrectLogDetailLevel Level, string Text, ref bool Cancel)
        {
            if (m_OnLogDelegate != null) m_OnLogDelegate(Level, Text, ref Cancel);
        }
        internal ICorrectProcessorEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
        /// <summary>
        /// This is the Advise cookie for this helper, read back by remove to Unadvise it.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class ICorrectProcessorEvents_EventProvider : ICorrectProcessorEvents_Event, IDisposable
    {
        // Event handler registration, implements the interface
        // ICorrectProcessorEvents_Event.
        public event ICorrectProcessorEvents_OnProgressEventHandler OnProgress
        {
            // This follows the data-manager scheme: under the lock, initialize on demand, advise a
            // new helper, store its cookie and delegate, then list it.
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    ICorrectProcessorEvents_SinkHelper sinkHlpr = new ICorrectProcessorEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(sinkHlpr, out cookie);
                    sinkHlpr.m_dwCookie = cookie;
                    sinkHlpr.m_OnProgressDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHlpr);
                }
            }
            remove
            {
                lock (this)
                {
                    // A null list means there is no live connection, so a remove at that point is
                    // a no-op.
                    if (m_aEventSinkHelpers != null)
                    {
                        int index = 0;
                        int count = m_aEventSinkHelpers.Count;
                        ICorrectProcessorEvents_SinkHelper sinkHlpr;
                        while (index < count)
                        {
                            sinkHlpr = (ICorrectProcessorEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHlpr.m_OnProgressDelegate != null && sinkHlpr.m_OnProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHlpr.m_dwCookie);
                                // count was read before RemoveAt, so 1 here means this was the
                                // last helper of either event.
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                    }
                }
            }
        }
        // Event handler registration, implements the interface
        // ICorrectProcessorEvents_Event.
        public event ICorrectProcessorEvents_OnLogEventHandler OnLog
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    ICorrectProcessorEvents_SinkHelper sinkHlpr = new ICorrectProcessorEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(sinkHlpr, out cookie);
                    sinkHlpr.m_dwCookie = cookie;
                    sinkHlpr.m_OnLogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHlpr);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int index = 0;
                        int count = m_aEventSinkHelpers.Count;
                        ICorrectProcessorEvents_SinkHelper sinkHlpr;
                        while (index < count)
                        {
                            sinkHlpr = (ICorrectProcessorEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHlpr.m_OnLogDelegate != null && sinkHlpr.m_OnLogDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHlpr.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This matches the other Init methods except for the IID, which selects the processor's
        /// outgoing event interface on the container.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            Guid tmpIID = new Guid(new byte[] { 0xda, 0xce, 0xbd, 0x3a, 0xc6, 0xfe, 0xbd, 0x4a, 0x9b, 0xbc, 0x46, 0x90, 0xa2, 0x1e, 0xad, 0x44 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public ICorrectProcessorEvents_EventProvider(Object connectionPointContainerObject)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainerObject;
        }
        /// <summary>
        /// Dispose runs the same reflective finalizer call as the data-manager provider, then
        /// suppresses the finalizer.
        /// </summary>
        public void Dispose()
        {
            GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    }

    /// <summary>
    /// The IBaseProviderManagerEvents_SinkHelper class is used internally 
    /// to handle outgoing events through the IBaseProviderManagerEvents interface. This 
    /// class is handed to the underlying COM object through the 
    /// IBaseProviderManagerEvents_EventProvider.add_OnProgress and 
    /// IBaseProviderManagerEvents_EventProvider.add_OnLog methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IBaseProviderManagerEvents_SinkHelper : IBaseProviderManagerEvents
    {
        // Sink helper implementation of IBaseProviderManagerEvents::OnProgress.
        public IBaseProviderManagerEvents_OnProgressEventHandler m_OnProgressDelegate = null;
        /// <summary>
        /// This forwards provider-manager progress calls to the delegate, if one is set, with
        /// Cancel passed back by reference.
        /// </summary>
        public void OnProgress(int EventId, string Text, ref bool Cancel)
        {
            if (m_OnProgressDelegate != null) m_OnProgressDelegate(EventId, Text, ref Cancel);
        }
        public IBaseProviderManagerEvents_OnLogEventHandler m_OnLogDelegate = null;
        // Sink helper implementation of IBaseProviderManagerEvents::OnLog.
        public void OnLog(tgaCorrectLogDetailLevel Level, string Text, ref bool Cancel)
        {
            if (m_OnLogDelegate != null) m_OnLogDelegate(Level, Text, ref Cancel);
        }
        internal IBaseProviderManagerEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
        /// <summary>
        /// This holds the cookie returned by Advise; it is 0 until then.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class IBaseProviderManagerEvents_EventProvider : IBaseProviderManagerEvents_Event, IDisposable
    {
        // Event handler registration, implements the interface
        // IBaseProviderManagerEvents_Event.
        public event IBaseProviderManagerEvents_OnProgressEventHandler OnProgress
        {
            // The add logic is the same for the provider manager's events: one Advise and one
            // listed helper per added handler.
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    IBaseProviderManagerEvents_SinkHelper sinkHlpr = new IBaseProviderManagerEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(sinkHlpr, out cookie);
                    sinkHlpr.m_dwCookie = cookie;
                    sinkHlpr.m_OnProgressDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHlpr);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int index = 0;
                        int count = m_aEventSinkHelpers.Count;
                        IBaseProviderManagerEvents_SinkHelper sinkHlpr;
                        while (index < count)
                        {
                            sinkHlpr = (IBaseProviderManagerEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Helpers are matched by delegate equality, and only the first match
                            // is removed.
                            if (sinkHlpr.m_OnProgressDelegate != null && sinkHlpr.m_OnProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHlpr.m_dwCookie);
                                // When the last helper is gone, the connection point is released
                                // and both fields are reset, so the next add runs Init.
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                    }
                }
            }
        }
        // Event handler registration, implements the interface
        // IBaseProviderManagerEvents_Event.
        public event IBaseProviderManagerEvents_OnLogEventHandler OnLog
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    IBaseProviderManagerEvents_SinkHelper sinkHlpr = new IBaseProviderManagerEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(sinkHlpr, out cookie);
                    sinkHlpr.m_dwCookie = cookie;
                    sinkHlpr.m_OnLogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHlpr);
                }
            }
            // This removes the first helper whose log delegate equals the value, and does nothing
            // if none does.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int index = 0;
                        int count = m_aEventSinkHelpers.Count;
                        IBaseProviderManagerEvents_SinkHelper sinkHlpr;
                        while (index < count)
                        {
                            sinkHlpr = (IBaseProviderManagerEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHlpr.m_OnLogDelegate != null && sinkHlpr.m_OnLogDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHlpr.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Init finds the provider manager's connection point by its IID and creates the helper
        /// list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            Guid tmpIID = new Guid(new byte[] { 0x13, 0x77, 0xc1, 0x32, 0x76, 0x30, 0x58, 0x42, 0x91, 0xa7, 0x3b, 0x46, 0x71, 0x0f, 0x59, 0xaf });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        public IBaseProviderManagerEvents_EventProvider(Object connectionPointContainerObject)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainerObject;
        }
        /// <summary>
        /// As in the two other providers, Dispose runs the finalizer through reflection and then
        /// suppresses it.
        /// </summary>
        public void Dispose()
        {
            GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    }

    /// <summary>
    /// This is a ComImport class, and its Guid is the coclass CLSID. Constructing it makes the
    /// runtime create the native object, and each InternalCall extern method forwards to that
    /// object instead of having a managed body.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("82B2CBE7-A115-471A-A863-C3576129C016")]
    public class BaseDataClass : IBaseData, BaseData
    {
        /// <summary>
        /// ReferencePosition is exposed as a get/set method pair rather than a property.
        /// ComAliasName only records the type-library alias of TimeCoord3D.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("PFOCorrectCommonLib.TimeCoord3D")]
        public virtual extern TimeCoord3D get_ReferencePosition();
        /// <summary>
        /// The In attribute marks the position as input-only for marshaling, even though it is
        /// passed by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_ReferencePosition([In, ComAliasName("PFOCorrectCommonLib.TimeCoord3D")] ref TimeCoord3D pVal);
        /// <summary>
        /// The time period set is passed as a COM interface pointer, and the double comes straight
        /// from the native call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double PercentageCoverage([In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipPositionTimePeriodSet);
        /// <summary>
        /// The file name is marshaled as a BSTR, and the bool is returned as the native call
        /// reports it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool LoadFromBaseFile([In, MarshalAs(UnmanagedType.BStr)] string baseFileName);
    }
    /// <summary>
    /// ComSourceInterfaces names IBaseDataManagerEvents as this coclass's outgoing interface, which
    /// is the same interface the data-manager sink helper implements.
    /// </summary>
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("FB5DBC95-A906-45BF-AC08-0BD86233AB9A")]
    [ComSourceInterfaces(typeof(IBaseDataManagerEvents))]
    public class BaseDataManagerClass : IBaseDataManager, BaseDataManager, IBaseDataManagerEvents_Event
    {

        #region IBaseDataManagerEvents_Event Members

        /// <summary>
        /// OnLog and OnProgress satisfy IBaseDataManagerEvents_Event, the interface the
        /// data-manager event provider implements with its connection-point logic.
        /// </summary>
        public virtual extern event IBaseDataManagerEvents_OnLogEventHandler OnLog;

        public virtual extern event IBaseDataManagerEvents_OnProgressEventHandler OnProgress;

        #endregion

        /// <summary>
        /// Folder and PreferredBaseFilePrefix go out as BSTRs, and the time period set goes out as
        /// an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool FolderSearch([In, MarshalAs(UnmanagedType.BStr)] string Folder, [In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [MarshalAs(UnmanagedType.BStr)] string PreferredBaseFilePrefix);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool FilesExistLocally([In, MarshalAs(UnmanagedType.Interface)] BaseProvider ipBaseProvider, [In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [In, MarshalAs(UnmanagedType.BStr)] string Folder);
        /// <summary>
        /// The provider and the time period set are passed as COM interface pointers, and the
        /// output folder is passed as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool BaseProviderSearch([In, MarshalAs(UnmanagedType.Interface)] BaseProvider ipBaseProvider, [In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [In, MarshalAs(UnmanagedType.BStr)] string OutputFolderSpec, [In] bool UseLocalFiles);
        /// <summary>
        /// The matching set comes back as a COM interface, which the runtime wraps for managed
        /// callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern BaseDataSet MatchingBaseDataSet([In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipPositionTimePeriodSet);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelSearch();
    }
    /// <summary>
    /// Implementing IEnumerable lets foreach walk the set through the COM enumerator.
    /// </summary>
    [ComImport()]
    [Guid("458B7B87-114B-4EA4-9802-A7FC81132F15")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class BaseDataSetClass : IBaseDataSet, BaseDataSet, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard enumerator member. The custom marshaler turns the IEnumVARIANT
        /// it returns into a .NET IEnumerator.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        // Dispatch ID for this method is 0x00000002.
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] BaseData pVal);
        // Dispatch ID for this method is 0x00000003.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Delete([In] int Index);
        // Dispatch ID for this method is 0x00000004.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void DeleteAll();
        // Dispatch ID for this method is 0x00000006.
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double PercentageCoverage([In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipPositionTimePeriodSet);
    }
    /// <summary>
    /// Each property accessor is declared with InternalCall, so every get and set is a separate
    /// native call.
    /// </summary>
    [ComImport()]
    [Guid("88C349AD-DCDB-4A83-BC3C-39440D446894")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BaseProviderClass : IBaseProvider, BaseProvider
    {
        [DispId(1610678272)]
        public virtual extern string Name { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Properties travel both ways as a COM interface pointer.
        /// </summary>
        [DispId(1610678274)]
        public virtual extern PFOProperties Properties { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(1610678276)]
        public virtual extern bool CanEdit { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// Both coordinates are passed by value as doubles, and the result comes straight from the
        /// native object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double Distance([In] double WGS84Latitude, [In] double WGS84Longitude);
        /// <summary>
        /// ComAliasName records the type-library alias of the processing-method enum, which is
        /// passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double IntegrityIndex([In] double WGS84Latitude, [In] double WGS84Longitude, [In, ComAliasName("DiffCorr.tgaCorrectProcessingMethod")] tgaCorrectProcessingMethod ProcessingMethod);
        /// <summary>
        /// Carrier is a method, not a property, and returns the carrier-type enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("DiffCorr.tgaBaseCarrierType")]
        public virtual extern tgaBaseCarrierType Carrier();
    }
    /// <summary>
    /// This is an indexed collection of provider groups that also supports foreach through its COM
    /// enumerator.
    /// </summary>
    [ComImport()]
    [Guid("9240954D-BDCA-4A24-82A2-E88564F7C240")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BaseProviderGroupArrayClass : IBaseProviderGroupArray, BaseProviderGroupArray, IEnumerable
    {
        /// <summary>
        /// Count is read-only; together with the indexer, it allows index-based loops.
        /// </summary>
        [DispId(1)]
        public virtual extern int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// DispId 0 is the standard default-member ID, so late-bound callers can index the
        /// collection directly.
        /// </summary>
        [DispId(0)]
        public virtual extern BaseProviderGroup this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// This uses the same enumerator pattern as BaseDataSetClass: DispId -4 plus the
        /// IEnumVARIANT-to-IEnumerator marshaler.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        // Dispatch ID for this method is 0x00000003.
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SortByName();
        // Dispatch ID for this method is 0x00000004.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] BaseProviderGroup pBaseProviderGroup);
        // Dispatch ID for this method is 0x00000005.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void Delete([In] int Index);
        // Dispatch ID for this method is 0x00000006.
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteAll();
        // Dispatch ID for this method is 0x00000007.
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern BaseProviderGroup FindByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }
}

#pragma warning restore 1591
