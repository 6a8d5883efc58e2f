/*
 * Edits the system data database connection held in the server's configuration, which is reached
 * through the field server service rather than local files. CheckTaskStatusImp fetches the
 * configuration, copies the connection string, database type, schema and SQL text into bindable
 * properties, and asks the service to validate the connection. RunTaskSetupImp writes those
 * properties back with SetConfiguration and then restarts the Windows service. Three commands open
 * the local sql script folder, start an import from a disk path and poll its status, and start a
 * rebuild of current features while polling the server's current operation. The import and rebuild
 * run on pool threads started with delegate BeginInvoke and report only through TaskStatus.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Security.Principal;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using IFieldServerService = GARRALIA.FieldServer.IFieldServerService;
using IStateMachineService = GARRALIA.FieldServer.IStateMachineService;
using IUserManagementService = GARRALIA.FieldServer.IUserManagementService;

using GARRALIA.Util;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	/// <summary>
	/// View settings for the System Data database configuration.
	/// </summary>
	public class SystemDataViewModel : SetupTaskViewModel
	{
		/// <summary>
		/// A parameterless delegate used only for its BeginInvoke and EndInvoke pair, to run work
		/// off the calling thread.
		/// </summary>
		private delegate void AsyncVoidDelegate();

		#region ViewModel Properties

		public DelegateCommand OpenScriptLocationCommand { get; private set; }
		public DelegateCommand LoadFromDiskCommand { get; private set; }
		public DelegateCommand ReloadCurrentFeaturesCommand { get; private set; }

		public override bool SupportsRunTaskSetup
		{
			get { return true; }
		}

		private string _ConnectionString;
		public string ConnectionString
		{
			get
			{
				return _ConnectionString;
			}
			set
			{
				if (_ConnectionString != value)
				{
					_ConnectionString = value;
					RaisePropertyChanged("ConnectionString");
				}
			}
		}

		private string _SelectedDbType;
		public string SelectedDatabaseType
		{
			get
			{
				return _SelectedDbType;
			}
			set
			{
				if (_SelectedDbType != value)
				{
					_SelectedDbType = value;
					RaisePropertyChanged("SelectedDatabaseType");
				}
			}
		}

		private string _DefaultSchemaName;
		public string DefaultSchemaName
		{
			get
			{
				return _DefaultSchemaName;
			}
			set
			{
				if (_DefaultSchemaName != value)
				{
					_DefaultSchemaName = value;
					RaisePropertyChanged("DefaultSchemaName");
				}
			}
		}

		private string _sqlToExecute;
		public string SQLToExecute
		{
			get { return _sqlToExecute; }
			set
			{
				if (_sqlToExecute != value)
				{
					_sqlToExecute = value;
					RaisePropertyChanged("SQLToExecute");
				}
			}
		}

		private string _pathText;
		public string PathText
		{
			get { return _pathText; }
			set
			{
			    if (_pathText != value)
				{
					_pathText = value;
					RaisePropertyChanged("PathText");
				}
			}
		}

		private string _currentImportProgress;
		public string CurrentImportProgress
		{
			get { return _currentImportProgress; }
			set
			{
				if (_currentImportProgress != value)
				{
					_currentImportProgress = value;
					RaisePropertyChanged("CurrentImportProgress");
				}
			}
		}

		private ObservableCollection<string> _databaseTypes;
		public ObservableCollection<string> DatabaseTypes
		{
			get { return _databaseTypes; }
			set
			{
				if (_databaseTypes != value)
				{
					_databaseTypes = value;
					RaisePropertyChanged("DatabaseTypes");
				}
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SystemDataViewModel"/> class.
		/// </summary>
		public SystemDataViewModel()
		{
			TaskName = "Configure system data connection";
			TaskDescription = "The System Data configuration provides connection information for database tables where MidaLia Server will store application information. Note the MidaLia Server System Data tables need to be included in normal backup processes.";

			OpenScriptLocationCommand = new DelegateCommand(o => OpenScriptLocation());
			LoadFromDiskCommand = new DelegateCommand(o => LoadFromDisk());
			ReloadCurrentFeaturesCommand = new DelegateCommand(o => ReloadCurrentFeatures());

			// These three strings are the exact values that CheckTaskStatusImp maps DatabaseType
			// to and that RunTaskSetupImp maps back, so a new entry needs a case in both switches.
			DatabaseTypes = new ObservableCollection<string>();
			DatabaseTypes.Add("MSSQL");
			DatabaseTypes.Add("ORACLE");
			DatabaseTypes.Add("POSTGRES");

			// This default is shown until the first check replaces it with the configured
			// ProjectCachePath.
			PathText = @"C:\MidaLia_FieldServer\ProjectCache";
		}

		protected override void CheckTaskStatusImp()
		{
			IFieldServerService fieldServerClient = null;
			try
			{
				base.RunTaskSetupImp();
				TaskStatus = "Loading...";

				// Determine if user has admin role (required for restarting service)
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal(identity);
				// The role result only sets TaskComplete; the check goes on for non-administrators
				// too.
				TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

				Credential creds = new Credential
				{
					LogonType = LogonType.Network,
					Type = CredentialType.CurrentUser,
				};

				// User for restarting MidaLia Server Service if needed
				fieldServerClient = ClientFactory.GetFieldServerClient();
				// If the configuration or its SystemDataConnection is null, a
				// NullReferenceException follows and the first catch reports it as a loading
				// problem.
				FieldServerConfiguration config = fieldServerClient.GetConfiguration(creds);

				PathText = config.ProjectCachePath;

				// Only an exactly empty string is rejected here; a null ConnectionString passes
				// this test and is copied through.
				if (config.SystemDataConnection.ConnectionString == "")
				{
					TaskStatus = "Error: Connection string is blank";
					TaskComplete = false;
					return;
				}

				ConnectionString = config.SystemDataConnection.ConnectionString;

				// A database type with no case here leaves SelectedDatabaseType at its previous
				// value.
				switch (config.SystemDataConnection.DatabaseType)
				{
					case DatabaseType.MSSql:
						SelectedDatabaseType = "MSSQL";
						break;
					case DatabaseType.Oracle:
						SelectedDatabaseType = "ORACLE";
						break;
					case DatabaseType.Postgres:
						SelectedDatabaseType = "POSTGRES";
						break;
				}

				DefaultSchemaName = config.SystemDataConnection.DefaultSchemaName;
				SQLToExecute = config.SystemDataConnection.SQLToExecuteWithConnection;
				string status = fieldServerClient.ValidateProjectStatus(creds, config.SystemDataConnection);

				// Contains is case-sensitive, so only lower-case "error" or "failed" anywhere in
				// the text marks a failure; for example, "login failed" does.
				if (status.Contains("error") || status.Contains("failed"))
				{
					TaskStatus = "Failed - " + status;
					TaskComplete = false;
				}
				else
				{
					// On success, TaskComplete keeps the result of the administrator-role check.
					TaskStatus = "OK - " + status;
				}
			}
			catch (NullReferenceException)
			{
				TaskComplete = false;
				TaskStatus = "Problem loading configuration";
			}
			catch (Exception e)
			{
				TaskComplete = false;
				TaskStatus = "Unexpected error : " + e.Message;
			}
			finally
			{
				ClientFactory.CloseClient(fieldServerClient);
			}
		}

        /// <summary>
        /// Restart the MidaLia Server Service
        /// </summary>
        public void RestartService(WindowsIdentity identity)
        {
            // Determine if user has admin role (required for restarting service)
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            // TaskComplete records the role result even when the method throws on the next line.
            TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                // This goes to the caller; RunTaskSetupImp shows it through its general catch,
                // after the configuration has already been saved.
                throw new UnauthorizedAccessException();
            }

            TaskStatus = "Restarting MidaLiaServer service...";
            ServiceController controller = new ServiceController("MidaLiaServer");
            // Each WaitForStatus below waits at most 60 seconds and throws
            // System.ServiceProcess.TimeoutException if the state is not reached in time.
            TimeSpan timeout = TimeSpan.FromMilliseconds(60000);

            // Stop is only called when the service is not already stopped.
            if (controller.Status != ServiceControllerStatus.Stopped)
            {
                controller.Stop();
            }
            // This wait runs whether or not Stop was called, so Start is reached only once the
            // service reports Stopped.
            controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            controller.Start();
            controller.WaitForStatus(ServiceControllerStatus.Running, timeout);

            TaskStatus = "MidaLiaServer service started...";
        }

        protected override void RunTaskSetupImp()
		{
			IFieldServerService fieldServerClient = null;
			try
			{
				base.RunTaskSetupImp();
				TaskStatus = "Saving...";

                // Determine if user has admin role (required for restarting service)
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

                Credential creds = new Credential
				{
					LogonType = LogonType.Network,
					Type = CredentialType.CurrentUser,
				};

				// User for restarting MidaLia Server Service if needed
				fieldServerClient = ClientFactory.GetFieldServerClient();
				FieldServerConfiguration config = fieldServerClient.GetConfiguration(creds);
				// Only the connection fields of the fetched configuration are replaced; the rest
				// is sent back exactly as the service returned it.
				config.SystemDataConnection.ConnectionString = ConnectionString;

                // An unrecognised or null SelectedDatabaseType keeps the database type already in
                // the configuration.
                switch (SelectedDatabaseType)
                {
                    case "MSSQL":
                        config.SystemDataConnection.DatabaseType = DatabaseType.MSSql;
                        break;
                    case "ORACLE":
                        config.SystemDataConnection.DatabaseType = DatabaseType.Oracle;
                        break;
                    case "POSTGRES":
                        config.SystemDataConnection.DatabaseType = DatabaseType.Postgres;
                        break;
				}

				config.SystemDataConnection.DefaultSchemaName = DefaultSchemaName;
				config.SystemDataConnection.SQLToExecuteWithConnection = SQLToExecute;
				// The save happens before the restart, so if the restart fails the new settings
				// stay stored while TaskStatus shows the restart error.
				fieldServerClient.SetConfiguration(creds, config);

				// Restart MidaLia Server service
				RestartService(identity);
				TaskStatus = "Saved successfully";
			}
			catch(NullReferenceException)
			{
				// TaskComplete is not changed on these failure paths, unlike in
				// CheckTaskStatusImp.
				TaskStatus = "Problem loading configuration";
			}
			catch (Exception e)
			{
				TaskStatus = "Unexpected error : " + e.Message;
			}
			finally
			{
				ClientFactory.CloseClient(fieldServerClient);
			}
		}

		protected void OpenScriptLocation()
		{
			try
			{
				string sqlPath = System.IO.Path.Combine(Configuration.Instance.BinFolder, "sql");
				// The folder is the sql subfolder of the configured bin folder; starting a
				// directory path opens it in the Windows shell.
				Process.Start(sqlPath);
			}
			catch (Exception)
			{
				// Only this fixed message is logged, not the exception details.
				Logger.LogError("Error opening SQL scripts folder.");
			}
		}

		protected void LoadFromDisk()
		{
			// Any exception in LoadFromDiskImp is reported in TaskStatus; the client is never
			// closed.
			AsyncVoidDelegate worker = new AsyncVoidDelegate(LoadFromDiskImp);
			worker.BeginInvoke(ar =>
			{
				try
				{
					// EndInvoke rethrows any exception raised by LoadFromDiskImp, which is how it
					// reaches the catch below.
					worker.EndInvoke(ar);
				}
				catch (Exception e)
				{
					TaskStatus = "Unexpected error : " + e.Message;
				}
			}, null);
		}

		protected void LoadFromDiskImp()
		{
			// PathText is read once at the start, so edits made while the import runs have no
			// effect on it.
			string path = PathText;

			IFieldServerService fieldServerClient = null;
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);
			TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

			Credential creds = new Credential
			{
				LogonType = LogonType.Network,
				Type = CredentialType.CurrentUser,
			};

			// User for restarting MidaLia Server Service if needed
			fieldServerClient = ClientFactory.GetFieldServerClient();
			FieldServerConfiguration config = fieldServerClient.GetConfiguration(creds);

			// The service returns a token that identifies this import; GetImportStatus takes it to
			// report progress.
			string token = fieldServerClient.ImportToTableFromDisk(creds, config.SystemDataConnection, path);
			string status = "Processing...";
			// Polls once a second until the status begins with "Complete"; any other text,
			// including an error message, keeps the loop running.
			while (!status.StartsWith("Complete"))
			{
				status = fieldServerClient.GetImportStatus(creds, token);
				TaskStatus = status;
				Thread.Sleep(1000);
			}
		}

		private void ReloadCurrentFeatures()
		{
			// The rebuild runs on a pool thread without EndInvoke, so exceptions thrown there are
			// not reported through TaskStatus.
			new AsyncVoidDelegate(() => {
					WindowsIdentity identity = WindowsIdentity.GetCurrent();
					WindowsPrincipal principal = new WindowsPrincipal(identity);
					TaskComplete = principal.IsInRole(WindowsBuiltInRole.Administrator);

					Credential creds = new Credential
					{
						LogonType = LogonType.Network,
						Type = CredentialType.CurrentUser,
					};

					IStateMachineService state = ClientFactory.GetStateMachineClient();
					// 120 min (2 hrs) will be the expected time needed to reload all data
					IUserManagementService userClient = ClientFactory.GetUserManagementClient();
					var token = userClient.GetToken(creds, expirationMinutes: 120);
					state.RebuildCurrentFeatures(token);
				}
			).BeginInvoke(null, null);
			// This is set right after the background call is queued, so the rebuild may not have
			// begun yet.
			TaskStatus = "Data reload operation has started. Check event logs for progress.";

			DisplayCurrentOperationStatusUpdates();
		}

		private void DisplayCurrentOperationStatusUpdates()
		{
			new AsyncVoidDelegate(() =>
				{
					//Wait 2 sec then start out check for operation status to give the initial operation to start executing.
					Thread.Sleep(2000);

					IStateMachineService stateMachine = ClientFactory.GetStateMachineClient();
					// The first read comes after the 2-second wait, and a null or empty
					// CurrentOperation ends polling at once.
					string status = stateMachine.GetServerInfo().CurrentOperation;
					TaskStatus = status;
					// Polls every 100 ms and copies each value into TaskStatus, so the last value
					// shown is the empty or null status that ended the loop.
					while (!String.IsNullOrEmpty(status))
					{
						status = stateMachine.GetServerInfo().CurrentOperation;
						TaskStatus = status;
						Thread.Sleep(100);
					}
				}
			).BeginInvoke(null, null);
		}
	}
}
