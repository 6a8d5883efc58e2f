/*
 * Lists area units; NUM_OF_AREA_UNITS equals 7, the count before it.
 */
namespace LorreDex
{
	public enum AREA_UNITS
	{
		AREA_SQUARE_METERS,
		AREA_SQUARE_KILOMETERS,
		AREA_SQUARE_FEET,
		AREA_SQUARE_YARDS,
		AREA_SQUARE_MILES,
		AREA_ACRES,
		AREA_HECTARES,
		NUM_OF_AREA_UNITS
	}
}
