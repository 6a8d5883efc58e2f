/*
 * Declares the coordinate form control as a COM-imported class backed by the native object
 * registered under its Guid. Events are raised through GalsaTor's form-control events interface.
 * Apart from the Guid and the first interface it implements, its member list repeats
 * ComboBoxCtrlClass exactly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace FenraVio
{
	[Guid("B69E2937-39CE-453B-AD17-547E7CBA5C3E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class CoordinateCtrlClass : ICoordinateCtrl, CoordinateCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
	{
		/// <summary>
		/// The explicit DispId 1 pins Init's dispatch number. Handle arguments carry no conversion
		/// beyond their OLE_HANDLE tag, and the final argument is passed as an interface pointer.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In]int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In]bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)]  IInputControl piinputcontrol);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Cancel();
		/// <summary>
		/// Because the flag is declared in and out, a value the native side writes back becomes
		/// visible to the caller after OK returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void OK([In]bool bFinalValidation, [Out][In] ref bool pbInvalidArg);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool UpdateWindow();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool get_DesignMode();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void set_DesignMode([In] bool pVal);
		/// <summary>
		/// Only the field name needs conversion, to a BSTR; the table handle and record index go
		/// across as plain ints.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void UpdatedData([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable, 
			[In][MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, 
			[In] int lRecordIndex);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void UpdateRecord([In] int lRecord);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void EnableSetFocusHandler([In]bool bEnable);
	}
}
