namespace IxvoMex
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// The ref flag is the handler's reply, written back to the raiser.
  /// </summary>
  [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_IsFeatureToolbarCheckedEventHandler")]
  public delegate void _IWndProcEvents_IsFeatureToolbarCheckedEventHandler([In] ref bool pbChecked);
}
