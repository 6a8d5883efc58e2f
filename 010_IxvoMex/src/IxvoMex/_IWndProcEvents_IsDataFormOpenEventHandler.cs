namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// The ref flag is the handler's answer; the caller reads it back after the call.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_IsDataFormOpenEventHandler")]
  public delegate void _IWndProcEvents_IsDataFormOpenEventHandler([In] ref bool pbDataFormOpened);
}
