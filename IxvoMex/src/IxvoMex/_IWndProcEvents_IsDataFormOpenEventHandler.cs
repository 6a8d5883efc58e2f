/*
 * Handler gets the flag by reference, so it can write back its answer.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_IsDataFormOpenEventHandler([In] ref bool pbDataFormOpened);
}
