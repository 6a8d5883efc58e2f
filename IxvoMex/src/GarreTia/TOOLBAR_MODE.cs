/*
 * Names the toolbar modes; NUM_TOOLBAR_MODES, value 7, counts the seven before it.
 */
namespace GarreTia
{
  using System.Runtime.InteropServices;

  public enum TOOLBAR_MODE
  {
    EDIT_MODE,
    DATABASE_MODE,
    ZOOM_MODE,
    NAVIGATION_MODE,
    SELECT_AOI_MODE,
    SELECT_REFERENCE_MODE,
    PAN_MODE,
    NUM_TOOLBAR_MODES
  }
}
