using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the ISetValues interface.
	[ComImport]
	[Guid("A25C1DB8-21AD-4EE8-B327-404773607A9D")]
	[TypeLibType(4160)]
	public interface ISetValues
	{
		// Summary:
		//     Deletes the all setvalues.
		[DispId(2)]
		void DeleteAll();
		//
		// Summary:
		//     Adds the setvalues.
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		SetValue Add();
		//
		// Summary:
		//     Deletes the specified setvalues.
		//
		// Parameters:
		//   lIndex:
		//     The index.
		[DispId(5)]
		void Delete([In] int lIndex);
		//
		// Summary:
		//     Copy to.
		//
		// Parameters:
		//   pisetvaluessDestination:
		//     destination.
		[DispId(6)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] SetValues pisetvaluessDestination);
		//
		// Summary:
		//     Read in the csv file setvalues control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(7)]
		void ReadFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		//
		// Summary:
		//     Write out the csv file setvalues control.
		//
		// Parameters:
		//   picsvfile:
		//     CSV File.
		//
		//   sLevel:
		//     Level.
		[DispId(8)]
		void WriteFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

		[DispId(1)]
		int Count { get; }

		[DispId(4), System.Runtime.CompilerServices.IndexerName("SetValue")]
		SetValue this[[In] int lIndex] { [return: MarshalAs(UnmanagedType.Interface)] get; }

		// DispId not recorded in the repo; the member is used by 025's forms editor.
		string SQLQuery { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
}
