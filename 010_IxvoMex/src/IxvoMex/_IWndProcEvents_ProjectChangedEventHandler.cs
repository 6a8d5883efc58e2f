namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Carries whether a project is now loaded after the change.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_ProjectChangedEventHandler")]
  public delegate void _IWndProcEvents_ProjectChangedEventHandler([In] bool bProjectLoaded);
}
