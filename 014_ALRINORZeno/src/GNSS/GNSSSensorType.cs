using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS receiver model name
	/// </summary>
	[Guid("585D348A-BDE8-4EE8-AA27-F17062B30223")]
	[ComVisible(true)]
	public enum GNSSSensorType
	{
		Unknown = 0,
		GS0506 = 80,
        GG02plus = 95,
        GG03 = 105,
        CS25GNSS = 106,
		SirfStarIV = 1000
	}
}
