using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the IInputCtrl interface.
	[ComImport]
	[Guid("5A6BDB6D-A375-4FFF-81A7-855FBDC1C21D")]
	[TypeLibType(4160)]
	public interface IInputCtrl
	{
		// Summary:
		//     Initialize the input control.
		//
		// Parameters:
		//   piinputcontrols:
		//     Input controls.
		[DispId(1)]
		bool Init([In][MarshalAs(UnmanagedType.Interface)] InputControls piinputcontrols);
		//
		// Summary:
		//     Selects the control.
		//
		// Parameters:
		//   sIndex:
		//     Index number.
		[DispId(2)]
		void SelectCtrl([In] short sIndex);
		//
		// Summary:
		//     Releases the input form.
		[DispId(3)]
		void ReleaseInputForm();
		//
		// Summary:
		//     Release the selected controls.
		[DispId(4)]
		void ReleaseAllSelectedCtrls();
	}
}
