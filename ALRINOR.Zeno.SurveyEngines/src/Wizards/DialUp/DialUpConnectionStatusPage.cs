/*
 * Drives a four-step status page for bringing up a dial-up correction link: device connection,
 * connection to the correction source, GNSS position, and arrival of correction data. Activate
 * starts ConnectToRTKSource on a worker thread, which attaches the phone and device handlers, arms
 * a one-shot timer and connects the device. Each handler marshals its result onto the UI thread
 * with Invoke, updates one picture box and label, and moves the spinner to the next box. The run
 * ends when non-empty correction data arrives, the timer fires, the source connection fails or
 * connecting throws, and each of these raises OnProcessCompleted. SetObjects must run before
 * Activate so the profile, device and phone fields are set, and Deactivate with Next saves the
 * profile and makes it current.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

using System.Diagnostics;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.Wizards.DialUp
{
	/// <summary>
	/// The wizard hosts the inner panel rather than the form itself: WindowHandle returns the
	/// panel's handle and Parent re-parents the panel.
	/// </summary>
	internal class DialUpConnectionStatusPage : Form, IProcessStatusWizardPage, IWizardPage, IProcessStatusEvents
	{
		public DialUpConnectionStatusPage()
		{
			InitializeComponent();
            // Forcing the handle into existence gives Invoke a window to marshal to when the
            // worker or timer thread reports status before the page is shown.
            this.CreateHandle();

            try
            {
                // The success image's top-left pixel becomes the transparent color, and the same
                // low and high key makes only that exact color transparent for both images. If
                // this throws, the attributes keep no key and the images draw opaque.
                Color colorTransparent = ALRINOR.Zeno.SurveyEngines.Resource.ProcessSuccess.GetPixel(0, 0);
                m_imgAttributes.SetColorKey(colorTransparent, colorTransparent);
            }
            catch
            {
                ;
            }

            // prepare image drawing attributes and parameters.
            m_rectImgDestination.Width = pbxBtConnection.Width;
            // All four boxes are drawn into this one rectangle at the origin, sized from the first
            // box only.
            m_rectImgDestination.Height = pbxBtConnection.Height;

            // prepare circular progress ctrl
            circularProgressBar.Size = pbxBtConnection.Size;
            // The spinner starts over the first box, and each update method moves it on to the
            // next step's box.
            circularProgressBar.Location = pbxBtConnection.Location;

            // start CPB Animation
            this.circularProgressBar.Start();

            // Create our timer callback
            TimerCallback timerDelegate = new TimerCallback(TimerTick);
            // Created disarmed, with infinite due time and period; ConnectToRTKSource arms it as a
            // one-shot timeout.
            m_timer = new System.Threading.Timer(timerDelegate, null, Timeout.Infinite, Timeout.Infinite);

            // RegisterEvent handler for mobile telephone.
			m_evhOnRtDeviceConnected = new ALRINOR.Zeno.GNSS.Realtime.MobilePhone.OnDeviceConnectedEventHandler( this.m_mobilePhone_OnDeviceConnected ) ;
			m_evhOnConnectedToRtkSource = new ALRINOR.Zeno.GNSS.Realtime.MobilePhone.OnConnectedToRTKSourceEventHandler ( this.m_mobilePhone_OnConnectedToRTKSource );
			m_evhOnCorrectionReceived = new ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler( this.Device_OnCorrectionDataReceived ) ;

            // The as-cast yields null for a device without positioning support, and
            // UpdateGNSSPositionIndicator's inner catch turns that into a failed step.
            m_gnssPosSystem = GNSS.GNSSMeasurementEngine.Device as ALRINOR.Zeno.GNSS.Devices.IGNSSPositioningSystem;

            m_bProcessSuccess = true;
			m_bOverallSuccess = true;
		}

		/// <summary>
		/// Runs on a thread-pool thread when the timeout expires before non-empty correction data
		/// cancels it. m_bReceivingCorrections is then still false, so the update marks step four
		/// failed and clears m_bOverallSuccess, and completion is raised with false.
		/// </summary>
		private void TimerTick( Object objState )
		{
			try
			{
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
				if (this.InvokeRequired)
				{
					DlgUpdateRTKCorrectionsReceivedStatus dlgRtkCorr = new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator);
					this.Invoke(dlgRtkCorr, new object[] {m_bReceivingCorrections});
				}
				else
					this.UpdateRTKCorrectionsStatusIndicator(m_bReceivingCorrections);

                // detach event
                ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;
                if ( OnProcessCompleted != null)
                    OnProcessCompleted(m_bOverallSuccess);
			}
			catch (System.Exception ex)
			{
				AppUtilities.LogError( log, ex );
			}
		}

		/// <summary>
		/// Draws the whole success or failure bitmap, scaled into m_rectImgDestination with the
		/// color key applied. Drawing errors are swallowed so a paint never throws.
		/// </summary>
		private void DrawPictureBoxImage(PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				// All four boxes share this one flag. Each update method sets it and then calls
				// Refresh at once, so the box paints that step's result. On any later repaint the
				// Paint handler first loads that box's own stored result into the flag.
				Bitmap img = ( m_bProcessSuccess ? ALRINOR.Zeno.SurveyEngines.Resource.ProcessSuccess : ALRINOR.Zeno.SurveyEngines.Resource.ProcessFailed );
				g.DrawImage(img, m_rectImgDestination, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, m_imgAttributes );
			}
			catch ( System.Exception )
			{
				;
			}
		}

		/// <summary>
		/// Must run on the UI thread. A failure only clears overall success and leaves the label at
		/// its connecting text, while a success picks the label by connection type. The Tag keeps
		/// this box's result for later repaints, and the spinner then moves to the
		/// source-connection box.
		/// </summary>
		private void UpdateRTKDeviceConnectionStatusIndicator( bool bSuccess )
		{
			try
			{
				m_bProcessSuccess = bSuccess;
				if (!m_bProcessSuccess)
				{
					m_bOverallSuccess = false;
				}
				else if (m_rtDevice.DeviceConnection is InternalGSMConnection)
				{
					lblBtConnection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextInternalGSMConnected;
				}
				else
				{
					lblBtConnection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextMobilePhoneConnected;
				}
				pbxBtConnection.Tag = m_bProcessSuccess;
				pbxBtConnection.Visible = true;
				pbxBtConnection.Refresh();
				circularProgressBar.Location = pbxRtkSourceConn.Location;
			}
			catch ( System.Exception exC )
			{
				AppUtilities.LogError( log, exC );
			}
		}

		/// <summary>
		/// Same pattern for step two: a failure keeps the connecting text, and the spinner moves to
		/// the position box.
		/// </summary>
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
					lblRtkSourceConn.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextDialUpServiceConnected;
				}
				pbxRtkSourceConn.Tag = m_bProcessSuccess;
				pbxRtkSourceConn.Visible = true;
				pbxRtkSourceConn.Refresh();
                circularProgressBar.Location = pbxGnssPosition.Location;
			}
			catch ( System.Exception exC )
			{
				AppUtilities.LogError( log, exC );
			}
		}

		/// <summary>
		/// Success means the positioning system reports a solution type other than Unknown, and any
		/// exception counts as failure. It takes no argument, so even in
		/// UpdateStatusIndicator(false) this box shows success when a position is known.
		/// </summary>
		private void UpdateGNSSPositionIndicator()
		{
			try
			{
				try
                {
                    m_bProcessSuccess = m_gnssPosSystem.PositionType != ALRINOR.Zeno.GNSS.GNSSSolutionType.Unknown;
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
					lblGnssPosition.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextPositionAcquired ;
				}
				pbxGnssPosition.Tag = m_bProcessSuccess;
				pbxGnssPosition.Visible = true;
				pbxGnssPosition.Refresh();
				circularProgressBar.Location = pbxRtkCorrection.Location;
			}
			catch ( System.Exception exC )
			{
				AppUtilities.LogError( log, exC );
			}
		}

		/// <summary>
		/// Last step, so the spinner is hidden instead of moved. Both failure and success leave the
		/// box visible with its stored result.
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
					lblRtkCorrection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextReceivingRTKCorrections;
				}
				pbxRtkCorrection.Tag = m_bProcessSuccess;
				pbxRtkCorrection.Visible = true;
				pbxRtkCorrection.Refresh();
				circularProgressBar.Visible = false;
			}
			catch ( System.Exception exC )
			{
				AppUtilities.LogError( log, exC );
			}
		}
		/// <summary>
		/// Hides the four result boxes and puts the spinner back over the first box. Labels are
		/// reset by StartProcess, not here.
		/// </summary>
		private void ResetStatusIcons()
		{
			try
			{
				circularProgressBar.Visible = true;
				circularProgressBar.Location = pbxBtConnection.Location;
				pbxBtConnection.Visible = false;
				pbxRtkSourceConn.Visible = false;
				pbxGnssPosition.Visible = false;
				pbxRtkCorrection.Visible = false;
			}
			catch
			{
				;
			}
		}

		/// <summary>
		/// Used on the connect-failure path. It pushes one result through all four steps in order,
		/// with a separate Invoke for each so every box refreshes before the next. With false,
		/// boxes one, two and four show failure and box three depends on the current position.
		/// </summary>
		private void UpdateStatusIndicator(bool bSuccess)
		{
			if (this.InvokeRequired)
			{
				DlgUpdateRTKDeviceConnectionStatus dlgDeviceConn = new DlgUpdateRTKDeviceConnectionStatus(this.UpdateRTKDeviceConnectionStatusIndicator);
				this.Invoke(dlgDeviceConn, new object[] {bSuccess});

				DlgUpdateDialUpConnectionStatus dlgDialUpConn = new DlgUpdateDialUpConnectionStatus( this.UpdateRTKConnectionStatusIndicator ) ;
				this.Invoke( dlgDialUpConn, new object[] {bSuccess} );

				DlgUpdateGNSSMessageReceivedStatus dlgGNSSMsg = new DlgUpdateGNSSMessageReceivedStatus(this.UpdateGNSSPositionIndicator);
				this.Invoke(dlgGNSSMsg);

				DlgUpdateRTKCorrectionsReceivedStatus dlgRtkCorr = new DlgUpdateRTKCorrectionsReceivedStatus(this.UpdateRTKCorrectionsStatusIndicator);
                this.Invoke(dlgRtkCorr, new object[] { bSuccess });
			}
			else
			{
				this.UpdateRTKDeviceConnectionStatusIndicator( bSuccess ) ;
				this.UpdateRTKConnectionStatusIndicator( bSuccess ) ;
				this.UpdateGNSSPositionIndicator();
				this.UpdateRTKCorrectionsStatusIndicator(bSuccess);
			}
		}

		/// <summary>
		/// Runs on the worker thread from StartProcess. The handlers are attached and the timer
		/// armed before Connect, so status raised during Connect reaches this page. The flags are
		/// reset before Connect so an earlier run's results don't carry over.
		/// </summary>
		private void ConnectToRTKSource()
		{
            try
            {
                try
                {
                    // If device is connected already, disconnect it
                    if (m_bDisconnectDevice)
                    {
                        // Activate clears this flag, so only a StartProcess call made again
                        // without Activate disconnects before reconnecting.
                        m_rtDevice.Disconnect();
                    }

                    m_mobilePhone.OnDeviceConnected += m_evhOnRtDeviceConnected;
                    m_mobilePhone.OnConnectedToRTKSource += m_evhOnConnectedToRtkSource;
                    // attach Event handler for correction data received.
                    ((IRealtimeDeviceEvents)m_rtDevice).OnCorrectionDataReceived += m_evhOnCorrectionReceived;

                    // start timer.
                    m_timer.Change(c_nTimerInterval, Timeout.Infinite);
                    m_bOverallSuccess = true;
                    m_bProcessSuccess = true;
                    m_bReceivingCorrections = false;
                    m_rtDevice.Connect();
                }
                catch (System.Exception)
                {
                    // Any exception while connecting ends the run: the timeout is cancelled, every
                    // step is marked with false, and completion is raised with false.
                    m_bOverallSuccess = false;
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    UpdateStatusIndicator(false);
                    if (OnProcessCompleted != null)
                        OnProcessCompleted(m_bOverallSuccess);
                }
            }
            finally
            {
                // Set even after a failure, so any later StartProcess disconnects first.
                m_bDisconnectDevice = true;
            }
		}

		/// <summary>
		/// The handler is removed on the first non-empty data, so the indicator updates once.
		/// Zero-length data leaves the timer running. The finally block raises completion only when
		/// non-empty data has arrived.
		/// </summary>
		private void Device_OnCorrectionDataReceived( byte[] Data, int DataLength )
		{
            try
            {
                try
                {
                    m_bReceivingCorrections = DataLength > 0;
                    if (m_bReceivingCorrections)
                    {
                        ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;
                        // This cancels the pending timeout.
                        m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                        if (this.InvokeRequired)
                        {
                            DlgUpdateRTKCorrectionsReceivedStatus dlgRtkCorr = new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator);
                            this.Invoke(dlgRtkCorr, new object[] { m_bReceivingCorrections });
                        }
                        else
                        {
                            UpdateRTKCorrectionsStatusIndicator(m_bReceivingCorrections);
                        }
                    }
                }
                catch { };
            }
            finally
            {
                // Because this sits in finally, completion is still raised if detaching or
                // updating the indicator throws after non-empty data set the flag.
                if (m_bReceivingCorrections && OnProcessCompleted != null)
                    OnProcessCompleted(m_bOverallSuccess);
            }
		}

		/// <summary>
		/// Shows step one and detaches itself, so only the first notification is displayed. A
		/// failure here doesn't end the run: the timer and the other handlers stay armed.
		/// </summary>
		private void m_mobilePhone_OnDeviceConnected( bool Success )
		{
			if ( this.InvokeRequired )
			{
				DlgUpdateRTKDeviceConnectionStatus dlgDeviceConn = new DlgUpdateRTKDeviceConnectionStatus( this.UpdateRTKDeviceConnectionStatusIndicator ) ;
				this.Invoke( dlgDeviceConn, new object[] {Success} );
			}
			else this.UpdateRTKDeviceConnectionStatusIndicator( Success ) ;

            // detach event
            m_mobilePhone.OnDeviceConnected -= m_evhOnRtDeviceConnected;
		}

		/// <summary>
		/// Shows step two, then step three after the pause. On failure it ends the run itself by
		/// detaching the correction handler, cancelling the timer, marking step four failed and
		/// raising completion with false. On success, step four is left to correction data or the
		/// timeout.
		/// </summary>
		private void m_mobilePhone_OnConnectedToRTKSource( bool Success )
		{
			if (this.InvokeRequired)
			{
				DlgUpdateDialUpConnectionStatus dlgDialUpConn = new DlgUpdateDialUpConnectionStatus( this.UpdateRTKConnectionStatusIndicator ) ;
                this.Invoke(dlgDialUpConn, new object[] { Success });

                // to allow correction to appear by the time other statuses are updated.
                Thread.Sleep(500);

				DlgUpdateGNSSMessageReceivedStatus dlgGNSSMsg = new DlgUpdateGNSSMessageReceivedStatus(this.UpdateGNSSPositionIndicator);
				this.Invoke(dlgGNSSMsg);
			}
			else
			{
				this.UpdateRTKConnectionStatusIndicator (Success) ;
				
				// to allow correction to appear by the time other statuses are updated.
				Thread.Sleep(500);
				this.UpdateGNSSPositionIndicator();
			}

			if ( ! Success )
			{
                // detach event
                ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);

                if (this.InvokeRequired)
				{
					DlgUpdateRTKCorrectionsReceivedStatus dlgRtkCorr = new DlgUpdateRTKCorrectionsReceivedStatus( this.UpdateRTKCorrectionsStatusIndicator ) ;
					this.Invoke(dlgRtkCorr, new object[] {false});
				}
				else
				{
					this.UpdateRTKCorrectionsStatusIndicator(false);
				}
                if (OnProcessCompleted != null)
                    OnProcessCompleted(false);
            }

            // detach event
            m_mobilePhone.OnConnectedToRTKSource -= m_evhOnConnectedToRtkSource ;
		}

		/// <summary>
		/// Until the box's update method runs, its Tag is not a bool and the shared flag is drawn
		/// as it stands, but the box is hidden until then. The three handlers below follow the same
		/// pattern.
		/// </summary>
		private void pbxBtConnection_Paint( object sender, PaintEventArgs e )
		{
			if ( pbxBtConnection.Tag is bool )
				m_bProcessSuccess = (bool)pbxBtConnection.Tag;
			DrawPictureBoxImage(e);
		}

		private void pbxRtkSourceConn_Paint( object sender, PaintEventArgs e )
		{
			if ( pbxRtkSourceConn.Tag is bool )
				m_bProcessSuccess = (bool)pbxRtkSourceConn.Tag;
			DrawPictureBoxImage(e);
		}

		private void pbxGnssPosition_Paint( object sender, PaintEventArgs e )
		{
			if ( pbxGnssPosition.Tag is bool )
				m_bProcessSuccess = (bool)pbxGnssPosition.Tag;
			DrawPictureBoxImage(e);
		}

		private void pbxRtkCorrection_Paint(object sender, PaintEventArgs e )
		{
			if ( pbxRtkCorrection.Tag is bool )
				m_bProcessSuccess = (bool)pbxRtkCorrection.Tag;
			DrawPictureBoxImage(e);
		}

		/// <summary>
		/// Only the first box is wired to this, so the shared rectangle and the spinner follow that
		/// box's size.
		/// </summary>
		private void pbxBtConnection_Resize( object sender, EventArgs e )
		{
			m_rectImgDestination.Width = pbxBtConnection.Width;
			m_rectImgDestination.Height = pbxBtConnection.Height;

			circularProgressBar.Size = pbxBtConnection.Size;
		}

		public event ProcessStatusEvents.OnProcessCompletedEventHandler OnProcessCompleted;

		/// <summary>
		/// Reports no nested wizard: Wizard is null and HasWizard returns false.
		/// </summary>
		public IWizard Wizard { get { return null; } }
		public IntPtr WindowHandle { get { return this.pnlPage.Handle; } }
        public Control Parent { set { this.pnlPage.Parent = value; } }

		public bool HasWizard() 
		{ 
			return false; 
		}

		/// <summary>
		/// The first IRealtimeProfile in the array supplies the profile, device, phone and dial-up
		/// connection. If the device is not a MobilePhone or its source is not a DialUpConnection,
		/// the cast throws and the exception is swallowed, leaving later fields unset. A null array
		/// is swallowed the same way.
		/// </summary>
		public void SetObjects(object[] arrObject)
		{
			m_arrObjects = arrObject ;
			try
			{
				foreach ( Object objOrg in m_arrObjects )
				{
					if ( objOrg is ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile )
					{
						m_rtProfile = (ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile) objOrg ;
						m_rtDevice = m_rtProfile.Device ;

                        m_mobilePhone = (MobilePhone)m_rtDevice;
						m_dialUpConnection = (DialUpConnection)m_rtDevice.SourceConnection;

						if ( m_rtDevice.DeviceConnection is InternalGSMConnection )
						{
							this.lblBtConnection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextConnectingInternalGSM;
						}
						break ;	// there can be only one device per profile.
					}
				}
			}
            catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Clears the disconnect flag so the first run connects without disconnecting first.
		/// </summary>
		public void Activate()
		{
            m_bDisconnectDevice = false;
			this.StartProcess();
		}

		/// <summary>
		/// On Next, the managers and the profile are saved, and save errors are logged without
		/// stopping the rest. The profile is inserted at index 0 if no profile with its ID exists,
		/// then made current. Any other navigation disconnects the device. Handlers are always
		/// detached and true is returned, so navigation is never refused.
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
            try
            {
                if (eType == PageNavigationType.Next)
                {

                    try
                    {
                        GNSSMeasurementEngine.DialUpStationManager.Save();
                        GNSSMeasurementEngine.RealtimeDataServerManager.Save();
                        m_rtProfile.Save();
                    }
                    catch (System.Exception ex)
                    {
                        AppUtilities.LogError(log, ex);
                    }

                    RealtimeProfileManager profileManager = GNSSMeasurementEngine.ProfileManager;
                    if (profileManager.QueryProfile(m_rtProfile.ID) == null)
                        profileManager.InsertProfile(0, m_rtProfile);
                    profileManager.CurrentProfile = m_rtProfile;
                }
                else
                {
                    // not reusable any more
                    m_rtDevice.Disconnect();
                }
            }
			catch(Exception exC)
			{
				AppUtilities.LogError( log, exC );
			}
            finally
            {
                DetachStatusEvents();
            }   

			return true ;
		}
		#region IProcessStatusWizardPage Members
		/// <summary>
		/// The labels are set to their in-progress texts on the calling thread before the worker
		/// starts. The method returns without waiting for the connection.
		/// </summary>
		public void StartProcess()
		{
            if (m_rtDevice != null && m_rtDevice.DeviceConnection is InternalGSMConnection)
            {
                this.lblBtConnection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextConnectingInternalGSM;
            }
            else
            {
                this.lblBtConnection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextConnectingMobilePhone;
            }
            this.lblRtkSourceConn.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextConnectingDialUpService; 
            this.lblGnssPosition.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextAcquiringPosition;
            this.lblRtkCorrection.Text = ALRINOR.Zeno.SurveyEngines.Resource.StatusTextWaitingForRTKCorrections;

            Thread thProcess = new Thread(new ThreadStart(ConnectToRTKSource));
            thProcess.Start();
        }

        /// <summary>
        /// Only disconnects the device; the handlers and the timer stay as they are.
        /// </summary>
        public void StopProcess()
        {
            try
            {
                if (m_rtDevice != null)
                    m_rtDevice.Disconnect();
            }
            catch { ;}
        }

		/// <summary>
		/// Detaches handlers before hiding the icons, so a late notification doesn't repaint a box
		/// that was just reset.
		/// </summary>
		public void ResetStatus()
		{
            DetachStatusEvents();
            this.ResetStatusIcons();
		}

        /// <summary>
        /// The null checks let this run before SetObjects has set the device and phone, and errors
        /// while detaching are logged, not thrown.
        /// </summary>
        public void DetachStatusEvents()
        {
            // detach event
            try
            {
                // detach events if any...
                if (m_rtDevice != null)
                {
                    ((IRealtimeDeviceEvents)m_rtDevice).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;
                }
                if (m_mobilePhone != null)
                {
                    m_mobilePhone.OnConnectedToRTKSource -= m_evhOnConnectedToRtkSource;
                    m_mobilePhone.OnDeviceConnected -= m_evhOnRtDeviceConnected;
                }
            }
            catch (Exception exC)
            {
                AppUtilities.LogError(log, exC);
            }
        }
		#endregion

		#region delegate

		//declare delegates
		
		private delegate void DlgUpdateDialUpConnectionStatus( bool Success );
		/// <summary>
		/// Invoke needs concrete delegate instances, so there is one type per update method's
		/// signature.
		/// </summary>
		private delegate void DlgUpdateGNSSMessageReceivedStatus();
		private delegate void DlgUpdateRTKDeviceConnectionStatus( bool Success );
		private delegate void DlgUpdateRTKCorrectionsReceivedStatus( bool ReceivingCorrections);

		#endregion

		#region Windows Form Designer generated code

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
		/// Layout, texts and spinner frames come from the form's resources. Paint handlers are
		/// wired for all four boxes, but Resize only for the first.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DialUpConnectionStatusPage));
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPage
			// 
			this.pnlPage.BackColor = System.Drawing.Color.White;
			this.pnlPage.Controls.Add(this.circularProgressBar);
			this.pnlPage.Controls.Add(this.lblBtConnection);
			this.pnlPage.Controls.Add(this.pbxBtConnection);
			this.pnlPage.Controls.Add(this.lblRtkCorrection);
			this.pnlPage.Controls.Add(this.pbxRtkCorrection);
			this.pnlPage.Controls.Add(this.lblGnssPosition);
			this.pnlPage.Controls.Add(this.pbxGnssPosition);
			this.pnlPage.Controls.Add(this.lblRtkSourceConn);
			this.pnlPage.Controls.Add(this.pbxRtkSourceConn);
			this.pnlPage.Controls.Add(this.lblTitle);
			resources.ApplyResources(this.pnlPage, "pnlPage");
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
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// DialUpConnectionStatusPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DialUpConnectionStatusPage";
			this.pnlPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region members

		private System.ComponentModel.IContainer components ;	// required designer variable.
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage ;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblRtkSourceConn;
		private System.Windows.Forms.PictureBox pbxRtkSourceConn;
		private System.Windows.Forms.Label lblGnssPosition;
		private System.Windows.Forms.PictureBox pbxGnssPosition;
		private System.Windows.Forms.Label lblRtkCorrection;
		private System.Windows.Forms.PictureBox pbxRtkCorrection;
        private System.Windows.Forms.Label lblBtConnection;
        private System.Windows.Forms.PictureBox pbxBtConnection;
        private CircularProgressBar circularProgressBar;

		/// <summary>
		/// One logger for the class, named after the declaring type.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private object[] m_arrObjects = null;
		/// <summary>
		/// A due time of 75000 ms gives 75 seconds, counted from just before Connect, so it also
		/// covers the device and source connection steps.
		/// </summary>
		private int c_nTimerInterval = 75000 ;
		/// <summary>
		/// Set true at the start of each run and only cleared after that by a failed step, so one
		/// failure makes the whole run report false.
		/// </summary>
		private bool	m_bOverallSuccess;
        private bool m_bProcessSuccess;
        /// <summary>
        /// False after Activate and true once ConnectToRTKSource has run.
        /// </summary>
        private bool m_bDisconnectDevice;

        private MobilePhone m_mobilePhone;
        private IRealtimeDevice m_rtDevice = null;
		/// <summary>
		/// True only after a correction event with a positive length in the current run.
		/// </summary>
		private bool m_bReceivingCorrections;

        private IRealtimeProfile m_rtProfile = null;
        private System.Threading.Timer m_timer;
        private DialUpConnection m_dialUpConnection;
        private IGNSSPositioningSystem m_gnssPosSystem = null;

	    private ALRINOR.Zeno.GNSS.Realtime.MobilePhone.OnDeviceConnectedEventHandler m_evhOnRtDeviceConnected ;
	    private ALRINOR.Zeno.GNSS.Realtime.MobilePhone.OnConnectedToRTKSourceEventHandler m_evhOnConnectedToRtkSource;
	    private ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler m_evhOnCorrectionReceived ;

		/// <summary>
		/// Sized by the constructor and pbxBtConnection_Resize; its origin stays at zero since each
		/// box paints in its own coordinates.
		/// </summary>
		private Rectangle m_rectImgDestination = new Rectangle();
		private ImageAttributes m_imgAttributes = new ImageAttributes();


		#endregion
	}
}
