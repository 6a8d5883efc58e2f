/*
 * Shows a single picture for the GNSS device's antenna, chosen from the sensor type and, for some
 * sensors, the rover antenna code. The Device setter is the one entry point: it unsubscribes from
 * the previous device, stores the new one, subscribes to its connected, disconnected and
 * rover-antenna-changed events, and redraws at once. Each of those events leads to
 * UpdateAntennaStatus, marshalled onto the UI thread when it fires elsewhere. The constructor
 * binds to GNSSMeasurementEngine.Device, and Dispose and the finalizer unsubscribe again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using ALRINOR.Zeno.GNSS.Devices;

using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SurveyEngines;



namespace ALRINOR.Zeno.GNSS.Controls
{
    /// <summary>
    /// Antenna status control.
    /// </summary>
    internal partial class ExternalAntennaStatusControl : System.Windows.Forms.UserControl, ISurveyStatusbarControl
    {
        /// <summary>
        /// Delegate for invoke.
        /// </summary>
        delegate void UpdateAntennaStatusEventHandler();
        #region Members

        /// <summary>
        /// GPS device.
        /// </summary>
        private IGNSSDevice m_gnssDevice = null;

        /// <summary>
        /// GPS device events post interface.
        /// </summary>
        private IGNSSDeviceEvents m_gnssDevEvents = null;

        /// <summary>
        /// Event handler.
        /// </summary>
        UpdateAntennaStatusEventHandler m_evhUpdateAntennaStatus = null;

        /// <summary>
        /// These three handlers are created once and kept in fields, so DetachDeviceEvents can
        /// remove the same delegate instances that AttachDeviceEvents added.
        /// </summary>
        GNSSDeviceEvents.OnConnectedEventHandler m_evhOnDeviceConnected = null;

        GNSSDeviceEvents.OnDisconnectedEventHandler m_evhOnDeviceDisconnected = null;

        GNSSDeviceEvents.OnRoverAntennaChangedEventHandler m_evhRoverAntennaChanged = null;

        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets a device.
        /// </summary>
        public ISurveyDevice Device
        {
            // Returns null when the last assigned value was not an IGNSSDevice, because the setter
            // keeps only that cast.
            get { return m_gnssDevice; }
            set
            {
                // This must run before m_gnssDevice is replaced, because AttachDeviceEvents
                // overwrites m_gnssDevEvents and the old device could then no longer be
                // unsubscribed.
                DetachDeviceEvents();

                m_gnssDevice = value as IGNSSDevice;

                if (m_gnssDevice != null)
                {
                    // The marshalling delegate is built only when there is a device. The event
                    // handlers that pass it to Invoke are subscribed only in that case too, so
                    // they never see it null.
                    if (m_evhUpdateAntennaStatus == null)
                        m_evhUpdateAntennaStatus = new UpdateAntennaStatusEventHandler(UpdateAntennaStatus);
                }


                // With a null device, or one without IGNSSDeviceEvents, nothing is subscribed, and
                // the refresh below just clears the picture.
                AttachDeviceEvents();

                UpdateControl();
            }
        }

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Default constructor.
        /// Also initialises the component.
        /// </summary>
        public ExternalAntennaStatusControl()
        {
            try
            {
                // This call is required by the Windows.Forms Designer.
                InitializeComponent();

                // If reading the engine's device throws, the exception is swallowed and the
                // control stays with no device and an empty picture.
                Device = GNSSMeasurementEngine.Device;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ExternalAntennaStatusControl()
        {
            DetachDeviceEvents();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// update antenna status
        /// </summary>
        private void UpdateAntennaStatus()
        {
            try
            {

                // No device: the image is removed and repainted, and the sensor switch is skipped.
                if (m_gnssDevice == null)
                {
                    picBox.Image = null;
                    picBox.Invalidate();
                    return;
                }

                switch (m_gnssDevice.SensorType)
                {
                    case GNSSSensorType.GS05_06:
                        // A missing RoverAntenna counts as None. For example, None or
                        // Internal_GS05_06 selects the internal image, and any other code selects
                        // the external one.
                        GNSSAntennaCode gsAntennaCode = m_gnssDevice.RoverAntenna != null ? m_gnssDevice.RoverAntenna.Code : GNSSAntennaCode.None;
                        picBox.Image = (gsAntennaCode == GNSSAntennaCode.Internal_GS05_06 || gsAntennaCode == GNSSAntennaCode.None) ? Resource.GS05_06_InternalAntenna : Resource.GS05_06_ExternalAntenna;
                        break;
                    case GNSSSensorType.Sensor_GG02:
                        picBox.Image = Resource.GG02AntennaImageGrey;
                        break;
                    case GNSSSensorType.Sensor_GG04:
                        picBox.Image = Resource.GG03AntennaImageGrey;
                        break;
                    case GNSSSensorType.COORDINATOR65_GNSS_MODULE:
                        // The L1/L2 external image is the default. Antenna codes not listed below,
                        // including None, keep it; CETR_SCIT gives the L1 image and Internal_CS25
                        // the internal image.
                        Image img = Resource.CS25ExtAntennaL1L2ImageGrey;
                        GNSSAntennaCode antennaCode = m_gnssDevice.RoverAntenna != null ? m_gnssDevice.RoverAntenna.Code : GNSSAntennaCode.None;
                        switch (antennaCode)
                        {
                            case GNSSAntennaCode.CETR_SCIT:
                                img = Resource.CS25ExtAntennaL1ImageGrey;
                                break;
                            case GNSSAntennaCode.SCIT:
                                img = Resource.CS25ExtAntennaL1L2ImageGrey;
                                break;
                            case GNSSAntennaCode.Internal_CS25:
                                img = Resource.CS25GNSSAntennaImageGrey;
                                break;
                        }
                        picBox.Image = img;
                        break;

                    case GNSSSensorType.SIRFSTAR_IV_GNSS_MODULE:
                        picBox.Image = Resource.SirfStarIVAntennaImageGrey;
                        break;

                    default:
                        // Sensor types without a case show no picture.
                        picBox.Image = null;
                        break;
                }

                // Every path that sets an image reaches this repaint. Exceptions from the device
                // properties or resources are swallowed, which leaves the previous image.
                picBox.Invalidate();
            }
            catch (Exception)
            {
            }


        }
        #endregion

        #region GPS device events
        /// <summary>
        /// GPS device connected.
        /// </summary>
        private void OnDeviceConnected()
        {
            try
            {
                // Device events may be raised on a worker thread. Invoke blocks that thread until
                // UpdateAntennaStatus has run on the UI thread, and any failure (for example a
                // disposed control) is swallowed.
                if (this.InvokeRequired == false)
                    UpdateAntennaStatus();
                else
                    this.Invoke(m_evhUpdateAntennaStatus);
            }
            catch { }
        }


        /// <summary>
        /// GPS device disconnected.
        /// </summary>
        private void OnDeviceDisconnected()
        {
            try
            {
                if (this.InvokeRequired == false)
                    UpdateAntennaStatus();
                else
                    this.Invoke(m_evhUpdateAntennaStatus);
            }
            catch { }
        }

        /// <summary>
        /// GPS device rover antenna changed.
        /// </summary>
        private void OnRoverAntennaChanged()
        {
            try
            {
                if (this.InvokeRequired == false)
                    UpdateAntennaStatus();
                else
                    this.Invoke(m_evhUpdateAntennaStatus);
            }
            catch { }
        }



        #endregion

        #region Public Methods

        private void UpdateControl()
        {
            UpdateAntennaStatus();
        }

        /// <summary>
        /// Attach device events.
        /// </summary>
        private void AttachDeviceEvents()
        {
            // m_gnssDevEvents is null for a device without the events interface, so a later
            // DetachDeviceEvents does nothing.
            m_gnssDevEvents = m_gnssDevice as IGNSSDeviceEvents;

            if (m_gnssDevEvents != null)
            {
                if (m_evhOnDeviceConnected == null)
                    m_evhOnDeviceConnected = new GNSSDeviceEvents.OnConnectedEventHandler(OnDeviceConnected);
                if (m_evhOnDeviceDisconnected == null)
                    m_evhOnDeviceDisconnected = new GNSSDeviceEvents.OnDisconnectedEventHandler(OnDeviceDisconnected);
                if (m_evhRoverAntennaChanged == null)
                    m_evhRoverAntennaChanged = new GNSSDeviceEvents.OnRoverAntennaChangedEventHandler(OnRoverAntennaChanged);

                m_gnssDevEvents.OnConnected += m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected += m_evhOnDeviceDisconnected;
                m_gnssDevEvents.OnRoverAntennaChanged += m_evhRoverAntennaChanged;
            }
        }

        /// <summary>
        /// Detach device events.
        /// </summary>
        private void DetachDeviceEvents()
        {
            if (m_gnssDevEvents != null)
            {
                m_gnssDevEvents.OnConnected -= m_evhOnDeviceConnected;
                m_gnssDevEvents.OnDisconnected -= m_evhOnDeviceDisconnected;
                m_gnssDevEvents.OnRoverAntennaChanged -= m_evhRoverAntennaChanged;
            }

        }
        #endregion
    }
}
