/*
 * Handler signature that receives one integer index and returns no value.
 */
namespace IxvoMex
{
  using System.Runtime.InteropServices;

  public delegate void _IWndProcEvents_SetLayerButtonImagesEventHandler([In] int lLayerImageIndex);
}
