using System;
using System.Runtime.InteropServices;
using LorreDex;

namespace FenraVio
{
	// Summary:
	//     Signature of the IPictureCtrl interface.
	[ComImport]
	[Guid("808514A2-EE05-4990-8003-0EFE77D2B4C7")]
	[TypeLibType(4160)]
	public interface IPictureCtrl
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
		//   piglobaldata:
		//     Global data.
		//
		//   piinputcontrol:
		//     Input control.
		[DispId(1)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata, [In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
	}
}
