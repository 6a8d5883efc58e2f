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

		[DispId(1)]
		INPUT_CONTROL_TYPE Type
		{
			[DispId(1)]
			get;
		}

		[DispId(2)]
		string Label
		{
			[DispId(2)]
			[return: MarshalAsAttribute(UnmanagedType.BStr)]
			get;
			[DispId(2)]
			[param: InAttribute()]
			[param: MarshalAsAttribute(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Position and size are 16-bit shorts, so each value must lie between -32768 and 32767.
		/// </summary>
		[DispId(3)]
		short Left
		{
			[DispId(3)]
			get;
			[DispId(3)]
			[param: InAttribute()]
			set;
		}

		[DispId(4)]
		short Top
		{
			[DispId(4)]
			get;
			[DispId(4)]
			[param: InAttribute()]
			set;
		}

		[DispId(5)]
		short Width
		{
			[DispId(5)]
			get;
			[DispId(5)]
			[param: InAttribute()]
			set;
		}

		[DispId(6)]
		short Height
		{
			[DispId(6)]
			get;
			[DispId(6)]
			[param: InAttribute()]
			set;
		}
		
		/// <summary>
		/// MinHeight, MinWidth and IncHeight are read-only limits; size values set through Height
		/// and Width are expected to respect them.
		/// </summary>
		[DispId(10)]
		short MinHeight
		{
			[DispId(10)]
			get;
		}

		[DispId(11)]
		short MinWidth
		{
			[DispId(11)]
			get;
		}

		[DispId(12)]
		short IncHeight
		{
			[DispId(12)]
			get;
		}

		/// <summary>
		/// Index is a short, like the sIndex passed to IFormats.Delete.
		/// </summary>
		[DispId(15)]
		short Index
		{
			[DispId(15)]
			get;
			[DispId(15)]
			[param: InAttribute()]
			set;
		}

		[DispId(16)]
		LOGICAL_CONTROL_TYPE LogicalControlType
		{
			[DispId(16)]
			get;
			[DispId(16)]
			[param: InAttribute()]
			set;
		}

		/// <summary>
		/// LogicalQuery pairs with LogicalControlType in the same way AddLogicalQuery pairs with
		/// AddLogicalControlType on the indexing control.
		/// </summary>
		[DispId(17)]
		string LogicalQuery
		{
			[DispId(17)]
			[return: MarshalAsAttribute(UnmanagedType.BStr)]
			get;
			[DispId(17)]
			[param: InAttribute()]
			[param: MarshalAsAttribute(UnmanagedType.BStr)]
			set;
		}

		[DispId(18)]
		bool OptionalControl
		{
			[DispId(18)]
			get;
			[DispId(18)]
			[param: InAttribute()]
			set;
		}

		[DispId(19)]
		bool SaveDisabledControl
		{
			[DispId(19)]
			get;
			[DispId(19)]
			[param: InAttribute()]
			set;
		}

		[DispId(20)]
		bool DisplayRuntimeAliasLabel
		{
			[DispId(20)]
			get;
			[DispId(20)]
			[param: InAttribute()]
			set;
		}
	}
}
