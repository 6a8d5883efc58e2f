/*
 * Lists the application states; NUM_APP_STATES equals 10, the count before it.
 */
namespace LorreDex
{
	public enum APP_STATE
	{
		STATE_EDIT,
		STATE_EDIT_INSERT,
		STATE_DATABASE,
		STATE_ZOOM,
		STATE_NAV,
		STATE_PAN,
		STATE_DATA_FORM_OPEN,
		STATE_DATA_FORM_SPATIAL_EDIT,
		STATE_SELECT_AOI,
		STATE_SELECT_REFERENCE,
		NUM_APP_STATES
	}
}
