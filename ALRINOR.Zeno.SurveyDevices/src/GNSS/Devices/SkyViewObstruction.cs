using System.ComponentModel;


namespace ALRINOR.Zeno.GNSS.Devices
{
	/// <summary>
	/// Description of possible configurations to handle signal interruptions.
	/// </summary>
	internal enum SkyViewObstruction
	{
        Low         = 0,
        Medium      = 1,
        High        = 2,
    // names the survey engine (015) uses
    OpenSky = Low,
    LocalObstruction = Medium,
    BlockedSky = High,
    Heavy = 100,
    All = 101
  }
}
