/*
 * A realtime correction device with no connection of its own. Connect configures the engine's GNSS
 * device for RTCM3 realtime-rover operation, registers this object as that device's realtime
 * device, and starts a one-second timer. While the positioning solution is not autonomous, each
 * tick raises OnCorrectionDataReceived with no data. Disconnect stops the timer, switches the data
 * format to RemoteControl, raises OnDisconnected and then drops all subscribers. Only Name,
 * Description and SourceConnection are exposed as settable state; DeviceConnection is inert.
 */
using System;
using System.Timers;

using System.Xml.Serialization;
using ALRINOR.Zeno.GNSS.Devices;


namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Represents a SBAS device.
    /// </summary>
    [Serializable, XmlType(TypeName = "SBASDevice", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class SBASDevice : IRealtimeDevice, IRealtimeDeviceEvents
    {
        #region Members
        /// <summary>
        /// Device name.
        /// </summary>
        [XmlIgnore]
        private string m_strName = "SBAS Device";

        [XmlIgnore]
        /// <summary>
        /// Description.
        /// </summary>
        private string m_strDescription;

        /// <summary>
        /// Created by Connect and cleared by Disconnect, together with m_PosSystem.
        /// </summary>
        [XmlIgnore]
        System.Timers.Timer m_Timer;

        [XmlIgnore]
        IGNSSPositioningSystem m_PosSystem;

        /// <summary>
        /// Source connection.
        /// </summary>
        [XmlElement(ElementName = "SourceConnection")]
        IRealtimeSourceConnection m_rtSourceConnection;

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Default constructor. 
        /// Also initialises an instance of <see cref="SBASDevice"/>.
        /// </summary>
        public SBASDevice()
            : base()
        {
            // Every new instance starts with an SBASConnection as its source connection, which the
            // SourceConnection setter can replace.
            m_rtSourceConnection = new SBASConnection();
        }
        /// <summary>
        /// Destructor.
        /// </summary>
        ~SBASDevice()
        {
        }
        #endregion
        #region Events
        /// <summary>
        /// The timer has no SynchronizingObject, so this runs on a thread-pool thread, and
        /// OnCorrectionDataReceived subscribers are called there.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (m_PosSystem != null)
            {
                GNSSSolutionType solType = m_PosSystem.PositionType;
                switch (solType)
                {
                    // The two autonomous solution types raise nothing. Every other solution type
                    // raises the event with null and 0 on each one-second tick, while a subscriber
                    // exists.
                    case GNSSSolutionType.AutonomousPosition:
                    case GNSSSolutionType.AutonomousPositionEstimated:
                        break;
                    default:
                        if (OnCorrectionDataReceived != null)
                        {
                            OnCorrectionDataReceived(null, 0);
                        }
                        break;
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Unregister events.
        /// </summary>
        private void UnregisterEvents()
        {
            // Assigning null to the event fields removes every subscriber at once.
            OnDisconnected = null;

            OnCorrectionDataReceived = null;
        }
        #endregion

        #region IRealtimeDevice Members

        /// <summary>
        /// Event raised when the device is disconnected.
        /// </summary>
        public event RealtimeDeviceEvents.OnDisconnectedEventHandler OnDisconnected;

        /// <summary>
        /// Event raised when new correction data is received.
        /// </summary>
        public event RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler OnCorrectionDataReceived;

        /// <summary>
        /// Gets/Sets the name for the device.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// Gets/Sets the description for the device.
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        /// <summary>
        /// Gets/Sets the device connection.
        /// </summary>
        public IRealtimeDeviceConnection DeviceConnection
        {
            // Always returns null; assigned values are discarded.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Gets/Sets the source connection.
        /// </summary>
        public IRealtimeSourceConnection SourceConnection
        {
            get { return m_rtSourceConnection; }
            set { m_rtSourceConnection = value; }
        }

        /// <summary>
        /// Connect to the device.
        /// </summary>
        public virtual void Connect()
        {
            try
            {


                // Both casts use the same engine device. m_PosSystem is set even when the
                // configuration interfaces are missing, and if it is null the timer ticks raise
                // nothing.
                IGNSSDevice dev = ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.Device as IGNSSDevice;
                m_PosSystem = ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.Device as IGNSSPositioningSystem;
                // Both interfaces are needed: one carries the RTCM3 realtime-rover settings, the
                // other takes this object as its realtime device, after ApplyConfiguration.
                if ((dev is IGNSSRealtimeConfiguration) && (dev is IGNSSDeviceConfiguration))
                {
                    IGNSSRealtimeConfiguration rtCfg = dev as IGNSSRealtimeConfiguration;
                    rtCfg.NetworkType = RTKNetworkType.RTCM3NETWORK;
                    rtCfg.RealtimeDataFormat = RTKDataFormat.RTCM3;
                    rtCfg.OperationMode = GNSSDeviceOperationMode.RealtimeRover;
                    rtCfg.ApplyConfiguration();
                    (dev as IGNSSDeviceConfiguration).RealtimeDevice = this;

                }



                // The timer is started even when the device could not be configured. If an earlier
                // step throws, the exception is swallowed and no timer starts.
                m_Timer = new System.Timers.Timer();
                m_Timer.Enabled = true;
                m_Timer.Interval = 1000f;
                m_Timer.Elapsed += new ElapsedEventHandler(OnTimer);
                m_Timer.Start();
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Disconnect from the device.
        /// </summary>
        /// 
        public virtual void Disconnect()
        {
            try
            {

                // If Connect never ran, m_Timer is null, and only the reconfiguration and the
                // finally block have effect.
                if (m_Timer != null)
                {
                    m_Timer.Enabled = false;
                    m_Timer.Stop();
                }
                m_Timer = null;
                m_PosSystem = null;

                // The network type stays RTCM3NETWORK; only the data format changes, to
                // RemoteControl.
                IGNSSRealtimeConfiguration rtCfg = ALRINOR.Zeno.GNSS.GNSSMeasurementEngine.Device as IGNSSRealtimeConfiguration;
                if (rtCfg != null)
                {
                    rtCfg.NetworkType = RTKNetworkType.RTCM3NETWORK;
                    rtCfg.RealtimeDataFormat = RTKDataFormat.RemoteControl;
                    rtCfg.ApplyConfiguration();
                }
            }
            catch (Exception) { }
            finally
            {
                try
                {
                    // The finally block runs even when the steps above threw. Subscribers hear
                    // OnDisconnected once before UnregisterEvents drops them, so a later Connect
                    // notifies only handlers added afterwards.
                    if (OnDisconnected != null)
                    {
                        OnDisconnected();
                    }
                    UnregisterEvents();
                }
                catch { }
            }
        }

        #endregion
    }
}
