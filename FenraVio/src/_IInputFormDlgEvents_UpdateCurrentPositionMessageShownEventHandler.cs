/*
 * Handler type for UpdateCurrentPositionMessageShown, which receives a single bool flag.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IInputFormDlgEvents_UpdateCurrentPositionMessageShownEventHandler([In] bool bShown);
}
