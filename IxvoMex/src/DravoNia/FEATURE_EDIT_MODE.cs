/*
 * Lists the feature edit modes; the last member, value 6, counts the six before it.
 */
namespace DravoNia
{
  using System.Runtime.InteropServices;

  public enum FEATURE_EDIT_MODE
  {
    FEATURE_SELECT_FEATURE,
    FEATURE_SELECT_VERTEX,
    FEATURE_INSERT_VERTEX,
    FEATURE_DRAG_VERTEX,
    FEATURE_DRAG_FEATURE,
    FEATURE_ROTATE_FEATURE,
    NUM_FEATURE_EDIT_MODES
  }
}
