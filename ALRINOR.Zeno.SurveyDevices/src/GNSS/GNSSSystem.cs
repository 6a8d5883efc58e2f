using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Sequential values, not bit flags, so All is 6 and cannot be combined by OR; use
    /// GNSSSystemFlag for masks.
    /// </summary>
    internal enum GNSSSystem
    {
        Unknown     = 0,
        GPS         = 1,
        SBAS        = 2,
        Glonass     = 3,
        Galileo     = 4,
        BeiDou      = 5,
        All         = 6,
    // names the survey engine (015) uses
    unknown = Unknown,
    gps = GPS,
    glonass = Glonass,
    galileo = Galileo,
    compass = BeiDou,
    all = All
  }

	[Guid("89269AE9-3F00-4DE9-AA5A-3046ACA47B17")]
	[ComVisible(true)]
	//The values of this enum are used in a bit mask, therefore they are in a special sequence by purpose.
	public enum GNSSSystemFlag
	{
		Unknown = 0,
		GPS = 1,
		Glonass = 2,		
		Galileo = 4,		
		BeiDou = 8,
		// names the survey engine uses for the same values
		None = Unknown,
		Gps = GPS,
		Compass = BeiDou
	}
}
