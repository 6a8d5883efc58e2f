/*
 * Receives IsUpChanged calls once advised and passes the height and up flag to the single handler
 * its provider set.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace LorreDex
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IInputPanelEvents_SinkHelper : _IInputPanelEvents
	{
		public _IInputPanelEvents_IsUpChangedEventHandler m_IsUpChangedDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Called when the event IsUpChanged is fired.
		/// </summary>
		public void IsUpChanged(int Height, bool bUp)
		{
			// The delegate stays null until the provider assigns it, which happens after Advise.
			if (m_IsUpChangedDelegate != null)
			{
				m_IsUpChangedDelegate(Height, bUp);
			}
		}

		internal _IInputPanelEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_IsUpChangedDelegate = null;
		}
	}
}
