/*
 * Wraps a native COM class, found through its Guid, whose ValidationAttribute entries can be
 * added, deleted, copied, or read from and written to a CSVFile. Each method is an extern call
 * that is forwarded to the native object, so the managed side keeps no state.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("7852D25C-65B0-4A0C-B915-476E0E479946"), ClassInterface(ClassInterfaceType.None)]
	public partial class ValidationAttributesClass : IValidationAttributes, ValidationAttributes
	{
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void DeleteAll();
		[DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ValidationAttribute Add();
		[DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Delete([In] int lIndex);
		[DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CopyTo([In, MarshalAs(UnmanagedType.Interface)] ValidationAttributes pivalidationattributesDestination);
		[DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		[DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
	}
}
