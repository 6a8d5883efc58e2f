/*
 * A status-bar control that splits itself into two half-height picture boxes: the top one shows
 * the total number of tracked satellites and the bottom one shows one satellite system's letter
 * and count, cycling through systems when the device supports more than one. Setting Device
 * subscribes to the device's connect, disconnect and tracked-satellites-changed events. Those
 * events can arrive off the UI thread, so they are marshalled with Invoke through cached delegates
 * before touching the picture boxes. On connect, a queue of supported systems is built and, when
 * it holds more than one entry, a 2000 ms timer rotates it and repaints the bottom box. A resize
 * sets a flag so the next top-box paint recomputes the font that both paint handlers share.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.SystemUtilities;

using mscorlib = System;

namespace ALRINOR.Zeno.GNSS.Controls
{
    internal partial class NumUsedSatellitesStatusControl : UserControl, ALRINOR.Zeno.ISurveyStatusbarControl
    {
        #region class members
        /// <summary>
        /// One logger for the declaring type, used by every catch block that logs.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Signatures used to marshal the update methods onto the UI thread through Control.Invoke.
        /// </summary>
        private delegate void UpdateNumSatellitesPerSystemEventHandler();
        private delegate void UpdateTotalNumberOfSatellitesEventHandler(GNSSSystem gnssSystem, int nNumSatellites);
        /// <summary>
        /// Timer period in milliseconds between switches of the system shown in the bottom box.
        /// </summary>
        private const int m_nInterval = 2000;
        /// <summary>
        /// Set by the control's resize handler and cleared by the top-box paint handler after it
        /// has rebuilt m_fntTextFont.
        /// </summary>
        private bool m_bResized = false;         // Refresh of the text
        /// <summary>
        /// Read once in the constructor; when true, one point is added to the computed font size.
        /// </summary>
        private bool m_bIsSysBigFont;
        /// <summary>
        /// X position of the system letter in the bottom box, and the right margin for the numbers
        /// once either picture box has been resized.
        /// </summary>
        private const int c_nHorizontalOffset = 3;   // Text align right side by offset
        /// <summary>
        /// Right margin in pixels of the number text; starts at 5 and becomes c_nHorizontalOffset
        /// after the first picture-box resize.
        /// </summary>
        private int m_nNrTextHorizontalOffset = 5;
        private const int c_nNrTextFontSizeFactor = 0;
        private const string c_strFontName = "Arial";
        /// <summary>
        /// Drawn in place of a count of zero or less.
        /// </summary>
        private const string c_strNoSatelliteFound = "-";
        private const float c_fHoriOffsetFactor = 0.15151516f;
        
        /// <summary>
        /// Round-robin list of supported systems: each timer tick moves the front entry to the back
        /// and makes it current.
        /// </summary>
        private Queue<GNSSSystem> m_qGnssSystems = new Queue<GNSSSystem>();
        /// <summary>
        /// Latest count per system, written by UpdateTotalNumberOfSatellites and cleared on
        /// disconnect; the bottom box draws nothing for a system that has no entry.
        /// </summary>
        private Dictionary<GNSSSystem, int> m_dictGnssSys2Num = new Dictionary<GNSSSystem, int>();
        /// <summary>
        /// Shown in the top box; always queried from the device with GNSSSystem.all, not taken from
        /// event arguments.
        /// </summary>
        private int m_nNrTotalSatellites = 0;                       // Total number of satellites
        private GNSSSystem m_eCurrentGnssSys;
        /// <summary>
        /// Shared by both paint handlers.
        /// </summary>
        private SolidBrush m_sbrTextBrush = new SolidBrush(Color.White);
        /// <summary>
        /// Placeholder 4 pt font that is replaced on the first top-box paint after a resize.
        /// </summary>
        private Font m_fntTextFont = new Font(c_strFontName, 4, FontStyle.Bold);
        /// <summary>
        /// Created stopped; started on connect when several systems are queued and stopped on
        /// disconnect or on a failed tick.
        /// </summary>
        private System.Threading.Timer m_timer;
        /// <summary>
        /// False only when exactly one system is queued; then no timer runs, so
        /// UpdateTotalNumberOfSatellites repaints the bottom box itself.
        /// </summary>
        private bool m_bIsMoreSatSysSupported;
        
        // cable or bluetooth connection
        private bool m_bIsDevConnected;
        
        /// <summary>
        /// Both Invoke delegates are created in the Device setter, and only when the device also
        /// implements IGNSSSatelliteInfoSystem.
        /// </summary>
        private UpdateNumSatellitesPerSystemEventHandler m_evhUpdateNumSatPerSystem;
        private UpdateTotalNumberOfSatellitesEventHandler m_evhUpdateTotalNrSatellites;

        private ALRINOR.Zeno.GNSS.Devices.IGNSSDevice m_gnssDevice;
        private ALRINOR.Zeno.GNSS.Devices.IGNSSDeviceEvents m_gnssDevEvents;
        private ALRINOR.Zeno.GNSS.Devices.IGNSSSatelliteInfoSystemEvents m_gnssSatelliteInfoSysEvents;
        private ALRINOR.Zeno.GNSS.Devices.IGNSSSatelliteInfoSystem m_gnssSatelliteInfoSys;
        
        /// <summary>
        /// Handler instances are kept so DetachDeviceEvents can remove the same delegates it added.
        /// </summary>
        private ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents.OnConnectedEventHandler m_evhOnDeviceConnected;
        private ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents.OnDisconnectedEventHandler m_evhOnDeviceDisconnected;
        private ALRINOR.Zeno.GNSS.Devices.GNSSSatelliteInfoSystemEvents.OnTrackedSatellitesChangedEventHandler m_evhTrackedSatChanged;
        #endregion
        
        #region constructor,destructor
        public NumUsedSatellitesStatusControl()
        {
            // Runs outside the try so the picture boxes exist even if device setup fails.
            InitializeComponent();

            try
            {
                m_bIsSysBigFont = AppUtilities.IsSystemSetToBigFont;
                // Due time Infinite keeps the timer from firing until OnDeviceConnected starts it.
                m_timer = new System.Threading.Timer(m_timer_Tick, null, Timeout.Infinite, m_nInterval);

                pbxTotalSatellites.Image = ALRINOR.Zeno.SurveyEngines.Resource.NumTotalSatellites;
                pbxNumPerSatSystem.Image = ALRINOR.Zeno.SurveyEngines.Resource.NumSatellites;

                // Binds to the engine's current device and subscribes to its events; a failure is
                // only logged, leaving the control without a device.
                this.Device = GNSSMeasurementEngine.Device;
            }
            catch (mscorlib.Exception mex)
            {
                log.Error(mex);
            }
        }

        /// <summary>
        /// Detaches from device events in case the control is finalized without Dispose, so the
        /// device does not keep calling into it.
        /// </summary>
        ~NumUsedSatellitesStatusControl()
        {
            this.DetachDeviceEvents();
        }

        /// <summary>
        /// Maps a system to its one-letter label, with "∑" for all systems; any value not listed
        /// yields an empty string.
        /// </summary>
        private String GetSatelliteSystemShortString(GNSSSystem gnssSystem)
        {
            string strSystem = "";
            switch (gnssSystem)
            {
                case GNSSSystem.all:
                    {
                        strSystem = "∑";
                    }
                    break;
                case GNSSSystem.gps:
                    {
                        strSystem = "G";
                    }
                    break;
                case GNSSSystem.glonass:
                    {
                        strSystem = "R";
                    }
                    break;
                case GNSSSystem.galileo:
                    {
                        strSystem = "E";
                    }
                    break;
                case GNSSSystem.compass:
                    {
                        strSystem = "C";
                    }
                    break;
                case GNSSSystem.unknown:
                    {
                        strSystem = "U";
                    }
                    break;
            }

            return strSystem;
        }

        /// <summary>
        /// Runs on a thread-pool thread. With queue [gps, glonass, galileo], the first tick makes
        /// gps current and leaves [glonass, galileo, gps]; the next tick makes glonass current.
        /// </summary>
        void m_timer_Tick(Object stateInfo)
        {
            try
            {
                m_eCurrentGnssSys = m_qGnssSystems.Dequeue();
                m_qGnssSystems.Enqueue(m_eCurrentGnssSys);

                if (!this.InvokeRequired)
                {
                    this.UpdateNumSatellitesPerSystem();
                }
                else
                {
                    // Invoke blocks this timer thread until the UI thread has handled the update.
                    this.Invoke(m_evhUpdateNumSatPerSystem);
                }
            }
            catch (mscorlib.Exception mex)
            {
                // An empty queue makes Dequeue throw InvalidOperationException; the timer is then
                // stopped so the error does not repeat every interval.
                log.Error(mex);
                m_timer.Change(Timeout.Infinite, m_nInterval);
            }
        }

        /// <summary>
        /// Get optimal font size of UserControl
        /// </summary>
        private float GetOptimalFontSize(SizeF szfSizeLimit)
        {
            // Starts from the smaller side of the area as a point size and steps down one point
            // until a bold "G" fits, then subtracts one more. For a 46x23 box, if "G" first fits
            // at 14 the result is 13; if nothing fits, the loop ends and zero or less is returned.
            float fGuessFontSize = ((szfSizeLimit.Height < szfSizeLimit.Width)?szfSizeLimit.Height:szfSizeLimit.Width);

            Graphics grSysPic = this.CreateGraphics();

            try
            {
                Font font;
                SizeF sizeTextf = new SizeF();
                for (; fGuessFontSize > 0; fGuessFontSize--)
                {
                    font = new Font(c_strFontName, fGuessFontSize, FontStyle.Bold);
                    sizeTextf = grSysPic.MeasureString("G", font);
                    if ((sizeTextf.Height <= szfSizeLimit.Height) && (sizeTextf.Width <= szfSizeLimit.Width))
                    {
                        fGuessFontSize--;
                        break;
                    }
                }
            }
            catch (mscorlib.Exception mex)
            {
                log.Error(mex);
            }
            finally
            {
                grSysPic = null;
            }

            return fGuessFontSize;
        }

        #endregion

        #region GNSS system status event handler
        // re-size all graphic icons and text fonts
        private void NumUsedSatellitesStatusControl_Resize(object sender, EventArgs e)
        {
            try
            {
                // Makes the next top-box paint rebuild the font for the new size.
                m_bResized = true;

                // Integer halving: a height of 47 gives two 23-pixel boxes with the bottom one at
                // y 23, leaving the last row uncovered.
                pbxTotalSatellites.Size = new Size(this.Width, this.Height / 2);
                pbxTotalSatellites.Location = new Point(0, 0);
                pbxNumPerSatSystem.Size = new Size(this.Width, this.Height / 2);
                pbxNumPerSatSystem.Location = new Point(0, this.Height / 2);
            }
            catch (mscorlib.Exception mex)
            {
                log.Error(mex);
            }
        }

        private void pbxTotalSatellites_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                SizeF szfOptimalFontSize;
                float fGuessFontSize;

                // The font is rebuilt only after a resize; the bottom box reuses it, which fits
                // because both boxes are given the same size.
                if (m_bResized)
                {
                    szfOptimalFontSize = new SizeF(pbxTotalSatellites.Width, pbxTotalSatellites.Height);
                    fGuessFontSize = GetOptimalFontSize(szfOptimalFontSize);
                    if (this.m_bIsSysBigFont)
                        fGuessFontSize += 1;
                    m_fntTextFont = new Font(c_strFontName, fGuessFontSize, FontStyle.Bold);
                    m_bResized = false;
                }

                Graphics gr = e.Graphics;

                String strGnssSystemShort = GetSatelliteSystemShortString(GNSSSystem.all);
                SizeF szfMeasureSystem = gr.MeasureString("G", m_fntTextFont);
                Single fYSat = (pbxTotalSatellites.Height - szfMeasureSystem.Height) / 2;
                float fFontSizeDiff = 0;
                if (this.m_bIsSysBigFont)
                    fFontSizeDiff = 0;
                Font fntSatNumberText = new Font(c_strFontName, this.m_fntTextFont.Size - fFontSizeDiff, this.m_fntTextFont.Style);
                szfMeasureSystem = gr.MeasureString(m_nNrTotalSatellites.ToString(), fntSatNumberText);
                fYSat = (pbxTotalSatellites.Height - szfMeasureSystem.Height) / 2;
                // Right-aligns the number: with width 46, text width 14 and margin 3, the text
                // starts at x 29.
                Single fXSat = pbxTotalSatellites.Location.X + pbxTotalSatellites.Width - szfMeasureSystem.Width - m_nNrTextHorizontalOffset;
                string strNrSat = "";
                // A total of zero, including the disconnected case, shows as the dash.
                strNrSat = (m_nNrTotalSatellites > 0) ? m_nNrTotalSatellites.ToString() : c_strNoSatelliteFound;
                gr.DrawString(strNrSat, fntSatNumberText, m_sbrTextBrush, fXSat, fYSat);
            }
            catch
            {
            }
        }

        private void pbxNumPerSatSystem_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Nothing is drawn over the image until a count has been stored for the current
                // system.
                if (!m_dictGnssSys2Num.ContainsKey(m_eCurrentGnssSys))
                    return;

                
                Graphics gr = e.Graphics;
                // While disconnected, the box shows only its background image.
                if (!m_bIsDevConnected)
                {
                    gr.DrawString("", m_fntTextFont, m_sbrTextBrush, 0, 0);
                    return;
                }
                
                String strGnssSystemShort = GetSatelliteSystemShortString(m_eCurrentGnssSys);
                SizeF szfMeasureSystem = gr.MeasureString(strGnssSystemShort, m_fntTextFont);
                Single fYSys = (pbxNumPerSatSystem.Height - szfMeasureSystem.Height) / 2;
                // The system letter sits at the left, vertically centred; the count goes on the
                // right below.
                gr.DrawString(strGnssSystemShort, m_fntTextFont, m_sbrTextBrush, c_nHorizontalOffset, fYSys);
                float fFontSizeDiff = 0;
                if (this.m_bIsSysBigFont)
                    fFontSizeDiff = 0;
                int nNumSat = m_dictGnssSys2Num[m_eCurrentGnssSys];

                Font fntSatNumberText = new Font(c_strFontName, this.m_fntTextFont.Size - fFontSizeDiff, this.m_fntTextFont.Style);
                szfMeasureSystem = gr.MeasureString(nNumSat.ToString(), fntSatNumberText);
                fYSys = (pbxNumPerSatSystem.Height - szfMeasureSystem.Height) / 2;
                Single fXSat = pbxNumPerSatSystem.Location.X + pbxNumPerSatSystem.Width - szfMeasureSystem.Width - m_nNrTextHorizontalOffset;
                String strNrSat = "";
                strNrSat = (nNumSat > 0) ? nNumSat.ToString() : c_strNoSatelliteFound;
                gr.DrawString(strNrSat, fntSatNumberText, m_sbrTextBrush, fXSat, fYSys);
            }
            catch
            {
            }
        }
        #endregion
        #region Device events
        /// <summary>
        /// Must run on the UI thread because it invalidates controls; callers marshal it there.
        /// Without a connected device the total becomes 0 and the dictionary is left as is.
        /// </summary>
        private void UpdateTotalNumberOfSatellites(GNSSSystem gnssSystem, Int32 nNumSatellites)
        {
            try
            {
                if (m_gnssDevice == null || !m_gnssDevice.IsConnected())
                {
                    nNumSatellites = 0;
                    this.m_nNrTotalSatellites = 0;
                }
                else
                {
                    // The total is re-queried for all systems, while the event's count is stored
                    // only under its own system key.
                    this.m_nNrTotalSatellites = this.m_gnssSatelliteInfoSys.QueryNumTrackedSatellites(GNSSSystem.all);
                    this.m_dictGnssSys2Num[gnssSystem] = nNumSatellites;
                }

                pbxTotalSatellites.Invalidate();
                
                // With a single system there is no timer to trigger the bottom-box repaint, so it
                // is requested here.
                if (!m_bIsMoreSatSysSupported)
                    UpdateNumSatellitesPerSystem();
            }
            catch (mscorlib.Exception mex)
            {
                log.Error(mex);
            }
        }

        private void UpdateNumSatellitesPerSystem()
        {
            try
            {
                // Only schedules a repaint; pbxNumPerSatSystem_Paint reads the current system and
                // dictionary when it runs.
                pbxNumPerSatSystem.Invalidate();
            }
            catch { }
        }
        #endregion

        #region GNSS Device event handler
        /// <summary>
        /// Rebuilds the system queue from the device's supported-system flags, then starts the
        /// rotation if needed and shows the current total.
        /// </summary>
        private void OnDeviceConnected()
        {
            try
            {
                m_bIsDevConnected = true;
                
                m_qGnssSystems.Clear();
                
                GNSSSystemFlag gnssSysFlag = m_gnssDevice.SupportedSatelliteSystems;
                Enum[] enumArray = SysUtil.EnumToArray(gnssSysFlag);
                GNSSSystemFlag gnssSysFlagPerSys;
                foreach (Enum Item in enumArray)
                {
                    gnssSysFlagPerSys = (GNSSSystemFlag)Item;
                    // Skips the None value and any flag not fully set in the device's combined
                    // flags, so only supported single systems are queued.
                    if (gnssSysFlagPerSys != GNSSSystemFlag.None)
                    {
                        if ((gnssSysFlag & gnssSysFlagPerSys) == gnssSysFlagPerSys)
                        {
                            m_qGnssSystems.Enqueue(GetGnssSystem(gnssSysFlagPerSys));
                        }
                    }
                }

                // Exactly one system is shown permanently. Zero systems fall into the else branch:
                // the timer starts, and its first Dequeue throws and stops it again.
                if (m_qGnssSystems.Count == 1)
                {
                    m_bIsMoreSatSysSupported = false;
                    m_eCurrentGnssSys = m_qGnssSystems.Peek();
                }
                else
                {
                    m_bIsMoreSatSysSupported = true;
                    // Due time 0 shows the first system immediately instead of after one interval.
                    m_timer.Change(0, m_nInterval);
                }

                this.m_nNrTotalSatellites = this.m_gnssSatelliteInfoSys.QueryNumTrackedSatellites(GNSSSystem.all);
                if (!this.InvokeRequired)
                {
                    this.UpdateTotalNumberOfSatellites(GNSSSystem.all, m_nNrTotalSatellites);
                }
                else
                {
                    this.Invoke(m_evhUpdateTotalNrSatellites, GNSSSystem.all, m_nNrTotalSatellites);
                }
            }
            catch (mscorlib.Exception mex)
            {
                log.Error(mex);
            }
        }

        private void OnDeviceDisconnected()
        {
            try
            {
                // Cleared before the updates so the bottom box paints blank.
                m_bIsDevConnected = false;
                
                if (!this.InvokeRequired)
                {
                    this.UpdateTotalNumberOfSatellites(GNSSSystem.all, 0);
                    UpdateNumSatellitesPerSystem();
                }
                else
                {
                    this.Invoke(m_evhUpdateTotalNrSatellites, GNSSSystem.all, 0);
                    this.Invoke(m_evhUpdateNumSatPerSystem);
                }
                
                // Done after the repaint requests; the cleared dictionary keeps the bottom box
                // empty until new counts arrive after a reconnect.
                m_dictGnssSys2Num.Clear();
                m_timer.Change(Timeout.Infinite, m_nInterval);
            }
            catch (mscorlib.Exception mex)
            {
                log.Error(mex);
            }
        }

        /// <summary>
        /// Device callback that may arrive on any thread; it forwards to
        /// UpdateTotalNumberOfSatellites on the UI thread and swallows any failure.
        /// </summary>
        private void OnTrackedSatellitesChanged(GNSSSystem gnssSystem, Int32 nNumSatellites)
        {
            try
            {
                if (!this.InvokeRequired)
                {
                    this.UpdateTotalNumberOfSatellites(gnssSystem, nNumSatellites);
                }
                else
                {
                    this.Invoke(m_evhUpdateTotalNrSatellites, gnssSystem, nNumSatellites);
                }
            }
            catch { }
        }
        #endregion
        #region SatelliteInfo event handler
        /// <summary>
        /// Any resize of either picture box switches the number margin from its initial 5 pixels to
        /// c_nHorizontalOffset.
        /// </summary>
        private void pbxSatellitesInfo_Resize(object sender, EventArgs e)
        {
            m_nNrTextHorizontalOffset = c_nHorizontalOffset;
        }

        private void pbxSatSysNum_Resize(object sender, EventArgs e)
        {
            m_nNrTextHorizontalOffset = c_nHorizontalOffset;
        }
        #endregion

        #region IGNSSDevice Members
        public ALRINOR.Zeno.ISurveyDevice Device
        {
            set
            {
                // Unsubscribes from the previous device first, so its events no longer reach this
                // control.
                this.DetachDeviceEvents();
                // A value that is not an IGNSSDevice leaves the control with no device, and the
                // getter then returns null.
                m_gnssDevice = value as IGNSSDevice;
                m_gnssSatelliteInfoSys = m_gnssDevice as IGNSSSatelliteInfoSystem;
                
                if(m_gnssSatelliteInfoSys != null)
                {
                    if(m_evhUpdateTotalNrSatellites == null)
                    {
                        m_evhUpdateTotalNrSatellites = new UpdateTotalNumberOfSatellitesEventHandler(this.UpdateTotalNumberOfSatellites);
                    }

                    if (m_evhUpdateNumSatPerSystem == null)
                    {
                        m_evhUpdateNumSatPerSystem = new UpdateNumSatellitesPerSystemEventHandler(this.UpdateNumSatellitesPerSystem);
                    }
                }
                
                this.AttachDeviceEvents();
            }

            get
            {
                return m_gnssDevice;
            }
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Stores the device's event interfaces so DetachDeviceEvents unsubscribes from the same
        /// objects later.
        /// </summary>
        private void AttachDeviceEvents()
        {
            m_gnssDevEvents = m_gnssDevice as ALRINOR.Zeno.GNSS.Devices.IGNSSDeviceEvents;

            if (m_gnssDevEvents != null)
            {
                // Handlers are created once and reused, so the instance removed with -= is the one
                // added with +=.
                if (m_evhOnDeviceConnected == null)
                    m_evhOnDeviceConnected = new GNSSDeviceEvents.OnConnectedEventHandler(this.OnDeviceConnected);

                if (m_evhOnDeviceDisconnected == null)
                    m_evhOnDeviceDisconnected = new GNSSDeviceEvents.OnDisconnectedEventHandler(this.OnDeviceDisconnected);

                m_gnssDevEvents.OnConnected += m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected += m_evhOnDeviceDisconnected;
            }

            m_gnssSatelliteInfoSysEvents = m_gnssDevice as ALRINOR.Zeno.GNSS.Devices.IGNSSSatelliteInfoSystemEvents;

            if (m_gnssSatelliteInfoSysEvents != null)
            {
                if (m_evhTrackedSatChanged == null)
                    m_evhTrackedSatChanged = new GNSSSatelliteInfoSystemEvents.OnTrackedSatellitesChangedEventHandler(this.OnTrackedSatellitesChanged);

                m_gnssSatelliteInfoSysEvents.OnTrackedSatellitesChanged += m_evhTrackedSatChanged;
            }
        }

        /// <summary>
        /// Called from the Device setter, Dispose and the finalizer; the stored interfaces are not
        /// cleared afterwards.
        /// </summary>
        private void DetachDeviceEvents()
        {
            if (m_gnssDevEvents != null)
            {
                m_gnssDevEvents.OnConnected -= m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected -= m_evhOnDeviceDisconnected;
            }

            if(m_gnssSatelliteInfoSysEvents != null)
            {
                m_gnssSatelliteInfoSysEvents.OnTrackedSatellitesChanged -= m_evhTrackedSatChanged;
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Converts one flag value to its system; None, combined flags and any other value give
        /// unknown.
        /// </summary>
        private GNSSSystem GetGnssSystem(GNSSSystemFlag eGnssSysFlag)
        {
            GNSSSystem eGnssSys = GNSSSystem.unknown;
            switch(eGnssSysFlag)
            {
                case GNSSSystemFlag.Gps:
                    {
                        eGnssSys = GNSSSystem.gps;
                    }
                    break;
                case GNSSSystemFlag.Glonass:
                    {
                        eGnssSys = GNSSSystem.glonass;
                    }
                    break;
                case GNSSSystemFlag.Galileo:
                    {
                        eGnssSys = GNSSSystem.galileo;
                    }
                    break;
                case GNSSSystemFlag.Compass:
                    {
                        eGnssSys = GNSSSystem.compass;
                    }
                    break;
                case GNSSSystemFlag.None:
                    {
                        eGnssSys = GNSSSystem.unknown;
                    }
                    break;
            }

            return eGnssSys;
        }
        #endregion
    }
    
}
