/*
 * Handler type for OKData; pbInvalidArg is passed by ref, so the handler's value reaches the
 * caller.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IInputFormCtrlEvents_OKDataEventHandler([In] ref bool pbInvalidArg);
}
