/*
 * Shows a wizard page that takes a realtime (RTK) correction link through up to five steps (device
 * connection, internet connection, RTK source connection, GNSS position and correction reception)
 * and marks each step with a success or failure icon. SetObjects picks the realtime profile and
 * its phone and internet connection objects. Activate or StartProcess then starts a worker thread
 * that subscribes to their events, arms a one-shot timeout and calls Connect. Each event handler
 * marshals to the UI thread, updates its step, moves the spinner to the next row and unsubscribes
 * itself. A run ends with OnProcessCompleted when corrections arrive, when the RTK source fails,
 * when the timeout fires or when connecting throws; Deactivate then either commits the profile or
 * disconnects.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;
using log4net;

namespace ALRINOR.Zeno.Wizards.Internet
{
	/// <summary>
	/// The wizard hosts this page through its inner panel rather than as a form of its own:
	/// WindowHandle and Parent both act on pnlPage.
	/// </summary>
	internal class InternetConnectionStatusPage : Form, IProcessStatusWizardPage
	{
		/// <summary>
		/// Delegate types used with Control.Invoke so that device and timer threads can run the
		/// indicator updates on the form's thread. The bool ones share a signature and differ only
		/// in the method they wrap.
		/// </summary>
		private delegate void DlgUpdateRTKDeviceConnectionStatus(bool Success);
		private delegate void DlgUpdateInternetConnectionStatus(bool Success);
		private delegate void DlgUpdateRTKConnectionStatus(bool Success);
		private delegate void DlgUpdateGNSSMessageReceivedStatus();
		private delegate void DlgUpdateRTKCorrectionsReceivedStatus(bool ReceivingCorrections);

		#region Private Fields

		/// <summary>
		/// Logger named after this class; the exceptions caught throughout the page are written to
		/// it through AppUtilities.LogError.
		/// </summary>
		private static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private System.ComponentModel.IContainer components;
		private PanelEx pnlPage;
		private Label lblTitle;
		private PictureBox pbxInternetConn;
		private Label lblInternetConn;
		private Label lblRtkSourceConn;
		private PictureBox pbxRtkSourceConn;
		private Label lblGnssPosition;
		private PictureBox pbxGnssPosition;
		private Label lblRtkCorrection;
		private PictureBox pbxRtkCorrection;
		private Label lblBtConnection;
		private PictureBox pbxBtConnection;
		private CircularProgressBar circularProgressBar;

		// Screen Input variables
		private object[] m_arrObjects = null;

		/// <summary>
		/// m_bProcessSuccess holds the result of the step being shown and is stored in that step's
		/// picture box Tag for painting. m_bOverallSuccess becomes false on the first failed step
		/// and stays false until the next run.
		/// </summary>
		private bool m_bProcessSuccess = true;
		/// <summary>
		/// Reset to true at the start of each run in ConnectToRTKSource. The timeout and correction
		/// paths pass it to OnProcessCompleted.
		/// </summary>
		private bool m_bOverallSuccess = true;
		/// <summary>
		/// Scratch value shared by the five Paint handlers and DrawPictureBoxImage. It is set just
		/// before each draw, so it only has meaning during a paint.
		/// </summary>
		private bool m_bPaintSuccess = true;

		/// <summary>
		/// SetObjects sets these together from the first IRealtimeProfile it finds. The device is
		/// cast to MobilePhone, and its source connection is cast to InternetConnection.
		/// </summary>
		private MobilePhone m_mobilePhone = null;
		private IRealtimeDevice m_rtDevice = null;
		private IRealtimeProfile m_rtProfile = null;

		/// <summary>
		/// Becomes true once correction data with a nonzero length arrives. The timeout reports
		/// this value as the result of the correction step.
		/// </summary>
		private bool m_bReceivingCorrections = false;
		/// <summary>
		/// One-shot timer. It is created disarmed, armed at the start of each run with
		/// m_nTimerInterval and no period, and disarmed with Timeout.Infinite whenever the run ends
		/// by another path.
		/// </summary>
		private System.Threading.Timer m_timer = null;
		/// <summary>
		/// Wait for corrections in milliseconds: 60000 (one minute) by default, and 100000 for a
		/// mobile data connection.
		/// </summary>
		private int m_nTimerInterval = 60000;
		/// <summary>
		/// Activate sets this to false, and ConnectToRTKSource sets it to true when it finishes. A
		/// further StartProcess on the same page therefore disconnects the device before
		/// reconnecting.
		/// </summary>
		private bool m_bDisconnectDevice = false;
		private IGNSSPositioningSystem m_gnssPosSystem = null;
		private InternetConnection m_internetConnection = null;

		/// <summary>
		/// Destination of every status icon, kept at the size of pbxBtConnection. Its origin stays
		/// at 0,0, so the icon fills each box from its top-left corner.
		/// </summary>
		private Rectangle m_rectImgDestination = new Rectangle();
		/// <summary>
		/// Holds the transparent color key that the constructor sets, used for both icons.
		/// </summary>
		private ImageAttributes m_imgAttributes = new ImageAttributes();

		/// <summary>
		/// Created once in the constructor and reused for every += and -=, so each run subscribes
		/// and unsubscribes the same instances.
		/// </summary>
		private MobilePhone.OnDeviceConnectedEventHandler m_evhOnRtDeviceConnected = null;
		private MobilePhone.OnConnectedToRTKSourceEventHandler m_evhOnConnectedToRtkSource = null;
		private InternetConnection.OnConnectionEstablishedEventHandler m_evhOnInternetConnected = null;
		private RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler m_evhOnCorrectionReceived = null;

		#endregion Private Fields

		#region Public Constructor

		/// <summary>
		/// Builds the controls, prepares the icon drawing, puts the spinner on the first step,
		/// creates the timer disarmed and binds the handler delegates. Nothing connects until
		/// Activate or StartProcess.
		/// </summary>
		public InternetConnectionStatusPage()
		{
			this.InitializeComponent();

			// Creating the window handle now lets InvokeRequired and Invoke marshal calls from
			// device threads before the form is shown. Without a handle, InvokeRequired reports
			// false and updates would run on the calling thread.
			this.CreateHandle();

			try
			{
				// The top-left pixel of the success bitmap is taken as the background color and
				// made transparent when either icon is drawn. If reading it fails, the icons draw
				// without a color key.
				Color clrColorKey = Resource.ProcessSuccess.GetPixel(0, 0);
				m_imgAttributes.SetColorKey(clrColorKey, clrColorKey);
			}
			catch { }

			// Set picture box image destination rectangle
			m_rectImgDestination.Width = this.pbxBtConnection.Width;
			m_rectImgDestination.Height = this.pbxBtConnection.Height;

			// Set circle progress bar size and location
			this.circularProgressBar.Size = this.pbxBtConnection.Size;
			// The spinner sits exactly over the first step's icon box and moves from box to box as
			// steps finish.
			this.circularProgressBar.Location = this.pbxBtConnection.Location;
			this.circularProgressBar.Start();

			TimerCallback callback = new TimerCallback(TimerTick);
			// Due time and period are both Infinite, so the timer cannot fire until
			// ConnectToRTKSource arms it.
			m_timer = new System.Threading.Timer(callback, null, Timeout.Infinite, Timeout.Infinite);

			m_evhOnConnectedToRtkSource = new MobilePhone.OnConnectedToRTKSourceEventHandler(m_mobilePhone_OnConnectedToRTKSource);
			m_evhOnCorrectionReceived = new RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler(Device_OnCorrectionDataReceived);
			m_evhOnRtDeviceConnected = new MobilePhone.OnDeviceConnectedEventHandler(m_mobilePhone_OnDeviceConnected);
			m_evhOnInternetConnected = new InternetConnection.OnConnectionEstablishedEventHandler(m_internetConnection_OnConnectionEstablished);

			// This is null if the engine's device does not implement IGNSSPositioningSystem.
			// UpdateGNSSPositionIndicator then catches the resulting exception and marks the
			// position step failed.
			m_gnssPosSystem = GNSSMeasurementEngine.Device as IGNSSPositioningSystem;

			m_bProcessSuccess = true;
			m_bOverallSuccess = true;
		}

		#endregion Public Constructor

		#region IProcessStatusWizardPage - Events

		/// <summary>
		/// IProcessStatusWizardPage - OnProcessCompleted event
		/// </summary>
		public event ProcessStatusEvents.OnProcessCompletedEventHandler OnProcessCompleted;

		#endregion IProcessStatusWizardPage - Events

		#region IProcessStatusWizardPage - Methods

		/// <summary>
		/// Access to the parent IWizard interface
		/// </summary>
		public IWizard Wizard
		{
			get { return null; }
		}

		/// <summary>
		/// Handle of the page panel
		/// </summary>
		public IntPtr WindowHandle
		{
			get { return this.pnlPage.Handle; }
		}

		/// <summary>
		/// Sets the parent control of the page panel
		/// </summary>
		public new Control Parent
		{
			// Hides Form.Parent with new. Only the panel is reparented into the host; the form
			// itself stays unparented.
			set { this.pnlPage.Parent = value; }
		}

		/// <summary>
		/// Specifies whether this page has next wizard
		/// </summary>
		/// <returns></returns>
		public bool HasWizard()
		{
			return false;
		}

		/// <summary>
		/// Request the wizard to set task input
		/// </summary>
		/// <param name="arrObject"></param>
		public void SetObjects(object[] arrObject)
		{
			// Stores the inputs and takes the first IRealtimeProfile among them; the break means
			// any later profile is ignored. A null array throws inside the try, where the
			// exception is only logged and the device fields stay null.
			m_arrObjects = arrObject;

			try
			{
				foreach (var obj in m_arrObjects)
				{
					if (obj is IRealtimeProfile)
					{
						m_rtProfile = (IRealtimeProfile)obj;
						m_rtDevice = m_rtProfile.Device;
						// The casts expect the device to be a MobilePhone and its source
						// connection to be an InternetConnection. Otherwise an
						// InvalidCastException is logged, and the fields after the failed cast
						// stay unset.
						m_mobilePhone = (MobilePhone)(m_rtDevice);
						m_internetConnection = (InternetConnection)(m_rtDevice.SourceConnection);

						// Over wifi there is no phone connection step. Its row is hidden and the
						// other four rows shift up 25 pixels, so the spinner starts on the
						// internet row.
						if (m_internetConnection.ConnectionType == Devices.InternetConnectionType.wifi)
						{
							this.pbxBtConnection.Visible = false;
							this.lblBtConnection.Visible = false;

							int nMoveUpDistance = 25;

							this.pbxInternetConn.Location = new Point(this.pbxInternetConn.Location.X, this.pbxInternetConn.Location.Y - nMoveUpDistance);
							this.lblInternetConn.Location = new Point(this.lblInternetConn.Location.X, this.lblInternetConn.Location.Y - nMoveUpDistance);

							this.pbxRtkSourceConn.Location = new Point(this.pbxRtkSourceConn.Location.X, this.pbxRtkSourceConn.Location.Y - nMoveUpDistance);
							this.lblRtkSourceConn.Location = new Point(this.lblRtkSourceConn.Location.X, this.lblRtkSourceConn.Location.Y - nMoveUpDistance);

							this.pbxGnssPosition.Location = new Point(this.pbxGnssPosition.Location.X, this.pbxGnssPosition.Location.Y - nMoveUpDistance);
							this.lblGnssPosition.Location = new Point(this.lblGnssPosition.Location.X, this.lblGnssPosition.Location.Y - nMoveUpDistance);

							this.pbxRtkCorrection.Location = new Point(this.pbxRtkCorrection.Location.X, this.pbxRtkCorrection.Location.Y - nMoveUpDistance);
							this.lblRtkCorrection.Location = new Point(this.lblRtkCorrection.Location.X, this.lblRtkCorrection.Location.Y - nMoveUpDistance);

							this.circularProgressBar.Location = this.pbxInternetConn.Location;

							this.lblInternetConn.Text = Resource.StatusTextConnectingInternet;
						}

						// An internal GSM modem gets its own label text; StartProcess sets the
						// same text again.
						if (m_rtDevice.DeviceConnection is InternalGSMConnection)
						{
							this.lblBtConnection.Text = Resource.StatusTextConnectingInternalGSM;
						}

						break;
					}
				}
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// Request the wizard to active itself
		/// </summary>
		public void Activate()
		{
			// Clearing the flag means the first run after activation does not disconnect the
			// device first.
			m_bDisconnectDevice = false;

			this.StartProcess();
		}

		/// <summary>
		/// Request the wizard to deactive itself
		/// </summary>
		/// <param name="eType"></param>
		/// <returns></returns>
		public bool Deactivate(PageNavigationType eType)
		{
			// Next commits the profile. Dial-up stations, data servers and the profile are saved;
			// save failures are logged and do not stop the step. The profile is then added at the
			// front of the manager's list if its ID is unknown, and it becomes the current
			// profile. Any other navigation disconnects the device. Events are detached in every
			// case, and the method always returns true.
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (eType == PageNavigationType.Next)
				{
					try
					{
						// Save Dial Up Stations
						GNSSMeasurementEngine.DialUpStationManager.Save();

						// Save Data Servers
						GNSSMeasurementEngine.RealtimeDataServerManager.Save();

						// Save Profile
						m_rtProfile.Save();
					}
					catch (Exception e)
					{
						AppUtilities.LogError(log, e);
					}

					RealtimeProfileManager profileManager = GNSSMeasurementEngine.ProfileManager;

					// Looking the profile up by ID keeps it from being inserted twice when the
					// page is passed through more than once.
					if (profileManager.QueryProfile(m_rtProfile.ID) == null)
					{
						profileManager.InsertProfile(0, m_rtProfile);
					}

					profileManager.CurrentProfile = m_rtProfile;
				}
				else
				{
					m_rtDevice.Disconnect();
				}
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
			finally
			{
				this.DetachStatusEvents();
			}
			return true;
		}

		public void StartProcess()
		{
			// Resets all five labels to their in-progress texts on the calling thread. The
			// connecting then runs on a new thread so the UI stays responsive while it waits for
			// device events. Icons are not reset here; ResetStatus does that.
			try
			{
				if (m_rtDevice != null && m_rtDevice.DeviceConnection is InternalGSMConnection)
				{
					this.lblBtConnection.Text = Resource.StatusTextConnectingInternalGSM;
				}
				else
				{
					this.lblBtConnection.Text = Resource.StatusTextConnectingMobilePhone;
				}
				this.lblInternetConn.Text = Resource.StatusTextConnectingInternet;
				this.lblRtkSourceConn.Text = Resource.StatusTextConnectingRTKService;
				this.lblGnssPosition.Text = Resource.StatusTextAcquiringPosition;
				this.lblRtkCorrection.Text = Resource.StatusTextWaitingForRTKCorrections;

				// ConnectToRTKSource handles its own exceptions. This catch only covers the label
				// updates and the thread start.
				Thread procThread = new Thread(ConnectToRTKSource);
				procThread.Start();
			}
			catch { }
		}

		public void StopProcess()
		{
			// Only disconnects the device; the event subscriptions and the timer are left as they
			// are.
			try
			{
				if (m_rtDevice != null)
				{
					m_rtDevice.Disconnect();
				}
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// Request the wizard to reset the process status to the initial state
		/// </summary>
		public void ResetStatus()
		{
			// Unsubscribes before hiding the icons, so a late device event cannot redraw an icon
			// afterwards.
			this.DetachStatusEvents();

			this.ResetStatusIcons();
		}

		public void DetachStatusEvents()
		{
			// Removes all four subscriptions. Removing a handler that is already detached, for
			// example one that unsubscribed itself, has no effect, so repeated calls change
			// nothing further.
			try
			{
				if (m_rtDevice != null)
				{
					((IRealtimeDeviceEvents)m_rtDevice).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;
				}

				if (m_mobilePhone != null)
				{
					m_mobilePhone.OnConnectedToRTKSource -= m_evhOnConnectedToRtkSource;
					m_mobilePhone.OnDeviceConnected -= m_evhOnRtDeviceConnected;
				}

				if (m_internetConnection != null)
				{
					m_internetConnection.OnConnectionEstablished -= m_evhOnInternetConnected;
				}
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		#endregion IProcessStatusWizardPage - Methods

		#region Private Methods - UI

		/// <summary>
		/// Called when the waiting period for RTK corrections has elapsed
		/// </summary>
		/// <param name="objState"></param>
		private void TimerTick(object objState)
		{
			// Runs on a thread-pool thread when no corrections arrived within the timeout. It
			// disarms the timer, marks the correction step with m_bReceivingCorrections (false
			// unless data arrived at the same moment), stops listening for corrections and reports
			// the overall result.
			try
			{
				// Stop timer
				m_timer.Change(Timeout.Infinite, Timeout.Infinite);

				if (InvokeRequired)
				{
					DlgUpdateRTKCorrectionsReceivedStatus dlg = new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator);
					this.Invoke(dlg, new object[] { m_bReceivingCorrections });
				}
				else
				{
					UpdateRTKCorrectionsStatusIndicator(m_bReceivingCorrections);
				}

				((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;

				// Whenever the correction step just failed, the indicator update has already
				// cleared m_bOverallSuccess, so false is reported.
				if (OnProcessCompleted != null)
				{
					OnProcessCompleted(m_bOverallSuccess);
				}
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// Draws the whole source bitmap, scaled into m_rectImgDestination, using the color-key
		/// attributes. Drawing errors are swallowed, so a paint never throws.
		/// </summary>
		private void DrawPictureBoxImage(PaintEventArgs e)
		{
			try
			{
				Graphics graObject = e.Graphics;
				// The icon reflects m_bPaintSuccess, which each paint handler sets from its own
				// box's Tag, so every box shows its own step's result.
				Bitmap bmp = (m_bPaintSuccess) ? Resource.ProcessSuccess : Resource.ProcessFailed;

				graObject.DrawImage(bmp, m_rectImgDestination, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, m_imgAttributes);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Pattern shared by the step updates: record the result, clear m_bOverallSuccess on
		/// failure or set the finished text on success, show the icon with the result in its Tag,
		/// repaint at once with Refresh, then move the spinner to the next row. Must run on the UI
		/// thread.
		/// </summary>
		private void UpdateRTKDeviceConnectionStatusIndicator(bool bSuccess)
		{
			try
			{
				m_bProcessSuccess = bSuccess;

				if (!m_bProcessSuccess)
				{
					m_bOverallSuccess = false;
				}
				else
				{
					if (m_rtDevice.DeviceConnection is InternalGSMConnection)
					{
						this.lblBtConnection.Text = Resource.StatusTextInternalGSMConnected;
					}
					else
					{
						this.lblBtConnection.Text = Resource.StatusTextMobilePhoneConnected;
					}
				}

				this.pbxBtConnection.Visible = true;
				this.pbxBtConnection.Tag = m_bProcessSuccess;
				this.pbxBtConnection.Refresh();

				// The next row is the internet connection.
				this.circularProgressBar.Location = this.pbxInternetConn.Location;
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// For wifi this is called from ConnectToRTKSource; for other connection types it is called
		/// from the OnConnectionEstablished handler.
		/// </summary>
		private void UpdateInternetConnectionStatusIndicator(bool bSuccess)
		{
			try
			{
				m_bProcessSuccess = bSuccess;

				if (!m_bProcessSuccess)
				{
					m_bOverallSuccess = false;
				}
				else
				{
					this.lblInternetConn.Text = Resource.StatusTextInternetConnectionEstablished;
				}

				this.pbxInternetConn.Visible = true;
				this.pbxInternetConn.Tag = m_bProcessSuccess;
				this.pbxInternetConn.Refresh();

				this.circularProgressBar.Location = this.pbxRtkSourceConn.Location;
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		private void UpdateRTKConnectionStatusIndicator(bool bSuccess)
		{
			try
			{
				m_bProcessSuccess = bSuccess;

				if (!m_bProcessSuccess)
				{
					m_bOverallSuccess = false;
				}
				else
				{
					this.lblRtkSourceConn.Text = Resource.StatusTextRTKServiceConnected;
				}

				this.pbxRtkSourceConn.Visible = true;
				this.pbxRtkSourceConn.Tag = m_bProcessSuccess;
				this.pbxRtkSourceConn.Refresh();

				this.circularProgressBar.Location = this.pbxGnssPosition.Location;
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// Unlike the other steps, this result is read from the GNSS device at call time. Any
		/// solution type other than Unknown counts as success. Any exception, such as one from a
		/// null m_gnssPosSystem, counts as failure.
		/// </summary>
		private void UpdateGNSSPositionIndicator()
		{
			try
			{
				try
				{
					m_bProcessSuccess = m_gnssPosSystem.PositionType != GNSSSolutionType.Unknown;

					if (!m_bProcessSuccess)
					{
						log.Debug("Position is unknown");
					}
				}
				catch
				{
					m_bProcessSuccess = false;
				}


				if (!m_bProcessSuccess)
				{
					m_bOverallSuccess = false;
				}
				else
				{
					this.lblGnssPosition.Text = Resource.StatusTextPositionAcquired;
				}

				this.pbxGnssPosition.Visible = true;
				this.pbxGnssPosition.Tag = m_bProcessSuccess;
				this.pbxGnssPosition.Refresh();

				this.circularProgressBar.Location = this.pbxRtkCorrection.Location;
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// This is the last step, so the spinner is hidden instead of moved.
		/// </summary>
		private void UpdateRTKCorrectionsStatusIndicator(bool bSuccess)
		{
			try
			{
				m_bProcessSuccess = bSuccess;

				if (!m_bProcessSuccess)
				{
					m_bOverallSuccess = false;
				}
				else
				{
					this.lblRtkCorrection.Text = Resource.StatusTextReceivingRTKCorrections;
				}

				this.pbxRtkCorrection.Visible = true;
				this.pbxRtkCorrection.Tag = m_bProcessSuccess;
				this.pbxRtkCorrection.Refresh();

				this.circularProgressBar.Visible = false;
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
		}

		/// <summary>
		/// Returns the page to its starting state: the spinner is visible on the first row and all
		/// five icons are hidden. StartProcess resets the labels later.
		/// </summary>
		private void ResetStatusIcons()
		{
			try
			{
				this.circularProgressBar.Visible = true;
				this.circularProgressBar.Location = this.pbxBtConnection.Location;

				this.pbxBtConnection.Visible = false;
				this.pbxInternetConn.Visible = false;
				this.pbxRtkSourceConn.Visible = false;
				this.pbxGnssPosition.Visible = false;
				this.pbxRtkCorrection.Visible = false;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Marks all five steps at once with one result; the exception path in ConnectToRTKSource
		/// calls it with false. The position step still checks the live GNSS state, so it can show
		/// success while the others show failure.
		/// </summary>
		private void UpdateStatusIndicator(bool bSuccess)
		{
			if (InvokeRequired)
			{
				DlgUpdateRTKDeviceConnectionStatus dlgDeviceConn = new DlgUpdateRTKDeviceConnectionStatus(UpdateRTKDeviceConnectionStatusIndicator);
				this.Invoke(dlgDeviceConn, new object[] { bSuccess });

				DlgUpdateInternetConnectionStatus dlgInternetConn = new DlgUpdateInternetConnectionStatus(UpdateInternetConnectionStatusIndicator);
				this.Invoke(dlgInternetConn, new object[] { bSuccess });

				DlgUpdateRTKConnectionStatus dlgDataSrcConn = new DlgUpdateRTKConnectionStatus(UpdateRTKConnectionStatusIndicator);
				this.Invoke(dlgDataSrcConn, new object[] { bSuccess });

				DlgUpdateGNSSMessageReceivedStatus dlgGNSSMsg = new DlgUpdateGNSSMessageReceivedStatus(UpdateGNSSPositionIndicator);
				this.Invoke(dlgGNSSMsg);

				DlgUpdateRTKCorrectionsReceivedStatus dlgRtkCorr = new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator);
				this.Invoke(dlgRtkCorr, new object[] { bSuccess });
			}
			else
			{
				UpdateRTKDeviceConnectionStatusIndicator(bSuccess);
				UpdateInternetConnectionStatusIndicator(bSuccess);
				UpdateRTKConnectionStatusIndicator(bSuccess);
				UpdateGNSSPositionIndicator();
				UpdateRTKCorrectionsStatusIndicator(bSuccess);
			}
		}

		#endregion Private Methods - UI

		#region Private Methods - Connect RTK Source

		/// <summary>
		/// Request the mobile phone to connect to the internet and the RTK source
		/// </summary>
		private void ConnectToRTKSource()
		{
			// Runs on the worker thread that StartProcess starts. Handlers are subscribed before
			// Connect so that events raised while connecting are not missed, and the timer and
			// flags are reset before any step can report.
			try
			{
				// This flag is set only by a previous run on this page, so a retry first tears
				// down the earlier connection.
				if (m_bDisconnectDevice)
				{
					m_rtDevice.Disconnect();
				}

				((IRealtimeDeviceEvents)m_rtDevice).OnCorrectionDataReceived += m_evhOnCorrectionReceived;
				m_mobilePhone.OnConnectedToRTKSource += m_evhOnConnectedToRtkSource;
				m_mobilePhone.OnDeviceConnected += m_evhOnRtDeviceConnected;
				m_internetConnection.OnConnectionEstablished += m_evhOnInternetConnected;

				// For example, a mobile data connection sets the wait for corrections to 100000
				// ms; any other type keeps the field's current value.
				if (m_internetConnection.ConnectionType == Devices.InternetConnectionType.mobiledataconnection)
				{
					m_nTimerInterval = 100000;
				}

				m_timer.Change(m_nTimerInterval, Timeout.Infinite);
				m_bOverallSuccess = true;
				m_bProcessSuccess = true;
				m_bReceivingCorrections = false;

				// For wifi, the internet step is checked here with IsConnected.
				// m_internetConnection_OnConnectionEstablished skips its update for wifi, so the
				// step is reported only once.
				if (m_internetConnection.ConnectionType == Devices.InternetConnectionType.wifi)
				{
					bool isInternetConnected = ((InternetConnectionActive)m_internetConnection).IsConnected();

					try
					{
						if (InvokeRequired)
						{
							DlgUpdateInternetConnectionStatus dlgInternetConn = new DlgUpdateInternetConnectionStatus(UpdateInternetConnectionStatusIndicator);
							this.Invoke(dlgInternetConn, isInternetConnected);
						}
						else
						{
							UpdateInternetConnectionStatusIndicator(isInternetConnected); 
						}
					}
					catch
					{
					}
				}

				// The remaining steps are reported through the subscribed events and the timer.
				m_rtDevice.Connect();
			}
			catch (Exception e)
			{
				// Any exception fails the whole run: the timer is disarmed, every step is marked
				// failed and completion is raised with false.
				AppUtilities.LogError(log, e);

				try
				{
					m_bOverallSuccess = false;
					m_timer.Change(Timeout.Infinite, Timeout.Infinite);

					this.UpdateStatusIndicator(false);

					if (OnProcessCompleted != null)
					{
						OnProcessCompleted(false);
					}
				}
				catch { }
			}
			finally
			{
				m_bDisconnectDevice = true;
			}
		}

		#endregion Private Methods - Connect RTK Source

		#region Private Methods - Event Handlers

		private void Device_OnCorrectionDataReceived(byte[] Data, int DataLength)
		{
			// Called by the device for each block of correction data. The first block with a
			// nonzero length completes the last step: the handler unsubscribes, disarms the timer
			// and shows success.
			try
			{
				// NOTE: ReceivingCorrections should always be true fot network receiver
				//		 However for mobile phone, it can be false
				m_bReceivingCorrections = (DataLength > 0) ? true : false;

				if (m_bReceivingCorrections)
				{
					((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;

					// stop timer
					m_timer.Change(Timeout.Infinite, Timeout.Infinite);

					if (InvokeRequired)
					{
						DlgUpdateRTKCorrectionsReceivedStatus dlg = new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator);
						this.Invoke(dlg, new object[] { m_bReceivingCorrections });
					}
					else
					{
						UpdateRTKCorrectionsStatusIndicator(m_bReceivingCorrections);
					}
				}
			}
			catch (Exception e)
			{
				AppUtilities.LogError(log, e);
			}
			finally
			{
				// Raised only once corrections are received, with the overall result so far.
				// Zero-length data leaves the timer to report the result.
				if (m_bReceivingCorrections && OnProcessCompleted != null)
				{
					OnProcessCompleted(m_bOverallSuccess);
				}
			}
		}




		/// <summary>
		/// Result of the first step from the phone. The handler removes itself, so it reports only
		/// once per run.
		/// </summary>
		private void m_mobilePhone_OnDeviceConnected(bool Success)
		{
			if (InvokeRequired)
			{
				DlgUpdateRTKDeviceConnectionStatus dlg = new DlgUpdateRTKDeviceConnectionStatus(UpdateRTKDeviceConnectionStatusIndicator);
				this.Invoke(dlg, new object[] { Success });
			}
			else
			{
				UpdateRTKDeviceConnectionStatusIndicator(Success);
			}

			m_mobilePhone.OnDeviceConnected -= m_evhOnRtDeviceConnected;
		}

		private void m_internetConnection_OnConnectionEstablished(bool Success)
		{
			if (m_internetConnection.ConnectionType != Devices.InternetConnectionType.wifi)
			{
				if (InvokeRequired)
				{
					DlgUpdateInternetConnectionStatus dlg = new DlgUpdateInternetConnectionStatus(UpdateInternetConnectionStatusIndicator);
					this.Invoke(dlg, new object[] { Success });
				}
				else
				{
					UpdateInternetConnectionStatusIndicator(Success);
				}
			}

			m_internetConnection.OnConnectionEstablished -= m_evhOnInternetConnected;
		}

		private void m_mobilePhone_OnConnectedToRTKSource(bool Success)
		{
			// On a successful RTK source connection, the position is checked after a 500 ms pause
			// on the calling thread. On failure, the correction step is failed at once and the run
			// completes with false instead of waiting for the timeout.
			bool bConnected = (Success);

			if (InvokeRequired)
			{
				DlgUpdateRTKConnectionStatus dlgDataSrcConn = new DlgUpdateRTKConnectionStatus(UpdateRTKConnectionStatusIndicator);
				this.Invoke(dlgDataSrcConn, new object[] { Success });

				// NOTE: Give it some time to receive GPGGA
				Thread.Sleep(500);

				DlgUpdateGNSSMessageReceivedStatus dlgGNSS = new DlgUpdateGNSSMessageReceivedStatus(UpdateGNSSPositionIndicator);
				this.Invoke(dlgGNSS);
			}
			else
			{
				UpdateRTKConnectionStatusIndicator(Success);

				// NOTE: Give it some time to receive GPGGA
				Thread.Sleep(500);
				UpdateGNSSPositionIndicator();
			}

			if (!bConnected)
			{
				((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;

				// stop timer
				m_timer.Change(Timeout.Infinite, Timeout.Infinite);

				if (InvokeRequired)
				{
					DlgUpdateRTKCorrectionsReceivedStatus dlg = new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator);
					this.Invoke(dlg, new object[] { false });
				}
				else
				{
					UpdateRTKCorrectionsStatusIndicator(false);
				}

				if (OnProcessCompleted != null)
				{
					OnProcessCompleted(false);
				}
			}

			m_mobilePhone.OnConnectedToRTKSource -= m_evhOnConnectedToRtkSource;
		}

		/// <summary>
		/// Only pbxBtConnection has this handler, so the icon rectangle and the spinner size for
		/// every row follow that box.
		/// </summary>
		private void pbxBtConnection_Resize(object sender, EventArgs e)
		{
			m_rectImgDestination.Width = this.pbxBtConnection.Width;
			m_rectImgDestination.Height = this.pbxBtConnection.Height;
			this.circularProgressBar.Size = this.pbxBtConnection.Size;
		}

		private void pbxBtConnection_Paint(object sender, PaintEventArgs e)
		{
			// Tag holds a boxed bool set by the step update. !false.Equals(Tag) is false only for
			// a boxed false; a null Tag (never set) or true gives the success icon.
			m_bPaintSuccess = !false.Equals(this.pbxBtConnection.Tag);
			DrawPictureBoxImage(e);
		}

		private void pbxInternetConn_Paint(object sender, PaintEventArgs e)
		{
			m_bPaintSuccess = !false.Equals(this.pbxInternetConn.Tag);
			DrawPictureBoxImage(e);
		}

		private void pbxRtkSourceConn_Paint(object sender, PaintEventArgs e)
		{
			m_bPaintSuccess = !false.Equals(this.pbxRtkSourceConn.Tag);
			DrawPictureBoxImage(e);
		}

		private void pbxGnssPosition_Paint(object sender, PaintEventArgs e)
		{
			m_bPaintSuccess = !false.Equals(this.pbxGnssPosition.Tag);
			DrawPictureBoxImage(e);
		}

		private void pbxRtkCorrection_Paint(object sender, PaintEventArgs e)
		{
			m_bPaintSuccess = !false.Equals(this.pbxRtkCorrection.Tag);
			DrawPictureBoxImage(e);
		}

		#endregion Private Methods - Event Handlers

		#region Designer Stuff 

		/// <summary>
		/// Disposes the designer components, then lets the base form clean up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the panel with the title, five label and picture rows and the spinner; positions,
		/// sizes and texts come from the form's resources. Only the picture boxes get Paint
		/// handlers, and only pbxBtConnection gets a Resize handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetConnectionStatusPage));
			this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
			this.circularProgressBar = new ALRINOR.Zeno.UIControls.CircularProgressBar();
			this.lblBtConnection = new System.Windows.Forms.Label();
			this.pbxBtConnection = new System.Windows.Forms.PictureBox();
			this.lblRtkCorrection = new System.Windows.Forms.Label();
			this.pbxRtkCorrection = new System.Windows.Forms.PictureBox();
			this.lblGnssPosition = new System.Windows.Forms.Label();
			this.pbxGnssPosition = new System.Windows.Forms.PictureBox();
			this.lblRtkSourceConn = new System.Windows.Forms.Label();
			this.pbxRtkSourceConn = new System.Windows.Forms.PictureBox();
			this.lblInternetConn = new System.Windows.Forms.Label();
			this.pbxInternetConn = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			resources.ApplyResources(this.pnlPage, "pnlPage");
			this.pnlPage.Controls.Add(this.circularProgressBar);
			this.pnlPage.Controls.Add(this.lblBtConnection);
			this.pnlPage.Controls.Add(this.pbxBtConnection);
			this.pnlPage.Controls.Add(this.lblRtkCorrection);
			this.pnlPage.Controls.Add(this.pbxRtkCorrection);
			this.pnlPage.Controls.Add(this.lblGnssPosition);
			this.pnlPage.Controls.Add(this.pbxGnssPosition);
			this.pnlPage.Controls.Add(this.lblRtkSourceConn);
			this.pnlPage.Controls.Add(this.pbxRtkSourceConn);
			this.pnlPage.Controls.Add(this.lblInternetConn);
			this.pnlPage.Controls.Add(this.pbxInternetConn);
			this.pnlPage.Controls.Add(this.lblTitle);
			this.pnlPage.Name = "pnlPage";
			// 
			// circularProgressBar
			// 
			this.circularProgressBar.AnimationImages = new System.Drawing.Bitmap[] {
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages1"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages2"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages3"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages4"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages5"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages6"))),
        ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages7")))};
			this.circularProgressBar.AnimationSpeed = 200;
			resources.ApplyResources(this.circularProgressBar, "circularProgressBar");
			this.circularProgressBar.Name = "circularProgressBar";
			// 
			// lblBtConnection
			// 
			resources.ApplyResources(this.lblBtConnection, "lblBtConnection");
			this.lblBtConnection.Name = "lblBtConnection";
			// 
			// pbxBtConnection
			// 
			resources.ApplyResources(this.pbxBtConnection, "pbxBtConnection");
			this.pbxBtConnection.Name = "pbxBtConnection";
			this.pbxBtConnection.Resize += new System.EventHandler(this.pbxBtConnection_Resize);
			this.pbxBtConnection.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxBtConnection_Paint);
			// 
			// lblRtkCorrection
			// 
			resources.ApplyResources(this.lblRtkCorrection, "lblRtkCorrection");
			this.lblRtkCorrection.Name = "lblRtkCorrection";
			// 
			// pbxRtkCorrection
			// 
			resources.ApplyResources(this.pbxRtkCorrection, "pbxRtkCorrection");
			this.pbxRtkCorrection.Name = "pbxRtkCorrection";
			this.pbxRtkCorrection.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxRtkCorrection_Paint);
			// 
			// lblGnssPosition
			// 
			resources.ApplyResources(this.lblGnssPosition, "lblGnssPosition");
			this.lblGnssPosition.Name = "lblGnssPosition";
			// 
			// pbxGnssPosition
			// 
			resources.ApplyResources(this.pbxGnssPosition, "pbxGnssPosition");
			this.pbxGnssPosition.Name = "pbxGnssPosition";
			this.pbxGnssPosition.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxGnssPosition_Paint);
			// 
			// lblRtkSourceConn
			// 
			resources.ApplyResources(this.lblRtkSourceConn, "lblRtkSourceConn");
			this.lblRtkSourceConn.Name = "lblRtkSourceConn";
			// 
			// pbxRtkSourceConn
			// 
			resources.ApplyResources(this.pbxRtkSourceConn, "pbxRtkSourceConn");
			this.pbxRtkSourceConn.Name = "pbxRtkSourceConn";
			this.pbxRtkSourceConn.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxRtkSourceConn_Paint);
			// 
			// lblInternetConn
			// 
			resources.ApplyResources(this.lblInternetConn, "lblInternetConn");
			this.lblInternetConn.Name = "lblInternetConn";
			// 
			// pbxInternetConn
			// 
			resources.ApplyResources(this.pbxInternetConn, "pbxInternetConn");
			this.pbxInternetConn.Name = "pbxInternetConn";
			this.pbxInternetConn.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxInternetConn_Paint);
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// InternetConnectionStatusPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InternetConnectionStatusPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		#endregion Designer Stuff 

	}
}
