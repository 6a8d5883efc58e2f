/*
 * Shows a 46×46 picture of the realtime correction source in the status bar. The constructor
 * subscribes to the measurement engine's RTK connected and disconnected events, and both handlers
 * go through ShowState. While connected, ShowState picks an image from the current profile's type;
 * otherwise it clears the picture. Setting Device refreshes from the engine's current connection
 * state, so the picture is right even when no event has fired since the control was created.
 * Dispose removes the handlers again.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.GNSS.Controls
{
    /// <summary>
    /// Status bar control for the realtime (RTK) correction source: shows the source type of the current
    /// profile while it is connected, nothing otherwise.
    /// </summary>
    internal class RealtimeSourceControl : UserControl, ISurveyStatusbarControl
    {
        private readonly PictureBox pbxSource = new PictureBox();
        private Devices.IGNSSDevice m_gnssDevice;

        public RealtimeSourceControl()
        {
            pbxSource.Dock = DockStyle.Fill;
            pbxSource.SizeMode = PictureBoxSizeMode.StretchImage;
            BackColor = System.Drawing.Color.Gainsboro;
            Size = new System.Drawing.Size(46, 46);
            Controls.Add(pbxSource);
            // These subscriptions go through the engine type, not an instance, so they stay until
            // Dispose removes them.
            GNSSMeasurementEngine.OnRTKConnected += OnRTKConnected;
            GNSSMeasurementEngine.OnRTKDisconnected += OnRTKDisconnected;
        }

        protected override void Dispose(bool disposing)
        {
            GNSSMeasurementEngine.OnRTKConnected -= OnRTKConnected;
            GNSSMeasurementEngine.OnRTKDisconnected -= OnRTKDisconnected;
            base.Dispose(disposing);
        }

        private void ShowState(bool bConnected)
        {
            // When called from a thread other than the control's, BeginInvoke queues the same call
            // on the control's thread without blocking the caller, and this call returns.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(ShowState), bConnected);
                return;
            }
            System.Drawing.Bitmap img = null;
            // The profile is read only when connected, so a disconnect never looks up the profile
            // manager.
            IRealtimeProfile profile = bConnected ? GNSSMeasurementEngine.ProfileManager.CurrentProfile : null;
            if (profile != null)
            {
                switch (profile.Type)
                {
                    case RealtimeProfileType.Radio: img = SurveyEngines.Resource.Beacon; break;
                    case RealtimeProfileType.SBAS: img = SurveyEngines.Resource.SBAS; break;
                    case RealtimeProfileType.DialUp: img = SurveyEngines.Resource.DialUp; break;
                    // Every profile type other than the three listed falls back to the Internet
                    // image.
                    default: img = SurveyEngines.Resource.Internet; break;
                }
            }
            // img is still null when disconnected or when there is no current profile, which
            // clears the picture.
            pbxSource.Image = img;
        }

        private void OnRTKConnected() { ShowState(true); }

        private void OnRTKDisconnected() { ShowState(false); }

        public ISurveyDevice Device
        {
            get { return m_gnssDevice; }
            set
            {
                // A device that isn't an IGNSSDevice is stored as null, but the picture is
                // refreshed either way.
                m_gnssDevice = value as Devices.IGNSSDevice;
                ShowState(GNSSMeasurementEngine.IsRTKSourceConnected());
            }
        }
    }
}
