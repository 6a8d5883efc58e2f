/*
 * A status-bar user control that paints one accuracy figure as centred text. The figure is either
 * the device's current position accuracy or the raw data logger's estimated post-processing
 * accuracy. The constructor takes the logger, the general settings and the device from
 * GNSSMeasurementEngine. Setting Device drops the old device's handlers and subscribes to connect,
 * disconnect and accuracy events; the estimated type also subscribes to the raw-logging settings
 * events. Every event ends in UpdatePositionAccuracy, which is marshalled to the UI thread when
 * needed, stores the value and repaints. On dispose or finalization the handlers are unsubscribed.
 */
using ALRINOR.Zeno.GNSS.Devices;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using log4net;
namespace ALRINOR.Zeno.GNSS.Controls
{
    // ################################################################## 
    partial class PositionAccuracyControl : UserControl, ISurveyStatusbarControl
    // ################################################################## 
    {
        // ============ PUBLIC  INTERFACE ====================================
        // +++ datatypes ++++++++++++++++++++++++++++++++++++++++++++++++++++
        public enum Type
        {
            CurrentPositionAccuracy,            //!< Position Quality Information
            EstimatedPostProcessingAccuracy     //!< Quality Information about the estimated position accuracy after post processing
        }

        // +++ constructors / destructor +++++++++++++++++++++++++++++++++++
        public PositionAccuracyControl(Type Type) //!< constructor
        {
            // Any failure during construction is logged and swallowed, which can leave the control
            // without fonts, settings or a device.
            try
            {
                InitializeComponent();
                // Hooking Disposed makes sure that the device, settings and logger subscriptions
                // are removed when the control is disposed.
                Disposed += new EventHandler(this.OnControlDisposed);

                // set type
                m_ePosAccuracyType = Type;

                // create fonts for text rendering
                m_fntText = new Font(this.Font.Name, 15, FontStyle.Bold);
                // Both fonts start at 15pt bold. m_fntText is the one AdjustFont replaces with a
                // resized font, while m_fntDefault keeps its size.
                m_fntDefault = new Font(this.Font.Name, 15, FontStyle.Bold);

                // get settings
                m_DataLogger = GNSSMeasurementEngine.DataLogger;
                // The logger and settings must be assigned before Device below, because the Device
                // setter subscribes to their events when the control shows the estimated accuracy.
                m_GeneralSettings = GNSSMeasurementEngine.Settings.General;

                // set the GNSS device
                Device = GNSSMeasurementEngine.Device;
            }
            catch (Exception e) { log.Error(e); }
        }
        private PositionAccuracyControl() { } //!< default constructor
        ~PositionAccuracyControl() //!< destructor
        {
            // The finalizer repeats the unsubscription done on Disposed, so it can run a second
            // time after the control has been disposed.
            OnControlDisposed(this, EventArgs.Empty);
        }
        /// <summary>
        /// Device events are removed through the interfaces cached by the last AttachDeviceEvents.
        /// Settings and logger events are removed only for the estimated type, since only that type
        /// subscribes to them. The null checks skip handlers that were never created.
        /// </summary>
        private void OnControlDisposed(object sender, EventArgs e)
        {
            // detach all event handlers
            DetachDeviceEvents();
            if (m_ePosAccuracyType == Type.EstimatedPostProcessingAccuracy)
            {
                if (m_evhOnActivateRawDataLogging != null)
                    m_GeneralSettings.OnActivateRawDataLogging -= m_evhOnActivateRawDataLogging;
                if (m_evhOnDeactivateRawDataLogging != null)
                    m_GeneralSettings.OnDeactivateRawDataLogging -= m_evhOnDeactivateRawDataLogging;
                if (m_evhEstimatedPositionAccuracyChanged != null)
                    ((IGNSSRawDataLoggingEvents)m_DataLogger).OnEstimatedPositionAccuracyChanged -= m_evhEstimatedPositionAccuracyChanged;
            }
        }

        // +++ properties +++++++++++++++++++++++++++++++++++++++++++++++++++
        public ISurveyDevice Device
        {
            // The getter returns the stored IGNSSDevice, so an assigned value that does not
            // implement that interface reads back as null.
            get { return m_gnssDevice; }
            set
            {
                try
                {
                    // release handlers of the previous device
                    DetachDeviceEvents();
                    // A device that is not an IGNSSDevice becomes null here, as does
                    // m_gnssPosSystem. In that case AttachDeviceEvents attaches nothing and
                    // UpdateControl shows a blank panel.
                    m_gnssDevice = value as IGNSSDevice;
                    m_gnssPosSystem = m_gnssDevice as IGNSSPositioningSystem;
                    // The update delegate and the logging subscriptions are set up only when the
                    // device implements IGNSSPositioningSystem.
                    if (m_gnssPosSystem != null)
                    {
                        // The delegate is created once and reused by every Invoke call in the
                        // event handlers.
                        if (m_evhUpdatePositionAccuracy == null)
                            m_evhUpdatePositionAccuracy = new UpdatePositionAccuracyEventHandler(this.UpdatePositionAccuracy);
                        if (m_ePosAccuracyType == Type.EstimatedPostProcessingAccuracy)
                        {
                            // The settings and logger subscriptions are guarded by their handler
                            // fields, so they are made once per control. Switching devices
                            // therefore does not subscribe them twice.
                            if (m_evhOnActivateRawDataLogging == null)
                            {
                                m_evhOnActivateRawDataLogging = new GNSSSettings.GeneralSettings.OnActivateRawDataLoggingEventHandler(this.OnActivateRawDataLogging);
                                m_GeneralSettings.OnActivateRawDataLogging += m_evhOnActivateRawDataLogging;
                            }
                            if (m_evhOnDeactivateRawDataLogging == null)
                            {
                                m_evhOnDeactivateRawDataLogging = new GNSSSettings.GeneralSettings.OnDeactivateRawDataLoggingEventHandler(this.OnDeactivateRawDataLogging);
                                m_GeneralSettings.OnDeactivateRawDataLogging += m_evhOnDeactivateRawDataLogging;
                            }
                            if (m_evhEstimatedPositionAccuracyChanged == null)
                            {
                                m_evhEstimatedPositionAccuracyChanged = new GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler(this.OnEstimatedPositionAccuracyChanged);
                                ((IGNSSRawDataLoggingEvents)m_DataLogger).OnEstimatedPositionAccuracyChanged += m_evhEstimatedPositionAccuracyChanged;
                            }
                        }
                    }
                    log.Debug("Attaching survey device events to 'PositionAccuracyControl");
                    // Attaching to the new device happens after DetachDeviceEvents has released
                    // the previous one at the top of the setter. This order keeps the cached event
                    // interfaces pointing at the old device until it has been detached.
                    AttachDeviceEvents();
                    // Pulls the new device's current value straight away instead of waiting for
                    // its next event.
                    UpdateControl();
                }
                catch (Exception e) { log.Error(e); }
            }
        }
   
        // private member data ------------------------------------------------
        private static log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // ============ PRIVATE  IMPLEMENTATION ===============================

        // +++ implementation helpers ++++++++++++++++++++++++++++++++++++++++
        private void IncreaseFont(Graphics graph, string strText, Rectangle rcText,
            ref Font fntText, ref SizeF sfText)
        {
            // Grows the font by 1pt at a time, starting one point above the current size. It keeps
            // the last font whose measured text fits strictly inside rcText, and stops at the
            // first font that does not fit or once it reaches 20pt. Example: starting at 15pt, if
            // 16 and 17 fit but 18 does not, fntText becomes 17pt.
            SizeF sfTextNew = new SizeF();
            float fntNewSize = (float)fntText.Size;
            string fntName = fntText.Name;
            FontStyle fntStyle = fntText.Style;
            Font fntNew = fntText;
            Font fntOld = null;
            do {
                // The += happens before the Font is built, so the first font tried is the current
                // size plus one.
                fntNew = new Font(fntName, fntNewSize += 1, fntStyle);
                sfTextNew = graph.MeasureString(strText, fntNew);
                
                // test font size: inside viewport?
                if (sfTextNew.Width < rcText.Width && sfTextNew.Height < rcText.Height)
                {
                    // delete font from last iteration
                    if (fntOld != null)
                        fntOld.Dispose();
                    // save font from last iteration
                    fntOld = fntNew;
                }
                else
                    break;
                // The 20pt cap limits growth; from 15pt at most five larger sizes are tried.
                if (fntNewSize >= 20)
                    break;
            } while (true);

            // delete font from last iteration
            if (!(fntNew.Equals(fntOld)))
                fntNew.Dispose();

            // update font pointers and sizes
            if (fntOld != null)
            {
                // This branch runs only if at least one larger size fitted. Otherwise the caller's
                // font and size are left unchanged. The final font that did not fit has already
                // been disposed, unless it equals the font that was kept.
                fntText = fntOld;
                sfText = sfTextNew;
            }
        }
        /// <summary>
        /// Shrinks the font by 1pt at a time, starting one point below the current size, until the
        /// text fits within rcText. Touching the edge counts as a fit here, unlike in IncreaseFont.
        /// The loop gives up once the size reaches 1, leaving fntText unchanged. Example: from
        /// 15pt, if 14 and 13 overflow but 12 fits, fntText becomes 12pt.
        /// </summary>
        private void DecreaseFont(Graphics graph, string strText, Rectangle rcText,
            ref Font fntText, ref SizeF sfText)
        {
            SizeF sfTextNew = new SizeF();
            Font fntNew = fntText;
            float fntNewSize = (float)fntText.Size;
            string fntName = fntText.Name;
            FontStyle fntStyle = fntText.Style;
            do
            {
                // Disposes the font rejected in the previous pass, but never the caller's font. On
                // the first pass fntNew is still fntText, so nothing is disposed.
                if (!(fntNew.Equals(fntText)))
                    fntNew.Dispose();
                // The -= happens before the Font is built, so the first font tried is the current
                // size minus one.
                fntNew = new Font(fntName, fntNewSize -= 1, fntStyle);
                sfTextNew = graph.MeasureString(strText, fntNew);
                
                // test font size: inside viewport?
                if (sfTextNew.Width <= rcText.Width && sfTextNew.Height <= rcText.Height)
                {
                    // update font pointers and sizes
                    fntText = fntNew;
                    // The measured size is returned together with the font, because the caller
                    // uses it to centre the text.
                    sfText = sfTextNew;
                    break;
                }
            } while (fntNewSize > 1);
        }
        /// <summary>
        /// Measures the text with the current m_fntText, grows the font if the text fits with room
        /// in both dimensions, and shrinks it if it overflows in either dimension. An exact match
        /// on an edge leaves the font as it is. Because m_fntText persists across paints, each
        /// paint adjusts from the size left by the previous one.
        /// </summary>
        private void AdjustFont(Graphics graph, string strText, Rectangle rcText, 
            ref SizeF sfText)
        {
            // measure  size of text
            sfText = graph.MeasureString(strText, m_fntText);

            // does text fit into window?
            if (sfText.Width < rcText.Width && sfText.Height < rcText.Height)
                IncreaseFont(graph, strText, rcText, ref m_fntText, ref sfText);
            else if (sfText.Width > rcText.Width || sfText.Height > rcText.Height)
                DecreaseFont(graph, strText, rcText, ref m_fntText, ref sfText);
        }
        /// <summary>
        /// This is where every update ends up. AccuracyType says which kind of value arrived, while
        /// m_ePosAccuracyType says what this control shows. A missing or disconnected device forces
        /// NaN, which the paint handler shows as a blank panel.
        /// </summary>
        private void UpdatePositionAccuracy(Type AccuracyType, double dPosAccuracy)
        {
            try
            {
                if (m_gnssDevice == null || !(m_gnssDevice.IsConnected()))
                    dPosAccuracy = double.NaN;
                // For an estimated-type control, a current-accuracy update is not shown itself.
                // Instead it triggers a fresh read of the logger's estimate, or NaN if the
                // position value is NaN or raw logging is off. Example: the device reports 0.05
                // with LogRawData true, so the stored estimate becomes
                // m_DataLogger.EstimatedPositionAccuracy.
                if (AccuracyType == Type.CurrentPositionAccuracy)
                {
                    if (m_ePosAccuracyType == Type.CurrentPositionAccuracy)
                        m_dPositionAccuracy = dPosAccuracy;
                    else
                    {
                        if (double.IsNaN(dPosAccuracy) || !(m_GeneralSettings.LogRawData))
                            m_dEstimatedPositionAccuracy = double.NaN;
                        else
                            m_dEstimatedPositionAccuracy = m_DataLogger.EstimatedPositionAccuracy;
                    }
                }
                else if (m_gnssPosSystem != null &&
                         m_ePosAccuracyType == Type.EstimatedPostProcessingAccuracy)
                {        
                    if (!m_GeneralSettings.LogRawData ||
                        m_gnssPosSystem.PositionType == GNSSSolutionType.Invalid)
                        m_dEstimatedPositionAccuracy = double.NaN;
                    else
                        m_dEstimatedPositionAccuracy = dPosAccuracy;
                }
                else
                    return;
                // Every other combination, such as an estimated value arriving at a current-type
                // control or a missing positioning system, has already returned, so it causes no
                // repaint. Invalidate schedules pnlQuality_Paint.
                pnlQuality.Invalidate();
            }
            catch (Exception e) { log.Error(e); }
        }

        // ++++ standard handler ++++++++++++++++++++++++++++++++++++++++++++
        private void OnDeviceConnected()
        {
            try
            {
                // Reads the new value with the same rules as UpdateControl.
                double dPosAccuracy = double.NaN;
                if (m_ePosAccuracyType == Type.CurrentPositionAccuracy)
                    dPosAccuracy = m_gnssPosSystem.StdDevPosition;
                else
                {
                    // estimated accuracy
                    if (m_GeneralSettings.LogRawData &&
                        m_gnssPosSystem.PositionType != GNSSSolutionType.Invalid)
                        dPosAccuracy = m_DataLogger.EstimatedPositionAccuracy;
                    else
                        dPosAccuracy = double.NaN;
                }
                // Device events may be raised on a thread other than the control's. Invoke runs
                // the update synchronously on the UI thread through the cached delegate.
                if (!InvokeRequired)
                    UpdatePositionAccuracy(m_ePosAccuracyType, dPosAccuracy);
                else
                    Invoke(m_evhUpdatePositionAccuracy, new object[] {m_ePosAccuracyType, dPosAccuracy});
            }
            catch (Exception e) { log.Error(e); }
        }
        private void OnDeviceDisconnected()
        {
            try
            {
                // A disconnect always blanks the panel.
                if (!InvokeRequired)
                    UpdatePositionAccuracy(m_ePosAccuracyType, double.NaN);
                else
                    Invoke(m_evhUpdatePositionAccuracy, new object[] { m_ePosAccuracyType, double.NaN });
            }
            catch (Exception e) { log.Error(e); }
        }
        private void OnPositionAccuracyChanged(double dPosAccuracy)
        {
            try
            {
                // The device event always counts as a current-accuracy value. An estimated-type
                // control reacts to it by re-reading the logger's estimate.
                if (!InvokeRequired)
                    UpdatePositionAccuracy(Type.CurrentPositionAccuracy, dPosAccuracy);
                else
                    Invoke(m_evhUpdatePositionAccuracy, new object[] { Type.CurrentPositionAccuracy, dPosAccuracy });
            }
            catch (Exception e) { log.Error(e); }
        }
        private void OnEstimatedPositionAccuracyChanged(double dPosAccuracy)
        {
            try
            {
                if (!InvokeRequired)
                    UpdatePositionAccuracy(Type.EstimatedPostProcessingAccuracy, dPosAccuracy);
                else
                    Invoke(m_evhUpdatePositionAccuracy, new object[] { Type.EstimatedPostProcessingAccuracy, dPosAccuracy });
            }
            catch (Exception e) { log.Error(e); }
        }
        private void OnActivateRawDataLogging()
        {
            try
            {
                // When raw logging is switched on, the logger's present estimate is shown straight
                // away.
                if (!InvokeRequired)
                    UpdatePositionAccuracy(Type.EstimatedPostProcessingAccuracy, m_DataLogger.EstimatedPositionAccuracy);
                else
                    Invoke(m_evhUpdatePositionAccuracy, new object[] { Type.EstimatedPostProcessingAccuracy, m_DataLogger.EstimatedPositionAccuracy });
            }
            catch (Exception e) { log.Error(e); }
        }
        private void OnDeactivateRawDataLogging()
        {
            try
            {
                // When raw logging is switched off, the estimated value is blanked.
                if (!InvokeRequired)
                    UpdatePositionAccuracy(Type.EstimatedPostProcessingAccuracy, double.NaN);
                else
                    Invoke(m_evhUpdatePositionAccuracy, new object[] { Type.EstimatedPostProcessingAccuracy, double.NaN });
            }
            catch (Exception e) { log.Error(e); }
 
        }

        // +++ graphical rendering ++++++++++++++++++++++++++++++++++++++++++
        private void pnlQuality_Paint(object sender, PaintEventArgs e)
        {
            // Exceptions are swallowed without logging, so a failed paint leaves the panel with
            // only its background colour.
            try
            {
                // get positional accuracy 
                double dPosAccuracy = (m_ePosAccuracyType == Type.CurrentPositionAccuracy) ?
                    m_dPositionAccuracy : m_dEstimatedPositionAccuracy;
                    
                // is any data available?
                if (double.IsNaN(dPosAccuracy))
                    return;

                // calculate text to display
                string strDisp;
                // Values up to 0.1 m are shown in whole centimetres, and larger ones in metres
                // with one decimal. Example: 0.034 becomes "3 cm" and 1.234 becomes "1.2 m".
                if (dPosAccuracy <= 0.1)
                    strDisp = string.Format("{0,0:0} cm", 100.0 * dPosAccuracy);
                else
                    strDisp = string.Format("{0,0:0.0} m", dPosAccuracy);

                bool force = false;

                // measure text
                SizeF sfText = new SizeF();

                // adjust font
                Font fntDisplay = m_fntDefault;

                // Values of 10 m or more always go through AdjustFont. Smaller values keep the
                // 15pt default unless the text overflows the panel.
                if (dPosAccuracy >= 10)
                    force = true;
                else
                {
                    // When the font is not adjusted, this measurement is also the one used for
                    // centring.
                    sfText = e.Graphics.MeasureString(strDisp, m_fntDefault);

                    if (sfText.Width > pnlQuality.Bounds.Width || sfText.Height > pnlQuality.Bounds.Height)
                        force = true;
                }

                if (force)
                {
                    // AdjustFont replaces m_fntText and fills sfText, which then drive both the
                    // font and the centring.
                    AdjustFont(e.Graphics, strDisp, pnlQuality.Bounds, ref sfText);
                    fntDisplay = m_fntText;
                }
                
                // display text
                    float xcoord =(pnlQuality.Bounds.Width - sfText.Width) / 2;
                    // Example of the centring: a 46x46 panel with text measuring 30x20 gives x = 8
                    // and y = 13. Because the panel docks to fill, its Bounds start at (0, 0).
                    float ycoord = ( pnlQuality.Bounds.Height - sfText.Height) / 2;

                  e.Graphics.DrawString(strDisp, fntDisplay,
                    new SolidBrush(Color.Black), xcoord,ycoord);
                
            }
            catch { }   // no exception should be thrown as it spams the logfiles
        }
        /// <summary>
        /// Without a positioning system, NaN is passed on and the panel is blanked. The update is
        /// called directly, without the InvokeRequired check that the event handlers use.
        /// </summary>
        private void UpdateControl()
        {
            double dPosAccuracy = double.NaN;
            if (m_gnssPosSystem != null)
            {
                if (m_ePosAccuracyType == Type.CurrentPositionAccuracy)
                    dPosAccuracy = m_gnssPosSystem.StdDevPosition;
                else
                {
                    // estimated accuracy
                    if (m_GeneralSettings.LogRawData &&
                        m_gnssPosSystem.PositionType != GNSSSolutionType.Invalid)
                        dPosAccuracy = m_DataLogger.EstimatedPositionAccuracy;
                    else
                        dPosAccuracy = double.NaN;
                }
            }
            UpdatePositionAccuracy(m_ePosAccuracyType, dPosAccuracy);
        }

        // +++ event handling +++++++++++++++++++++++++++++++++++++++++++++++
        private void AttachDeviceEvents()
        {
            // Caches the device's event interfaces, so that DetachDeviceEvents later unsubscribes
            // from the same object even after m_gnssDevice has changed. The handler delegates are
            // created once, so that -= removes the same instances that += added.
            m_gnssDevEvents = m_gnssDevice as IGNSSDeviceEvents;
            if (m_gnssDevEvents != null)
            {
                if (m_evhOnDeviceConnected == null)
                    m_evhOnDeviceConnected = new ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents.OnConnectedEventHandler(this.OnDeviceConnected);
                if (m_evhOnDeviceDisconnected == null)
                    m_evhOnDeviceDisconnected = new ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents.OnDisconnectedEventHandler(this.OnDeviceDisconnected);
                m_gnssDevEvents.OnConnected += m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected += m_evhOnDeviceDisconnected;
            }

            m_gnssPosSystemEvents = m_gnssDevice as IGNSSPositioningSystemEvents;
            if (m_gnssPosSystemEvents != null)
            {
                if (m_evhPositionAccuracyChanged == null)
                    m_evhPositionAccuracyChanged = new ALRINOR.Zeno.GNSS.Devices.GNSSPositioningSystemEvents.OnPositionAccuracyChangedEventHandler(this.OnPositionAccuracyChanged);
                m_gnssPosSystemEvents.OnPositionAccuracyChanged += m_evhPositionAccuracyChanged;
            }
        }
        /// <summary>
        /// Before the first attach the cached interfaces are null and nothing happens. They are not
        /// cleared afterwards, so a later call repeats the removals.
        /// </summary>
        private void DetachDeviceEvents()
        {
            if (m_gnssDevEvents != null)
            {
                m_gnssDevEvents.OnConnected -= m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected -= m_evhOnDeviceDisconnected;
            }

            if (m_gnssPosSystemEvents != null)
                m_gnssPosSystemEvents.OnPositionAccuracyChanged -= m_evhPositionAccuracyChanged;
        }


        // private member data ------------------------------------------------
        private delegate void UpdatePositionAccuracyEventHandler(Type PosAccuracyType, double dPosAccuracy);
        /// <summary>
        /// Created in the Device setter and used as the Invoke target. It stays null until a
        /// positioning device has been set.
        /// </summary>
        private UpdatePositionAccuracyEventHandler m_evhUpdatePositionAccuracy = null;
        /// <summary>
        /// NaN means there is no value, and the paint handler then draws no text.
        /// </summary>
        private double m_dPositionAccuracy = double.NaN;            //! < position accuracy
        private double m_dEstimatedPositionAccuracy = double.NaN;   //!< estimated position accuracy
        /// <summary>
        /// Replaced by AdjustFont whenever the font has to be forced to fit.
        /// </summary>
        private Font m_fntText = null;                              //! < font for rendering
        private Font m_fntDefault;                                  //!< default font for rendering
        /// <summary>
        /// Only the constructor assigns this, so a control's type is fixed for its lifetime.
        /// </summary>
        private Type m_ePosAccuracyType = Type.CurrentPositionAccuracy; //!< type of accuarcy control

        // general settings
        private GNSSSettings.GeneralSettings m_GeneralSettings = null;
        /// <summary>
        /// The handler delegates are kept in fields so that exactly these instances can be
        /// unsubscribed later.
        /// </summary>
        private ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents.OnConnectedEventHandler m_evhOnDeviceConnected = null;
        private ALRINOR.Zeno.GNSS.Devices.GNSSDeviceEvents.OnDisconnectedEventHandler m_evhOnDeviceDisconnected = null;
        private GNSSSettings.GeneralSettings.OnActivateRawDataLoggingEventHandler m_evhOnActivateRawDataLogging = null;
        private GNSSSettings.GeneralSettings.OnDeactivateRawDataLoggingEventHandler m_evhOnDeactivateRawDataLogging = null;
        private GNSSPositioningSystemEvents.OnPositionAccuracyChangedEventHandler m_evhPositionAccuracyChanged = null;
        private GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler m_evhEstimatedPositionAccuracyChanged = null;

        // gnss devices
        private IGNSSDevice m_gnssDevice = null;
        /// <summary>
        /// Taken from the device during the last AttachDeviceEvents and used by DetachDeviceEvents.
        /// </summary>
        private ALRINOR.Zeno.GNSS.Devices.IGNSSDeviceEvents m_gnssDevEvents = null;
        private IGNSSPositioningSystem m_gnssPosSystem = null;
        private ALRINOR.Zeno.GNSS.Devices.IGNSSPositioningSystemEvents m_gnssPosSystemEvents = null;
        /// <summary>
        /// The engine's shared logger, which is also cast to IGNSSRawDataLoggingEvents to subscribe
        /// to its estimate changes.
        /// </summary>
        private IGNSSRawDataLogging m_DataLogger = null; //!< data logging object
    }
    // ################################################################## 
}
