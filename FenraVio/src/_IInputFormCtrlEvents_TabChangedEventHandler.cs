/*
 * Handler type for TabChanged, which receives the index as a 16-bit short.
 */
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IInputFormCtrlEvents_TabChangedEventHandler([In] short sIndex);
}
