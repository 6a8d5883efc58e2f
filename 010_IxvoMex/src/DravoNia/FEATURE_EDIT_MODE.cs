namespace DravoNia
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Values are implicit from zero, so member order is the numeric contract with the library;
  /// insert nowhere but at the end.
  /// </summary>
  [TypeIdentifier("9b028e4a-c948-4260-8732-b8776f03aacb", "DravoNia.FEATURE_EDIT_MODE")]
  public enum FEATURE_EDIT_MODE
  {
    FEATURE_SELECT_FEATURE,
    FEATURE_SELECT_VERTEX,
    FEATURE_INSERT_VERTEX,
    FEATURE_DRAG_VERTEX,
    FEATURE_DRAG_FEATURE,
    FEATURE_ROTATE_FEATURE,
    /// <summary>
    /// Count sentinel equal to 6, not a real mode; useful as a loop bound.
    /// </summary>
    NUM_FEATURE_EDIT_MODES
  }
}
