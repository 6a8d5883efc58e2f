/*
 * Handler signature carrying one flag that says whether a project is loaded.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_ProjectChangedEventHandler([In] bool bProjectLoaded);
}
