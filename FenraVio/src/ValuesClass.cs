/*
 * Wraps a native COM class, found through its Guid, that keeps string values. They can be added or
 * deleted, read or written by index, copied to another Values object, or exchanged with a CSVFile.
 * Every method forwards to the native object, and strings cross the boundary as BSTRs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenraVio
{
	[ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("5276D1AF-21FB-4097-BC28-27CBD56E03C4"), ClassInterface(ClassInterfaceType.None)]
	public partial class ValuesClass : IValues, Values
	{
		[DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		[DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
		[DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Add([In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
		[DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void DeleteAll();
		[DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Delete([In] short sIndex);
		/// <summary>
		/// This getter and the setter below share DispId 10, so COM sees a single indexed
		/// StoredValue property whose index is a 16-bit short.
		/// </summary>
		[DispId(10), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_StoredValue([In] short sIndex);
		[DispId(10), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern void set_StoredValue([In] short sIndex, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
		[DispId(11), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_StoreValueForDisplayedValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayedValue);
		[DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CopyTo([In, MarshalAs(UnmanagedType.Interface)] Values pivaluesDestination);
	}
}
