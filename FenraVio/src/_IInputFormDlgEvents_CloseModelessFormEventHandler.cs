/*
 * Handler type for CloseModelessForm; pbCancelClose flows in and back out.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IInputFormDlgEvents_CloseModelessFormEventHandler([In, Out] ref bool pbCancelClose, [In] bool bOKExit);
}
