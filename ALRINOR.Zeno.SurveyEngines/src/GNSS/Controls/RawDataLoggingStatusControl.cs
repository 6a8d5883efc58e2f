/*
 * Shows a logging icon in a status-bar control while raw GNSS data logging is on. The constructor
 * takes the engine's General settings and subscribes to their activate and deactivate events,
 * which show or hide the icon directly. Assigning Device works out whether the icon should be
 * visible from the application type, the LogRawData flag and the device's capabilities. Every
 * change to the picture goes through ShowImage, and it is marshalled to the UI thread with Invoke
 * when needed. Exceptions in these paths are swallowed, and Dispose removes both event handlers
 * when disposing is true.
 */
using System;
using System.Windows.Forms;

namespace ALRINOR.Zeno.GNSS.Controls
{
    /// <summary>
    /// Status bar icon that is visible while raw data logging is active for a device that supports
    /// it.
    /// </summary>
    internal class RawDataLoggingStatusControl : System.Windows.Forms.UserControl, ISurveyStatusbarControl
    {
        /// <summary>
        /// Captured once in the constructor, and Dispose unsubscribes from this same instance, so
        /// it must not be reassigned while the handlers are attached.
        /// </summary>
        GNSSSettings.GeneralSettings m_GeneralSettings;
        /// <summary>
        /// Null whenever the assigned device does not implement IGNSSDevice.
        /// </summary>
        Devices.IGNSSDevice m_gnssDevice;

        /// <summary>
        /// Matches ShowImage's signature, so Invoke can pass it the single boolean in an object
        /// array.
        /// </summary>
        delegate void ShowImageEventHandler(bool bShow);
        ShowImageEventHandler m_evhShowImage;

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbxLoggingState;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The settings object's events hold references to this control, so without this a
                // disposed control would keep receiving activate and deactivate calls.
                m_GeneralSettings.OnActivateRawDataLogging -= new GNSSSettings.GeneralSettings.OnActivateRawDataLoggingEventHandler(OnActivateRawDataLogging);
                m_GeneralSettings.OnDeactivateRawDataLogging -= new GNSSSettings.GeneralSettings.OnDeactivateRawDataLoggingEventHandler(OnDeactivateRawDataLogging);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pbxLoggingState = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pbxLoggingState
            // 
            this.pbxLoggingState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbxLoggingState.Location = new System.Drawing.Point(0, 0);
            this.pbxLoggingState.Name = "pbxLoggingState";
            this.pbxLoggingState.Size = new System.Drawing.Size(46, 46);
            this.pbxLoggingState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // RawDataLoggingStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.pbxLoggingState);
            this.Name = "RawDataLoggingStatusControl";
            this.Size = new System.Drawing.Size(46, 46);
            this.ResumeLayout(false);
        }

        #endregion

        public RawDataLoggingStatusControl()
        {
            // Must run first, because the Device assignment below reaches ShowImage, which uses
            // pbxLoggingState.
            InitializeComponent();
            // Kept so that calls from other threads can marshal ShowImage onto the UI thread
            // through Invoke.
            m_evhShowImage = new ShowImageEventHandler(ShowImage);
            m_GeneralSettings = GNSSMeasurementEngine.Settings.General;
            m_GeneralSettings.OnActivateRawDataLogging += new GNSSSettings.GeneralSettings.OnActivateRawDataLoggingEventHandler(OnActivateRawDataLogging);
            m_GeneralSettings.OnDeactivateRawDataLogging += new GNSSSettings.GeneralSettings.OnDeactivateRawDataLoggingEventHandler(OnDeactivateRawDataLogging);
            // Goes through the property rather than the field so UpdateControl runs and the icon
            // reflects the current state as soon as the control is built.
            Device = GNSSMeasurementEngine.Device;

        }
        ~RawDataLoggingStatusControl()
        {
        }
        /// <summary>
        /// If setting the image throws, the exception is swallowed and the previous image stays.
        /// </summary>
        private void ShowImage(bool bShow)
        {
            try
            {
                if (bShow)
                    pbxLoggingState.Image = SurveyEngines.Resource.LoggingRawData;
                else
                    pbxLoggingState.Image = null;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Shows the icon without checking the application type or device capabilities, unlike
        /// UpdateControl.
        /// </summary>
        void OnActivateRawDataLogging()
        {
            try
            {
                // Settings events may be raised off the UI thread, and touching the PictureBox
                // there would fail.
                if (!InvokeRequired)
                    ShowImage(true);
                else
                    Invoke(m_evhShowImage, new object[] { true });
            }
            catch
            {
            }
        }

        void OnDeactivateRawDataLogging()
        {
            try
            {
                if (!InvokeRequired)
                    ShowImage(false);
                else
                    Invoke(m_evhShowImage, new object[] { false });
            }
            catch
            {
            }
        }

        /// <summary>
        /// For example, with LogRawData on and a device implementing IGNSSDataLoggingSystem, the
        /// icon is hidden anyway when the application type is RTK5.
        /// </summary>
        void UpdateControl()
        {
            try
            {
                // Shown only when the application is not RTK5, LogRawData is on, and the device
                // implements IGNSSDataLoggingSystem. A null device therefore hides it.
                bool bShowImg = (GNSSMeasurementEngine.ApplicationType != ProductType.RTK5) && 
                    m_GeneralSettings.LogRawData;
                if (! (m_gnssDevice is Devices.IGNSSDataLoggingSystem))
                    bShowImg= false;

                if (!InvokeRequired)
                    ShowImage(bShowImg);
                else
                    Invoke(m_evhShowImage, new object[] { bShowImg });
            }
            catch
            {
            }
        }

        #region ISurveyStatusbarControl
        public ISurveyDevice Device
        {
            get { return m_gnssDevice; }
            set
            {
                // A device that is not an IGNSSDevice becomes null, which hides the icon.
                m_gnssDevice = value as Devices.IGNSSDevice;
                // Runs on every assignment, even when the same device is assigned again.
                UpdateControl();
            }
        }
        #endregion
    }
}
