/*
 * Runs a wizard page that checks a radio RTK correction source in three steps: device connection,
 * GNSS position and correction data. Each step gets a tick or cross image, and an animated spinner
 * sits on the step in progress. SetObjects picks the realtime profile and its radio device.
 * Activate and StartProcess start a worker thread that subscribes to the radio's connected event
 * and the device's correction event, arms a one-shot 30 second timer and connects. The connected
 * handler fills in the first two steps, and the first non-empty correction chunk or the timer
 * expiry, whichever claims an interlocked flag first, fills in the third and raises
 * OnProcessCompleted. Control updates are marshalled to the UI thread with Invoke, and Deactivate
 * saves and registers the profile on Next, otherwise disconnects, then detaches the handlers.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;

using log4net;
using System.Reflection;

namespace ALRINOR.Zeno.Wizards.RadioWizard
{
    internal partial class RadioConnectionStatusPage : Form, IProcessStatusWizardPage
    {
        /// <summary>
        /// Logging handle
        /// </summary>
        private static ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The same object as m_rtDevice, cast to Radio in SetObjects so its connected event can be
        /// subscribed.
        /// </summary>
        private Radio                                                           m_radio;
        private Object[]                                                        m_arrObjects;
        /// <summary>
        /// Result of the step evaluated most recently; each indicator update overwrites it.
        /// </summary>
        private bool                                                            m_bProcessSuccess      = false;
        /// <summary>
        /// Set true at the start of each attempt and cleared by any failed step; this is the value
        /// passed to OnProcessCompleted.
        /// </summary>
        private bool                                                            m_bOverallSuccess      = false;
        /// <summary>
        /// False after Activate and true after any ConnectToRTKSource run, so a repeated
        /// StartProcess without Activate disconnects before reconnecting.
        /// </summary>
        private bool                                                            m_bDisconnectDevice    = false;
        private IRealtimeDevice                                                 m_rtDevice;
        private IRealtimeProfile                                                m_rtProfile;
        /// <summary>
        /// Reflects only the latest correction notification, and TimerTick shows it as the RTK
        /// result.
        /// </summary>
        private bool                                                            m_bReceivingCorrections = false;
        /// <summary>
        /// Per-box results that the paint handlers read, so a repaint redraws the stored outcome
        /// rather than the latest step's.
        /// </summary>
        private bool                                                            m_bDeviceConnectionSuccess = false;
        private bool                                                            m_bGnssPositionSuccess = false;
        private bool                                                            m_bRtkCorrectionSuccess = false;
        private bool                                                            m_bPaintSuccess = false;
        /// <summary>
        /// 0 while no completion has been claimed for the current attempt, 1 once TimerTick or the
        /// correction handler has claimed it; an int because Interlocked works on it.
        /// </summary>
        private int                                                             m_nCompletionReported = 0;
        private System.Threading.Timer                                          m_timer;
        /// <summary>
        /// Used as the due time only, with Timeout.Infinite as the period, so the timer fires once
        /// per attempt.
        /// </summary>
        private int                                                             c_nTimerInterval                = 30000; // 30 seconds = 30 x 1000 millisec
        private RadioConnection                                                 m_radioConnection;
        private IGNSSPositioningSystem                                          m_gnssPosSystem;
        private DateTime                                                        m_dtStartTime = DateTime.Now;
        /// <summary>
        /// Its origin stays at 0,0 and only its size is set, from pbxDeviceConnection, yet all
        /// three boxes draw into it.
        /// </summary>
        private Rectangle                                                       m_rectImgDestination = new Rectangle();
        private ImageAttributes                                                 m_imgAttributes = new ImageAttributes();
        /// <summary>
        /// The delegate instances are kept so the exact same handlers can later be removed with -=.
        /// </summary>
        private Radio.OnConnectedToDeviceEventHandler                           m_evhOnConnectedToDevice;
        private RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler       m_evhOnCorrectionReceived;

        /// <summary>
        /// Raised from the worker, timer or device thread, never marshalled here, so subscribers
        /// run off the UI thread; the argument is the overall success.
        /// </summary>
        public event ProcessStatusEvents.OnProcessCompletedEventHandler         OnProcessCompleted;

        public RadioConnectionStatusPage()
        {
            InitializeComponent();

            // ensure that IDialogCallback participants are initialized on the correct thread
            CreateHandle();

            // With equal low and high keys, only pixels of exactly the top-left colour become
            // transparent; if this fails, images draw without transparency.
            try
            {
                //Set TransparentColour to the colour of the top-left pixel
                Color TransparentColour = Resource.ProcessSuccess.GetPixel(0,0);
                m_imgAttributes.SetColorKey(TransparentColour, TransparentColour);  
            }
            catch
            { }
                                                                              
            m_rectImgDestination.Width = pbxDeviceConnection.Width;
            m_rectImgDestination.Height = pbxDeviceConnection.Height;

            // circular progressbar
            circularProgressBar.Size = pbxDeviceConnection.Size;
            // The spinner covers the first status box, which stays hidden until its result exists.
            circularProgressBar.Location = pbxDeviceConnection.Location;
            circularProgressBar.Start();

            // overall status
            TimerCallback TimerDelegate = new TimerCallback(TimerTick);
            // Created dormant; ConnectToRTKSource arms it for each attempt.
            m_timer = new System.Threading.Timer(TimerDelegate, null, Timeout.Infinite, Timeout.Infinite);

            m_evhOnCorrectionReceived = new RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler(Device_OnCorrectionDataReceived);
            m_evhOnConnectedToDevice  = new Radio.OnConnectedToDeviceEventHandler(m_radio_OnConnectedToDevice);

            // "as" gives null when the engine device is not a positioning system;
            // UpdateGNSSPositionIndicator then catches the NullReferenceException and fails the
            // position step.
            m_gnssPosSystem  = GNSSMeasurementEngine.Device as IGNSSPositioningSystem;
            m_bProcessSuccess = true;
            m_bOverallSuccess = true;
        }
        
        /// <summary>
        /// Runs on a thread-pool thread when 30 seconds pass without a claimed completion. Because
        /// Invoke is synchronous, the RTK indicator has already cleared m_bOverallSuccess before it
        /// is reported. Example: device connected and position acquired but no data in 30 seconds
        /// gives an RTK cross and OnProcessCompleted(false).
        /// </summary>
        private void TimerTick(object objState)
        {
            try
            {
                // Only the first of the timer and the correction handler reports completion.
                if (Interlocked.Exchange(ref m_nCompletionReported, 1) != 0)
                    return;

                // stop timer process;
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);

                // update status indicator
                if (!InvokeRequired)
                    UpdateRTKCorrectionsStatusIndicator(m_bReceivingCorrections);
                else
                    Invoke(new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator),
                            new object[] { m_bReceivingCorrections });

                // unsubscribe to correction received event
                ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;

                if (OnProcessCompleted != null)
                    OnProcessCompleted(m_bOverallSuccess);
            }
            catch (Exception exc)
            {
                // handling of Exceptions
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Scales the full success or failure bitmap into m_rectImgDestination with the colour key
        /// applied; drawing errors are swallowed and leave the box blank.
        /// </summary>
        private void DrawPictureBoxImage(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;

                // Each paint handler sets m_bPaintSuccess from the result stored for its own box,
                // so a later repaint of an earlier box still shows that box's result.
                Bitmap imgToDraw = (m_bPaintSuccess) ? Resource.ProcessSuccess
                                                             : Resource.ProcessFailed;
                
                g.DrawImage(imgToDraw, m_rectImgDestination,
                                   0, 0,
                                   imgToDraw.Width,
                                   imgToDraw.Height,
                                   GraphicsUnit.Pixel,
                                   m_imgAttributes);
            }
            catch (Exception)
            {
            }
        }

        private delegate void DlgUpdateRTKDeviceConnectionStatus(bool Success);
        /// <summary>
        /// Must run on the UI thread. On failure the label keeps its "connecting" text and only the
        /// cross shows; in both cases the box is shown, repainted at once and the spinner moves on
        /// to the GNSS box.
        /// </summary>
        private void UpdateRTKDeviceConnectionStatusIndicator(bool bSuccess)
        {
            try
            {
                m_bProcessSuccess = bSuccess;
                
                if (!bSuccess)
                    m_bOverallSuccess = false;
                else
                    lblDeviceConnection.Text = Resource.StatusTextRadioConnected;

                m_bDeviceConnectionSuccess = bSuccess;
                pbxDeviceConnection.Visible = true;
                // Refresh paints synchronously, so this box is drawn with the result just set
                // here.
                pbxDeviceConnection.Refresh();
                
                // move the circular progress to the GNSS position status
                circularProgressBar.Location = pbxGnssPosition.Location;
            }
            catch (Exception exc)
            {
                // handle exceptions
                AppUtilities.LogError(log, exc);
            }
        }

        private delegate void DlgUpdateGNSSMessageReceivedStatus();
        /// <summary>
        /// Success comes from the positioning system, not from any argument: every solution type
        /// other than T_Unknown passes, and any exception reading it counts as failure.
        /// </summary>
        private void UpdateGNSSPositionIndicator()
        {
            try
            {
                try
                {
                    // check the GNSS Position Type
                    m_bProcessSuccess = (m_gnssPosSystem.PositionType == GNSSSolutionType.T_Unknown) ? false : true;

                    if (!m_bProcessSuccess)
                        log.Debug("Position is unknown");
                }
                catch
                {
                    m_bProcessSuccess = false;
                }

                if (!m_bProcessSuccess)
                    m_bOverallSuccess = false;
                else
                    lblGnssPosition.Text = Resource.StatusTextPositionAcquired;
                
                m_bGnssPositionSuccess = m_bProcessSuccess;
                pbxGnssPosition.Visible = true;
                pbxGnssPosition.Refresh();

                // move the circular progress to the RTK Correction status
                circularProgressBar.Location = pbxRtkCorrection.Location;
            }
            catch (Exception exc)
            {
                // handle exceptions
                AppUtilities.LogError(log, exc);
            }
        }

        private delegate void DlgUpdateRTKCorrectionsReceivedStatus(bool ReceivingCorrections);
        /// <summary>
        /// Last step of the sequence, so after showing its box it hides the spinner and no step
        /// stays animated.
        /// </summary>
        private void UpdateRTKCorrectionsStatusIndicator(bool bSuccess)
        {
            try
            {
                m_bProcessSuccess = bSuccess;
                
                // if receiving corrections, no action needed, m_bOverallSuccess already true
                if (!m_bProcessSuccess)
                    m_bOverallSuccess = false;
                else
                    lblRtkCorrection.Text = Resource.StatusTextReceivingRTKCorrections;

                // set status indicator                
                m_bRtkCorrectionSuccess = m_bProcessSuccess;
                pbxRtkCorrection.Visible = true;
                pbxRtkCorrection.Refresh();
                circularProgressBar.Visible = false;

            }
            catch (Exception exc)
            {
                // handle exceptions
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Puts the spinner back on the first box and hides all three result boxes; label texts are
        /// left as they are, and StartProcess sets them again.
        /// </summary>
        private void ResetStatusIcons()
        {
            try
            {
                circularProgressBar.Visible = true;
                circularProgressBar.Location = pbxDeviceConnection.Location;
                pbxDeviceConnection.Visible = false;
                pbxGnssPosition.Visible = false;
                pbxRtkCorrection.Visible = false;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks all three steps in page order at once, for when connecting throws; the GNSS step
        /// still reads the positioning system rather than using bSuccess.
        /// </summary>
        private void UpdateStatusIndicator(bool bSuccess)
        {
            if (InvokeRequired)
            {
                Invoke(new DlgUpdateRTKDeviceConnectionStatus(UpdateRTKDeviceConnectionStatusIndicator),
                       new object[] {bSuccess});
                Invoke(new DlgUpdateGNSSMessageReceivedStatus(UpdateGNSSPositionIndicator), new object[] {});
                Invoke(new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator),
                       new object[] {bSuccess});
            }
            else
            {
                UpdateRTKDeviceConnectionStatusIndicator(bSuccess);
                UpdateGNSSPositionIndicator();
                UpdateRTKCorrectionsStatusIndicator(bSuccess);
            }
        }

        /// <summary>
        /// Runs on the worker thread started by StartProcess. Handlers are attached and the timer
        /// armed before Connect, so events raised during Connect reach this page.
        /// </summary>
        private void ConnectToRTKSource()
        {
            try
            {
                // Only a run after the first one since Activate disconnects first.
                if (m_bDisconnectDevice)
                    m_rtDevice.Disconnect();

                m_radio.OnConnectedToDevice += m_evhOnConnectedToDevice;

                // attach correction eventhandler
                ((IRealtimeDeviceEvents)m_rtDevice).OnCorrectionDataReceived += m_evhOnCorrectionReceived;
                
                // start timer
                m_timer.Change(c_nTimerInterval,Timeout.Infinite);

                // Flags are reset here because earlier attempts on this page may have changed
                // them.
                m_bOverallSuccess = true;
                m_bProcessSuccess = true;
                m_bReceivingCorrections = false;
                m_nCompletionReported = 0;

                // connect to radio
                m_rtDevice.Connect();
                
            }
            catch (Exception)
            {
                // Any exception from disconnecting, subscribing or connecting ends the attempt
                // here. All steps are marked failed and false is reported directly, without
                // claiming m_nCompletionReported. For example, if SetObjects found no profile,
                // subscribing to the null m_radio throws and lands here.
                m_bOverallSuccess = false;

                // kill timer
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                // update all status indicator
                UpdateStatusIndicator(false);

                if (OnProcessCompleted != null)
                    OnProcessCompleted(false);
            }
            finally
            {
                // Runs after success or failure, so only the first run after Activate skips the
                // disconnect.
                m_bDisconnectDevice = true;
            }
        }

        /// <summary>
        /// Called by the device for each correction chunk, on the device's thread. A 0-length chunk
        /// does nothing. A 120-byte chunk claims completion, unsubscribes, stops the timer, shows a
        /// tick and reports m_bOverallSuccess, which is still false if an earlier step failed.
        /// </summary>
        private void Device_OnCorrectionDataReceived(byte[] Data, int DataLength)
        {
            bool bCompleted = false;
            try
            {
                // Any non-empty chunk counts as success. An empty notification leaves the
                // subscription and timer running and reports nothing.
                m_bReceivingCorrections = DataLength > 0;


                // CompareExchange claims only while the flag is 0, so a chunk that arrives after
                // TimerTick has reported changes nothing on screen.
                if (m_bReceivingCorrections && Interlocked.CompareExchange(ref m_nCompletionReported, 1, 0) == 0)
                {
                    bCompleted = true;

                    // unsubscribe correction received event
                    ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;

                    // stop timer process;
                    m_timer.Change(Timeout.Infinite,Timeout.Infinite);

                    // update status indicator
                    if (!InvokeRequired)
                        UpdateRTKCorrectionsStatusIndicator(m_bReceivingCorrections);
                    else
                        Invoke(new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator),
                                new object[] {m_bReceivingCorrections});
                }
            }
            catch
            {
            }
            finally
            {
                // Completion is reported once per attempt, and only by the notification that
                // confirmed corrections before TimerTick reported.
                if (bCompleted && OnProcessCompleted != null)
                    OnProcessCompleted(m_bOverallSuccess);
            }
        }

        /// <summary>
        /// Raised by the radio after its connect attempt. It fills in the device and GNSS steps
        /// half a second apart, and in the non-Invoke branch the pause blocks the calling thread.
        /// On failure it ends the attempt itself; on success the timer or correction handler ends
        /// it.
        /// </summary>
        private void m_radio_OnConnectedToDevice(bool Success)
        {
            if (!InvokeRequired)
            {
                UpdateRTKDeviceConnectionStatusIndicator(Success);
                Thread.Sleep(500); // simulate reading data
                UpdateGNSSPositionIndicator();
            }
            else
            {
                Invoke(new DlgUpdateRTKDeviceConnectionStatus(UpdateRTKDeviceConnectionStatusIndicator),
                   new object[] {Success});
                Thread.Sleep(500); // simulate reading data
                Invoke(new DlgUpdateGNSSMessageReceivedStatus(UpdateGNSSPositionIndicator));
            }

            // This path marks the RTK step failed and reports false without touching
            // m_nCompletionReported.
            if (!Success)
            {
                // unsubscribe to correction received event
                ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;

                // stop timer process;
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);

                // update status indicator
                if (!InvokeRequired)
                    UpdateRTKCorrectionsStatusIndicator(false);
                else
                    Invoke(new DlgUpdateRTKCorrectionsReceivedStatus(UpdateRTKCorrectionsStatusIndicator),
                            new object[] { false});
                
                // connection to device failed, simulate process completion
                if (OnProcessCompleted != null)
                    OnProcessCompleted(false);
                
            }
        }

        /// <summary>
        /// Each paint handler loads its own box's stored result into the shared m_bPaintSuccess
        /// just before drawing; paints run on the UI thread, one at a time.
        /// </summary>
        private void pbxDeviceConnection_Paint(object sender, PaintEventArgs e)
        {
            m_bPaintSuccess = m_bDeviceConnectionSuccess;
            DrawPictureBoxImage(e);
        }
        private void pbxGnssPosition_Paint(object sender, PaintEventArgs e)
        {
            m_bPaintSuccess = m_bGnssPositionSuccess;
            DrawPictureBoxImage(e);
        }
        private void pbxRtkCorrection_Paint(object sender, PaintEventArgs e)
        {
            m_bPaintSuccess = m_bRtkCorrectionSuccess;
            DrawPictureBoxImage(e);
        }

        /// <summary>
        /// Only this box's size drives the shared destination rectangle and the spinner size.
        /// </summary>
        private void pbxDeviceConnection_Resize(object sender, EventArgs e)
        {
            m_rectImgDestination.Width = pbxDeviceConnection.Width;
            m_rectImgDestination.Height = pbxDeviceConnection.Height;

            // circular progressbar
            circularProgressBar.Size = pbxDeviceConnection.Size;
        }

        #region IWizardDialog Members

        /// <summary>
        /// The page hosts no nested wizard, which HasWizard also reports.
        /// </summary>
        public IWizard Wizard
        {
            get
            { return null; }
        }

        /// <summary>
        /// Return the panel Handle so that the Wizard can bring it to front
        /// </summary>
        public IntPtr WindowHandle
        {
            get
            { return pnlPage.Handle; }
        }

        /// <summary>
        /// Dialog's parent container
        /// </summary>
        public Control Parent
        {
            // Reparents only the panel, so every status control moves into the wizard's container
            // while the form itself stays where it is.
            set
            { pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return false;
        }

        /// <summary>
        /// Takes the first IRealtimeProfile found. Its device must be a Radio and its source
        /// connection a RadioConnection; otherwise the cast throws, the exception is swallowed and
        /// later fields stay unset. With no profile, all fields stay null.
        /// </summary>
        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;

            try
            {
                foreach (object obj in m_arrObjects)
                {
                    if (obj is IRealtimeProfile)
                    {
                        m_rtProfile = (IRealtimeProfile)obj;
                        
                        // get generic device
                        m_rtDevice      = m_rtProfile.Device;
                        m_radio         = (Radio)m_rtDevice;
                        m_radioConnection   = (RadioConnection)m_rtProfile.Device.SourceConnection;
                    
                        break;
                    }
                } // foreach
            } // try
            catch (Exception)
            {}
        }

        /// <summary>
        /// Clearing the flag lets the first attempt connect without disconnecting first.
        /// </summary>
        public void Activate()
        {
            m_bDisconnectDevice = false;
            StartProcess();
        }

        /// <summary>
        /// On Next it saves the profile, logging save errors and continuing, adds it at index 0
        /// when its ID is not yet in the manager, and makes it current. Any other navigation
        /// disconnects the device. Handlers are detached either way, and the method always returns
        /// true.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            try
            {
                if (eType == PageNavigationType.Next)
                {
                    // save profile
                    try
                    {
                        m_rtProfile.Save();
                    }
                    catch (Exception exc)
                    {
                        // handle exceptions
                        AppUtilities.LogError(log, exc);
                    }

                    //Query the profile - Save it to the profile manager
                    RealtimeProfileManager profileManager = GNSSMeasurementEngine.ProfileManager;

                    if (profileManager.QueryProfile(m_rtProfile.ID) == null)
                        profileManager.InsertProfile(0, m_rtProfile);

                    // set the new profile as current
                    profileManager.CurrentProfile = m_rtProfile;
                }
                else
                {
                    // disconnect device
                    m_rtDevice.Disconnect();
                }
            }
            catch (Exception exc)
            {
                // handle exceptions
                AppUtilities.LogError(log, exc);
            }
            finally
            {
                DetachStatusEvents();
            }

            return true;
        }

        #endregion

        #region IProcessStatusWizardPage Members

        /// <summary>
        /// Sets the waiting texts on the calling thread, then returns at once; each call starts a
        /// new thread, which by default is a foreground thread.
        /// </summary>
        public void StartProcess()
        {
            lblDeviceConnection.Text = Resource.StatusTextConnectingRadio;
            lblGnssPosition.Text = Resource.StatusTextAcquiringPosition;
            lblRtkCorrection.Text = Resource.StatusTextWaitingForRTKCorrections;

            System.Threading.Thread t = new System.Threading.Thread(ConnectToRTKSource);
            t.Start();
        }

        /// <summary>
        /// Disconnects the device when one was found, ignoring any error.
        /// </summary>
        public void StopProcess()
        {
            try
            {
                if (m_rtDevice != null)
                    m_rtDevice.Disconnect();
            }
            catch
            {}
        }

        /// <summary>
        /// Handlers are detached before the icons reset, so later device events stop updating boxes
        /// once they are hidden.
        /// </summary>
        public void ResetStatus()
        {
            DetachStatusEvents();
            ResetStatusIcons();
        }

        /// <summary>
        /// Removes both cached handlers; the null checks cover a page whose SetObjects found no
        /// profile. It is called from Deactivate and ResetStatus.
        /// </summary>
        public void DetachStatusEvents()
        {
            try
            {
                if (m_radio != null)
                    m_radio.OnConnectedToDevice -= m_evhOnConnectedToDevice;

                if (m_rtDevice != null)
                    ((IRealtimeDeviceEvents)m_rtDevice).OnCorrectionDataReceived -= m_evhOnCorrectionReceived;
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        #endregion

    }
}
