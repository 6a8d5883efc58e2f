/*
 * Imports a dual COM interface that exposes accuracy settings and start, stop and abort calls for
 * point occupation; early-bound calls follow the declaration order, and late-bound calls use the
 * DispIds.
 */
using System;
using System.Runtime.InteropServices;
namespace DralaRix
{
	/// <summary>
	/// Summary description for IAlrinorPostProcessing.
	/// </summary>
	[ComImport, InterfaceType (ComInterfaceType.InterfaceIsDual), Guid ("54F2E7CF-EC2C-4AE9-800B-48550E066963" )]
	public interface IAlrinorPostProcessing
	{
		/// <summary>
		/// Each property's get and set share one DispId, as the get and put halves of a COM
		/// property do.
		/// </summary>
		[DispId(1)]
		ACCURACY_CONTROL AccuracyControl
		{
			[DispId(1)] get;
			[DispId(1)] [param: In] set;
		}
		[DispId(2)]
		double RequiredEstimatedAccuracy
		{
			[DispId(2)] get;
			[DispId(2)] [param: In] set;
		}
		[DispId(3)]
		uint MinCarrierLock
		{
			[DispId(3)] get;
			[DispId(3)] [param: In] set;
		}

		[DispId(4)]
		void StopPointOccupation
		(
			[In] [MarshalAs (UnmanagedType.BStr)] string bstrPointID
		);

		[DispId(5)]
		void AbortPointOccupation
		();

		[DispId(6)]
		void StartPointOccupation
		();
	}
}
