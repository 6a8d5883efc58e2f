/*
 * Shows and edits the server's user management settings: the authentication provider, the trust
 * key for getting tokens, and the users who hold the all-permissions override. CheckTaskStatusImp
 * loads all of these from the user management service using a token valid for 10 minutes. SaveTask
 * sends a new configuration built from the bound properties and then reloads through
 * CheckTaskStatusImp. AddAdmin checks the typed name and password, creates the user when the
 * lookup fails, grants the override permission and refreshes. Running setup is not supported, so
 * these two commands are the only write paths.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Collections.Generic;

using IFieldServerService = GARRALIA.FieldServer.IFieldServerService;
using IStateMachineService = GARRALIA.FieldServer.IStateMachineService;
using IUserManagementService = GARRALIA.FieldServer.IUserManagementService;

using GARRALIA.Util;
using GARRALIA.Wpf.View;
using GARRALIA.FieldServer.Web.Models;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	/// <summary>
	/// ViewModel of current user info
	/// </summary>
	public class UserManagementViewModel : SetupTaskViewModel
	{
		#region ViewModel Properties

		public override bool SupportsRunTaskSetup => false;

		private IEnumerable<string> _providers;
		public IEnumerable<string> Providers
		{
			get
			{
				return _providers;
			}
			set
			{
				if (_providers != value)
				{
					_providers = value;
					RaisePropertyChanged("Providers");
				}
			}
		}

		private string _tokenDatabasePath;
		public string TokenDatabasePath
		{
			get
			{
				return _tokenDatabasePath;
			}
			set
			{
				if (_tokenDatabasePath != value)
				{
					_tokenDatabasePath = value;
					RaisePropertyChanged("TokenDatabasePath");
				}
			}
		}

		private string _permissionDatabasePath;
		public string PermissionDatabasePath
		{
			get
			{
				return _permissionDatabasePath;
			}
			set
			{
				if (_permissionDatabasePath != value)
				{
					_permissionDatabasePath = value;
					RaisePropertyChanged("PermissionDatabasePath");
				}
			}
		}

		private string _tokenGenKey;
		public string TokenGenKey
		{
			get
			{
				return _tokenGenKey;
			}
			set
			{
				if (_tokenGenKey != value)
				{
					_tokenGenKey = value;
					RaisePropertyChanged("TokenGenKey");
				}
			}
		}

		private bool _tokenGenEnabled;
		/// <summary>
		/// Enable the ability to get a token given a security token, always forcing authentication.
		/// This is separate from <see cref="TokenGenKey"/> so operators can temporarily enable / 
		/// disable user management.
		/// </summary>
		public bool TokenGenEnabled
		{
			get
			{
				// The getter ignores _tokenGenEnabled and always returns true, so SaveTask always
				// sends EnableGetTokenWithTrust as true; the setter still stores the value and
				// raises the notification.
				return true;
			}
			set
			{
				// Safety measure to prevent disabling as this currently breaks all of MidaLia
				if (_tokenGenEnabled != value)
				{
					_tokenGenEnabled = value;
					RaisePropertyChanged("TokenGenEnabled");
				}
			}
		}

		private string _selectedProvider;
		public string SelectedProvider
		{
			get
			{
				return _selectedProvider;
			}
			set
			{
				if (value != _selectedProvider)
				{
					_selectedProvider = value;
					RaisePropertyChanged("SelectedProvider");
				}
			}
		}

		private string _adminUsername;
		public string AdminUsername
		{
			get
			{
				return _adminUsername;
			}
			set
			{
				if (value != _adminUsername)
				{
					_adminUsername = value;
					RaisePropertyChanged("AdminUsername");
				}
			}
		}

		private string _existingAdministrators;
		public string ExistingAdministrators
		{
			get
			{
				return _existingAdministrators;
			}
			set
			{
				if (value != _existingAdministrators)
				{
					_existingAdministrators = value;
					RaisePropertyChanged("ExistingAdministrators");
				}
			}
		}

		private string _password;
		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				if (value != _password)
				{
					_password = value;
					RaisePropertyChanged("Password");
				}
			}
		}

		#endregion

		public DelegateCommand SaveCommand { get; private set; }

		public DelegateCommand AddUserCommand { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="UserManagementViewModel"/> class.
		/// </summary>
		public UserManagementViewModel()
		{
			TaskName = "User Management configuration";
			TaskDescription = "Configure authentication provider.";
			SaveCommand = new DelegateCommand(o => SaveTask());
			AddUserCommand = new DelegateCommand(o => AddAdmin());
		}

		public void SaveTask()
		{
			TaskStatus = "Saving...";

			IUserManagementService userClient = null;
			try
			{
				Credential creds = new Credential
				{
					LogonType = LogonType.Network,
					Type = CredentialType.CurrentUser,
				};

				userClient = ClientFactory.GetUserManagementClient();
				UserManagementConfiguration config = new UserManagementConfiguration
				{
					AuthenticationProviderName = SelectedProvider,
					GetTokenWithTrustKey = TokenGenKey,
					EnableGetTokenWithTrust = TokenGenEnabled
				};

				// Only the three fields set above are sent; every other field of the new
				// UserManagementConfiguration is left at its default value.
				userClient.SetConfiguration(creds, config);
				TaskStatus = "Save Successful";
			}
			catch (Exception e)
			{
				TaskStatus = string.Format("Save Failed : {0}", e.Message);
			}
			finally
			{
				// CloseClient is skipped when the client was never created.
				if (userClient != null) ClientFactory.CloseClient(userClient);
				// Runs even on failure, so the view is reloaded from the server; a failed save
				// keeps its message after the reload.
				string saveStatus = TaskStatus;
				CheckTaskStatusImp();
				if (saveStatus != null && saveStatus.StartsWith("Save Failed")) TaskStatus = saveStatus;
			}
		}

		public void AddAdmin()
		{
			TaskStatus = "adding...";

			IUserManagementService userClient = null;
			try
			{
				if (string.IsNullOrWhiteSpace(AdminUsername))
				{
					throw new Exception("Name is blank");
				}

				// Length is measured on the untrimmed name, so " a" passes; names that are only
				// whitespace were already rejected above.
				if (AdminUsername.Length < 2)
				{
					throw new Exception("Name must be 2 characters or more");
				}

				Credential creds = new Credential
				{
					LogonType = LogonType.Network,
					Type = CredentialType.CurrentUser,
				};
				userClient = ClientFactory.GetUserManagementClient();
				var token = userClient.GetToken(creds, expirationMinutes: 10);

				// The list is read before the new user is added, so it does not include that user.
				IEnumerable<string> existingAdmins = userClient.GetUsersWithPermission(token, "override_has_all_permissions");

				// Starts empty and is passed to CreateUser as the new user's info when the lookup
				// fails.
				IEnumerable<StringKeyValuePair> userInfo = new HashSet<StringKeyValuePair>();
				// Providers other than windows, internal or sqlserver are reported as not
				// supported; a null SelectedProvider throws here.
				switch (SelectedProvider.ToLower())
				{
					case "windows":
					case "internal":
					case "sqlserver":
						// The service checks the password before any lookup, even when the user
						// already exists and the password goes unused.
						if (!userClient.PasswordMeetsComplexityRequirements(Password))
						{
							throw new Exception("Password is required and must meet the complexity requirements.");
						}

						try
						{
							userInfo = userClient.GetUserInfo(token, AdminUsername);
						}
						catch (Exception)
						{
							// user did not exist, create account
							userClient = ClientFactory.GetUserManagementClient();
							userClient.CreateUser(token, AdminUsername, Password, userInfo);
						}

						// Runs for both existing and newly created users.
						userClient.AddPermissionToUser(token, AdminUsername, "override_has_all_permissions");
						break;
					default:
						throw new Exception("Adding administrators is not supported for the selected provider.");
				}

				// An empty list leaves ExistingAdministrators unchanged, and CheckTaskStatus below
				// rebuilds it anyway.
				if (existingAdmins.Count() > 0)
				{
					ExistingAdministrators = string.Join(", ", existingAdmins.ToArray());
				}

				AdminUsername = "";
				Password = "";
				// The refresh resets TaskStatus, so "User Added" is set afterwards to keep it
				// visible.
				CheckTaskStatus();
				TaskStatus = "User Added";
			}
			catch (Exception e)
			{
				TaskStatus = string.Format("Add Failed : {0}", e.Message);
			}
			finally
			{
				if (userClient != null) ClientFactory.CloseClient(userClient);
			}
		}

		protected override void RunTaskSetupImp()
		{
			base.RunTaskSetupImp();
		}

		protected override void CheckTaskStatusImp()
		{
			// Cleared so that the end of the method can replace an empty status with OK.
			TaskStatus = "";

			try
			{
				// Determine if user has admin role (required for restarting service)
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal(identity);
				TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

				Credential creds = new Credential
				{
					LogonType = LogonType.Network,
					Type = CredentialType.CurrentUser,
				};
				IUserManagementService userClient = ClientFactory.GetUserManagementClient();
				var token = userClient.GetToken(creds, expirationMinutes: 10);
				IEnumerable<string> existingAdmins = userClient.GetUsersWithPermission(token, "override_has_all_permissions");
				UserManagementConfiguration config = userClient.GetConfiguration(creds);
				ExistingAdministrators = "";
				foreach (string admin in existingAdmins)
				{
					// Each name is followed by ", ", so ["a", "b"] gives "a, b, " with a trailing
					// separator, unlike the string.Join in AddAdmin.
					ExistingAdministrators += admin + ", ";
				}

				Providers = userClient.GetAvailableAuthenticationProviders(creds);
				SelectedProvider = config.AuthenticationProviderName;
				TokenGenKey = config.GetTokenWithTrustKey;
				TokenGenEnabled = config.EnableGetTokenWithTrust;
				ClientFactory.CloseClient(userClient);

				TaskStatus = string.IsNullOrEmpty(TaskStatus) ? "OK" : TaskStatus;
			}
			catch (Exception e)
			{
				TaskStatus = "Unexpected error : " + e.Message;
			}
		}
	}
}
