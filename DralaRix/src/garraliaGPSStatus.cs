/*
 * Defines two GPS status enums, each closed by a NUM_ count member: signal states 0 to 5, and
 * invalid or valid.
 */
namespace DralaRix
{
	public enum GPS_SIGNAL_STATUS
	{
		GPS_SIGNAL_DISCONNECTED			= 0,
		GPS_SIGNAL_CONNECTING			= 1,
		GPS_SIGNAL_SEARCHING			= 2,
		GPS_SIGNAL_HIGH_DOP				= 3,
		GPS_SIGNAL_HIGH_ERROR			= 4,
		GPS_SIGNAL_READY				= 5,

		NUM_GPS_SIGNAL_STATUSES
	}
	public enum GPS_STATUS
	{
		GPS_STATUS_INVALID		= 0,
		GPS_STATUS_VALID			= 1,	

		NUM_GPS_STATUS_VALUES
	}
}
