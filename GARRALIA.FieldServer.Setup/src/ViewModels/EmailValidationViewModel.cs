/*
 * Checks the SMTP settings in the service's app config and lets the user send a test message
 * through the field server service. CheckTaskStatusImp fills SmtpServer from the SmtpInfo getter,
 * which loads the config XML, requires a network host attribute and rejects a from attribute on
 * the smtp element. That getter also sets TaskComplete and TaskStatus as a side effect of being
 * read. SendTestMessage checks both addresses locally, gets a short-lived token from the user
 * management service, then asks the field server service to send a message to one recipient.
 * Running setup is not supported.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Security.Principal;
using System.Windows;
using GARRALIA.Util;
using GARRALIA.Wpf.View;
using Microsoft.Web.Administration;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	/// <summary>
	/// View settings for sending a test Email message from MidaLia
	/// </summary>
	public class EmailValidationViewModel : SetupTaskViewModel
	{
		public override bool SupportsRunTaskSetup => false;

		private string _toAddress;
		public string ToAddress
		{
			get { return _toAddress; }
			set
			{
				if (_toAddress != value)
				{
					_toAddress = value;
					RaisePropertyChanged("ToAddress");
				}
			}
		}

		private string _smtpServer;
		public string SmtpServer
		{
			get { return _smtpServer; }
			set
			{
				if (_smtpServer != value)
				{
					_smtpServer = value;
					RaisePropertyChanged("SmtpServer");
				}
			}
		}

		private string _fromAddress;
		public string FromAddress
		{
			get { return _fromAddress; }
			set
			{
				if (_fromAddress != value)
				{
					_fromAddress = value;
					RaisePropertyChanged("FromAddress");
				}
			}
		}

		public EmailValidationViewModel()
		{
			TaskName = "SMTP configuration check";
			TaskDescription = "Validate SMTP Email settings for MidaLia Server. \nSMTP settings are defined in bin\\GARRALIA.FieldServer.Service.exe.config under mailSettings. A from address must be defined for each test Email and each Email configuration within MidaLia (such as Email transitions in CWM).";

			SendMessageCommand = new DelegateCommand(o => SendTestMessage());
		}

		public DelegateCommand SendMessageCommand { get; private set; }

		public void SaveTask()
		{
		}

		protected override void RunTaskSetupImp()
		{
			base.RunTaskSetupImp();
		}

		protected override void CheckTaskStatusImp()
		{
			TaskStatus = "Loading...";

			IFieldServerService fieldServerClient = null;
			try
			{
				// OK is set before SmtpInfo is read, and each failure path in the getter
				// overwrites it, so the status shown comes from the last check.
				TaskStatus = "OK";
				SmtpServer = SmtpInfo;
				ClientFactory.CloseClient(fieldServerClient);
			}
			catch (Exception e)
			{
				// The exception is only logged; TaskStatus keeps whatever value it was last given.
				Logger.LogError("Error in smtp status check. " + e.Message);
			}
			finally
			{
				ClientFactory.CloseClient(fieldServerClient);
			}
		}

		protected void SendTestMessage()
		{
			IFieldServerService fieldServerClient = null;
			IUserManagementService userManClient = null;
			// non-null value signifies send test is complete
			TaskComplete = true;

			// Validate from address here as it is not necessary to make a service connection if the entry isn't valid
			if (string.IsNullOrEmpty(FromAddress) || string.IsNullOrEmpty(ToAddress))
			{
				TaskComplete = false;
				TaskStatus = "To Address and From Address are both required.";
				return;
			}

			try
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal(identity);
				// TaskComplete is overwritten with whether the current user is in the local
				// Administrators role, and the send still goes ahead for a non-administrator.
				TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);
				userManClient = ClientFactory.GetUserManagementClient();
				Credential userCreds = new Credential
				{
					LogonType = LogonType.Network,
					Type = CredentialType.CurrentUser,
				};
				// The token is requested with a 10-minute lifetime and is used only for the
				// SendMailMessage call below.
				string token = userManClient.GetToken(userCreds, expirationMinutes: 10);
				fieldServerClient = ClientFactory.GetFieldServerClient();
				List<string> sentTo = new List<string>();
				// Surrounding spaces are removed before sending, while the status text below
				// quotes both addresses as typed.
				sentTo.Add(ToAddress.Trim());
				string localTime = "";
				{
					// The same local timestamp goes into the message body and the status text, so
					// a received mail can be matched to this attempt.
					localTime = DateTime.Now.ToString();
					fieldServerClient.SendMailMessage(
						token,
						FromAddress.Trim(),
						sentTo,
						"MidaLia Server Setup Tool Test",
						"MidaLia Server Setup Tool Test Email. Sent: " + localTime);
					// A normal return from SendMailMessage is the only signal available here, so
					// the status says the send was attempted rather than delivered.
					TaskStatus = "Attempted to send mail message to " + ToAddress + " from " + FromAddress + ". \nSent time was: " + localTime + " \nCheck MidaLia Event Logs for error messages if message was not received.";
				}
			}
			catch (Exception e)
			{
				TaskComplete = false;
				TaskStatus = "Error: " + e.Message;
			}
			finally
			{
				ClientFactory.CloseClient(fieldServerClient);
				ClientFactory.CloseClient(userManClient);
			}
		}

		public string SmtpInfo
		{
			get
			{
				// The @host step selects an attribute node, and its Value is the bare host string.
				const string xpath = "/configuration/system.net/mailSettings/smtp/network/@host";
				const string fromXpath = "/configuration/system.net/mailSettings/smtp/@from";

				if (!File.Exists(FieldServerAppConfigPath))
				{
					TaskComplete = false;
					TaskStatus = "Missing config file: " + FieldServerAppConfigPath;
					return null;
				}

				// With XmlResolver set to null, external entities or DTDs referenced by the file
				// are not fetched while loading.
				XmlDocument doc = new XmlDocument { XmlResolver = null };
				try
				{
					doc.Load(FieldServerAppConfigPath);
				}
				catch (Exception e)
				{
					TaskComplete = false;
					TaskStatus = "Could not read config file: " + FieldServerAppConfigPath + ". Additional info logged to event log.";
					Logger.LogError("Could not read config file: " + FieldServerAppConfigPath + ".\r\n", e);
					return null;
				}

				XmlNode cacheNode = doc.SelectSingleNode(xpath);

				if (cacheNode == null)
				{
					TaskComplete = false;
					TaskStatus = "Could not find service url setting in file: " + FieldServerAppConfigPath;
					return null;
				}

				XmlNode fromNode = doc.SelectSingleNode(fromXpath);

				// A from attribute on the smtp element fails the check even when the host was
				// found; returning null clears SmtpServer.
				if (fromNode != null)
				{
					TaskComplete = false;
					TaskStatus = "Error: from address is defined in configuration xml but will not be used by MidaLia. " +
					             "Remove the from address, restart the service and then refresh this view.";
					return null;
				}
				
				TaskComplete = true;

				// For example, host="smtp01" yields "host: smtp01".
				return "host: " + cacheNode.Value;
			}
		}
	}
}
