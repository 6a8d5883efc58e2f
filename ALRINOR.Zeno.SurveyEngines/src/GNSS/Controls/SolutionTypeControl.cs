/*
 * Shows the GNSS solution type of the measurement engine's device as a stretched 46x46 picture, or
 * a solid red image while a quality-gates limits-exceeded state is set. Setting Device
 * unsubscribes from the previous device, caches the new device and its positioning-system view,
 * subscribes to whichever connection, position-type and limits-exceeded events it offers, and
 * draws the current state. Every event handler ends in UpdatePositionType, going through Invoke
 * when raised off the UI thread. The handlers share m_bLimitsExceeded, which overrides the
 * solution-type picture until it is cleared by the inspector or by a disconnect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALRINOR.Zeno;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.SurveyEngines;
using log4net;
using System.Reflection;

namespace ALRINOR.Zeno.GNSS.Controls
{
    internal class SolutionTypeControl : UserControl, ISurveyStatusbarControl
    {

        #region Logging
        private static readonly ILog log =
      LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Fields
        /// <summary>
        /// Lets Control.Invoke run UpdatePositionType on the UI thread; the instance is created
        /// only in the Device setter, and only when the device is a positioning system.
        /// </summary>
        private delegate void UpdatePositionTypeEventHandler(GNSSSolutionType ePosType);
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picBox;
        /// <summary>
        /// While true, UpdatePositionType paints red whatever the solution type;
        /// OnLimitsExceededStateChanged sets it and OnDeviceDisconnected clears it.
        /// </summary>
        private bool m_bLimitsExceeded;
        private IGNSSDevice m_gnssDevice = null;
        /// <summary>
        /// These event views are kept so DetachDeviceEvents unsubscribes from the same objects the
        /// handlers were added to.
        /// </summary>
        private IGNSSDeviceEvents m_gnssDevEvents = null;
        private IGNSSPositioningSystem m_gnssPosSystem = null;
        private IQualityGatesInspectorEvents m_QualityGatesInspectorEvents = null;
        private IGNSSPositioningSystemEvents m_gnssPosSystemEvents = null;

        /// <summary>
        /// Handler delegates are created once and reused, so the removals in DetachDeviceEvents
        /// name the same instances that were added.
        /// </summary>
        private UpdatePositionTypeEventHandler m_evhUpdatePositionType = null;
        private GNSSDeviceEvents.OnConnectedEventHandler m_evhOnDeviceConnected = null;
        private GNSSDeviceEvents.OnDisconnectedEventHandler m_evhOnDeviceDisconnected = null;
        private GNSSPositioningSystemEvents.OnPositionTypeChangedEventHandler m_evhPositionTypeChanged = null;
        private QualityGatesInspectorEvents.OnLimitsExceededStateMessageEventHandler m_evhLimitsExceededStateChanged = null;
        #endregion

        #region Constructor / Destructor

        public SolutionTypeControl()
        {
            try
            {
                InitializeComponent();
                // Assigning Device runs its setter, which subscribes to events and draws the
                // initial picture; a failure is logged so the control is still constructed.
                Device = GNSSMeasurementEngine.Device;
            }
            catch (Exception exc)
            {
                log.Error(exc);
            }
        }

        ~SolutionTypeControl()
        {
            DetachDeviceEvents();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing first stops device events from reaching a control being disposed.
                DetachDeviceEvents();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBox.Location = new System.Drawing.Point(0, 0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(46, 46);
            this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // SolutionTypeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.picBox);
            this.Name = "SolutionTypeControl";
            this.Size = new System.Drawing.Size(46, 46);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion



        #region Methods
        /// <summary>
        /// Chooses the picture: limits exceeded gives red; otherwise a missing or unconnected
        /// device forces NotAvailable, which clears the image. For example, a connected device
        /// reporting Phase shows PhaseSolution, while the same report after a disconnect shows
        /// nothing.
        /// </summary>
        private void UpdatePositionType ( GNSSSolutionType ePosType )
        {
            try
            {

                if (m_bLimitsExceeded)
                {
                    // The red bitmap is built at the picture box's current size on every call.
                    Bitmap imgBitmap = new Bitmap(picBox.Width, picBox.Height);
                    Graphics gr = Graphics.FromImage(imgBitmap);
                    gr.Clear(System.Drawing.Color.Red);
                    picBox.Image = imgBitmap;
                }
                else
                {
                    // The connection check makes a stale solution type from a dropped device show
                    // as empty.
                    if (m_gnssDevice == null || !m_gnssDevice.IsConnected())
                        ePosType = GNSSSolutionType.NotAvailable;

                    switch (ePosType)
                    {
                        case (GNSSSolutionType.NotAvailable):
                            picBox.Image = null;
                            break;
                        case (GNSSSolutionType.Navigated):
                            picBox.Image = Resource.NavigatedSolution;
                            break;
                        case (GNSSSolutionType.Autonomous):
                        case (GNSSSolutionType.L1SBAS):
                            picBox.Image = Resource.CodeSolution;
                            break;
                        case (GNSSSolutionType.Phase):
                            picBox.Image = Resource.PhaseSolution;
                            break;
                        // Any unlisted type returns early, keeping the previous image and skipping
                        // Invalidate.
                        default:
                            return;
                    }
                }

                Invalidate();
            }
            catch (Exception exc)
            {
                log.Error(exc);
            }
        }

        private void OnDeviceConnected()
        {
            try
                {
                    // On the UI thread the update runs directly; otherwise Invoke waits for the UI
                    // thread to run it. Either way the type is read from the positioning system,
                    // not from the event.
                    if (InvokeRequired == false)
                        UpdatePositionType(m_gnssPosSystem.PositionType);
                    else
                        Invoke(m_evhUpdatePositionType, new object[] { m_gnssPosSystem.PositionType });
                }
            catch (Exception exc)
            {
                log.Error(exc);
            }
        }

        private void OnDeviceDisconnected()
        {
            try
            {
                // Cleared before redrawing so a later connection starts with the solution-type
                // picture instead of red.
                m_bLimitsExceeded = false;
                if (InvokeRequired == false)
                    UpdatePositionType(GNSSSolutionType.NotAvailable);
                else
                    Invoke(m_evhUpdatePositionType, new object[] { GNSSSolutionType.NotAvailable });
            }
            catch (Exception exc)
            {
                log.Error(exc);
            }
        }

        private void OnPositionTypeChanged(GNSSSolutionType PositionType)
        {
            try
            {
                // On the UI thread the system's current PositionType is drawn, while the Invoke
                // path passes the event's argument.
                if (InvokeRequired == false)
                    UpdatePositionType(m_gnssPosSystem.PositionType);
                else
                    Invoke(m_evhUpdatePositionType, new object[] { PositionType });
            }
            catch (Exception exc)
            {
                log.Error(exc);
            }
        }

        private void OnLimitsExceededStateChanged(bool bLimitsExceeded)
        {
            try
            {
                // Stored before the redraw so UpdatePositionType sees the new state; the type
                // itself is re-read from the positioning system.
                m_bLimitsExceeded = bLimitsExceeded;

                if (InvokeRequired == false)
                    UpdatePositionType(m_gnssPosSystem.PositionType);
                else
                    Invoke(m_evhUpdatePositionType, new object[] { m_gnssPosSystem.PositionType });
            }
            catch (Exception exc)
            {
                log.Error(exc);
            }
        }

        /// <summary>
        /// Draws only when the device is a positioning system; otherwise the picture is left as it
        /// is.
        /// </summary>
        private void UpdateControl()
        {
            if (m_gnssPosSystem != null)
                UpdatePositionType(m_gnssPosSystem.PositionType);
        }

        /// <summary>
        /// Each event interface is tested separately on the device, so a device can offer any
        /// subset; limits-exceeded events come from its quality-gates inspector object. Each view
        /// field is overwritten here, null when absent, so DetachDeviceEvents skips what was not
        /// subscribed.
        /// </summary>
        private void AttachDeviceEvents()
        {
            m_gnssDevEvents = m_gnssDevice as IGNSSDeviceEvents;
            if (m_gnssDevEvents != null)
            {
                if (m_evhOnDeviceConnected == null)
                    m_evhOnDeviceConnected = new GNSSDeviceEvents.OnConnectedEventHandler(OnDeviceConnected);
                if (m_evhOnDeviceDisconnected == null)
                    m_evhOnDeviceDisconnected = new GNSSDeviceEvents.OnDisconnectedEventHandler(OnDeviceDisconnected);

                m_gnssDevEvents.OnConnected += m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected += m_evhOnDeviceDisconnected;
            }

            m_gnssPosSystemEvents = m_gnssDevice as IGNSSPositioningSystemEvents;
            if (m_gnssPosSystemEvents != null)
            {
                if (m_evhPositionTypeChanged == null)
                    m_evhPositionTypeChanged = new GNSSPositioningSystemEvents.OnPositionTypeChangedEventHandler(OnPositionTypeChanged);
                m_gnssPosSystemEvents.OnPositionTypeChanged += m_evhPositionTypeChanged;
            }

            IInspectQualityGates qualityGatesInsp = m_gnssDevice as IInspectQualityGates;
            if (qualityGatesInsp != null)
            {
                m_QualityGatesInspectorEvents = qualityGatesInsp.QualityGatesInspector as IQualityGatesInspectorEvents;
                if (m_QualityGatesInspectorEvents != null)
                {
                    if (m_evhLimitsExceededStateChanged == null)
                        m_evhLimitsExceededStateChanged = new QualityGatesInspectorEvents.OnLimitsExceededStateMessageEventHandler(OnLimitsExceededStateChanged);
                    m_QualityGatesInspectorEvents.OnLimitsExceededStateChanged += m_evhLimitsExceededStateChanged;
                }
            }
        }

        /// <summary>
        /// Removes handlers only from views stored by the last AttachDeviceEvents; the fields are
        /// left set afterwards.
        /// </summary>
        private void DetachDeviceEvents()
        {
            if (m_gnssDevEvents != null)
            {
                m_gnssDevEvents.OnConnected -= m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected -= m_evhOnDeviceDisconnected;
            }

            if (m_gnssPosSystemEvents != null)
            {
                m_gnssPosSystemEvents.OnPositionTypeChanged -= m_evhPositionTypeChanged;
            }

            if (m_QualityGatesInspectorEvents != null)
            {
                m_QualityGatesInspectorEvents.OnLimitsExceededStateChanged -= m_evhLimitsExceededStateChanged;
            }
        }



        #endregion

        #region Properties
        /// <summary>
        /// Getter returns null when the assigned value was not an IGNSSDevice.
        /// </summary>
        public ISurveyDevice Device
        {
            set
            {
                try
                {
                    // Detaching must come before the fields are overwritten, or the old device
                    // would keep calling into this control.
                    DetachDeviceEvents();
                    // A value that is not an IGNSSDevice leaves every view null, so nothing is
                    // subscribed and UpdateControl draws nothing.
                    m_gnssDevice = value as IGNSSDevice;
                    m_gnssPosSystem = m_gnssDevice as IGNSSPositioningSystem;
                    if (m_gnssPosSystem != null &&
                        m_evhUpdatePositionType == null)
                        m_evhUpdatePositionType = new UpdatePositionTypeEventHandler(UpdatePositionType);

                    log.Debug("Attaching survey device events to 'SolutionTypeControl");
                    AttachDeviceEvents();
                    UpdateControl();
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
            }
            get
            {
                return m_gnssDevice;
            }
        }

        #endregion
    }
}
