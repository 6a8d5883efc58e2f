/*
 * Handler signature for an event that carries a single boolean enable flag.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_EnableNewRecordVisibleEventHandler([In] bool bEnable);
}
