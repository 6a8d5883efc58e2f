/*
 * Lets the user pick a project from an ActiveSync device, the local machine or a remote project
 * container and bring it into the open transfer definition. The constructor subscribes to RAPI
 * device status changes, whose handler updateRapiStatus enables or disables the ActiveSync choice,
 * and AutoSelect then picks a source and a filter. Checking a source radio button or the show-all
 * box runs UpdateData, which refills the list; the _isUpdating flag lets code change those
 * controls without triggering a refill. The upload handler either imports an XML file, or copies
 * the chosen project to the cache, merges it or stores it in a container, and removes it from
 * where it came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.FieldCast;
using GARRALIA.Project;
using GARRALIA.DataInterchange;
using GARRALIA.Util;
using System.IO;
using GARRALIA.Util.Async;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Maplib;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
	public partial class UploadProjectForm : FormInheritableUtils
	{
		/// <summary>
		/// Kept in a field so the same delegate instance can be removed from
		/// RapiDeviceStatusChangedEvents, both on dispose and in the finalizer.
		/// </summary>
		private RapiHook.SimpleDelegate _deviceStatusChanged;
		/// <summary>
		/// May be null; then there is no merge target, the container source is disabled and the
		/// list shows every project unfiltered.
		/// </summary>
		private TransferDef _transferDef;
		private Device _rapiDevice;
		/// <summary>
		/// Set while code changes check boxes or radio buttons itself; UpdateData returns at once
		/// while it is true, which stops CheckedChanged events from starting nested or early
		/// refills.
		/// </summary>
		private bool _isUpdating;

		public UploadProjectForm(TransferDef transferDef)
		{
			InitializeComponent();

			if (!RapiHook.IsInitialized)
				RapiHook.InitRAPI();

			if (RapiHook.RapiAvaliable)
			{
				_deviceStatusChanged = new RapiHook.SimpleDelegate(onRapiDeviceStatusChanged);
				RapiHook.RapiDeviceStatusChangedEvents.Add(_deviceStatusChanged);
				// Unsubscribes on dispose so the static event list stops calling into a closed
				// form.
				Disposed += delegate { RapiHook.RapiDeviceStatusChangedEvents.Remove(_deviceStatusChanged); };
			}

			// Guards the CheckedChanged of the show-all box set below, so the list is not filled
			// before a source has been chosen.
			_isUpdating = true;
			_transferDef = transferDef;
			_crpcRadioButton.Enabled = _transferDef != null;
			// Without a transfer definition there is no project name to filter by, so show-all is
			// forced on and locked.
			_showAllProjectsCheckBox.Checked = _transferDef == null;
			_showAllProjectsCheckBox.Enabled = !_showAllProjectsCheckBox.Checked;
			_localMachineRadioButton.Enabled = true;
			_localMachineRadioButton.Text = "Local Machine";
			DialogResult = DialogResult.Cancel;
			_isUpdating = false;
			// Status must be read before AutoSelect, which relies on the ActiveSync button's
			// Enabled state and on _rapiDevice.
			updateRapiStatus();
			AutoSelect();
		}

		~UploadProjectForm()
		{
			// Unsubscribes again for a form that was never disposed; exceptions are swallowed
			// because an exception escaping a finalizer ends the process.
			try
			{
				if (RapiHook.RapiAvaliable)
					RapiHook.RapiDeviceStatusChangedEvents.Remove(_deviceStatusChanged);
			}
			catch { }
		}

		private delegate void updateRapiStatusDelegate();

		private void onRapiDeviceStatusChanged()
		{
			// The status event may fire off the UI thread; BeginInvoke queues the update on the
			// form's thread without blocking the caller.
			if (InvokeRequired)
			{
				BeginInvoke(new updateRapiStatusDelegate(updateRapiStatus));
				return;
			}
			updateRapiStatus();
		}

		private void updateRapiStatus()
		{
			bool rapi = RapiHook.RapiAvaliable && RapiHook.Rapi.DevicePresent;
			try
			{
				// GetAttached may throw or return null; a null with a device present leads to the
				// unconfigured label below.
				_rapiDevice = !rapi ? null : (_rapiDevice = RapiDevice.GetAttached(null));
			}
			catch (Exception ex)
			{
				ShowErrorMessage("Could not connect to RAPI device. Exception: " + ex.ToString());
				_rapiDevice = null;
			}

			// If the ActiveSync button was checked when it becomes disabled, AutoSelect moves the
			// choice to another source.
			if (!rapi)
			{
				_activeSyncDeviceRadioButton.Text = "ActiveSync";
				_activeSyncDeviceRadioButton.Enabled = false;
				_rapiDevice = null;
				if (_activeSyncDeviceRadioButton.Checked)
					AutoSelect();
				return;
			}
			if (_rapiDevice == null)
			{
				_activeSyncDeviceRadioButton.Text = "ActiveSync (unconfigured)";
				_activeSyncDeviceRadioButton.Enabled = false;
				_rapiDevice = null;
				if (_activeSyncDeviceRadioButton.Checked)
					AutoSelect();
				return;
			}
			_activeSyncDeviceRadioButton.Text = "ActiveSync";
			_activeSyncDeviceRadioButton.Enabled = true;
		}

		/// <summary>
		/// With a transfer definition, prefers a source (ActiveSync first) that holds a project of
		/// the same name, ignoring case, turns show-all off and selects the first row; otherwise
		/// picks the first enabled source that has any project, with show-all on, and falls back to
		/// the container.
		/// </summary>
		private void AutoSelect()
		{
			// Null without a device; it is read below only when the ActiveSync button is enabled,
			// which updateRapiStatus allows only with a device.
			var rapiProjects = _rapiDevice == null
				? null
				: _rapiDevice.GetProjects(_transferDef != null
					? DeviceProjectListType.Convertible
					: DeviceProjectListType.DownloadedDateDescending);

			var localProjects = PCDevice.Instance.GetProjects(_transferDef != null
					? DeviceProjectListType.Convertible
					: DeviceProjectListType.DownloadedDateDescending);

			if (_transferDef != null && _activeSyncDeviceRadioButton.Enabled && rapiProjects.Where(p => p.Name.ToLower() == _transferDef.ProjectName.ToLower()).Count() > 0)
			{
				try
				{
					// Show-all is changed under _isUpdating so that only the radio change below
					// fills the list, and only once.
					_isUpdating = true;
					_showAllProjectsCheckBox.Checked = false;
				}
				finally
				{
					_isUpdating = false;
				}
				// Checking the radio raises CheckedChanged, which runs UpdateData; if it was
				// already checked no event fires and the list keeps its current rows.
				_activeSyncDeviceRadioButton.Checked = true;
				_projectListView.SelectedIndices.Clear();
				// UpdateData filters by exact name while the test above ignores case, so the list
				// can be empty. Example: project "Site" and definition "SITE" match here, yet no
				// row is listed, and nothing is selected.
				if (_projectListView.Items.Count > 0)
					_projectListView.SelectedIndices.Add(0);
			}
			else if (_transferDef != null && _localMachineRadioButton.Enabled && localProjects.Where(p => p.Name.ToLower() == _transferDef.ProjectName.ToLower()).Count() > 0)
			{
				try
				{
					_isUpdating = true;
					_showAllProjectsCheckBox.Checked = false;
				}
				finally
				{
					_isUpdating = false;
				}
				_localMachineRadioButton.Checked = true;
				_projectListView.SelectedIndices.Clear();
				if (_projectListView.Items.Count > 0)
					_projectListView.SelectedIndices.Add(0);
			}
			else
			{
				// No matching project: ActiveSync, then the local machine, then the container are
				// tried, and the first with any projects shows them all with nothing selected.
				if (_activeSyncDeviceRadioButton.Enabled && rapiProjects.Count() > 0)
				{
					try
					{
						_isUpdating = true;
						_showAllProjectsCheckBox.Checked = true;
					}
					finally
					{
						_isUpdating = false;
					}
					_activeSyncDeviceRadioButton.Checked = true;
					_projectListView.SelectedIndices.Clear();
					return;
				}

				if (_localMachineRadioButton.Enabled && localProjects.Count() > 0)
				{
					try
					{
						_isUpdating = true;
						_showAllProjectsCheckBox.Checked = true;
					}
					finally
					{
						_isUpdating = false;
					}
					_localMachineRadioButton.Checked = true;
					_projectListView.SelectedIndices.Clear();
					return;
				}

				if (_crpcRadioButton.Enabled)
				{
					_crpcRadioButton.Checked = true;
				}
			}
		}

		/// <summary>
		/// Shared CheckedChanged handler for the three source radio buttons; since unchecking also
		/// raises the event, switching sources runs it for both buttons.
		/// </summary>
		private void UpdateData(object sender, EventArgs e)
		{
			UpdateData();
		}

		private void UpdateData()
		{
			if (_isUpdating) return;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				_isUpdating = true;
				_projectListView.Items.Clear();
				// Only a button that is both checked and enabled counts, so a disabled ActiveSync
				// choice left checked lists nothing.
				if (_activeSyncDeviceRadioButton.Checked && _activeSyncDeviceRadioButton.Enabled)
				{
					var rapiProjects = _rapiDevice.GetProjects(_transferDef != null
						? DeviceProjectListType.Convertible
						: DeviceProjectListType.DownloadedDateDescending);

					foreach (var project in rapiProjects)
					{
						// Without show-all, only projects whose name equals the definition's,
						// compared case-sensitively, are listed.
						if (_showAllProjectsCheckBox.Checked || project.Name == _transferDef.ProjectName)
							_projectListView.Items.Add(ProjectToListViewItem(project));
					}
				}
				else if (_localMachineRadioButton.Checked && _localMachineRadioButton.Enabled)
				{
					var localProjects = PCDevice.Instance.GetProjects(_transferDef != null
							? DeviceProjectListType.Convertible
							: DeviceProjectListType.DownloadedDateDescending);

					foreach (var project in localProjects)
					{
						if (_showAllProjectsCheckBox.Checked || project.Name == _transferDef.ProjectName)
							_projectListView.Items.Add(ProjectToListViewItem(project));
					}
				}
				else if (_crpcRadioButton.Checked && _crpcRadioButton.Enabled)
				{
					// The container source lists a single placeholder row whose hidden ID column
					// holds Guid.Empty; the upload handler reads that ID to start the container
					// import.
					_projectListView.Items.Add(new ListViewItem(new string[] { Guid.Empty.ToString(), "Import from CRPC" }));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ExceptionFormatter.Format(ex), MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				_isUpdating = false;
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// The first string goes into the zero-width ProjectID column and becomes the item's Text,
		/// which the upload handler parses back into a Guid.
		/// </summary>
		private ListViewItem ProjectToListViewItem(ProjectModel project)
		{
			var devices = DeviceList.GetDevices();

			return new ListViewItem(new string[]{project.ID.ToString(),
					project.DisplayName,
					project.DownloadedDateTime.ToString(),
					project.Comment});
		}

		private void _cancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void _projectListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			_uploadButton.Enabled = _projectListView.SelectedItems != null && _projectListView.SelectedItems.Count > 0;
		}

		/// <summary>
		/// Runs for the button, a double-click or Enter. It checks the definition and the
		/// selection, then imports from a container when the selected ID is Guid.Empty, otherwise
		/// copies the project from the device holding it. On success it reports the result and
		/// closes; any exception is shown as an error and the form stays open.
		/// </summary>
		private void _uploadButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				TopMost = false;

				// A definition that fails validation blocks every import, including the container
				// and XML paths.
				if (_transferDef != null && _transferDef.Validate().ValidationFailed)
				{
					MessageBox.Show(this, "Validation failed. Cannot upload.", MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				if (_projectListView.SelectedItems == null || _projectListView.SelectedItems.Count == 0)
				{
					MessageBox.Show(this, "Please select a project to upload.", MESSAGE_BOX_TITLE);
					return;
				}

				// Text is the first column: the project ID, or Guid.Empty for the container row.
				var uploadProjectID = new Guid(_projectListView.SelectedItems[0].Text);

				String resultMessage;
				TransferDefMergeResult mergeResult = null;

				#region Import from CRPC

				if (uploadProjectID == Guid.Empty)
				{
					System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
					dialog.InitialDirectory = UiState.GetStateItem(this, "RpcInitialDir");
					dialog.Title = "Please select a remote project container";
					// Offers .crpc containers and .xml files; the extension chosen decides which
					// path runs below.
					dialog.Filter = string.Format(Configuration.OEM.ShortName + " Remote Project Container (*{0})|*{0}|" + Configuration.OEM.ShortName + " XML (*.xml)|*.xml", ".crpc");


					if (dialog.ShowDialog(this) != DialogResult.OK) return;
					UiState.SaveStateItem(this, "RpcInitialDir", Path.GetDirectoryName(dialog.FileName));

					// An XML file is imported straight into the definition and closes the form
					// with no merge report.
					if (Path.GetExtension(dialog.FileName).Equals(".xml", StringComparison.CurrentCultureIgnoreCase))
					{
						_transferDef.ImportXml(dialog.FileName, new FullyQualifiedAttributeValue[0]);
						MessageBox.Show("Xml imported succesfully", MESSAGE_BOX_TITLE);
						Close();
						return;
					}

					var rpc = new RemoteProjectContainer(dialog.FileName, RemoteProjectContainer.CrpcAddMode.Overwrite);
					var selector = new ProjectListForm(rpc.Projects, ProjectListForm.ProjectListConfiguration.SelectionList);

					if (selector.ShowDialog(this) != DialogResult.OK) return;

					var project = selector.SelectedProject;
					// Only a project already retrieved from a device holds data that can be
					// merged.
					if (!project.IsRetrieved)
					{
						MessageBox.Show(this, "The selected project has not yet been downloaded to or retrieved from a device.\r\n"
							+ "This project cannot be merged.", MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// A name mismatch needs two confirmations; cancelling either one stops before
					// anything is copied.
					if (project.Name != _transferDef.ProjectName)
					{
						if (MessageBox.Show(this, "Warning, selected project (" + project.DisplayName
							+ ") has a different name than your current project (" + _transferDef.ProjectName
							+ "). Importing to this project may cause data loss.", MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel,
							MessageBoxIcon.Warning) != DialogResult.OK)
							return;

						if (MessageBox.Show(this, "Warning, data loss may occur.", MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel,
							MessageBoxIcon.Warning) != DialogResult.OK)
							return;
					}

					// The merge runs on the cached copy returned here, so project is replaced with
					// it.
					project = rpc.CopyProjectToCache.Invoke(project);

					mergeResult = _transferDef.MergeProject.Invoke(new TransferDefMergeArguments { Project = project });

					if (!mergeResult.Success)
					{
						resultMessage = string.Format("{0} of {1} records merged successfully.\r\n"
							+ "Would you like to see a log?", mergeResult.NumRecordsMerged, mergeResult.NumRecords);

						if (MessageBox.Show(this, "Some records had errors and could not be merged, "
							+ "would you like to save these records to a file?", MESSAGE_BOX_TITLE,
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							var errorRecordsDialog = new System.Windows.Forms.SaveFileDialog();
							errorRecordsDialog.InitialDirectory = UiState.GetStateItem(this, "ExportErrorRecordsInitalDir");
							errorRecordsDialog.Title = "Please select a place to save the data";
							errorRecordsDialog.Filter = "Xml file (*.xml)|*.xml";
							errorRecordsDialog.ValidateNames = true;
							errorRecordsDialog.AddExtension = true;
							if (errorRecordsDialog.ShowDialog(this) == DialogResult.OK)
							{
								UiState.SaveStateItem(this, "ExportErrorRecordsInitalDir", Path.GetDirectoryName(errorRecordsDialog.FileName));
								// ErrorDataXml holds the records that failed; the saved file is
								// then opened with the shell's default program.
								File.WriteAllText(errorRecordsDialog.FileName, mergeResult.ErrorDataXml);
								System.Diagnostics.Process.Start(errorRecordsDialog.FileName);
							}
						}
					}
					else
						resultMessage = string.Format("{0} records merged.\r\nRemote project merged sucessfully.\r\n"
							+ "Would you like to see a log?", mergeResult.NumRecordsMerged);

					// The merged project leaves the container, and the container file is deleted
					// once it holds no projects and no image sets.
					rpc.RemoveProject.Invoke(project);
					if (rpc.Projects.Count() == 0 && rpc.ImageSets.Count == 0)
						File.Delete(rpc.RpcPath);
				}
				#endregion
				else
				{
					ProjectModel project;
					Device device;
					// Looks on the attached device first, then on the local machine.
					FindProjectAndDevice(uploadProjectID, out project, out device);

					if (project == null)
					{
						MessageBox.Show("Error, no project to upload.");
						return;
					}

					if (device == null)
					{
						MessageBox.Show("Error, no device available.");
						return;
					}

					// Copying is refused while the mobile software is running on the device.
					if (device.SoftwareIsRunning)
					{
						MessageBox.Show(this, Configuration.OEM.MobileName + " is running on the device.  "
							+ "Please exit before uploading the project.", MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// A project that is not remote is merged into the transfer definition, so without
					// one it is left on the device.
					if (_transferDef == null && !project.IsRemote)
					{
						MessageBox.Show(this, "No solution is open to merge the project into. Please open the solution of "
							+ project.DisplayName + " before uploading it.", MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					if (_transferDef != null && project.Name != _transferDef.ProjectName)
					{
						if (MessageBox.Show(this, "Warning, selected project (" + project.DisplayName
							+ ") has a different name than your current project (" + _transferDef.ProjectName
							+ "). Importing to this project may cause data loss.", MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel,
							MessageBoxIcon.Warning) != DialogResult.OK)
							return;

						if (MessageBox.Show(this, "Warning, data loss may occur.", MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel,
							MessageBoxIcon.Warning) != DialogResult.OK)
							return;
					}
					#region Import from Local Rapi
					// The copy runs asynchronously while the modal progress dialog blocks this
					// method; the completion handler closes the dialog so ShowDialog returns.
					var progressBar = new ProgressBarForm(true, this);

					bool uploadCancelled = false;
					Exception uploadException = null;
					// Tags this call so the handlers react only to its own completion and cancel
					// only it, because the events belong to the shared device object.
					Guid instanceID = Guid.NewGuid();

					device.CopyProjectToCache.ProgressChanged += progressBar.UpdateStatus;
					progressBar.CancelButtonClicked += delegate
					{
						uploadCancelled = true;
						device.CopyProjectToCache.Cancel(instanceID);
					};
					device.CopyProjectToCache.MethodComplete += args =>
					{
						if (instanceID.Equals(args.UserState))
						{
							// The cached copy replaces project, so all later steps work on it.
							project = args.Result;
							uploadException = args.Error;
							progressBar.Close();
						}
					};

					device.CopyProjectToCache.InvokeAsync(project, instanceID);

					progressBar.ShowDialog();
					// Detached so the device's event no longer reports progress to this closed
					// dialog.
					device.CopyProjectToCache.ProgressChanged -= progressBar.UpdateStatus;

					if (uploadCancelled) return;

					if (uploadException != null)
					{
						this.ShowErrorMessage(ExceptionFormatter.Format(uploadException));
						return;
					}

					// A remote project is not merged; it is written into a container file the user
					// picks, which may already exist.
					if (project.IsRemote)
					{
						var dialog = new System.Windows.Forms.SaveFileDialog();
						dialog.InitialDirectory = UiState.GetStateItem(this, "RpcInitialDir");
						dialog.AddExtension = true;
						dialog.CheckFileExists = false;
						dialog.CheckPathExists = true;
						dialog.OverwritePrompt = false;
						dialog.Title = "Please select a location";
						dialog.Filter = string.Format(Configuration.OEM.ShortName + " Remote Project Container (*{0})|*{0}", ".crpc");

						if (dialog.ShowDialog(this) != DialogResult.OK)
						{
							// Cancelling the save marks the cached copy as not retrieved and
							// returns before RemoveProject, so the project stays on the device.
							project.IsRetrieved = false;
							return;
						}

						UiState.SaveStateItem(this, "RpcInitialDir", Path.GetDirectoryName(dialog.FileName));
						var rpc = new RemoteProjectContainer(dialog.FileName, RemoteProjectContainer.CrpcAddMode.Overwrite);
						rpc.CopyProjectFromCache.Invoke(project);
						resultMessage = "Project retrieved and stored to remote project container: " + dialog.FileName;
					}
					else
					{
						mergeResult = _transferDef.MergeProject.Invoke(new TransferDefMergeArguments { Project = project });

						// Any shortfall between total and merged records counts as a partial
						// merge, and the error data must pass validation before it can be offered
						// for export.
						if (mergeResult.NumRecords != mergeResult.NumRecordsMerged)
						{
							if (mergeResult.ErrorData.Validate().ValidationFailed)
								throw new InvalidOperationException("Error data could not be exported.");

							resultMessage = string.Format("{0} of {1} records merged successfully.\r\n"
								+ "Would you like to see a log?", mergeResult.NumRecordsMerged, mergeResult.NumRecords);

							if (MessageBox.Show(this, "Some records had errors and could not be merged, "
								+ "would you like to save these records to a file?", MESSAGE_BOX_TITLE,
								MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
							{
								var errorRecordsDialog = new System.Windows.Forms.SaveFileDialog();
								errorRecordsDialog.InitialDirectory = UiState.GetStateItem(this, "ExportErrorRecordsInitalDir");
								errorRecordsDialog.Title = "Please select a place to save the data";
								errorRecordsDialog.Filter = "Xml file (*.xml)|*.xml";
								errorRecordsDialog.ValidateNames = true;
								errorRecordsDialog.AddExtension = true;
								if (errorRecordsDialog.ShowDialog(this) == DialogResult.OK)
								{
									UiState.SaveStateItem(this, "ExportErrorRecordsInitalDir", Path.GetDirectoryName(errorRecordsDialog.FileName));
									File.WriteAllText(errorRecordsDialog.FileName, mergeResult.ErrorDataXml);
									System.Diagnostics.Process.Start(errorRecordsDialog.FileName);
								}
							}
						}
						else
							resultMessage = mergeResult.NumRecordsMerged + " records merged.\r\nProject merged successfully.\r\n"
								+ "Would you like to see a log?";
					}

					// Reached only after the copy was stored or merged; the project is then
					// removed from the device and the cached copy saved.
					device.RemoveProject.Invoke(project);

					var controller = new ProjectController(project);
					controller.Save();

					#endregion
				}

				// mergeResult stays null only on the container-store path, which has no log to
				// offer.
				if (mergeResult != null)
				{
					if (MessageBox.Show(this, resultMessage, MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo,
						MessageBoxIcon.Information) == DialogResult.Yes)
					{
						var dialog = new TextDisplayForm("Merge log", mergeResult.Log);
						dialog.ShowDialog();
					}
				}
				else
					MessageBox.Show(this, resultMessage, MESSAGE_BOX_TITLE, MessageBoxButtons.OK,
						MessageBoxIcon.Information);

				Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ExceptionFormatter.Format(ex), MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Searches the Convertible lists by ID. If neither source has the ID, project stays null
		/// while device is left as the local machine, so callers must check project first.
		/// </summary>
		private void FindProjectAndDevice(Guid projectID, out ProjectModel project, out Device device)
		{
			device = null;
			project = null;

			if (RapiHook.RapiAvaliable && RapiHook.Rapi.DevicePresent)
			{
				try
				{
					device = RapiDevice.GetAttached(null);
				}
				catch (Exception ex)
				{
					// A RAPI failure is reported, and the search falls back to the local machine.
					ShowErrorMessage("Could not get attached RAPI device: " + ex.ToString());
					device = null;
				}
			}
			IEnumerable<ProjectModel> projects;
			if (device != null)
			{
				projects = device.GetProjects(DeviceProjectListType.Convertible);
				foreach (var p in projects)
				{
					if (p.ID == projectID)
					{
						project = p;
						return;
					}
				}
			}

			device = PCDevice.Instance;
			projects = device.GetProjects(DeviceProjectListType.Convertible);
			foreach (var p in projects)
			{
				if (p.ID == projectID)
				{
					project = p;
					return;
				}
			}
		}

		private void _showAllProjectsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateData();
		}

		private void _projectListView_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter runs the upload with null arguments, which the handler never reads.
			if (e.KeyCode == Keys.Return)
				_uploadButton_Click(null, null);
		}
	}
}
