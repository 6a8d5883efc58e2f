namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Type identifier matches this delegate to its counterpart in the shared type library by scope
  /// and name.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_EnableNextModeButtonEventHandler")]
  public delegate void _IWndProcEvents_EnableNextModeButtonEventHandler([In] bool bEnable);
}
