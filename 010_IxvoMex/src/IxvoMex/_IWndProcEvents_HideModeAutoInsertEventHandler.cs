namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Takes no arguments, so the handler gets no state from the source.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_HideModeAutoInsertEventHandler")]
  public delegate void _IWndProcEvents_HideModeAutoInsertEventHandler();
}
