/*
 * Handler signature with an empty parameter list and no return value here.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_SetDataFormStartSpatialEditMenuItemsEventHandler();
}
