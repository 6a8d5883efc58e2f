namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Handler receives a single enable flag from the event source.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_EnableShowBackgroundMapEventHandler")]
  public delegate void _IWndProcEvents_EnableShowBackgroundMapEventHandler([In] bool bEnable);
}
