/*
 * Handler signature with no arguments and no return value for this event.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_HideModeAutoInsertEventHandler();
}
