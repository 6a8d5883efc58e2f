/*
 * Handler type for New; C# requires the handler to assign pbSuccess before it returns.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IInputFormDlgEvents_NewEventHandler([In] bool bOffsetNew, out bool pbSuccess);
}
