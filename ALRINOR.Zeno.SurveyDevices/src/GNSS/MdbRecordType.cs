/*
 * Maps record kinds to numeric codes. The codes are not contiguous, so casting an unlisted code
 * gives an unnamed value rather than Unknown.
 */
namespace ALRINOR.Zeno.GNSS
{
    enum MdbRecordType
    {
        Unknown             = 0,
		Header              = 101,
		Job                 = 102,
		System              = 104,
		AntennaType         = 108,
		MovingAntennaHeight = 109,
		DateTimePos         = 110,
		Initialization      = 112,
		Point               = 113,
		GPSEphemeris        =  115,
		/// <summary>
		/// ObservationNew (119) and Observation (120) are separate codes.
		/// </summary>
		ObservationNew      = 119,
		Observation         =120,
		GPSAlmanac          =121,
		IonosphereUTC       =122,
		Page25_5            =123,
		Page25_4            =124,
		CanceledPoint       =127,
		ObsLogRate          =128,
		Survey              =130,
		Interval            =131,
		GlonassAlmanac      = 140,
        GlonassEphemeris    = 141,
        GlonassClockInfo    = 142
    }
}
