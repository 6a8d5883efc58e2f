/*
 * Page that collects an access point name for the device of a realtime profile. SetObjects picks
 * the first profile, keeps the device's source connection as an APN connection, and fills the text
 * box with an APN. It reads that APN from a Bluetooth phone's PDP context or from the internal GSM
 * module, and falls back to the last used APN in settings. Text box edits flow back into the
 * stored value. On Next, Deactivate requires a non-empty APN, saves it as the last used one and
 * writes it to the connection. This page opens no follow-up wizard.
 */
using System;
using System.Windows.Forms;

using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.Internet
{
    internal partial class ApnInfoWizardPage : Form, IWizardPage
    {
        #region Fields
        /// <summary>
        /// The current APN, kept equal to the text box by tbxApn_TextChanged.
        /// </summary>
        private string m_strApn = null;
        private Object[] m_arrObjects = null;
        /// <summary>
        /// Set by an explicit cast in SetObjects, so a source connection of another type throws
        /// there and ends in its catch block.
        /// </summary>
        private InternetConnectionAPN m_internetConnectionAPN = null;
        #endregion Fields

        #region Constructors

        public ApnInfoWizardPage()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public string AccessPointName
        {
            get
            {
                return m_strApn;
            }
            set
            {
                m_strApn = value;

                // Setting the text raises TextChanged, which writes the same value back.
                this.tbxApn.Text = m_strApn;
            }
        }

        #endregion Properties

        #region Methods

        private void tbxApn_TextChanged(object sender, EventArgs e)
        {
            m_strApn = tbxApn.Text;
        }

        public IWizard Wizard
        {
            // Null, matching HasWizard returning false.
            get { return null; }
        }

        #endregion Methods

        #region IWizardPage Members

        public IntPtr WindowHandle
        {
            get
            {
                // The inner panel's handle, not the form's; the Parent setter likewise re-parents
                // only the panel.
                return pnlPage.Handle;
            }
        }

        public bool HasWizard()
        {
            return false;
        }

        public void SetObjects(object[] arrObject)
        {
            this.m_arrObjects = arrObject;
            // Saved so the finally block restores it whether or not reading the APN fails.
            Cursor currentCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Only the first profile is used because of the break below.
                foreach (Object oj in this.m_arrObjects)
                {
                    if (oj as IRealtimeProfile != null)
                    {
                        IRealtimeProfile rtProfile = oj as IRealtimeProfile;
                        IRealtimeDevice rtDevice = rtProfile.Device;

                        m_internetConnectionAPN = (InternetConnectionAPN)rtDevice.SourceConnection;

                        // Queries the Bluetooth phone for its PDP contexts; the first parsed
                        // context's APN replaces any earlier value, and if none parse, the earlier
                        // value stays.
                        if (rtDevice.DeviceConnection.Type == RealtimeDeviceConnectionType.Bluetooth)
                        {
                            BluetoothConnection btConnection = rtDevice.DeviceConnection as BluetoothConnection;
                            ALRINOR.Zeno.Connections.Bluetooth.BluetoothDevice geoBTDevice = btConnection.Device;
                            using (ALRINOR.Zeno.Connections.Bluetooth.BluetoothClient geoBTClient = new Connections.Bluetooth.BluetoothClient())
                            {
                                string strPDPContext = geoBTClient.GetPDPContextString(geoBTDevice);
                                Connections.Ras.RasPDPContext[] contexts = Connections.Ras.RasClient.ParsePDPContextString(strPDPContext);
                                if (contexts != null && contexts.Length > 0)
                                {
                                    m_strApn = contexts[0].APN;
                                }
                            }
                        }
                        else if (rtDevice.DeviceConnection.Type == RealtimeDeviceConnectionType.InternalGSM)
                        {
                            // The GSM module is asked only when no APN is known yet, so a value
                            // from an earlier call or from AccessPointName takes precedence.
                            if (string.IsNullOrEmpty(m_strApn))
                            {
                                InternalGSMConnection gsmConnection = rtDevice.DeviceConnection as InternalGSMConnection;
                                m_strApn = gsmConnection.GetAPN();
                            }
                        }

                        if (string.IsNullOrEmpty(m_strApn))
                        {
                            // Last resort when neither device source produced an APN.
                            m_strApn = GNSSMeasurementEngine.Settings.Realtime.LastUsedAPN;
                        }

                        this.tbxApn.Text = m_strApn;

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
                // Any failure, even after an APN was found, logs the error and falls back to the
                // last used APN.
                m_strApn = GNSSMeasurementEngine.Settings.Realtime.LastUsedAPN;
                this.tbxApn.Text = m_strApn;
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        public System.Windows.Forms.Control Parent
        {
            set
            {
                pnlPage.Parent = value;
            }
        }

        public bool Deactivate(PageNavigationType eType)
        {
            // Only forward navigation is validated; Back and other moves always succeed.
            if (eType == PageNavigationType.Next)
            {
                try
                {
                    if (string.IsNullOrEmpty(m_strApn))
                    {
                        MessageBox.Show(
                            Resource.MsgEnterAPN,
                            Resource.CapGNSSSettings,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);

                        // Returning false keeps the user on this page.
                        return false;
                    }

                    // Remembered so that it becomes the fallback the next time SetObjects finds no
                    // APN.
                    GNSSMeasurementEngine.Settings.Realtime.LastUsedAPN = m_strApn;

                    if (m_internetConnectionAPN != null)
                    {
                        m_internetConnectionAPN.AccessPointName = m_strApn;
                    }
                }
                catch (Exception ex)
                {
                    // Errors after validation are only logged, and navigation still proceeds.
                    AppUtilities.LogError(log, ex);
                }
            }

            return true;
        }

        #endregion

        #region Logger

        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
