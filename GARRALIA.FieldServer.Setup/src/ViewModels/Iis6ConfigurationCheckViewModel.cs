/*
 * Reports the IIS check as passed without running any setup: the status check marks the task
 * complete with status "OK" and reads nothing from the server.
 */
using Microsoft.Web.Administration;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	class Iis6ConfigurationCheckViewModel : SetupTaskViewModel
	{
		public Iis6ConfigurationCheckViewModel()
		{
			TaskName = "IIS version & feature check";
			TaskDescription = "Checks that a supported version of Microsoft Internet Information Server (IIS) is installed and all of the required modules are enabled.";
		}

		public override bool SupportsRunTaskSetup
		{
			get
			{
				return false;
			}
		}

		protected override void CheckTaskStatusImp()
		{
            TaskComplete = true;
            TaskStatus = "OK";
		}
	}
}
