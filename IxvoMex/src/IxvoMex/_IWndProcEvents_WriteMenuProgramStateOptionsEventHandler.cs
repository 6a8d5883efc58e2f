/*
 * Handler signature for an event that takes no arguments and returns nothing.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_WriteMenuProgramStateOptionsEventHandler();
}
