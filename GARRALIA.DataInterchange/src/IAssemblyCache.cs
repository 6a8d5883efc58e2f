/*
 * COM interop declaration of an unmanaged interface that installs, queries and uninstalls
 * assemblies by name. Callers get it as a COM object and call its methods directly. Each call
 * returns its status as an int result code instead of throwing, so the caller must check it.
 * Strings are marshalled as null-terminated UTF-16 pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace GARRALIA.DataInterchange
{
	/// <summary>
	/// The native vtable is laid out in declaration order, so reordering, adding or removing
	/// methods here would call the wrong native slot.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
	internal interface IAssemblyCache
	{
		/// <summary>
		/// PreserveSig returns the raw HRESULT, so a failure code comes back as a value rather than
		/// an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int UninstallAssembly(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName, IntPtr pvReserved, out uint pulDisposition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int QueryAssemblyInfo(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName, IntPtr pAsmInfo);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int CreateAssemblyCacheItem(uint dwFlags, IntPtr pvReserved, out IntPtr ppAsmItem, [MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int CreateAssemblyScavenger(out object ppAsmScavenger);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int InstallAssembly(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszManifestFilePath, IntPtr pvReserved);
	}
}
