namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Flag tells whether GPS averaging is in progress.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_SetGPSAveragingMenuEventHandler")]
  public delegate void _IWndProcEvents_SetGPSAveragingMenuEventHandler([In] bool bInProgress);
}
