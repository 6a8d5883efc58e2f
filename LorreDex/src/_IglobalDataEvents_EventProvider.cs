/*
 * Maps .NET event subscription onto COM connection-point advice for the six _IGlobalDataEvents
 * events. On each add, Init finds the connection point if it is not already held, a fresh
 * _IGlobalDataEvents_SinkHelper holding only that one handler is advised, and the sink and its
 * cookie go into a list that all six events share. On each remove, the first sink whose delegate
 * of that kind equals the handler is unadvised. When that sink was the last one of any kind, the
 * connection point is released. Every add and remove locks on the provider instance.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace LorreDex
{
	internal sealed partial class _IGlobalDataEvents_EventProvider : _IGlobalDataEvents_Event, IDisposable
	{
		/// <summary>
		/// This is the source object passed to the constructor. It is kept so that Init can find
		/// the connection point again after a release.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// The list holds one sink per successful add, of every event kind. It is null before the
		/// first add and after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point for the event IID below and starts an empty sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tempConnectionPoint = null;
			Guid IID__IGlobalDataEvents = new Guid("A6869F16-2365-419D-B768-70A47F9D5D27");
			m_ConnectionPointContainer.FindConnectionPoint(ref IID__IGlobalDataEvents, out tempConnectionPoint);
			m_ConnectionPoint = tempConnectionPoint;
			// Any earlier list was already set to null when the connection point was released, so
			// nothing is lost here.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each call makes its own sink and COM connection. Adding the same handler twice therefore
		/// gives two sinks, and the handler runs twice per event.
		/// </summary>
		public void add_UpdateAppState(_IGlobalDataEvents_UpdateAppStateEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGlobalDataEvents_SinkHelper eventSinkHelper = new _IGlobalDataEvents_SinkHelper();
				int cookie = 0;
				// Advise runs before the delegate is set, and the sink's null check ignores any
				// call that arrives in between. If Advise throws, nothing is added to the list.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				// Unadvise can identify this connection later only by this cookie.
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_UpdateAppStateDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Does nothing when no sink exists or none holds an equal delegate. Example: after adding
		/// A then B, the list is [sA, sB]. Removing A unadvises sA and keeps the connection.
		/// Removing B then sees count 1 and releases the connection point.
		/// </summary>
		public void remove_UpdateAppState(_IGlobalDataEvents_UpdateAppStateEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					// count is read before RemoveAt. The loop breaks right after the removal, so
					// the shifted indices are never used.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IGlobalDataEvents_SinkHelper eventSinkHelper = (_IGlobalDataEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_UpdateAppStateDelegate != null) && (eventSinkHelper.m_UpdateAppStateDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							// count covers the sinks of all six events. The connection point
							// therefore stays while a sink of any other kind remains.
							if (count == 1)
							{
								// Setting both fields to null makes the next add run Init from
								// scratch.
								Marshal.ReleaseComObject(m_ConnectionPoint);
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
		/// Works like add_UpdateAppState, but fills m_UpdateAppActiveLayerIconIndexDelegate.
		/// </summary>
		public void add_UpdateAppActiveLayerIconIndex(_IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGlobalDataEvents_SinkHelper eventSinkHelper = new _IGlobalDataEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_UpdateAppActiveLayerIconIndexDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Matches only on m_UpdateAppActiveLayerIconIndexDelegate and otherwise works like
		/// remove_UpdateAppState.
		/// </summary>
		public void remove_UpdateAppActiveLayerIconIndex(_IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IGlobalDataEvents_SinkHelper eventSinkHelper = (_IGlobalDataEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_UpdateAppActiveLayerIconIndexDelegate != null) && (eventSinkHelper.m_UpdateAppActiveLayerIconIndexDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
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
		/// Works like add_UpdateAppState, but fills m_ShowEditDataDialogDelegate.
		/// </summary>
		public void add_ShowEditDataDialog(_IGlobalDataEvents_ShowEditDataDialogEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGlobalDataEvents_SinkHelper eventSinkHelper = new _IGlobalDataEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ShowEditDataDialogDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_ShowEditDataDialog(_IGlobalDataEvents_ShowEditDataDialogEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IGlobalDataEvents_SinkHelper eventSinkHelper = (_IGlobalDataEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_ShowEditDataDialogDelegate != null) && (eventSinkHelper.m_ShowEditDataDialogDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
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
		/// Works like add_UpdateAppState, but fills m_UpdateSelectionStatusDelegate.
		/// </summary>
		public void add_UpdateSelectionStatus(_IGlobalDataEvents_UpdateSelectionStatusEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGlobalDataEvents_SinkHelper eventSinkHelper = new _IGlobalDataEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_UpdateSelectionStatusDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_UpdateSelectionStatus(_IGlobalDataEvents_UpdateSelectionStatusEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IGlobalDataEvents_SinkHelper eventSinkHelper = (_IGlobalDataEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_UpdateSelectionStatusDelegate != null) && (eventSinkHelper.m_UpdateSelectionStatusDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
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
		/// Works like add_UpdateAppState, but fills m_CancelAddNewFeatureDelegate.
		/// </summary>
		public void add_CancelAddNewFeature(_IGlobalDataEvents_CancelAddNewFeatureEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGlobalDataEvents_SinkHelper eventSinkHelper = new _IGlobalDataEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_CancelAddNewFeatureDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_CancelAddNewFeature(_IGlobalDataEvents_CancelAddNewFeatureEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IGlobalDataEvents_SinkHelper eventSinkHelper = (_IGlobalDataEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_CancelAddNewFeatureDelegate != null) && (eventSinkHelper.m_CancelAddNewFeatureDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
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
		/// Works like add_UpdateAppState, but fills m_ActiveTableChangedDelegate.
		/// </summary>
		public void add_ActiveTableChanged(_IGlobalDataEvents_ActiveTableChangedEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGlobalDataEvents_SinkHelper eventSinkHelper = new _IGlobalDataEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ActiveTableChangedDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_ActiveTableChanged(_IGlobalDataEvents_ActiveTableChangedEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IGlobalDataEvents_SinkHelper eventSinkHelper = (_IGlobalDataEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_ActiveTableChangedDelegate != null) && (eventSinkHelper.m_ActiveTableChangedDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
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
		/// The constructor only stores the container, and nothing connects until the first add. The
		/// cast throws InvalidCastException if the container is not an IConnectionPointContainer.
		/// </summary>
		public _IGlobalDataEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Calls Finalize directly, then keeps the runtime from running it again at collection.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
