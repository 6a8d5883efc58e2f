using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the ISetValuesCtrl interface.
	[ComImport]
	[Guid("5B40F526-C0EB-40F8-A048-70096144FAEA")]
	[TypeLibType(4160)]
	public interface ISetValuesCtrl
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
		[DispId(1)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

		[DispId(2)]
		IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
