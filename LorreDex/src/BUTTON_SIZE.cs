/*
 * Lists three button sizes; NUM_ICON_SIZES equals 3, their count.
 */
namespace LorreDex
{
	public enum BUTTON_SIZE
	{
		SMALL_BUTTONS,
		MEDIUM_BUTTONS,
		LARGE_BUTTONS,
		NUM_ICON_SIZES
	}
}
