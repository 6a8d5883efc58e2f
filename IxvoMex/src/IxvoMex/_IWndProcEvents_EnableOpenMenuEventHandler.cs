/*
 * Handler signature whose only argument says whether to enable something.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_EnableOpenMenuEventHandler([In] bool bEnable);
}
