namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Type identifier ties this delegate to its library counterpart; keep the name and signature
  /// unchanged.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_EnableViewToolbarsBCREventHandler")]
  public delegate void _IWndProcEvents_EnableViewToolbarsBCREventHandler([In] bool bEnable);
}
