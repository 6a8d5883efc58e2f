/*
 * Parameterless handler type for NullifySpatialQueriesMessage, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IInputFormDlgEvents_NullifySpatialQueriesMessageEventHandler();
}
