/*
 * Declares the combo box form control as a COM-imported class. The runtime creates the native
 * object from the Guid and binds every extern member to it, and events come through the GalsaTor
 * form-control events interface. Its members and their signatures match CheckBoxCtrlClass one for
 * one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace FenraVio
{
	[Guid("D1DF8AF2-E77D-4E14-B9C3-EE4DF8081C11")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class ComboBoxCtrlClass : IComboBoxCtrl, ComboBoxCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
	{
		/// <summary>
		/// Init is the only member here with an explicit DispId. The handles cross as 32-bit ints
		/// marked OLE_HANDLE, and the input control crosses as a COM interface pointer.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In]int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In]bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)]  IInputControl piinputcontrol);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Cancel();
		/// <summary>
		/// The ref bool marked [Out][In] round-trips: the native code sees the caller's flag, and
		/// the caller sees whatever value it writes.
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
		/// bstrDatabaseField is converted to a BSTR for the call, while ohTable and lRecordIndex
		/// are passed unchanged as ints.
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
