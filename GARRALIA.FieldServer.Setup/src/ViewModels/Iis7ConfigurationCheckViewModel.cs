/*
 * Verifies the IIS role services by reading the 64-bit HKLM view of the InetStp Components key,
 * where an installed component has a value equal to 1. Each missing component appends one line to
 * TaskStatus. If any is missing, the task fails with guidance on where to enable them; otherwise
 * it reports "OK". The task has no setup action.
 */
using Microsoft.Win32;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	class Iis7ConfigurationCheckViewModel : SetupTaskViewModel
	{
		public Iis7ConfigurationCheckViewModel()
		{
			TaskName = "IIS version and features check";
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
			string hiveName = "Software\\Microsoft\\InetStp\\Components";
			// TaskStatus is cleared first because each failed component appends a CRLF-terminated
			// line to it.
			TaskStatus = "";
			var regHelper = new RegistryHelper();
			using (RegistryKey regKey = regHelper._getHiddenRegistryKey(hiveName, RegistryHelper.RegWow64Options.KEY_WOW64_64KEY, RegistryHelper.RegistryType.HKEY_LOCAL_MACHINE))
			{
				bool componentMissing = false;
				// The as int? cast yields null for an absent or non-DWORD value, so both count as
				// missing, as does an explicit 0.
				if (regKey.GetValue("W3SVC") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Web Server not installed / enabled.\r\n";
				}
				if (regKey.GetValue("StaticContent") as int?  != 1)
				{
					componentMissing = true;
					TaskStatus += "Common HTTP Features - Static Content not installed / enabled.\r\n";
				}
				if (regKey.GetValue("DefaultDocument") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Common HTTP Features - Default Document not installed / enabled.\r\n";
				}
				if (regKey.GetValue("HttpErrors") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Common HTTP Features - Http Errors not installed / enabled.\r\n";
				}
				if (regKey.GetValue("HttpRedirect") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Common HTTP Features - Http Redirection not installed / enabled.\r\n";
				}
				// Either ASPNET or ASPNET45 at 1 satisfies the ASP.NET requirement; it is reported
				// only when neither is 1.
				if (regKey.GetValue("ASPNET") as int? != 1 && regKey.GetValue("ASPNET45") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Application Development Framework - ASP.NET not installed / enabled.\r\n";
				}
				if (regKey.GetValue("NetFxExtensibility") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Application Development Framework - .NET Extensibility not installed / enabled.\r\n";
				}
				if (regKey.GetValue("ISAPIExtensions") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Application Development Framework - ISAPI Extensions not installed / enabled.\r\n";
				}
				if (regKey.GetValue("WindowsAuthentication") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Security - Windows Authentication not installed / enabled.\r\n";
				}
				if (regKey.GetValue("Authorization") as int? != 1)
				{
					componentMissing = true;
					TaskStatus += "Security - URL Authorization not installed / enabled.\r\n";
				}

				if (componentMissing)
				{
					TaskComplete = false;
					TaskStatus += "Add or enable missing IIS components in 'Add Role Services' (Windows Server) or 'Add or Remove Programs -> Windows Features'";
					// Returning here skips the OK assignment below, so the accumulated messages
					// remain as the status.
					return;
				}
			}
			TaskComplete = true;
			TaskStatus = "OK";
		}
	}
}
