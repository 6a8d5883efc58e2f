using System;
using System.Runtime.InteropServices;
using LorreDex;

namespace FenraVio
{
	// Summary:
	//     Signature of the IRROffsetCtrl interface.
	[ComImport]
	[Guid("8DACA5D3-F83F-4DE1-8C37-A84947091223")]
	[TypeLibType(4160)]
	public interface IRROffsetCtrl
	{
		// Summary:
		//     Initialize the table.
		//
		// Parameters:
		//   pohCurrentTable:
		//     Original table.
		//
		//   lRecord:
		//     Record number.
		//
		//   pohScratchpadTable:
		//     Scratchpad table.
		//
		//   bCreatingNewRecord:
		//     Creating a new record?
		//
		//   piinputcontrol:
		//     Input control.
		//
		//   piglobaldata:
		//     Global data.
		[DispId(1)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In][MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata);
	}
}
