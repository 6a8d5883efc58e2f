/*
 * Connects .NET delegates to the controller's connection point for ICorrectControllerEvents. The
 * first add looks the connection point up, and every add and remove locks on this instance. Each
 * added handler gets its own sink helper, which is advised separately and keeps its cookie; the
 * sinks of both events share one list. Removing a handler unadvises the first sink holding an
 * equal delegate. When the last sink goes, the connection point is released and both fields are
 * cleared, so a later add looks the connection point up again.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace PFOCorrectControllerLib
{
    internal sealed partial class ICorrectControllerEvents_EventProvider : ICorrectControllerEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor from the event source object; Init queries it every time the
        /// connection point has to be found.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Sinks for every live subscription of either event; this is null until Init runs and null
        /// again after the last sink is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means no subscription is active, so the add accessors run Init first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// If FindConnectionPoint throws, neither field is assigned and the add that called Init
        /// fails.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Interface ID of the event interface whose connection point is requested, given as
            // raw bytes.
            Guid riid = new Guid(new byte[]
            {
                157,
                145,
                158,
                140,
                45,
                17,
                203,
                69,
                168,
                56,
                39,
                7,
                243,
                69,
                158,
                242
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = ppCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        public event ICorrectControllerEvents_OnProgressEventHandler OnProgress
        {
            add
            {
                // lockTaken lets finally call Exit only when Enter actually acquired the lock.
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // A new sink per handler gives the COM object one connection per subscribed
                    // delegate, each with its own cookie.
                    ICorrectControllerEvents_SinkHelper sinkHelper = new ICorrectControllerEvents_SinkHelper();
                    int dwCookie = 0;
                    // Advise runs before anything is stored, so if it throws, no sink is added to
                    // the list and finally still releases the lock.
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    // Only the progress slot is filled, so this sink's OnLog call does nothing.
                    sinkHelper.m_OnProgressDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (m_aEventSinkHelpers != null)
                    {
                        // count is read before any removal, so count <= 1 below means the removed
                        // sink was the last one. For example, with two sinks, removing one sees
                        // count 2 and keeps the connection point, and removing the other then sees
                        // count 1 and releases it.
                        int count = m_aEventSinkHelpers.Count;
                        int i = 0;
                        if (0 < count)
                        {
                            while (i < count)
                            {
                                ICorrectControllerEvents_SinkHelper sinkHelper = (ICorrectControllerEvents_SinkHelper)m_aEventSinkHelpers[i];
                                // Delegate equality selects the first sink holding an equal
                                // delegate; a value that matches no sink, including null, changes
                                // nothing.
                                if (sinkHelper.m_OnProgressDelegate != null && sinkHelper.m_OnProgressDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // The sinks of both events share the list, so the connection
                                    // point is kept while any OnLog sink remains.
                                    if (count <= 1)
                                    {
                                        // Nulling both fields makes the next add call Init to find
                                        // the connection point again.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Only one matching sink is removed per call, so a delegate
                                    // added twice must be removed twice.
                                    break;
                                }
                                i++;
                            }
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        public event ICorrectControllerEvents_OnLogEventHandler OnLog
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    // Same sequence as the OnProgress add, but only the log slot of the new sink
                    // is filled.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    ICorrectControllerEvents_SinkHelper sinkHelper = new ICorrectControllerEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_OnLogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int i = 0;
                        if (0 < count)
                        {
                            while (i < count)
                            {
                                ICorrectControllerEvents_SinkHelper sinkHelper = (ICorrectControllerEvents_SinkHelper)m_aEventSinkHelpers[i];
                                // Matches on the log slot only, so an OnProgress sink holding an
                                // equal delegate is left in place.
                                if (sinkHelper.m_OnLogDelegate != null && sinkHelper.m_OnLogDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                i++;
                            }
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// container must implement IConnectionPointContainer or this cast throws; no connection is
        /// made until the first add.
        /// </summary>
        public ICorrectControllerEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        public void Dispose()
        {
            // Runs the non-public instance method named Finalize, found by reflection, then tells
            // the garbage collector not to finalize this object again.
            GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
