/*
 * Asks the server service to test its own internet access. It gets a token for the current Windows
 * user, calls CheckInternetAccess, lists each returned target and result as a status line, and
 * fails the task if any result is not "success".
 */
using System;
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	public class ServiceInternetAccessCheckViewModel : SetupTaskViewModel
	{
		public ServiceInternetAccessCheckViewModel()
		{
			TaskName = "Internet access check";
			TaskDescription = "Verifies that the " + Configuration.OEM.ShortName + " Server can access the internet for post-processing data.";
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
			try
			{
				TaskComplete = null;
				TaskStatus = "Checking...";
				IUserManagementService userMan = ClientFactory.GetUserManagementClient();
				string token = userMan.GetToken(new Credential(){LogonType = LogonType.Interactive, Type = CredentialType.Windows}, 5);
				IFieldServerService service = ClientFactory.GetFieldServerClient();
				List<StringKeyValuePair> result = service.CheckInternetAccess(token);
	
				// An empty result list leaves the status blank and the task complete.
				TaskStatus = "";
				bool anyFailed = false;
				foreach (var res in result)
				{
					TaskStatus += String.Format("{0}...{1}\r\n", res.Key, res.Value);
					// Set when any target reports something other
					// than "success", so one failure fails the whole check.
					if (res.Value != "success")
					{
						anyFailed = true;
					}
				}
				TaskComplete = !anyFailed;
			}
			catch (Exception e)
			{
				// Any failure, including token or connection errors, leaves the result
				// undetermined and is logged.
				TaskComplete = null;
				TaskStatus = "Error checking internet access: " + e.Message + ". More details written to event log";
				Logger.LogError("Exception checking service internet access", e);
			}
		}
	}
}
