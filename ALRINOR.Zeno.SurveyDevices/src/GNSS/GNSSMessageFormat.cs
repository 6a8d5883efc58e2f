/*
 * Lists binary message formats, with Novatel as the only member at value zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	[Guid("1AAD37C6-4B78-4E52-B9D5-4619D9AA3383")]
	[ComVisible(true)]
	public enum GNSSMessageFormat
	{
		Novatel = 0
	}
}
