/*
 * Declares the IGPSOptions dual COM interface, whose calls the runtime forwards to COM by DispId.
 * Init takes a GPS object, and the other two members take no arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace DralaRix
{
	/// <summary>
	/// Summary description for IGPSOptions.
	/// </summary>
	[ComImport, Guid("731EB2C1-77E1-4685-A9A0-BB31ED3E72D1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IGPSOptions 
	{
		[DispId(1), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPS pigps);
		/// <summary>
		/// UpdateValues and CancelUpdateValues return nothing, so a COM failure reaches the caller
		/// only as an exception.
		/// </summary>
		[DispId(2), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UpdateValues();
		[DispId(3), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CancelUpdateValues();

	}
}
