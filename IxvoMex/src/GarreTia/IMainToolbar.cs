/*
 * Declares a COM-imported toolbar interface: each member is reached by the DispId on its accessor
 * or method.
 */
namespace GarreTia
{
  using System;
  using System.Runtime.InteropServices;

  [Guid("C55719B0-F010-44C8-8BAE-48E464A3E18C")]
  [ComImport]
  public interface IMainToolbar
  {
    /// <summary>
    /// The mode takes values from TOOLBAR_MODE.
    /// </summary>
    TOOLBAR_MODE ToolbarMode
    {
      [DispId(5)] get;
      [param: In] [DispId(5)] set;
    }

    [DispId(6)]
    void SetLayerButtonImages([In] int lLayerIconIndex);

    bool EnableNextModeButton
    {
      [DispId(7)] get;
      [param: In] [DispId(7)] set;
    }

    /// <summary>
    /// Unlike its neighbours, the setter is declared first; keep this order, since ComImport
    /// interfaces take their slot layout from declaration order.
    /// </summary>
    bool EnableNewFeatureButton
    {
      [param: In] [DispId(8)] set;
      [DispId(8)] get;
    }

    [DispId(9)]
    void DisableLayerButtons();

    bool EnableNextLayerButton
    {
      [DispId(10)] get;
      [param: In] [DispId(10)] set;
    }
  }
}
