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
		NoSolution = Unknown,
    // names the survey engine (015) uses
    NONE = Unknown,
    NoPosition = Unknown,
    NotAvailable = Unknown,
    Invalid = Unknown,
    T_Unknown = Unknown,
    Autonomous = 102,
    AutonomousPosition = Navigated,
    AutonomousPositionEstimated = 100,
    Differential = RealTimeCode,
    Float = RealTimePhaseFloat,
    PhaseFixed = RealTimePhaseFixed,
    Phase = RealTimePhaseFixed,
    L1SBAS = 101
  }
}
