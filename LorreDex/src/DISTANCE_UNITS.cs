/*
 * Lists five distance units; NUM_OF_DISTANCE_UNITS equals 5, the count before it.
 */
namespace LorreDex
{
	public enum DISTANCE_UNITS
	{
		DISTANCE_METERS,
		DISTANCE_KM,
		DISTANCE_FEET,
		DISTANCE_YARDS,
		DISTANCE_MILES,
		NUM_OF_DISTANCE_UNITS
	}
}
