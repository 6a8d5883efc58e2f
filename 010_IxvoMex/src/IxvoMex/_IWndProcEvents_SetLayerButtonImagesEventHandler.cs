namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// The index value comes from the event source as given.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_SetLayerButtonImagesEventHandler")]
  public delegate void _IWndProcEvents_SetLayerButtonImagesEventHandler([In] int lLayerImageIndex);
}
