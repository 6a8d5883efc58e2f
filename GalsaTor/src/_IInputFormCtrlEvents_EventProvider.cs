/*
 * Bridges .NET event subscriptions to COM connection-point notifications for the input-form
 * control's event interface. The first subscription finds the connection point through the
 * container given to the constructor. Each add_ method then advises one new sink helper, stores
 * its cookie and puts the handler in that event's delegate field. Each remove_ method finds the
 * first sink holding an equal delegate and unadvises it, and removing the last sink drops the
 * connection point, so a later add starts over. Add, remove and Dispose all lock on the provider
 * instance and share the connection point and the sink list.
 */
namespace GalsaTor
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _IInputFormCtrlEvents_EventProvider : _IInputFormCtrlEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once in the constructor; Init asks it for the connection point each time setup is
        /// needed.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per subscribed handler, in subscription order; it is null before the
        /// first add and again after the last remove or Dispose.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not set up: add_ methods call Init when they see null, and it returns to null
        /// when the last sink is removed or on Dispose.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Only stores the container, so no COM call happens until a handler is added.
        /// </summary>
        public _IInputFormCtrlEvents_EventProvider(object container)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void add_DataChanged(_IInputFormCtrlEvents_DataChangedEventHandler handler)
        {
            // Locks on the provider itself, and every add, remove and Dispose takes the same lock,
            // so only one of them changes the list and connection point at a time.
            Monitor.Enter(this);
            try
            {
                // Lazy setup: the first subscription, or the first one after all sinks were
                // released, looks up the connection point again.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // Each handler gets its own sink and its own Advise, so two handlers mean two
                // connections, and adding the same handler twice advises twice.
                _IInputFormCtrlEvents_SinkHelper helper = new _IInputFormCtrlEvents_SinkHelper();
                int cookie = 0;
                // If Advise throws, the helper is never added and the exception leaves after
                // finally releases the lock; the connection point stays set up.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                // This cookie is what the matching remove_ method and Dispose pass to Unadvise.
                helper.m_dwCookie = cookie;
                helper.m_DataChangedDelegate = handler;
                // Entries are appended only after Advise succeeds, so each one holds a cookie that
                // Advise returned.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_DataChanged, but the new sink carries the handler in its
        /// GetParentInputForm field.
        /// </summary>
        public void add_GetParentInputForm(_IInputFormCtrlEvents_GetParentInputFormEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IInputFormCtrlEvents_SinkHelper helper = new _IInputFormCtrlEvents_SinkHelper();
                int cookie = 0;
                // Each event type still gets its own Advise, even when the same connection point
                // already serves other events.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_GetParentInputFormDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_DataChanged, with the handler stored in the sink's offset-measurement
        /// field.
        /// </summary>
        public void add_InputCtrlStartOffsetMeasurement(_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IInputFormCtrlEvents_SinkHelper helper = new _IInputFormCtrlEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_InputCtrlStartOffsetMeasurementDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_DataChanged, with the handler stored in the sink's spatial-edit field.
        /// </summary>
        public void add_InputCtrlStartSpatialEdit(_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IInputFormCtrlEvents_SinkHelper helper = new _IInputFormCtrlEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_InputCtrlStartSpatialEditDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_DataChanged, with the handler stored in the sink's OKData field.
        /// </summary>
        public void add_OKData(_IInputFormCtrlEvents_OKDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IInputFormCtrlEvents_SinkHelper helper = new _IInputFormCtrlEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OKDataDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_DataChanged, with the handler stored in the sink's TabChanged field.
        /// </summary>
        public void add_TabChanged(_IInputFormCtrlEvents_TabChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IInputFormCtrlEvents_SinkHelper helper = new _IInputFormCtrlEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_TabChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Dispose keeps the container, so an add_ call made later sees a null connection point,
        /// runs Init and subscribes again.
        /// </summary>
        public void Dispose()
        {
            // Unadvises any remaining sinks and releases the connection point, as tlbimp's provider
            // does (a failing Unadvise is ignored), then suppresses finalization.
            Monitor.Enter(this);
            // The catch wraps the whole loop. The first Unadvise that throws ends it, so later
            // sinks are left advised and the connection point is neither released nor cleared.
            try
            {
                // Nothing needs undoing if no handler was added or all were already removed.
                if (this.m_ConnectionPoint != null)
                {
                    // Unlike the remove_ methods, this loop removes nothing from the list, so the
                    // indexes stay stable.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    // Releases this provider's reference to the connection point's runtime
                    // callable wrapper.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    // Clearing both fields makes later remove_ calls do nothing and later add_
                    // calls start over.
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
            // Runs after the lock is released, whether or not cleanup succeeded.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only under the lock with m_ConnectionPoint null, and starts a new empty sink list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            // Identifies the event interface whose connection point is requested; the sixteen
            // bytes are that GUID in binary form.
            Guid eventsInterfaceId = new Guid(new byte[] { 
                0xf6, 0xbc, 0xba, 0x3a, 0x6c, 0xb7, 0xa9, 70, 0xb2, 0x86, 0x95, 0xd5, 0x45, 0x90, 0x3e, 0xf3
             });
            // If the container has no such connection point, FindConnectionPoint throws and
            // neither field is set, so the next add tries again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            // The list is created here, so it exists exactly when a connection point is held.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Removes one subscription: the first sink whose DataChanged delegate equals handler.
        /// Sinks for other events leave this field null and are skipped.
        /// </summary>
        public void remove_DataChanged(_IInputFormCtrlEvents_DataChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means nothing is subscribed, so the call does nothing; a handler
                // that was never added also changes nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt, so count <= 1 below means the list has just
                    // become empty. Example: with two sinks, removing one sees count 2 and keeps
                    // the connection point; removing the other sees count 1 and releases it.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate Equals compares target and method, so a newly built delegate
                        // for the same method on the same object still matches.
                        if (((helper.m_DataChangedDelegate != null) && helper.m_DataChangedDelegate.Equals(handler)))
                        {
                            // The entry leaves the list before Unadvise, so if Unadvise throws,
                            // the entry stays removed and the exception propagates.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // break stops the loop before it can index past the shortened list and
                            // limits the call to one sink, so a handler added twice needs two
                            // removes.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and release steps as remove_DataChanged, applied to the GetParentInputForm
        /// field.
        /// </summary>
        public void remove_GetParentInputForm(_IInputFormCtrlEvents_GetParentInputFormEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (((helper.m_GetParentInputFormDelegate != null) && helper.m_GetParentInputFormDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The same count rule applies: the connection point is released only
                            // when this was the last sink of any event type.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_DataChanged, matching the offset-measurement field.
        /// </summary>
        public void remove_InputCtrlStartOffsetMeasurement(_IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (((helper.m_InputCtrlStartOffsetMeasurementDelegate != null) && helper.m_InputCtrlStartOffsetMeasurementDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_DataChanged, matching the spatial-edit field.
        /// </summary>
        public void remove_InputCtrlStartSpatialEdit(_IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (((helper.m_InputCtrlStartSpatialEditDelegate != null) && helper.m_InputCtrlStartSpatialEditDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_DataChanged, matching the OKData field.
        /// </summary>
        public void remove_OKData(_IInputFormCtrlEvents_OKDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (((helper.m_OKDataDelegate != null) && helper.m_OKDataDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_DataChanged, matching the TabChanged field.
        /// </summary>
        public void remove_TabChanged(_IInputFormCtrlEvents_TabChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IInputFormCtrlEvents_SinkHelper helper = (_IInputFormCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (((helper.m_TabChangedDelegate != null) && helper.m_TabChangedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Sinks for every event share one list, so a TabChanged removal can
                            // release the connection point only when no sink of any kind remains.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
