/*
 * Declares delegate signatures for current-profile-change and profile-scan-progress handlers, each
 * receiving the affected realtime profile.
 */
namespace ALRINOR.Zeno.GNSS.Realtime
{
	abstract class RealtimeProfileManagerEvents 
	{
		protected RealtimeProfileManagerEvents()
		{}

		public delegate void OnCurrentProfileChangedEventHandler(IRealtimeProfile Profile);
		public delegate void OnProfileScanProgressEventHandler(IRealtimeProfile Profile, string strMsg);
		

	}
}
