namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// The argument reports whether a project is loaded, not a generic enable flag.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_EnableProjectMenuItemsEventHandler")]
  public delegate void _IWndProcEvents_EnableProjectMenuItemsEventHandler([In] bool bProjectLoaded);
}
