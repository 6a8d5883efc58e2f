/*
 * Declares two imported dual COM interfaces, each bound to its COM definition by its Guid. The
 * methods have no managed bodies: InternalCall with the Runtime code type has the runtime forward
 * each call to the COM object. Each DispId must match the object's type library so that late-bound
 * IDispatch calls reach the right member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DralaRix
{
	/// <summary>
	/// Summary description for IDGPSOperationDetails.
	/// </summary>
	[ComImport, Guid("F81605BD-9719-4D29-AA82-241BCA41C24B"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IDGPSOperationDetails 
	{
		/// <summary>
		/// Takes no arguments and returns nothing, so a failing HRESULT reaches the caller only as
		/// a thrown COM exception.
		/// </summary>
		[DispId(1), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SetDefaults();
		[DispId(2), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CopyTo([In, MarshalAs(UnmanagedType.Interface)] DralaRix.DGPSOperationDetails pidgpsoperationdetailsDestination);
	}
	/// <summary>
	/// Summary description for IDGPSStatus.
	/// </summary>
	[ComImport, Guid("7F917F0B-9FA6-4C89-B152-DE3830AEBCA4"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IDGPSStatus 
	{
		/// <summary>
		/// Both values come back through out parameters, so callers need not initialise them first.
		/// </summary>
		[DispId(3), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void GetPreferredWidthHeight(out int plWidth, out int plHeight);
		[DispId(9), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata, [In] bool bEnableScaling, [In] bool bEnableExtDGPSControl);
	}
}
