namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Takes no arguments; the handler reads any needed state itself.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_SetDataFormStartSpatialEditMenuItemsEventHandler")]
  public delegate void _IWndProcEvents_SetDataFormStartSpatialEditMenuItemsEventHandler();
}
