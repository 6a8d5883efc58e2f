/*
 * Handler signature for an event that passes one enable flag.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_EnableNextModeButtonEventHandler([In] bool bEnable);
}
