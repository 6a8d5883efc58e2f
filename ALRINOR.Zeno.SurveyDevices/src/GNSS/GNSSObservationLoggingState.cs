using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS observation logging state
	/// </summary>
	[Guid("F2CD5DBD-FB3A-4511-BD22-F2784AA1147A")]
	[ComVisible(true)]
	public enum GNSSObservationLoggingState
	{
		Unknown = 1,
		Static = 2,
		Kinematic =3
	}
}
