/*
 * Handler signature that receives a single CP_USER_MODE value and returns nothing.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_ReadMenuConfigurationOptionsEventHandler([In] CP_USER_MODE user_mode);
}
