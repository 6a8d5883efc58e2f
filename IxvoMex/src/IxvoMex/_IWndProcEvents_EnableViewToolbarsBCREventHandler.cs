/*
 * Handler signature for an event with a single boolean enable argument.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_EnableViewToolbarsBCREventHandler([In] bool bEnable);
}
