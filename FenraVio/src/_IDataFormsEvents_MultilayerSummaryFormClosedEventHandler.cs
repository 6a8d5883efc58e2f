/*
 * Handler type for the multilayer summary form closing. Because pbCancelClose is passed by ref,
 * the handler's value reaches the caller.
 */
using System.Runtime.InteropServices;
using GalsaTor;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_MultilayerSummaryFormClosedEventHandler([In] ref bool pbCancelClose, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] SD_EXIT SD_EXIT, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);
}
