/*
 * Handler signature carrying one flag that tells whether a project is loaded.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_EnableProjectMenuItemsEventHandler([In] bool bProjectLoaded);
}
