/*
 * Handler type for the summary form closing. The oh_pdbtable parameter crosses COM typed as an
 * OLE_HANDLE.
 */
using System.Runtime.InteropServices;
using GalsaTor;

namespace FenraVio
{
	[ComVisible(false)]
	public delegate void _IDataFormsEvents_SummaryFormClosedEventHandler([In] ref bool pbCancelClose, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] SD_EXIT SD_EXIT, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);
}
