using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the IInputControls interface.
	[ComImport]
	[Guid("02027790-71E0-444C-9386-7EDC0D789E7F")]
	[TypeLibType(4160)]
	public interface IInputControls
	{
		// Summary:
		//     Read in the csv file input control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(2)]
		void ReadFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		//
		// Summary:
		//     Write out the csv file input control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(3)]
		void WriteFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		//
		// Summary:
		//     Add a control.
		//
		// Parameters:
		//   INPUT_CONTROL_TYPE:
		//     Input control type.
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IInputControl Add([In] INPUT_CONTROL_TYPE INPUT_CONTROL_TYPE);
		//
		// Summary:
		//     Delete a control.
		//
		// Parameters:
		//   sIndex:
		//     Index number.
		[DispId(6)]
		void Delete([In] short sIndex);
		//
		// Summary:
		//     Delete all controls.
		[DispId(7)]
		void DeleteAll();
		//
		// Summary:
		//     Copy the destination.
		//
		// Parameters:
		//   pinputcontrolsDestination:
		//     Destination.
		[DispId(8)]
		void CopyTo([MarshalAs(UnmanagedType.Interface)] InputControls pinputcontrolsDestination);
		//
		// Summary:
		//     Move the control forward.
		//
		// Parameters:
		//   sIndex:
		//     Index number.
		[DispId(10)]
		void MoveForward([In] short sIndex);
		//
		// Summary:
		//     Move the control backward.
		//
		// Parameters:
		//   sIndex:
		//     Index number.
		[DispId(11)]
		void MoveBack([In] short sIndex);

		[DispId(1)]
		short Count { get; }

		[DispId(4), System.Runtime.CompilerServices.IndexerName("InputControl")]
		IInputControl this[[In] short sIndex] { [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
