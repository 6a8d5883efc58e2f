/*
 * Declares a dual COM callback interface: AOI receives one handle value and CancelSelection takes
 * no arguments.
 */
namespace GalsaTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDual lets callers bind through the vtable or through IDispatch using the DispIds below.
    /// </summary>
    [ComImport, Guid("FBA3A737-1DA8-46EF-B171-36F074AF688B"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAOISelectionCallback
    {
        [DispId(1)]
        void AOI([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllrcAOI);
        [DispId(2)]
        void CancelSelection();
    }
}
