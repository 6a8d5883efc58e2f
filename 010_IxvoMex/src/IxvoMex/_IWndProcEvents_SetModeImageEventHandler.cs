namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// The application state argument is an enum from the same library scope.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_SetModeImageEventHandler")]
  public delegate void _IWndProcEvents_SetModeImageEventHandler([In] CP_APP_STATE app_state);
}
