/*
 * Handler signature that receives a single CP_APP_STATE value and returns nothing.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_SetModeImageEventHandler([In] CP_APP_STATE app_state);
}
