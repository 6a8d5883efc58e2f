/*
 * Handler signature taking one boolean that turns something on or off.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_EnableShowBackgroundMapEventHandler([In] bool bEnable);
}
