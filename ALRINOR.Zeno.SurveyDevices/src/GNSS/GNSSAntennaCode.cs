/*
 * Gives each antenna model a fixed numeric code exposed to COM; an alias equals its target, so
 * parsing either name yields the same value.
 */
using System;
using System.Runtime.InteropServices;


namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS antenna model name
	/// </summary>
	[Guid("66A99671-2F6C-429D-9DB4-6ED685E0DD3F")]
	[ComVisible(true)]
	public enum GNSSAntennaCode
	{
		Unknown = 0,
		AT501 = 6,
        AT502 = 8,
        AX1202GG = 28,
        AX1203Plus = 58, 
        AS05 = 78,
		AS10 = 81,
		GS08 = 83,
        GS0506 = 90,
		GG02plus = 108,
		GG03 = 131,
		Helix = 132,
		SirfStarIV = 1000,
    // names the survey engine (015) uses
    None = Unknown,
    GG02Antenna = GG02plus,
    GG03Antenna = GG03,
    /// <summary>
    /// New codes start at 2000, clear of every value above.
    /// </summary>
    INTERNAL = 2000,
    CS25GNSSAntenna = 2001,
    GGX03GNSSAntenna = 2002,
    GGX06GNSSAntenna = 2003,
    Internal_CS25 = 2004,
    Internal_GS05_06 = 2005,
    SCIT = 2006,
    CETR_SCIT = 2007
  }
}
