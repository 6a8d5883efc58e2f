/*
 * Defines value enums used by the GPS types. Five of them end with a NUM_ member whose implicit
 * value is one past the last explicit value, giving the member count. GPS_SENTENCES holds
 * single-bit values apart from GPS_NO_SENTENCE, and GPS_RECEIVER_TYPE places its values in the
 * upper 16 bits.
 */
using System.Runtime.InteropServices.ComTypes;
using LorreDex;

namespace DralaRix
{
	public enum GPS_PROJECTION
	{
		PROJECTION_UNKNOWN				= 0,
		PROJECTION_GEOGRAPHIC			= 1,
		PROJECTION_UTM					= 2,
		PROJECTION_STATE_PLANE			= 3,
	
		/// <summary>
		/// Implicitly 4, the number of projections listed above.
		/// </summary>
		NUM_PP_PROJECTIONS
	}
	/// <summary>
	/// Returned by IGPS.Test, where 0 is GPS_TEST_SUCCESS.
	/// </summary>
	public enum GPS_TEST_STATUS
	{
		GPS_TEST_SUCCESS						= 0,
		GPS_OPEN_FAILURE						= 1,
		GPS_CONFIGURATION_FAILURE				= 2,
		GPS_WRONG_DEVICE						= 3,
		GPS_READ_FAILURE						= 4,
		GPS_PARSE_FAILURE						= 5,
		GPS_MISSING_GPGGA						= 6,
		GPS_MISSING_GPVTG						= 7,
		GPS_MISSING_GPGSV						= 8,
		GPS_MISSING_GPGSA						= 9,
		GPS_MISSING_GPRMC						= 10,
		GPS_MISSING_GPGGA_GPGSA					= 11,
		GPS_MISSING_MULTIPLE					= 12,
		GPS_NO_LOCK								= 13,
		GPS_NO_MAGNETIC_DECLINATION				= 14,
		GPS_LICENSE_CHECK_FAILED				= 15,
		GPS_SERVER_NOT_RUNNING					= 16,
		GPS_MISSING_GPLLQ						= 17,
		GPS_ZENO_FAILURE						= 18,
		GPS_NO_LOCATION_SERVICE_PROVIDER		= 19,
		GPS_MISSING_LOCATION_REPORT_DATA		= 20,
		GPS_NO_HEADING_DATA						= 21,
		GPS_NO_SPEED_DATA						= 22,
		GPS_NO_INTERNAL_LOCATION_SERVICE_GPS	= 23,

		/// <summary>
		/// Implicitly 24, one past GPS_NO_INTERNAL_LOCATION_SERVICE_GPS.
		/// </summary>
		NUM_GPS_TEST_STATUS
	}	
	
	public enum GPS_QUALITY_DISPLAY
	{
		GPS_QD_PDOP		= 0,	// dilution of precision
		GPS_QD_EA		= 1,
		GPS_QD_PPA		= 2,	// "predicted post-processed accuracy"

		NUM_GPS_QUALITY_DISPLAYS
	}
	/// <summary>
	/// Each non-zero member is a distinct bit, so a set of sentences fits in one int; for example,
	/// GPS_GPGGA | GPS_GPRMC = 0x0021. The enum has no [Flags] attribute, so ToString prints such a
	/// combination as a plain number.
	/// </summary>
	public enum GPS_SENTENCES
	{
		GPS_NO_SENTENCE	= 0x0000,
		GPS_GPGGA		= 0x0001,
		GPS_GPGLL		= 0x0002,
		GPS_GPGSA		= 0x0004,
		GPS_GPGSV		= 0x0010,
		GPS_GPRMC		= 0x0020,
		GPS_GPVTG		= 0x0040,
		GPS_GPRMB		= 0x0080,
		GPS_GPBOD		= 0x0100,
		GPS_GPRME		= 0x0200,
		GPS_GPRMZ		= 0x0400,
		GPS_GPRTE		= 0x0800,
		GPS_PGRME		= 0x1000,
		GPS_GPLLQ		= 0x2000,
		GPS_GPGST		= 0x4000
	}
	public enum GPS_TOOLBAR_BAND
	{
		GTB_MAIN						= 0,
		GPB_STATUS_AND_ELEV				= 1,
		GTB_DGPS_AND_LOCATION			= 2,
		GTB_AUTO_INSERT					= 3,

		NUM_GPS_TOOLBAR_BANDS
	}
	public enum GPS_UNITS
	{
		GPS_METERS	= 0,
		GPS_FEET	= 1,

		NUM_GPS_UNITS
	}

	public enum GPS_RECEIVER_TYPE
	{
		GRT_UNKNOWN	= 0x00000000,	// don't know source of receiver type
		GRT_NMEA	= 0x00010000,	// NMEA
		GRT_TRIMBLE	= 0x00020000,	// Trimble binary

	}
}
