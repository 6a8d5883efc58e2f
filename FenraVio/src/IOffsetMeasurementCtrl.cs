using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the IOffsetMeasurementCtrl interface.
	[ComImport]
	[Guid("B071CD16-303A-4CBD-9580-33F722EF3245")]
	[TypeLibType(4160)]
	public interface IOffsetMeasurementCtrl
	{
		// Summary:
		//     Initialize the offset measurement.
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
		//   dwFormCapabilities:
		//     The Form capability.
		//
		//   piinputcontrol:
		//     Input control.
		[DispId(1)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In] uint dwFormCapabilities, [In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

		[DispId(2)]
		IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
