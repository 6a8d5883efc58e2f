/*
 * Shows the GNSS antenna height as centered text drawn over a stretched image in a status bar
 * cell. Assigning Device moves event subscriptions from the old device to the new one, loads the
 * image when the device offers positioning, and reads the current height at once. Connect,
 * disconnect and height-change events store the height in m_dAntennaHt and invalidate the picture
 * box, marshalled onto the UI thread when they arrive on another thread. The Paint handler formats
 * that height and, when the text would overflow, steps the font size down or up until it fits.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

using ALRINOR.Zeno;
using ALRINOR.Zeno.GNSS.Devices;

namespace ALRINOR.Zeno.GNSS.Controls
{
    internal class AntennaHeightControl : UserControl, ISurveyStatusbarControl
    {
        private System.ComponentModel.IContainer components;
        private PictureBox pbxAntennaHt;

        /// <summary>
        /// Both fonts start at the same bold size; m_fntDefault is never resized, while AdjustFont
        /// replaces m_fntText, so it keeps the last fitted size for later paints.
        /// </summary>
        const float     c_fSizeText = 15;
        const float     c_fSizeDefault = 15;
        /// <summary>
        /// One decimal: a height of 1.234 formats as "1.2 m", while the two-decimal format below
        /// gives "1.23 m".
        /// </summary>
        const string    c_strHtFormatZeroDecimal = "{0,0:0.0} m";
        const string    c_strHtFormatTwoDecimals = "{0,0:0.00} m";

        private System.Drawing.Font m_fntText;
        private System.Drawing.Font m_fntDefault;
        private string m_strHtFormat = c_strHtFormatZeroDecimal;

        protected override void Dispose(bool disposing)
        {
            // Detaching here removes this control's handlers from the device's events, so a device
            // that outlives the control stops calling into it.
            if (disposing)
            {
                this.DetachDeviceEvents();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pbxAntennaHt = new PictureBox();
            this.SuspendLayout();
            //
            // pbxAntennaHt
            //
            this.pbxAntennaHt.BackColor = Color.Gainsboro;
            this.pbxAntennaHt.Dock = DockStyle.Fill;
            this.pbxAntennaHt.Location = new Point(0, 0);
            this.pbxAntennaHt.Name = "pbxAntennaHt";
            this.pbxAntennaHt.Size = new Size(60, 46);
            this.pbxAntennaHt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbxAntennaHt.Paint += new PaintEventHandler(this.pbxAntennaHt_Paint);
            //
            // AntennaHeightControl
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Gainsboro;
            this.Controls.Add(this.pbxAntennaHt);
            this.Name = "AntennaHeightControl";
            this.Size = new Size(60, 46);
            this.ResumeLayout(false);
        }

        public AntennaHeightControl()
        {
            try
            {
                InitializeComponent();

                // Creating the handle up front lets InvokeRequired and Invoke marshal calls from
                // device threads before the control is first shown; without a handle,
                // InvokeRequired reports false and Invoke throws.
                CreateHandle();

                try
                {
                    m_fntText = new System.Drawing.Font(this.Font.Name,
                                                        c_fSizeText,
                                                        FontStyle.Bold);

                    m_fntDefault = new System.Drawing.Font(this.Font.Name,
                                                           c_fSizeDefault,
                                                           FontStyle.Bold);

                    // Runs the Device setter, which subscribes to events and reads the current
                    // height; any exception from it or from font creation is caught and ignored
                    // here.
                    this.Device = GNSSMeasurementEngine.Device;
                }
                catch (System.Exception ex)
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dispose detaches the events; this only covers a control that is never disposed, and runs
        /// only once the device itself is collectable.
        /// </summary>
        ~AntennaHeightControl()
        {
            this.DetachDeviceEvents();
        }


        delegate void SetImageEventHandler();
        /// <summary>
        /// Called through m_evhSetImage when the Device setter runs off the UI thread; the picture
        /// box stretches this image to fill the control, and Paint draws the text over it.
        /// </summary>
        private void SetImage()
        {
            try
            {
                pbxAntennaHt.Image =
                    ALRINOR.Zeno.SurveyEngines.Resource.AntennaHeight;
            }
            catch (System.Exception ex)
            {
            }
        }

        // Increase the font size unitl the text goes outside of the given rectangle.
        // Return this size and the largest font that was within the rectangle.
        const float     c_fMinFontSize = 1;
        /// <summary>
        /// Upper bound for IncreaseFont: starting at 15 with a step of 1, it measures sizes 16
        /// through 20 and then stops.
        /// </summary>
        const float     c_fMaxFontSize = 20;
        // Make the step smaller, thus giving bigger precision and slower update speed.
        const float     c_fFontStepSize = 1;

        /// <summary>
        /// Measures each step with a new font and keeps the last one whose text is strictly smaller
        /// than the rectangle in both dimensions, disposing the one it replaces; the first size
        /// that reaches the width or height ends the search. When no step fits, fntText and sfText
        /// stay as passed in.
        /// </summary>
        private void IncreaseFont(System.Drawing.Graphics graph,
                                  string strText, Rectangle rcText,
                                  ref System.Drawing.Font fntText,
                                  ref SizeF sfText)
        {
            System.Drawing.Font fntLargestSize;
            fntLargestSize = null;

            SizeF      sfCurrent;
            float      fFontSize = fntText.Size;
            string     strFontFamily = fntText.Name;
            FontStyle  fnsStyle = fntText.Style;

            System.Drawing.Font fntCurrent;
            fntCurrent = fntText;

            do
            {
                fntCurrent = new System.Drawing.Font(strFontFamily, fFontSize += c_fFontStepSize, fnsStyle);
                sfCurrent = graph.MeasureString(strText, fntCurrent);

                if (sfCurrent.Width >= rcText.Width || sfCurrent.Height >= rcText.Height)
                {   // too big, exit the loop!
                    break;
                }
                else
                {   // smaller so far...

                    if (fntLargestSize != null)
                    {
                        fntLargestSize.Dispose();
                    }
                    fntLargestSize = fntCurrent;
                }
            }
            while (fFontSize < c_fMaxFontSize);

            // dispose when different objects
            if (!fntCurrent.Equals(fntLargestSize))
            {
                fntCurrent.Dispose();
            }

            // has the size increased?
            if (fntLargestSize == null)
            {
                return;
            }

            // update!
            fntText = fntLargestSize;
            sfText = sfCurrent;
        }

        // Decrease the font size unitl the text fits in inside the given rectangle.
        // Return this size and font.
        private void DecreaseFont(System.Drawing.Graphics graph,
                                  string strText, Rectangle rcText,
                                  ref System.Drawing.Font fntText,
                                  ref SizeF sfText)
        {
            // Steps the size down from fntText's size and returns the first font whose text fits
            // within the rectangle, edges included; starting at 15 it tries 14, 13 and so on down
            // to 1. If even size 1 is too large, fntText and sfText stay unchanged.
            SizeF      sfCurrent;
            System.Drawing.Font fntCurrent;
            fntCurrent = fntText;
            float      fFontSize = fntText.Size;
            string     strFontFamily = fntText.Name;
            FontStyle  fnsStyle = fntText.Style;

            do
            {
                // dispose when different objects
                if (!fntCurrent.Equals(fntText))
                {
                    fntCurrent.Dispose();
                }

                fntCurrent = new System.Drawing.Font(strFontFamily,
                                   fFontSize -= c_fFontStepSize, fnsStyle);

                sfCurrent = graph.MeasureString(strText, fntCurrent);

                if (sfCurrent.Width <= rcText.Width &&
                    sfCurrent.Height <= rcText.Height)
                {   // all good!
                    fntText = fntCurrent;
                    sfText = sfCurrent;
                    break;
                }
            }
            while (fFontSize > c_fMinFontSize);
        }

        /// <summary>
        /// Starts from the cached m_fntText rather than the default font, so after an earlier
        /// shrink it can grow back toward the bound when there is more room. Text that touches an
        /// edge without exceeding either dimension leaves the font unchanged.
        /// </summary>
        private void AdjustFont(System.Drawing.Graphics graph,
                                string strText, Rectangle rcText, ref SizeF sfText)
        {
            try
            {
                sfText = graph.MeasureString(strText, m_fntText);

                if (sfText.Width < rcText.Width && sfText.Height < rcText.Height)
                {   // try bigger font
                    IncreaseFont(graph, strText, rcText, ref m_fntText, ref sfText);
                }
                else if (sfText.Width > rcText.Width || sfText.Height > rcText.Height)
                {   // try smaller font
                    DecreaseFont(graph, strText, rcText, ref m_fntText, ref sfText);
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        delegate void UpdateHeightEventHandler();
        /// <summary>
        /// Only invalidates the picture box; the Paint handler reads the height itself from
        /// m_dAntennaHt.
        /// </summary>
        private void UpdateHeight()
        {
            try
            {
                pbxAntennaHt.Invalidate();
            }
            catch
            {
            }
        }

        private void OnDeviceConnected()
        {
            try
            {
                m_strHtFormat = c_strHtFormatZeroDecimal;
                // Bitwise test of the antenna type flags: two decimals are shown only when the
                // rover antenna has HeightOffsetToAPCAvailable set.
                if ((m_gnssDevice.RoverAntenna.Type &
                     GNSSAntennaType.HeightOffsetToAPCAvailable) ==
                    GNSSAntennaType.HeightOffsetToAPCAvailable)
                {
                    m_strHtFormat = c_strHtFormatTwoDecimals;
                }

                // Call on UI Thread, not device thread.
                if (m_gnssPosSystem != null)
                {
                    OnAntennaHeightChanged(m_gnssPosSystem.AntennaHeight);
                }
            }
            catch
            {
            }
        }

        private void OnDeviceDisconnected()
        {
            // NaN makes the Paint handler draw no text, leaving only the image.
            this.OnAntennaHeightChanged(double.NaN);
        }

        private void OnAntennaHeightChanged(double dAntennaHt)
        {
            try
            {
                m_dAntennaHt = dAntennaHt;
                // Events can arrive on a device thread; Invoke blocks until UpdateHeight has run
                // on the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(m_evhUpdateHt);
                }
                else
                {
                    this.UpdateHeight();
                }
            }
            catch
            {
            }
        }

        private void pbxAntennaHt_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (double.IsNaN(m_dAntennaHt))
                {
                    return;
                }

                // m_strHtFormat starts with one decimal and is refined in OnDeviceConnected, so a
                // height that arrives before the first connect event uses one decimal.
                string strText = string.Format(m_strHtFormat, m_dAntennaHt);
                SizeF  sfText = new SizeF(0, 0);
                System.Drawing.Font fntText = m_fntDefault;
                // The default font is tried first on every paint; only text that overflows the
                // picture box bounds goes through AdjustFont, and the fitted m_fntText and its
                // measured size are then used.
                sfText = e.Graphics.MeasureString(strText, m_fntDefault);

                //
                // Use a different font if the default font is too large for our area.
                //
                if (sfText.Width > pbxAntennaHt.Bounds.Width ||
                    sfText.Height > pbxAntennaHt.Bounds.Height)
                {
                    AdjustFont(e.Graphics, strText, pbxAntennaHt.Bounds, ref sfText);
                    fntText = m_fntText;
                }

                //
                // Center and draw!
                //
                float  fStartX = (pbxAntennaHt.Bounds.Width - sfText.Width) / 2;
                float  fStartY = (pbxAntennaHt.Bounds.Height - sfText.Height) / 2;
                e.Graphics.DrawString(strText, fntText, new SolidBrush(Color.Black),
                                      fStartX, fStartY);

            }
            catch
            {
            }
        }

        private void UpdateControl()
        {
            if (m_gnssPosSystem != null)
            {
                OnAntennaHeightChanged(m_gnssPosSystem.AntennaHeight);
            }
        }

        /// <summary>
        /// The device may implement either event interface, both or neither, and each subscription
        /// is made only for an interface it supports. Handler delegates are created once and
        /// reused, so DetachDeviceEvents removes the same instances.
        /// </summary>
        private void AttachDeviceEvents()
        {
            m_gnssDevEvents = m_gnssDevice as IGNSSDeviceEvents;

            if (m_gnssDevEvents != null)
            {
                if (m_evhOnDeviceConnected == null)
                    m_evhOnDeviceConnected = new
                        GNSSDeviceEvents.OnConnectedEventHandler(this.OnDeviceConnected);

                if (m_evhOnDeviceDisconnected == null)
                    m_evhOnDeviceDisconnected = new
                        GNSSDeviceEvents.OnDisconnectedEventHandler(this.OnDeviceDisconnected);

                m_gnssDevEvents.OnConnected += m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected += m_evhOnDeviceDisconnected;
            }

            m_gnssPosSystemEvents = m_gnssDevice as IGNSSPositioningSystemEvents;

            if (m_gnssPosSystemEvents != null)
            {
                if (m_evhAntennaHtChanged == null)
                    m_evhAntennaHtChanged = new
                        GNSSPositioningSystemEvents.
                        OnAntennaHeightChangedEventHandler(this.OnAntennaHeightChanged);

                m_gnssPosSystemEvents.OnAntennaHeightChanged +=
                    m_evhAntennaHtChanged;
            }
        }

        /// <summary>
        /// Uses the event-interface references saved by the last attach, so it must run before
        /// those fields are overwritten for a new device.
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
                m_gnssPosSystemEvents.OnAntennaHeightChanged -=
                    m_evhAntennaHtChanged;
            }
        }

        public Zeno.ISurveyDevice Device
        {
            get
            {
                return m_gnssDevice;
            }
            set
            {
                // Detaching first, while the fields still refer to the old device, means that
                // assigning the same device again does not subscribe twice.
                this.DetachDeviceEvents();

                m_gnssDevice = value as IGNSSDevice;
                m_gnssPosSystem = m_gnssDevice as IGNSSPositioningSystem;

                if (m_gnssPosSystem != null)
                {
                    // The delegates used with Invoke are created once, here, and only when the
                    // device supports positioning.
                    if(m_evhSetImage == null)
                        m_evhSetImage = new SetImageEventHandler(SetImage);
                    if (m_evhUpdateHt == null)
                        m_evhUpdateHt = new UpdateHeightEventHandler(UpdateHeight);

                    if (InvokeRequired)
                        Invoke(m_evhSetImage);
                    else
                        SetImage();
                }

                this.AttachDeviceEvents();

                // Pull the current height right away instead of waiting for the next change event.
                // A device that is already connected sends no connect event, so the format is set
                // here.
                if (m_gnssDevice != null && m_gnssDevice.IsConnected())
                    this.OnDeviceConnected();
                else
                    this.UpdateControl();
            }
        }
        /// <summary>
        /// NaN means no height is known: the state before any device reports a height and after a
        /// disconnect.
        /// </summary>
        double                  m_dAntennaHt = double.NaN;

        private IGNSSDevice m_gnssDevice;
        private IGNSSDeviceEvents m_gnssDevEvents;

        // Antenna height support.
        private IGNSSPositioningSystem m_gnssPosSystem;
        private IGNSSPositioningSystemEvents m_gnssPosSystemEvents;


        private SetImageEventHandler m_evhSetImage;
        private UpdateHeightEventHandler m_evhUpdateHt;
        private GNSSDeviceEvents.OnConnectedEventHandler m_evhOnDeviceConnected;
        private GNSSDeviceEvents.OnDisconnectedEventHandler m_evhOnDeviceDisconnected;
        private GNSSPositioningSystemEvents.OnAntennaHeightChangedEventHandler m_evhAntennaHtChanged;
    }
}
