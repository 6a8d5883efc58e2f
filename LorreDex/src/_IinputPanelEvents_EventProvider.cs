/*
 * Applies the same connection-point bridge to the single IsUpChanged event of _IInputPanelEvents.
 * add_IsUpChanged advises a new _IInputPanelEvents_SinkHelper per handler under a lock on the
 * provider and stores its cookie. remove_IsUpChanged unadvises the first sink that holds an equal
 * delegate. If that sink was the only one, it also releases the connection point, so a later add
 * reconnects through Init.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace LorreDex
{
	internal sealed partial class _IInputPanelEvents_EventProvider : _IInputPanelEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			IConnectionPoint tempConnectionPoint = null;
			// This is the IID of the event interface whose connection point Init looks up.
			Guid IID__IInputPanelEvents = new Guid("FDC254DD-078A-4338-A82E-6C4C5009D2AD");
			m_ConnectionPointContainer.FindConnectionPoint(ref IID__IInputPanelEvents, out tempConnectionPoint);
			m_ConnectionPoint = tempConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_IsUpChanged(_IInputPanelEvents_IsUpChangedEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IInputPanelEvents_SinkHelper eventSinkHelper = new _IInputPanelEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				// Two adds of one handler leave two sinks, so the handler runs twice per event.
				eventSinkHelper.m_IsUpChangedDelegate += handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_IsUpChanged(_IInputPanelEvents_IsUpChangedEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IInputPanelEvents_SinkHelper eventSinkHelper = (_IInputPanelEvents_SinkHelper)m_aEventSinkHelpers[i];
						if ((eventSinkHelper.m_IsUpChangedDelegate != null) && (eventSinkHelper.m_IsUpChangedDelegate.Equals(handler)))
						{
							// count was read before the removal, so 1 here means the list is now
							// empty.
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

		public _IInputPanelEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		public void Dispose()
		{
			// Runs Finalize directly, then suppresses the runtime finalizer.
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
