using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the INarrativeCtrl interface.
	[ComImport]
	[Guid("F5EDBE9F-6FE2-4DB9-B798-3FA53CE9D206")]
	[TypeLibType(4160)]
	public interface INarrativeCtrl
	{
		// Summary:
		//     Initialize the table.
		//
		// Parameters:
		//   pohCurrentTable:
		//     Original table.
		//
		//   lRecord:
		//     Number of the Record.
		//
		//   pohScratchpadTable:
		//     Scratchpad table.
		//
		//   bCreatingNewRecord:
		//     Creating a new record?.
		//
		//   piinputcontrol:
		//     Input control.
		[DispId(1)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

		[DispId(2)]
		IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
