using System;
using System.Runtime.InteropServices;


namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS antenna frequency type
	/// </summary>
	[Guid("B51DAE04-1A18-468B-AF31-44884A3152F2")]
	[ComVisible(true)]
	public enum GNSSAntennaType
	{
		Unknown = 0,
		L1 = 1,
		L2 = 2,
		L5 = 4,
		L12 = L1 | L2,
		// names the survey engine uses for the same values
		Single = L1,
		Dual = L2,
    // names the survey engine (015) uses
    HeightOffsetToAPCAvailable = 0x100
  }
}
