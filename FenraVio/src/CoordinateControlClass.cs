/*
 * Declares the coordinate input control as a COM-imported class whose native object is created
 * from the Guid. Its events arrive through FenraVio's input-control events interface. Its three
 * extern members, DispIds 7 to 9, have the same signatures as those in ComboBoxControlClass.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace FenraVio
{
	[Guid("5C679E31-D4E1-4516-ABC1-97E5FB9CAC30")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class CoordinateControlClass : IInputControl, CoordinateControl, _IInputControlEvents_Event, ICoordinateControl, IRecordSource
	{
		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void WriteFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void ReadFile([In][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)]  IInputControl piinputcontrolDestination);
	}
}
