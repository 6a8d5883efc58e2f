using System;
using System.Runtime.InteropServices;
namespace DralaRix
{
	/// <summary>
	/// Summary description for ILocationServicePostProcessing.
	/// </summary>
	[ComImport, InterfaceType (ComInterfaceType.InterfaceIsDual), Guid ("F525E9A3-7070-4859-9364-95A34832EEEC" )]
	public interface ILocationServicePostProcessing
	{
		/// <summary>
		/// These use the same DispIds as the matching properties on IAlrinorPostProcessing, but under
		/// a different GUID, so one interface cannot be cast to the other.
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
	}
}
