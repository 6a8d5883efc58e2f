using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the ISetValue interface.
	[ComImport]
	[Guid("A6A03D65-F257-4568-893C-F3E21D57A77A")]
	[TypeLibType(4160)]
	public interface ISetValue
	{
		// Summary:
		//     Copy to new setvalue destination.
		//
		// Parameters:
		//   pisetvalueDestination:
		//     Setvalue destination.
		[DispId(3)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] SetValue pisetvalueDestination);
		//
		// Summary:
		//     Read in the csv file setvalue control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(4)]
		void ReadFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		//
		// Summary:
		//     Write out the csv file setvalue control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(5)]
		void WriteFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

		// DispId not recorded in the repo; the member is used by 025's forms editor.
		string Attribute { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		string Value { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		SETVALUE_SOURCE Source { get; [param: In] set; }
	}
}
