/*
 * Declares the single-method IGPSPostProcessing dual COM interface. Its one method takes a base
 * project directory path as a BSTR and is reached through DispId 5.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace DralaRix
{	
	/// <summary>
	/// Summary description for IGPSPostProcessing.
	/// </summary>
	[ComImport, Guid("3F2E34C3-011B-4F1B-9822-0A7D477FBE4C"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IGPSPostProcessing 
	{
		[DispId(5), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CreateAndSetPostProcessingDirectory([In, MarshalAs(UnmanagedType.BStr)] string bstrBaseProjectDirectory);
	}
}
