/*
 * Handler signature whose single flag tells whether averaging is in progress.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_SetGPSAveragingMenuEventHandler([In] bool bInProgress);
}
