using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace LorreDex
{
	/// <summary>
	/// One sink type serves all six global data events, but the provider sets only one delegate per
	/// instance, so each sink forwards a single event.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IGlobalDataEvents_SinkHelper : _IGlobalDataEvents
	{
		public _IGlobalDataEvents_UpdateAppStateEventHandler m_UpdateAppStateDelegate;

		public _IGlobalDataEvents_UpdateAppActiveLayerIconIndexEventHandler m_UpdateAppActiveLayerIconIndexDelegate;

		public _IGlobalDataEvents_ShowEditDataDialogEventHandler m_ShowEditDataDialogDelegate;

		public _IGlobalDataEvents_UpdateSelectionStatusEventHandler m_UpdateSelectionStatusDelegate;

		public _IGlobalDataEvents_CancelAddNewFeatureEventHandler m_CancelAddNewFeatureDelegate;

		public _IGlobalDataEvents_ActiveTableChangedEventHandler m_ActiveTableChangedDelegate;

		/// <summary>
		/// Cookie from Advise, needed by Unadvise to detach this sink.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Called by LorreDex when the event UpdateAppState is fired.
		/// </summary>
		public void UpdateAppState(APP_STATE AppState)
		{
			if (m_UpdateAppStateDelegate != null)
			{
				m_UpdateAppStateDelegate(AppState);
			}
		}

		/// <summary>
		/// Called by LorreDex when the event UpdateAppActiveLayerIconIndex is fired.
		/// </summary>
		public void UpdateAppActiveLayerIconIndex(int lIconIndex)
		{
			if (m_UpdateAppActiveLayerIconIndexDelegate != null)
			{
				m_UpdateAppActiveLayerIconIndexDelegate(lIconIndex);
			}
		}

		/// <summary>
		/// Called by LorreDex when the event ShowEditDataDialog is fired.
		/// </summary>
		public void ShowEditDataDialog(int oh_pdbtable, bool bNewFeature, int lSelectedrecord, object piunkCloseFormCallback)
		{
			if (m_ShowEditDataDialogDelegate != null)
			{
				m_ShowEditDataDialogDelegate(oh_pdbtable, bNewFeature, lSelectedrecord, piunkCloseFormCallback);
			}
		}

		/// <summary>
		/// Called by LorreDex when the event UpdateSelectionStatus is fired.
		/// </summary>
		public void UpdateSelectionStatus(SELECTION_STATUS SELECTION_STATUS)
		{
			if (m_UpdateSelectionStatusDelegate != null)
			{
				m_UpdateSelectionStatusDelegate(SELECTION_STATUS);
			}
		}

		/// <summary>
		/// Called by LorreDex when the event CancelAddNewFeature is fired.
		/// </summary>
		public void CancelAddNewFeature(int oh_pdbtable, object piunkCloseFormCallback)
		{
			if (m_CancelAddNewFeatureDelegate != null)
			{
				m_CancelAddNewFeatureDelegate(oh_pdbtable, piunkCloseFormCallback);
			}
		}

		/// <summary>
		/// Called by LorreDex when the event ActiveTableChanged is fired.
		/// </summary>
		public void ActiveTableChanged(int oh_pdbtable, int lRecord)
		{
			if (m_ActiveTableChangedDelegate != null)
			{
				m_ActiveTableChangedDelegate(oh_pdbtable, lRecord);
			}
		}

		internal _IGlobalDataEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_UpdateAppStateDelegate = null;
			m_UpdateAppActiveLayerIconIndexDelegate = null;
			m_ShowEditDataDialogDelegate = null;
			m_UpdateSelectionStatusDelegate = null;
			m_CancelAddNewFeatureDelegate = null;
			m_ActiveTableChangedDelegate = null;
		}
	}
}
