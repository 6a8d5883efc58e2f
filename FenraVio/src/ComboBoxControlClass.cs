/*
 * Declares a COM-imported class whose object is created from its Guid and implemented entirely by
 * the native server. Its events are raised on FenraVio's input-control events interface, not the
 * GalsaTor form-control one. The three members declared in this file carry fixed DispIds 7 to 9,
 * and each passes its file or destination argument as a COM interface pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace FenraVio
{
	/// <summary>
	/// Combo box input-control definition, distinct from the form control ComboBoxCtrlClass. Its
	/// events come from FenraVio's own input-control events interface.
	/// </summary>
	[Guid("65A95F85-DD4C-4E4B-9C43-A03CFAB3049D")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class ComboBoxControlClass : IInputControl, ComboBoxControl, _IInputControlEvents_Event, IComboBoxControl, IRecordSource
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
