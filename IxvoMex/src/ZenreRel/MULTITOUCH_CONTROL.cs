/*
 * Names the multitouch settings; NUM_MULTITOUCH_CONTROLS, value 2, counts the two before it.
 */
namespace ZenreRel
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// TypeIdentifier lets this enum stand as an equivalent type under its scope and name.
  /// </summary>
  [TypeIdentifier("861b5a34-c745-4e18-b1e5-c21859a8d796", "ZenreRel.MULTITOUCH_CONTROL")]
  public enum MULTITOUCH_CONTROL
  {
    MC_OFF,
    MC_AUTO,
    NUM_MULTITOUCH_CONTROLS
  }
}
