/*
 * Handler gets the flag by reference and may set it to reply.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_IsFeatureToolbarCheckedEventHandler([In] ref bool pbChecked);
}
