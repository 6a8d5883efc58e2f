using System;
using System.Runtime.InteropServices;


namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS solution type
	/// </summary>
	[Guid("F7FD90A6-A40F-4110-BD33-B074BC0D1708")]
	[ComVisible(true)]
	public enum GNSSSolutionType
	{
		Unknown = 0,
		Navigated = 1,

		//rt references
		RealTimeCode = 2,
		RealTimePhaseFixed = 3,
		RealTimePhaseFloat = 4,

		//pp references
		PostProcessedCode = 5,
		PostProcessedPhaseFixed = 6,
		PostProcessedPhaseFloat = 7,
		// name the data logger uses for the same value
		NoSolution = Unknown
	}
}
