using System;
using System.Runtime.InteropServices;


namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS logging format type
	/// </summary>
	[Guid("9C5DD4D1-BB0F-4F5A-809F-C7680230B22A")]
	[ComVisible(true)]
	public enum GNSSLoggingFormat
	{
		Novatel = 1,
		AlrinorMeasurementDatabase = 2
	}
}
