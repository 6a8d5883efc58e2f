/*
 * Runs the post-processing dialog. It lists one checkable row per correction file, lets the user
 * pick base data sources and settings, and drives a post-processing engine that reports back
 * through events. Load gets a license, creates the engine, subscribes to its events and fills the
 * rows. Shown then reads the settings file and may open the properties dialog through a one-shot
 * timer, and closing writes the settings back and releases the engine and license. Engine events
 * may arrive off the UI thread, so each handler runs its UI work through Invoke. The Stop button's
 * Enabled state records whether a run is in progress, and EnableButtons reads it to gate Post
 * Process.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

using ElraNix;


namespace TalraFen
{
	public partial class frmPostProcess : Form
	{
		/// <summary>
		/// Raised from OnProjectProgress with the name of the project the engine has just started
		/// on.
		/// </summary>
		public event frmPostProcess_Project Project;

		/// <summary>
		/// Reused by the context-menu Post-Process command. It is emptied and refilled with
		/// references to the selected rows' correction files on each use, so a partial run does not
		/// touch m_correctionfiles.
		/// </summary>
		public ICorrectionFiles m_correctionfilesTemp = new CorrectionFiles();

		/// <summary>
		/// Handed unchanged to the engine's Init during Load, so it must be set before the form
		/// loads.
		/// </summary>
		public IntPtr m_hwndMap = IntPtr.Zero;
		/// <summary>
		/// Passed to the engine's Init and to each file's Read during Load, so it must be assigned
		/// before the form is shown.
		/// </summary>
		public IntPtr m_pproject = IntPtr.Zero;

		/// <summary>
		/// Sub-item positions follow the order in which Load adds them: project 0, device 1, start
		/// 2, stop 3, status 4, base file 5.
		/// </summary>
		private const int BASE_FILE_SUB_ITEM_INDEX = 5;
		private const int STATUS_SUB_ITEM_INDEX = 4;

		/// <summary>
		/// A plain text file of "key: value" lines. It lives in the application settings folder and
		/// is read in Shown and rewritten on close.
		/// </summary>
		private const string SETTINGS_FILE = "PostProcessing.txt";
		/// <summary>
		/// Each key ends with ": ". When reading, the value is everything after the first colon, so
		/// none of these keys may contain an earlier colon.
		/// </summary>
		private const string BASE_DATA_LOCAL_FOLER_KEY = "Base Data Local Folder: ";
		private const string SINGLE_BASE_ESTIMATED_HORIZONTAL_ACCURCACY_KEY = "Required Single Base Horizontal Estimated Accuracy: ";
		private const string H_STAR_ESTIMATED_HORIZONTAL_ACCURCACY_KEY = "Required H-Star Horizontal Estimated Accuracy: ";
		private const string SINGLE_BASE_ESTIMATED_VERTICAL_ACCURCACY_KEY = "Required Single Base Vertical Estimated Accuracy: ";
		private const string H_STAR_ESTIMATED_VERTICAL_ACCURCACY_KEY = "Required H-Star Vertical Estimated Accuracy: ";
		private const string H_STAR_BASE_STATIONS_PER_GROUP_KEY = "H-Star Base Stations per Group: ";
		private const string SINGLE_BASE_STATION_RETRIES_KEY = "Single Base Station Retries: ";
		private const string MAX_BASE_STATION_DISTANCE = "Maximum Base Station Distance: ";
		private const string MIN_INTEGRITY_INDEX = "Minimum Integrity Index: ";
		private const string ACCEPT_UNKNOWN_INTEGRITIES = "Accept Unknown Integrities: ";
		private const string ALTITUDE_MEASURED_FROM = "Altitude Measured From: ";
		private const string GEOID_NAME = "Geoid Name: ";
		private const string USE_MULTIPLE_H_STAR_PROVIDERS = "Use Multiple H-Star Providers: ";

		/// <summary>
		/// Defaults below apply until the settings file is read in Shown. They also stay in place
		/// for any key the file lacks.
		/// </summary>
		private string m_strBaseDataLocalFolder = "";
		private double m_dblRequiredSingleBaseHorizontalEstimatedAccuracy = 5;
		private double m_dblRequiredHStarHorizontalEstimatedAccuracy = 0.75;
		private double m_dblRequiredSingleBaseVerticalEstimatedAccuracy = 10;
		private double m_dblRequiredHStarVerticalEstimatedAccuracy = 1.5;
		private int m_iNumBaseStationsInHStarGroup = 3;
		private int m_iNumSingleBaseStationRetries = 3;
		private double m_dblMaxBaseStationDistance = 80.0;
		private double m_dblMinIntegrityIndex = 80.0;
		private string m_strGeoidName = "GEOID03 (Conus)";
		/// <summary>
		/// Both are supplied by the caller before the form loads and are passed straight to the
		/// engine's Init.
		/// </summary>
		public DralaRix.GPSMetadataOptions m_gpsmetadataoptions;
		public DralaRix.PostProcessVertexes m_postprocessvertexes;

		/// <summary>
		/// The full set of files shown as rows. It must be assigned before Load, which iterates it
		/// to build the list.
		/// </summary>
		public ICorrectionFiles m_correctionfiles;

		/// <summary>
		/// Created only when Load gets a license, so it stays null without one. Handlers that use
		/// it are guarded by m_bHaveLicense, or are reachable only when a license was granted.
		/// </summary>
		private SSFPostProcessing m_ssfpostprocessing;
		private bool m_bAcceptUnknownIntegrities = false;
		private PFOExportConfig.ALTITUDE_MEASURED_FROM m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE;
		/// <summary>
		/// When non-null, OnProgress routes engine progress to this form instead of the progress
		/// panel. It is created before base-data operations and disposed when they finish.
		/// </summary>
		private frmDownloadingBaseData m_frmdownloadingbasedata = null;
		private bool m_bUseMultipleHStarProviders = false;
		public const double PI = 3.141593;
		/// <summary>
		/// Set only by a successful license check in Load. Shown, FormClosing and the menu handlers
		/// return early while it is false.
		/// </summary>
		private bool m_bHaveLicense = false;
		public frmPostProcess()
		{
			InitializeComponent();
		}

		private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
		{
			ResizeListViewConfigColumns();
		}

		/// <summary>
		/// Load runs before Shown. The engine's Init therefore receives the altitude reference and
		/// geoid name as they stand at load time, before Shown reads the settings file.
		/// </summary>
		private void frmPostProcess_Load(object sender, EventArgs e)
		{
			try
			{
				m_bHaveLicense = false;

				Cursor.Current = Cursors.WaitCursor;

				ResizeListViewConfigColumns();

				this.buttonStop.Enabled = false;

				this.ucProgress1.Dock = DockStyle.Fill;
				this.ucInfo1.Dock = DockStyle.Fill;

				// The context menu stays disabled until a row is selected; see
				// listViewConfig_SelectedIndexChanged.
				this.contextMenuStripListViewConfig.Enabled = false;

				ShowProgress(false);

				// Starts as UNEXPECTED_ERROR so that if GetLicense throws, the switch below still
				// reports an error after the exception dialog closes.
				SSFPostProcessing.LICENSE_STATUS license_status = SSFPostProcessing.LICENSE_STATUS.UNEXPECTED_ERROR;

				try
				{
					license_status = SSFPostProcessing.GetLicense();
				}
				catch (Exception ex)
				{
					ElraNix.frmSoftwareException frmsoftwareexception = new frmSoftwareException();
					frmsoftwareexception.m_exception = ex;
					frmsoftwareexception.StartPosition = FormStartPosition.CenterParent;
					frmsoftwareexception.ShowDialog();
					frmsoftwareexception.Dispose();
				}

				switch(license_status)
				{
					case SSFPostProcessing.LICENSE_STATUS.SUCCESS:
						m_bHaveLicense = true;

						// buttonStop was disabled above, so this enables Post Process.
						EnableButtons();

						m_ssfpostprocessing = new SSFPostProcessing();

						// The engine raises these events during runs, possibly from another
						// thread. Each handler marshals to the UI thread.
						m_ssfpostprocessing.Complete += new SSFPostProcessing_Complete(m_ssfpostprocessing_Complete);
						m_ssfpostprocessing.Progress += new SSFPostProcessing_Progress(m_ssfpostprocessing_Progress);
						m_ssfpostprocessing.ProjectProgress += new SSFPostProcessing_ProjectProgress(m_ssfpostprocessing_ProjectProgress);
						m_ssfpostprocessing.AddToProgressLog += new SSFPostProcessing_AddToProgressLog(m_ssfpostprocessing_AddToProgressLog);
						m_ssfpostprocessing.AutoPickBaseStationComplete += new SSFPostProcessing_AutoPickBaseStationComplete(m_ssfpostprocessing_AutoPickBaseStationComplete);

						m_ssfpostprocessing.Init(this.Handle, m_hwndMap, m_pproject, m_gpsmetadataoptions, m_altitude_measured_from, m_strGeoidName, m_postprocessvertexes);

						ListViewItem listviewitem = null;
						ListViewItem.ListViewSubItem listviewsubitem = null;

						ICorrectionFile correctionFile = null;
						IPostProccessingFileInfo pipfi = null;

						// Builds one row per correction file. Sub-items are added in the order the
						// *_SUB_ITEM_INDEX constants assume: device, start time, stop time,
						// status, base file.
						for (int i = 0; i < m_correctionfiles.Count; i++)
						{
							correctionFile = m_correctionfiles.CorrectionFile(i);
							listviewitem = this.listViewConfig.Items.Add(correctionFile.Project);
							// Tag must be set before Checked. Setting Checked raises ItemChecked,
							// whose handler reads the Tag and skips the update when it is still
							// null.
							listviewitem.Tag = correctionFile;

							listviewitem.Checked = correctionFile.PostProcess;

							listviewsubitem = new ListViewItem.ListViewSubItem();
							listviewsubitem.Text = correctionFile.Device;
							listviewitem.SubItems.Add(listviewsubitem);

							// Read loads the file's timing and position details for the project.
							// Start and stop times are then shown in local time.
							pipfi = correctionFile as IPostProccessingFileInfo;
							pipfi.Read(m_pproject);

							listviewsubitem = new ListViewItem.ListViewSubItem();
							listviewsubitem.Text = pipfi.StartTime.ToLocalTime().ToString();
							listviewitem.SubItems.Add(listviewsubitem);

							listviewsubitem = new ListViewItem.ListViewSubItem();
							listviewsubitem.Text = pipfi.StopTime.ToLocalTime().ToString();
							listviewitem.SubItems.Add(listviewsubitem);

							listviewsubitem = new ListViewItem.ListViewSubItem();
							listviewsubitem.Text = Status(correctionFile.Status);
							listviewitem.SubItems.Add(listviewsubitem);

							listviewsubitem = new ListViewItem.ListViewSubItem();
							listviewsubitem.Text = correctionFile.BaseFile;
							listviewitem.SubItems.Add(listviewsubitem);
						}
						break;

					// Without a license the action buttons stay disabled and the engine is never
					// created. Later handlers rely on m_bHaveLicense to avoid it.
					case SSFPostProcessing.LICENSE_STATUS.LICENSE_UNAVAILABLE:
						buttonPostProcess.Enabled = false;
						buttonProperties.Enabled = false;
						buttonStop.Enabled = false;
						MessageBox.Show("License unavailable or unable to connect to license server.", "Pathfinder Office Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;

					case SSFPostProcessing.LICENSE_STATUS.UNEXPECTED_ERROR:
						buttonPostProcess.Enabled = false;
						buttonProperties.Enabled = false;
						buttonStop.Enabled = false;
						MessageBox.Show("Unexpected Error, please contact technical support.", "Post-Processing License Error",
									System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
						break;
				}
			}
			catch (COMException cexc)
			{
				// The HRESULT is cast to uint so it can be compared with the unsigned hex literal.
				// That one code gets an installation hint, and any other COM error goes to the
				// generic exception dialog.
				uint u = (uint)cexc.ErrorCode;
				if (u == 0x80040101)
				{
					MessageBox.Show("There appears to be a problem with the Pathfinder Office installation.\n\nPlease check for a valid Pathfinder Office license.\n\nPlease reinstall Pathfinder Office.\n\nIf you have multiple versions of Pathfinder Office installed on your system please remove all but the newest version."
					, "Pathfinder Office Error",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				}
				else
				{
					ElraNix.frmSoftwareException frmsoftwareexception = new frmSoftwareException();
					frmsoftwareexception.m_exception = cexc;
					frmsoftwareexception.StartPosition = FormStartPosition.CenterParent;
					frmsoftwareexception.ShowDialog();
					frmsoftwareexception.Dispose();
				}
			}
			catch (Exception exc)
			{
				ElraNix.frmSoftwareException frmsoftwareexception = new frmSoftwareException();
				frmsoftwareexception.m_exception = exc;
				frmsoftwareexception.StartPosition = FormStartPosition.CenterParent;
				frmsoftwareexception.ShowDialog();
				frmsoftwareexception.Dispose();
			}
		}

		/// <summary>
		/// Finds the row whose Tag is the very object the engine is processing, compared by
		/// reference. It refreshes that row's status and base-file cells and stops at the first
		/// match.
		/// </summary>
		private void UpdateCurrentProjectStatus()
		{
			CorrectionFile correctionfile = null;
			ListViewItem listviewitem = null;
			for (int i = 0; i < listViewConfig.Items.Count; i++)
			{
				listviewitem = listViewConfig.Items[i];
				correctionfile = (CorrectionFile)(listviewitem.Tag);
				if (m_ssfpostprocessing != null && correctionfile == m_ssfpostprocessing.CorrectionFile)
				{
					listviewitem.SubItems[STATUS_SUB_ITEM_INDEX].Text = Status(correctionfile.Status);
					listviewitem.SubItems[BASE_FILE_SUB_ITEM_INDEX].Text = correctionfile.BaseFile;
					break;
				}
			}
		}

		private delegate void OnProjectProgressDelegate(PROGRESS_STEP progress_step, int GeoDbProject, int iNumProjects, string strProjectName, CorrectionFile correctionfile);
		/// <summary>
		/// In OnProjectProgress, GeoDbProject counts from zero. On the first project (0) the
		/// progress panel is sized for iNumProjects and replaces the info panel. Stop is enabled
		/// before EnableButtons runs, so Post Process is disabled for the whole run.
		/// </summary>
		private void OnProjectProgress(PROGRESS_STEP progress_step, int GeoDbProject, int iNumProjects, string strProjectName, CorrectionFile correctionfile)
		{
			Project(strProjectName);
			buttonStop.Enabled = true;
			EnableButtons(); // disable the Post Process button
			contextMenuStripListViewConfig.Enabled = false;
			if (GeoDbProject == 0)
			{
				this.ucProgress1.Init(iNumProjects);
				ShowProgress(true);
			}
			this.ucInfo1.Init(correctionfile);
			this.ucProgress1.Project(GeoDbProject, strProjectName);
			UpdateCurrentProjectStatus();
		}

		private void m_ssfpostprocessing_ProjectProgress(PROGRESS_STEP progress_step, int GeoDbProject, int iNumProjects, string strProjectName, CorrectionFile correctionfile)
		{
			OnProjectProgressDelegate OnProjectProgressInvoker = new OnProjectProgressDelegate(OnProjectProgress);
			// Always marshals through Invoke. When already on the UI thread, Invoke runs the
			// delegate directly.
			this.Invoke(OnProjectProgressInvoker, new object[] { progress_step, GeoDbProject, iNumProjects, strProjectName, correctionfile });
		}

		private delegate void OnProgressDelegate(PROGRESS_STEP progress_step, int iProgressPercent, string strMessage);
		/// <summary>
		/// While a base-data download form is open, the percent and message go to it. Otherwise
		/// they go to the progress panel's details.
		/// </summary>
		private void OnProgress(PROGRESS_STEP progress_step, int iProgressPercent, string strMessage)
		{
			if (m_frmdownloadingbasedata != null)
			{
				m_frmdownloadingbasedata.SetProgressInfo(iProgressPercent, strMessage);
			}
			else
			{
				this.ucProgress1.Details(progress_step, iProgressPercent, strMessage);
			}
		}

		/// <summary>
		/// If the event is raised on the UI thread, the handler calls OnProgress directly.
		/// Otherwise it blocks on Invoke until the UI thread has handled it.
		/// </summary>
		private void m_ssfpostprocessing_Progress(PROGRESS_STEP progress_step, int iProgressPercent, string strMessage)
		{
			if (this.InvokeRequired)
			{
				OnProgressDelegate OnProgressInvoker = new OnProgressDelegate(OnProgress);
				this.Invoke(OnProgressInvoker, new object[] { progress_step, iProgressPercent, strMessage });
				return;
			}
			else
			{
				OnProgress(progress_step, iProgressPercent, strMessage);
			}
		}

		private delegate void OnCompleteDelegate(POST_PROCESSING_STATUS post_processing_status, int iRetry, bool bHStarData, bool bSuccess, string strMessage);
		/// <summary>
		/// Resets the form to its idle state after a run. Stop is disabled before EnableButtons so
		/// Post Process is re-enabled. The info panel's log and summary are refreshed and the
		/// summary tab is selected. Any download form is disposed so later progress goes back to
		/// the panel.
		/// </summary>
		private void OnComplete(POST_PROCESSING_STATUS post_processing_status, int iRetry, bool bHStarData, bool bSuccess, string strMessage)
		{
			UpdateCurrentProjectStatus();

			buttonStop.Enabled = false;
			EnableButtons(); // enable the Post Process button
			contextMenuStripListViewConfig.Enabled = true;
			ShowProgress(false);
			ucInfo1.UpdateLogText();
			ucInfo1.ScrollToEndOfLog();
			ucInfo1.UpdateSummaryText();
			ucInfo1.SelectTab(ucInfo.INFO_TAB.SUMMARY_TAB);
			ucInfo1.ScrollToEndOfSummary();

			if (m_frmdownloadingbasedata != null)
			{
				m_frmdownloadingbasedata.Hide();
				m_frmdownloadingbasedata.Dispose();
				m_frmdownloadingbasedata = null;
			}
		}

		private void m_ssfpostprocessing_Complete(POST_PROCESSING_STATUS post_processing_status, int iRetry, bool bHStarData, bool bSuccess, string strMessage)
		{
			if (this.InvokeRequired)
			{
				OnCompleteDelegate OnCompleteInvoker = new OnCompleteDelegate(OnComplete);
				this.Invoke(OnCompleteInvoker, new object[] { post_processing_status, iRetry, bHStarData, bSuccess, strMessage });
				return;
			}
			else
			{
				OnComplete(post_processing_status, iRetry, bHStarData, bSuccess, strMessage);
			}
		}

		/// <summary>
		/// Reads the settings file line by line, matching each line by key prefix, so line order
		/// does not matter and unknown lines are ignored. Any exception, such as a missing file or
		/// an unparsable number, returns false. Values read before the failure stay set, and the
		/// base folder has already been reset to "". Example: "Maximum Base Station Distance: 80"
		/// yields "80" after the colon and trimming, so the field becomes 80.0.
		/// </summary>
		private bool ReadRegistry()
		{
			try
			{
				m_strBaseDataLocalFolder = "";
				string strLine = "";

				string strSettingsFile = Path.Combine(GARRALIA.Util.Configuration.Instance.AppSettings, SETTINGS_FILE);

				using (StreamReader sr = new StreamReader(strSettingsFile))
				{
					while (!sr.EndOfStream)
					{
						strLine = sr.ReadLine();
						if (strLine.StartsWith(BASE_DATA_LOCAL_FOLER_KEY))
						{
							// Only the first colon is used, so a drive-letter path after the key
							// keeps its own colon. For example, "Base Data Local Folder: C:\Base"
							// gives "C:\Base".
							m_strBaseDataLocalFolder = strLine.Substring(strLine.IndexOf(':') + 1).Trim();
						}
						else if (strLine.StartsWith(SINGLE_BASE_ESTIMATED_HORIZONTAL_ACCURCACY_KEY))
						{
							m_dblRequiredSingleBaseHorizontalEstimatedAccuracy = Convert.ToDouble(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(H_STAR_ESTIMATED_HORIZONTAL_ACCURCACY_KEY))
						{
							m_dblRequiredHStarHorizontalEstimatedAccuracy = Convert.ToDouble(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(SINGLE_BASE_ESTIMATED_VERTICAL_ACCURCACY_KEY))
						{
							m_dblRequiredSingleBaseVerticalEstimatedAccuracy = Convert.ToDouble(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(H_STAR_ESTIMATED_VERTICAL_ACCURCACY_KEY))
						{
							m_dblRequiredHStarVerticalEstimatedAccuracy = Convert.ToDouble(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(H_STAR_BASE_STATIONS_PER_GROUP_KEY)) 
						{
							m_iNumBaseStationsInHStarGroup = Convert.ToInt32(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(SINGLE_BASE_STATION_RETRIES_KEY))
						{
							m_iNumSingleBaseStationRetries = Convert.ToInt32(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(MAX_BASE_STATION_DISTANCE))
						{
							m_dblMaxBaseStationDistance = Convert.ToDouble(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(MIN_INTEGRITY_INDEX))
						{
							m_dblMinIntegrityIndex = Convert.ToDouble(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(ACCEPT_UNKNOWN_INTEGRITIES))
						{
							m_bAcceptUnknownIntegrities = Convert.ToBoolean(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
						else if (strLine.StartsWith(ALTITUDE_MEASURED_FROM))
						{
							// Values are matched against the enum names that WriteRegistry writes
							// with ToString. Any text other than "HAE" or "MSL_EGM96" selects
							// MSL_OTHER_GEOID, so that name also reads back correctly.
							string str = strLine.Substring(strLine.IndexOf(':') + 1).Trim();
							if (str == "HAE")
							{
								m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE;
							}
							else if (str == "MSL_EGM96")
							{
								m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_EGM96;
							}
							else
							{
								m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID;
							}
						}
						else if (strLine.StartsWith(GEOID_NAME))
						{
							m_strGeoidName = strLine.Substring(strLine.IndexOf(':') + 1).Trim();
						}
						else if (strLine.StartsWith(USE_MULTIPLE_H_STAR_PROVIDERS))
						{
							m_bUseMultipleHStarProviders = Convert.ToBoolean(strLine.Substring(strLine.IndexOf(':') + 1).Trim());
						}
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Overwrites the whole settings file with every key, in an order ReadRegistry does not
		/// depend on. Failures are shown in the exception dialog and return false.
		/// </summary>
		private bool WriteRegistry()
		{
			try
			{
				string strSettingsFile = Path.Combine(GARRALIA.Util.Configuration.Instance.AppSettings, SETTINGS_FILE);

				using (StreamWriter sw = new StreamWriter(strSettingsFile))
				{
					sw.WriteLine(BASE_DATA_LOCAL_FOLER_KEY + m_strBaseDataLocalFolder);
					sw.WriteLine(SINGLE_BASE_ESTIMATED_HORIZONTAL_ACCURCACY_KEY + m_dblRequiredSingleBaseHorizontalEstimatedAccuracy.ToString("0.00"));
					sw.WriteLine(H_STAR_ESTIMATED_HORIZONTAL_ACCURCACY_KEY + m_dblRequiredHStarHorizontalEstimatedAccuracy.ToString("0.00"));
					sw.WriteLine(SINGLE_BASE_ESTIMATED_VERTICAL_ACCURCACY_KEY + m_dblRequiredSingleBaseVerticalEstimatedAccuracy.ToString("0.00"));
					sw.WriteLine(H_STAR_ESTIMATED_VERTICAL_ACCURCACY_KEY + m_dblRequiredHStarVerticalEstimatedAccuracy.ToString("0.00"));
					sw.WriteLine(H_STAR_BASE_STATIONS_PER_GROUP_KEY + m_iNumBaseStationsInHStarGroup.ToString());
					// The "0" format stores a whole number, so a distance of 80.6 is saved and
					// read back as 81.
					sw.WriteLine(MAX_BASE_STATION_DISTANCE + m_dblMaxBaseStationDistance.ToString("0"));
					sw.WriteLine(MIN_INTEGRITY_INDEX + m_dblMinIntegrityIndex.ToString("0.00"));
					sw.WriteLine(ACCEPT_UNKNOWN_INTEGRITIES + m_bAcceptUnknownIntegrities.ToString());
					sw.WriteLine(ALTITUDE_MEASURED_FROM + m_altitude_measured_from.ToString());
					sw.WriteLine(GEOID_NAME + m_strGeoidName);
					sw.WriteLine(SINGLE_BASE_STATION_RETRIES_KEY + m_iNumSingleBaseStationRetries.ToString());
					sw.WriteLine(USE_MULTIPLE_H_STAR_PROVIDERS + m_bUseMultipleHStarProviders.ToString());
				}
				return true;
			}
			catch (Exception e)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = e;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Turns a processing status into the text shown in the Status column. Any value not listed
		/// falls to "Unknown Error".
		/// </summary>
		private string Status(POST_PROCESSING_STATUS status)
		{
			string strResult = "";

			switch (status)
			{
				case POST_PROCESSING_STATUS.FINAL_COMPLETE:
					strResult = "Complete";
					break;

				case POST_PROCESSING_STATUS.PARTIAL:
					strResult = "Partial";
					break;

				case POST_PROCESSING_STATUS.OUT_OF_TOLERANCE:
					strResult = "Estimated Accuracy Out Of Tolerance";
					break;

				case POST_PROCESSING_STATUS.DIFF_CORRECTION_ERROR:
					strResult = "Differential Correction Error";
					break;

				case POST_PROCESSING_STATUS.BASE_DATA_ERROR:
					strResult = "Base Data Error";
					break;

				case POST_PROCESSING_STATUS.PROJECT_CORRECTION_ERROR:
					strResult = "Project Correction Error";
					break;

				case POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR:
					strResult = "Project Missing Correction Data Error";
					break;

				case POST_PROCESSING_STATUS.UNEXPECTED_ERROR:
					strResult = "Error";
					break;

				case POST_PROCESSING_STATUS.UNPROCESSED:
					strResult = "Unprocessed";
					break;

				default:
					strResult = "Unknown Error";
					break;
			}

			return strResult;
		}

		private delegate void OnAddToProgressLogDelegate(string strMessage);
		/// <summary>
		/// The info panel is visible only when no run is in progress, because ShowProgress toggles
		/// the two panels. In that case the panel reloads its log and summary itself and strMessage
		/// is not used. During a run the message is appended to the progress panel's log.
		/// </summary>
		private void OnAddToProgressLog(string strMessage)
		{
			try
			{
				if (ucInfo1.Visible)
				{
					ucInfo1.UpdateLogText();
					ucInfo1.UpdateSummaryText();
				}
				else
				{
					ucProgress1.AddToLog(strMessage);
				}
			}
			catch (Exception ex)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = ex;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
			}
		}

		private void m_ssfpostprocessing_AddToProgressLog(string strMessage)
		{
			if (this.InvokeRequired)
			{
				OnAddToProgressLogDelegate OnAddToProgressLogInvoker = new OnAddToProgressLogDelegate(OnAddToProgressLog);
				this.Invoke(OnAddToProgressLogInvoker, new object[] { strMessage });
				return;
			}
			else
			{
				OnAddToProgressLog(strMessage);
			}
		}

		/// <summary>
		/// Divides the list width into (columns + 2) equal units, less one pixel each. The
		/// base-data column takes 2 units and the start and stop columns 1.5 each, which accounts
		/// for the two extra units. For example, a width of 668 with 6 columns gives 668 / 8 - 1 =
		/// 82. That makes three columns 82, start and stop 123 each, and base data 164.
		/// </summary>
		private void ResizeListViewConfigColumns()
		{
			int iListViewConfigWidth = listViewConfig.Width;
			int iNumColumns = listViewConfig.Columns.Count;
			int iColumnWidth = iListViewConfigWidth / (iNumColumns + 2) - 1;
			ColumnHeader columnheader = null;
			for (int i = 0; i < iNumColumns; i++)
			{
				columnheader = listViewConfig.Columns[i];
				if (columnheader == columnHeaderBaseDataSource)
				{
					columnheader.Width = 2 * iColumnWidth;
				}
				else if (columnheader == columnHeaderStartTime ||
						columnheader == columnHeaderStopTime)
				{
					columnheader.Width = (int)(1.5 * iColumnWidth);
				}
				else
				{
					columnheader.Width = iColumnWidth;
				}
			}
		}

		/// <summary>
		/// Exactly one of the progress and info panels is visible and enabled at a time.
		/// OnAddToProgressLog relies on this to tell whether a run is in progress.
		/// </summary>
		void ShowProgress(bool bProgress)
		{
			ucProgress1.Visible = bProgress;
			ucProgress1.Enabled = bProgress;

			ucInfo1.Visible = !bProgress;
			ucInfo1.Enabled = !bProgress;
		}

		private void listViewConfig_Resize(object sender, EventArgs e)
		{
			ResizeListViewConfigColumns();
		}

		/// <summary>
		/// Opens the engine's base-data selection dialog for each selected row, seeded with the
		/// row's current base file. A new choice replaces the base file on both the correction file
		/// and the row. Rows without valid data get a message and are skipped.
		/// </summary>
		unsafe private void baseDataSourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (!m_bHaveLicense) return;
				System.Windows.Forms.ListView.SelectedListViewItemCollection listviewitems = listViewConfig.SelectedItems;
				System.Windows.Forms.ListViewItem listviewitem = null;
				if (listviewitems.Count == 0)
				{
					return;
				}
				CorrectionFile correctionfile = null;
				IPostProccessingFileInfo pppfi = null;
				for (int i = 0; i < listviewitems.Count; i++)
				{
					listviewitem = listviewitems[i];
					correctionfile = (CorrectionFile)(listviewitem.Tag);
					
					pppfi = correctionfile as IPostProccessingFileInfo;
					if (pppfi.ValidData)
					{
						string strProviderName = correctionfile.BaseFile;

						// The download form exists while the dialog is open, so progress the
						// engine reports during that time reaches it through OnProgress. It is
						// disposed right after each row.
						if (m_frmdownloadingbasedata == null)
						{
							m_frmdownloadingbasedata = new frmDownloadingBaseData();
						}

						if (m_ssfpostprocessing.ShowSelectBaseDataSourceDialog(IntPtr.Zero, pppfi.HStarData, m_bUseMultipleHStarProviders, pppfi.Latitude, pppfi.Longitude, ref strProviderName))
						{
							correctionfile.BaseFile = strProviderName;
							listviewitem.SubItems[BASE_FILE_SUB_ITEM_INDEX].Text = correctionfile.BaseFile;
						}
						if (m_frmdownloadingbasedata != null)
						{
							m_frmdownloadingbasedata.Hide();
							m_frmdownloadingbasedata.Dispose();
							m_frmdownloadingbasedata = null;
						}
					}
					else
					{
						string strMessage = "Invalid post-processing data for project \"";
						strMessage += correctionfile.Project + "\" and device \"" + correctionfile.Device + "\"";
						MessageBox.Show(this, strMessage, "Invalid Post-Processing Data", MessageBoxButtons.OK, MessageBoxIcon.Information); 
					}
				}
				EnableButtons();
			}
			catch (Exception ex)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = ex;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
			}
		}

		/// <summary>
		/// Keeps each correction file's PostProcess flag in step with its row's checkbox. The Tag
		/// can be null while Load is still adding a row, so the null check skips that case.
		/// </summary>
		private void listViewConfig_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			ListViewItem listviewitem = e.Item;
			ICorrectionFile correctionfile = (ICorrectionFile)(listviewitem.Tag);
			if (correctionfile != null)
			{
				correctionfile.PostProcess = listviewitem.Checked;
			}
			EnableButtons();
		}

		/// <summary>
		/// The info panel and the context menu follow the first selected row. With nothing selected
		/// the panel is cleared and the menu disabled.
		/// </summary>
		private void listViewConfig_SelectedIndexChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection listviewitems = listViewConfig.SelectedItems;
			System.Windows.Forms.ListViewItem listviewitem = null;
			if (listviewitems.Count > 0)
			{
				listviewitem = listviewitems[0];
				ICorrectionFile correctionfile = (ICorrectionFile)(listviewitem.Tag);
				ucInfo1.Init(correctionfile);
				contextMenuStripListViewConfig.Enabled = true;
			}
			else
			{
				ucInfo1.Clear();
				contextMenuStripListViewConfig.Enabled = false;
			}
		}

		/// <summary>
		/// Processes only the selected rows. Any selected row that is unchecked is marked for
		/// processing and checked, which raises ItemChecked. The progress panel is sized for the
		/// selection before the engine starts.
		/// </summary>
		private void postProcessToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				System.Windows.Forms.ListView.SelectedListViewItemCollection listviewitems = listViewConfig.SelectedItems;
				System.Windows.Forms.ListViewItem listviewitem = null;
				if (listviewitems.Count == 0)
				{
					return;
				}
				CorrectionFile correctionfile = null;
				ucProgress1.Init(listviewitems.Count);
				ShowProgress(true);

				// Clears the previous selection's references so only the rows chosen now are
				// processed.
				m_correctionfilesTemp.DeleteAll();
				this.ucInfo1.Clear();

				for (int i = 0; i < listviewitems.Count; i++)
				{
					listviewitem = listviewitems[i];
					correctionfile = (CorrectionFile)(listviewitem.Tag);

					if (correctionfile.PostProcess == false)
					{
						correctionfile.PostProcess = true;
						listviewitem.Checked = true;
					}

					m_correctionfilesTemp.AddCorrectionFileReference(correctionfile);
				}
				// One run over all the selected rows; it takes the base data folder and export
				// setup from the current settings at the time of the click.
				m_correctionfilesTemp.BaseDataDirectory = m_strBaseDataLocalFolder;
				PFOExportConfig pfoexportconfig = new PFOExportConfig();
				string strExportConfigIdentifier = pfoexportconfig.ExportSetupName(m_altitude_measured_from, m_strGeoidName);
				m_ssfpostprocessing.Start(m_correctionfilesTemp, m_iNumBaseStationsInHStarGroup, m_bUseMultipleHStarProviders, m_iNumSingleBaseStationRetries, m_dblMaxBaseStationDistance, 
											m_dblMinIntegrityIndex, m_bAcceptUnknownIntegrities, strExportConfigIdentifier);
			}
			catch (Exception ex)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = ex;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
				// If Start throws, the panels are restored as OnComplete would do, since no
				// Complete event can be relied on to do it.
				ShowProgress(false);
				ucInfo1.UpdateLogText();
				ucInfo1.ScrollToEndOfLog();
				ucInfo1.UpdateSummaryText();
				ucInfo1.ScrollToEndOfSummary();
				ucInfo1.SelectTab(ucInfo.INFO_TAB.SUMMARY_TAB);
			}
		}

		/// <summary>
		/// Disables Post-Process in the menu if any selected row has an empty base file. With no
		/// selection the method returns and the item's Enabled state is left unchanged.
		/// </summary>
		private void contextMenuStripListViewConfig_Opening(object sender, CancelEventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection listviewitems = listViewConfig.SelectedItems;
			System.Windows.Forms.ListViewItem listviewitem = null;
			if (listviewitems.Count == 0)
			{
				return;
			}
			CorrectionFile correctionfile = null;
			bool bSomeWithNoBaseStation = false;

			for (int i = 0; i < listviewitems.Count; i++)
			{
				listviewitem = listviewitems[i];
				correctionfile = (CorrectionFile)(listviewitem.Tag);
				if (correctionfile.BaseFile.Length == 0)
				{
					bSomeWithNoBaseStation = true;
					break;
				}
			}

			if (bSomeWithNoBaseStation)
			{
				postProcessToolStripMenuItem.Enabled = false;
			}
			else
			{
				postProcessToolStripMenuItem.Enabled = true;
			}
		}

		/// <summary>
		/// Reads the Stop button's state rather than tracking the run itself. Callers must set
		/// buttonStop.Enabled first, then call this.
		/// </summary>
		void EnableButtons()
		{
			if (buttonStop.Enabled == true)
			{//we are during post-processing, not allowed to click this button
				buttonPostProcess.Enabled = false;
			}
			else
			{
				buttonPostProcess.Enabled = true;
			}
		}

		/// <summary>
		/// Without a license no engine exists, so nothing is saved or released. Otherwise settings
		/// are written first, then the engine's COM objects, the license and the engine are
		/// released in that order.
		/// </summary>
		private void frmPostProcess_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!m_bHaveLicense) return;
			//write the settings file
			WriteRegistry();

			m_ssfpostprocessing.ReleaseCOMObjects();
			SSFPostProcessing.ReleaseLicense();
			m_ssfpostprocessing.Dispose();
			m_ssfpostprocessing = null;
		}

		/// <summary>
		/// Disabling the timer first makes it fire only once. The properties dialog then opens
		/// after Shown has returned and the form is on screen.
		/// </summary>
		private void timerDefaultProperties_Tick(object sender, EventArgs e)
		{
			timerDefaultProperties.Enabled = false;
			ShowPropertiesDialog();
		}

		private void buttonProperties_Click(object sender, EventArgs e)
		{
			ShowPropertiesDialog();
		}

		/// <summary>
		/// Copies the current settings into the properties dialog and copies them back only on OK.
		/// After OK, each file's required accuracy is recomputed and base-station settings are
		/// saved unless marked read-only. On cancel, the base-station settings are reloaded from
		/// storage through the existing provider manager, so the engine no longer uses the settings
		/// object the dialog was handed.
		/// </summary>
		void ShowPropertiesDialog()
		{
			try
			{
				frmProperties frmprop = new frmProperties();
				frmprop.m_strBaseDataLocalFolder = m_strBaseDataLocalFolder;
				frmprop.m_dblRequiredHStarHorizontalEstimatedAccuracy = m_dblRequiredHStarHorizontalEstimatedAccuracy;
				frmprop.m_dblRequiredSingleBaseHorizontalEstimatedAccuracy = m_dblRequiredSingleBaseHorizontalEstimatedAccuracy;
				frmprop.m_dblRequiredHStarVerticalEstimatedAccuracy = m_dblRequiredHStarVerticalEstimatedAccuracy;
				frmprop.m_dblRequiredSingleBaseVerticalEstimatedAccuracy = m_dblRequiredSingleBaseVerticalEstimatedAccuracy;
				frmprop.m_ssfpostprocessing = m_ssfpostprocessing;
				frmprop.m_iNumBaseStationsInHStarGroup = m_iNumBaseStationsInHStarGroup;
				frmprop.m_iNumSingleBaseStationRetries = m_iNumSingleBaseStationRetries;
				frmprop.m_dblMaxBaseDistance = m_dblMaxBaseStationDistance;
				frmprop.m_dblMinIntegrityIndex = m_dblMinIntegrityIndex;
				frmprop.m_bAcceptUnknownIntegrities = m_bAcceptUnknownIntegrities;
				frmprop.m_altitude_measured_from = m_altitude_measured_from;
				frmprop.m_strGeoidModel = m_strGeoidName;
				frmprop.m_basestationsettings = m_ssfpostprocessing.BaseStationSettings;
				frmprop.m_bUseMultipleHStarProviders = m_bUseMultipleHStarProviders;
				if (frmprop.ShowDialog() == DialogResult.OK)
				{
					m_strBaseDataLocalFolder = frmprop.m_strBaseDataLocalFolder;
					m_dblRequiredHStarHorizontalEstimatedAccuracy = frmprop.m_dblRequiredHStarHorizontalEstimatedAccuracy;
					m_dblRequiredSingleBaseHorizontalEstimatedAccuracy = frmprop.m_dblRequiredSingleBaseHorizontalEstimatedAccuracy;
					m_dblRequiredHStarVerticalEstimatedAccuracy = frmprop.m_dblRequiredHStarVerticalEstimatedAccuracy;
					m_dblRequiredSingleBaseVerticalEstimatedAccuracy = frmprop.m_dblRequiredSingleBaseVerticalEstimatedAccuracy;
					m_iNumBaseStationsInHStarGroup = frmprop.m_iNumBaseStationsInHStarGroup;
					m_iNumSingleBaseStationRetries = frmprop.m_iNumSingleBaseStationRetries;
					m_dblMaxBaseStationDistance = frmprop.m_dblMaxBaseDistance;
					m_dblMinIntegrityIndex = frmprop.m_dblMinIntegrityIndex;
					m_bAcceptUnknownIntegrities = frmprop.m_bAcceptUnknownIntegrities;
					m_altitude_measured_from = frmprop.m_altitude_measured_from;
					m_strGeoidName = frmprop.m_strGeoidModel;
					m_bUseMultipleHStarProviders = frmprop.m_bUseMultipleHStarProviders;

					UpdateRequiredAccuracy(m_correctionfiles);
					if (m_ssfpostprocessing.m_basestationsettings != null && !m_ssfpostprocessing.m_basestationsettings.ReadOnly)
					{
						m_ssfpostprocessing.BaseStationSettings.Save();
					}
				}
				else
				{
					DiffCorr.BaseProviderManager baseprovidermanager = m_ssfpostprocessing.BaseStationSettings.BaseStations.BaseProviderManager;
					m_ssfpostprocessing.BaseStationSettings = GARRALIA.PostProcessing.Automation.BaseStationSettings.Load(baseprovidermanager);
				}
			}
			catch (Exception e)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = e;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
			}
		}

		/// <summary>
		/// Runs once the form is visible. It loads saved settings and applies the required
		/// accuracies to every file. If the base folder is still empty, it falls back to the
		/// engine's default folder. If the folder is still empty or the chosen export setup does
		/// not exist, it schedules the properties dialog through the timer.
		/// </summary>
		private void frmPostProcess_Shown(object sender, EventArgs e)
		{
			if (!m_bHaveLicense) return;
			ReadRegistry();

			UpdateRequiredAccuracy(m_correctionfiles);

			PFOExportConfig pfoexportconfig = new PFOExportConfig();
			string strExportConfigIdentifier = pfoexportconfig.ExportSetupName(m_altitude_measured_from, m_strGeoidName);
			if (m_strBaseDataLocalFolder.Length == 0)
			{
				m_strBaseDataLocalFolder = SSFPostProcessing.PFOBaseDataLocalFolder;
			}

			
			if (m_strBaseDataLocalFolder.Length < 1 || !(m_ssfpostprocessing.ExportSetupExists(strExportConfigIdentifier)))
			{
				timerDefaultProperties.Enabled = true;
			}
		}

		/// <summary>
		/// Setting DialogResult closes the modal form. The caller gets OK only when a license was
		/// obtained.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			if (m_bHaveLicense)
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Passes the whole m_correctionfiles collection to the engine, with the base folder and
		/// export setup name taken from the current settings.
		/// </summary>
		private void buttonPostProcess_Click(object sender, EventArgs e)
		{
			try
			{
				m_correctionfiles.BaseDataDirectory = m_strBaseDataLocalFolder;
				PFOExportConfig pfoexportconfig = new PFOExportConfig();
				string strExportConfigIdentifier = pfoexportconfig.ExportSetupName(m_altitude_measured_from, m_strGeoidName);
				m_ssfpostprocessing.Start(m_correctionfiles, m_iNumBaseStationsInHStarGroup, m_bUseMultipleHStarProviders, m_iNumSingleBaseStationRetries, m_dblMaxBaseStationDistance,
													m_dblMinIntegrityIndex, m_bAcceptUnknownIntegrities, strExportConfigIdentifier);
			}
			catch (Exception ex)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = ex;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
			}
		}

		/// <summary>
		/// H-Star files get the H-Star thresholds and all others get the single-base thresholds.
		/// With the defaults, an H-Star file needs 0.75 horizontal and 1.5 vertical, and a
		/// single-base file needs 5 and 10.
		/// </summary>
		private void UpdateRequiredAccuracy(ICorrectionFiles cfs)
		{
			IPostProccessingFileInfo pppf = null;
			ICorrectionFile correctionfile = null;
			for (int i = 0; i < cfs.Count; i++)
			{
				correctionfile = cfs.CorrectionFile(i);
				pppf = correctionfile as IPostProccessingFileInfo;
				if (pppf.HStarData)
				{
					correctionfile.RequiredHorizontalEstimatedAccuracy = m_dblRequiredHStarHorizontalEstimatedAccuracy;
					correctionfile.RequiredVerticalEstimatedAccuracy = m_dblRequiredHStarVerticalEstimatedAccuracy;
				}
				else
				{
					correctionfile.RequiredHorizontalEstimatedAccuracy = m_dblRequiredSingleBaseHorizontalEstimatedAccuracy;
					correctionfile.RequiredVerticalEstimatedAccuracy = m_dblRequiredSingleBaseVerticalEstimatedAccuracy;
				}
			}
		}

		private void buttonStop_Click(object sender, EventArgs e)
		{
			try
			{
				// Only asks the engine to cancel. The UI returns to idle when the Complete event
				// reaches OnComplete.
				m_ssfpostprocessing.Cancel();
			}
			catch (Exception ex)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = ex;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
			}
		}

		/// <summary>
		/// Starts an automatic base-station pick for the first selected row with valid data, then
		/// returns, so later selected rows are not started. Earlier invalid rows get a message
		/// first. If no selected row is valid, the loop ends and EnableButtons runs.
		/// </summary>
		private void toolStripMenuItemAutoPick_Click(object sender, EventArgs e)
		{
			try
			{
				if (!m_bHaveLicense) return;
				System.Windows.Forms.ListView.SelectedListViewItemCollection listviewitems = listViewConfig.SelectedItems;
				System.Windows.Forms.ListViewItem listviewitem = null;
				if (listviewitems.Count == 0)
				{
					return;
				}

				CorrectionFile correctionfile = null;
				IPostProccessingFileInfo pppfi = null;
				for (int i = 0; i < listviewitems.Count; i++)
				{
					listviewitem = listviewitems[i];
					correctionfile = (CorrectionFile)(listviewitem.Tag);

					pppfi = correctionfile as IPostProccessingFileInfo;
					if (pppfi.ValidData)
					{
						if (m_frmdownloadingbasedata == null)
						{
							m_frmdownloadingbasedata = new frmDownloadingBaseData();
						}

						string strBase = correctionfile.BaseFile;
						// The base file is cleared before the pick starts. The cell written after
						// the call shows whatever the engine has set by then, and
						// OnAutoPickBaseStationComplete writes the final name.
						correctionfile.BaseFile = "";
						m_ssfpostprocessing.StartAutoPickBasestations(correctionfile, m_iNumBaseStationsInHStarGroup, m_bUseMultipleHStarProviders, 0, m_dblMaxBaseStationDistance, m_dblMinIntegrityIndex, m_bAcceptUnknownIntegrities, true);
						listviewitem.SubItems[BASE_FILE_SUB_ITEM_INDEX].Text = correctionfile.BaseFile;
						return;
					}
					else
					{
						string strMessage = "Invalid post-processing data for project \"";
						strMessage += correctionfile.Project + "\" and device \"" + correctionfile.Device + "\"";
						MessageBox.Show(this, strMessage, "Invalid Post-Processing Data", MessageBoxButtons.OK, MessageBoxIcon.Information); 
					}
				}
				EnableButtons();
			}
			catch (Exception ex)
			{
				ElraNix.frmSoftwareException frmException = new frmSoftwareException();
				frmException.m_exception = ex;
				frmException.StartPosition = FormStartPosition.CenterParent;
				frmException.ShowDialog();
				frmException.Dispose();
			}
		}

		private delegate void OnAutoPickBaseStationCompleteDelegate(string strBaseName);
		/// <summary>
		/// Raised by the engine when an automatic pick finishes. It is marshalled to the UI thread
		/// like the other engine events.
		/// </summary>
		private void m_ssfpostprocessing_AutoPickBaseStationComplete(string strBaseName)
		{
			if (this.InvokeRequired)
			{
				OnAutoPickBaseStationCompleteDelegate OnAutoPickBaseStationCompleteInvoker = new OnAutoPickBaseStationCompleteDelegate(OnAutoPickBaseStationComplete);
				this.Invoke(OnAutoPickBaseStationCompleteInvoker, new object[] { strBaseName });
				return;
			}
			else
			{
				OnAutoPickBaseStationComplete(strBaseName);
			}
		}

		/// <summary>
		/// Writes the picked base name into every row selected when the event arrives, not only the
		/// row the pick was started for. It then disposes the download form so later progress goes
		/// back to the progress panel.
		/// </summary>
		private void OnAutoPickBaseStationComplete(string strBaseName)
		{
			CorrectionFile correctionfile = null;

			System.Windows.Forms.ListView.SelectedListViewItemCollection listviewitems = listViewConfig.SelectedItems;
			System.Windows.Forms.ListViewItem listviewitem = null;

			for (int i = 0; i < listviewitems.Count; i++)
			{
				listviewitem = listviewitems[i];
				correctionfile = (CorrectionFile)(listviewitem.Tag);
				correctionfile.BaseFile = strBaseName;
				listviewitem.SubItems[BASE_FILE_SUB_ITEM_INDEX].Text = correctionfile.BaseFile;
			}
			if (m_frmdownloadingbasedata != null)
			{
				m_frmdownloadingbasedata.Hide();
				m_frmdownloadingbasedata.Dispose();
				m_frmdownloadingbasedata = null;
			}
			EnableButtons();
		}
	}
}
