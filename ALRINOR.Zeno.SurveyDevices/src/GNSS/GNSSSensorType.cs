/*
 * Gives each receiver model a fixed numeric code exposed to COM; names set equal to an earlier
 * member are aliases, not new models.
 */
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
		SirfStarIV = 1000,
    // names the survey engine (015) uses
    GG02Antenna = GG02plus,
    GG03Antenna = GG03,
    CS25GNSSAntenna = CS25GNSS,
    GS05_06 = GS0506,
    SIRFSTAR_IV_GNSS_MODULE = SirfStarIV,
    /// <summary>
    /// Codes from 2000 on are distinct from every earlier value, including SirfStarIV at 1000.
    /// </summary>
    Sensor_GG02 = 2000,
    Sensor_GG04 = 2001,
    COORDINATOR65_GNSS_MODULE = 2002,
    SPIDER_GAZE = 2003,
    Teseo = 2004
  }
}
