namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// The user mode argument is an enum from the same library scope.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_ReadMenuConfigurationOptionsEventHandler")]
  public delegate void _IWndProcEvents_ReadMenuConfigurationOptionsEventHandler([In] CP_USER_MODE user_mode);
}
