namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Takes no arguments; the handler gathers the state to write.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_WriteMenuProgramStateOptionsEventHandler")]
  public delegate void _IWndProcEvents_WriteMenuProgramStateOptionsEventHandler();
}
