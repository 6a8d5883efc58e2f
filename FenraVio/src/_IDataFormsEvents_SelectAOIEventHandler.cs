/*
 * Parameterless handler type for the SelectAOI event, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_SelectAOIEventHandler();
}
