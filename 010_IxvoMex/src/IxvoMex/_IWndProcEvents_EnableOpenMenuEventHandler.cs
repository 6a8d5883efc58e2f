namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Changing the parameter type or order would break matching against the library's event type.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_EnableOpenMenuEventHandler")]
  public delegate void _IWndProcEvents_EnableOpenMenuEventHandler([In] bool bEnable);
}
