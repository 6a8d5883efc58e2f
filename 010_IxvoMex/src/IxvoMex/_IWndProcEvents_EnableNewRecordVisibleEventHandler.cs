namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Signature must stay as declared; the type identifier ties this delegate to the event type in
  /// the shared type library.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_EnableNewRecordVisibleEventHandler")]
  public delegate void _IWndProcEvents_EnableNewRecordVisibleEventHandler([In] bool bEnable);
}
