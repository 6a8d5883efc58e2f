/*
 * Declares the IGPS and IGPSData dual COM interfaces, whose calls the runtime forwards to COM and
 * matches by DispId. Test is the only IGPS member that returns a value: a GPS_TEST_STATUS, where
 * zero is GPS_TEST_SUCCESS.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace DralaRix
{
	/// <summary>
	/// Summary description for IGPS.
	/// </summary>
	[ComImport, Guid("AA6BCFEB-C1FB-4AB7-A6B3-63459EAED91A"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IGPS 
	{
		/// <summary>
		/// The DispIds are not consecutive (10, 11, 16, 17, 18, 19, 21, 28, 31, 32, 33). Each value
		/// must be kept exactly as declared rather than renumbered.
		/// </summary>
		[DispId(10), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ReadRegistry();
		[DispId(11), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void WriteRegistry();
		[DispId(16), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void GetPositionNow();
		/// <summary>
		/// The method is not PreserveSig, so the GPS_TEST_STATUS value is the managed return value.
		/// A failing HRESULT is thrown rather than returned.
		/// </summary>
		[DispId(17), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		GPS_TEST_STATUS Test();
		[DispId(18), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Init();
		[DispId(19), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Close();
		/// <summary>
		/// GetOffsetPositionNow and IGPSData.SetOffset take the same four parameters in the same
		/// order: slope distance, bearing, a GPS_BEARING_TYPE value and inclination.
		/// </summary>
		[DispId(21), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void GetOffsetPositionNow([In] double dblSlopeDistance, [In] double dblBearing, [In] GPS_BEARING_TYPE GPS_BEARING_TYPE, [In] double dblInclination);
		[DispId(28), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void OffsetProcessed();
		[DispId(31), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void NewPositionProcessed();
		[DispId(32), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ReadConfiguration();
		[DispId(33), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void WriteConfiguration();
	}
	/// <summary>
	/// Summary description for IGPSData.
	/// </summary>
	[ComImport, Guid("C62BEF0E-1F7F-4A75-8B73-7C6FCD057530"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IGPSData 
	{
		[DispId(1), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CopyTo([In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPSData pgpsdataDestination);
		[DispId(2), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Init();
		[DispId(30), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SetOffset([In] double dblSlopeDistance, [In] double dblBearing, [In] GPS_BEARING_TYPE GPS_BEARING_TYPE, [In] double dblInclination);
	}
}
