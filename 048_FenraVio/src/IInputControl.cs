using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the IInputControl interface.
	[ComImport]
	[Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6")]
	[TypeLibType(4160)]
	public interface IInputControl
	{
		// Summary:
		//     Write out the csv file inputform control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(7)]
		void WriteFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		//
		// Summary:
		//     Read in the csv file inputform control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(8)]
		void ReadFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		//
		// Summary:
		//     Copy the destination.
		//
		// Parameters:
		//   piinputcontrolDestination:
		//     Destination input controls.
		[DispId(9)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
	}
}
