/*
 * Lists three coordinate display formats; NUM_COORDINATE_DISPLAY_UNITS equals 3, their count.
 */
namespace LorreDex
{
	public enum COORDINATE_DISPLAY_UNITS
	{
		COORDINATE_DISPLAY_UTM,
		COORDINATE_DISPLAY_LL_DD_DDD,
		COORDINATE_DISPLAY_LL_DD_MM_MMMM,
		NUM_COORDINATE_DISPLAY_UNITS
	}
}
