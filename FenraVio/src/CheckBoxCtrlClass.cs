/*
 * Declares a COM-imported class with no managed code of its own. Constructing it asks COM for the
 * object registered under the Guid attribute, and the runtime binds each extern member to the
 * matching native method. The class interface is suppressed, so callers reach members only through
 * the listed interfaces. The ComSourceInterfaces string names a single event interface and ends in
 * the double null that this list format requires.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace FenraVio
{
	/// <summary>
	/// COM coclass wrapper: the runtime creates the native object, and every member forwards to it.
	/// No managed body exists, so behaviour lives entirely in the COM server. Events arrive through
	/// the GalsaTor control events interface.
	/// </summary>
	[Guid("E3BE2C4B-D4B7-4014-913A-AD326A0202A0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class CheckBoxCtrlClass : ICheckBoxCtrl, CheckBoxCtrl, _IInputFormCtrlEvents_Event, GalsaTor.IInputFormCtrl
	{
		/// <summary>
		/// DispId 1 fixes the dispatch number that late-bound callers use. Both table handles
		/// travel as plain 32-bit ints tagged OLE_HANDLE, so the runtime applies no handle
		/// conversion. The input control is passed as a COM interface pointer.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In]int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In]bool bCreatingNewRecord, [In][MarshalAs(UnmanagedType.Interface)]  IInputControl piinputcontrol);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Cancel();
		/// <summary>
		/// [Out][In] makes pbInvalidArg round-trip. The native side receives the caller's value,
		/// and any value it writes replaces the caller's variable once the call returns.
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
		/// The field name string is marshalled as a BSTR for the duration of the call, while the
		/// table handle and record index pass through unchanged as ints.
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
