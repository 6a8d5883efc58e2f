/*
 * A wizard page for creating or editing one realtime data server. Each text box and the NTRIP
 * check box writes straight into m_rtDataServer as it changes, so the object always mirrors the
 * form. On Next, Deactivate checks the name, its uniqueness, the address and the port, adds the
 * server to the engine's manager if its ID is unknown, saves, and hands the server to the internet
 * connection found in SetObjects. When NTRIP is ticked, the page offers a nested wizard with a
 * mountpoint page, and passes the same objects to it.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.RTKServers
{
    internal partial class RTKServerDetailsWizardPage : Form, IWizardPage
    {
        /// <summary>
        /// Set by SetObjects and passed unchanged to the nested NTRIP wizard.
        /// </summary>
        private object[] m_arrObjects = null;
        /// <summary>
        /// Name the server had when Server was assigned. It stays null for a new page, so
        /// Deactivate runs its uniqueness check for a new server not yet added, or a renamed
        /// existing one.
        /// </summary>
        private string m_strNameBeforeEdit;


        /// <summary>
        /// Taken from a realtime profile in SetObjects. Deactivate points it at the saved server
        /// when it is not null.
        /// </summary>
        private InternetConnection m_internetConnection;

        /// <summary>
        /// A new page edits this fresh instance, until a caller assigns Server.
        /// </summary>
        private RealtimeDataServer m_rtDataServer = new RealtimeDataServer();
        public RTKServerDetailsWizardPage()
        {
            InitializeComponent();
        }

        public RTKServerDetailsWizardPage(PageOpenMode enPageOpenMode)
            : this()
        {
            try
            {
                // Any mode other than New gets the edit title.
                if (enPageOpenMode == PageOpenMode.New)
                {
                    lblTitle.Text = Resource.NewServerDetails;
                }
                else
                {
                    lblTitle.Text = Resource.EditServerDetails;
                }

            }
            catch (Exception)
            {
            }
        }

        public RealtimeDataServer Server
        {
            get { return m_rtDataServer; }
            set
            {
                // The field is replaced first because each text assignment below fires a
                // TextChanged handler that writes into m_rtDataServer. The values therefore go
                // back into the new object, not the old one. A null value throws at the Name read.
                m_rtDataServer = value;

                m_strNameBeforeEdit = m_rtDataServer.Name;
                tbxServerName.Text = m_strNameBeforeEdit;
                tbxAddress.Text = m_rtDataServer.Address;
                // The number is turned back into text, and tbxPort_TextChanged parses it again
                // into the same value.
                tbxPort.Text = m_rtDataServer.PortNumber.ToString();
                chbNtripServer.Checked = m_rtDataServer.UseNTRIP;
                tbxUserId.Text = m_rtDataServer.UserID;
                tbxPassword.Text = m_rtDataServer.Password;
            }
        }
        #region event handlers for conrols
        private void tbxServerName_TextChanged(object sender, EventArgs e)
        {
            m_rtDataServer.Name = tbxServerName.Text;
        }

        private void tbxAddress_TextChanged(object sender, EventArgs e)
        {
            m_rtDataServer.Address = tbxAddress.Text;
        }

        private void tbxPort_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // For example, "2101" stores 2101. Empty, non-numeric or out-of-range text such as
                // "abc" stores -1, which Deactivate rejects.
                m_rtDataServer.PortNumber = Convert.ToInt32(tbxPort.Text);
            }
            catch (Exception)
            {
                m_rtDataServer.PortNumber = -1;

            }
        }
        private void tbxUserId_TextChanged(object sender, EventArgs e)
        {
            m_rtDataServer.UserID = tbxUserId.Text;
        }

        private void tbxPassword_TextChanged(object sender, EventArgs e)
        {
            m_rtDataServer.Password = tbxPassword.Text;
        }
        private void chbNtripServer_CheckStateChanged(object sender, EventArgs e)
        {
            m_rtDataServer.UseNTRIP = chbNtripServer.Checked;
        }
        #endregion

        #region IWizardPage Members

        public IWizard Wizard
        {
            get
            {
                IWizard wzdObj = null;

                IWizardPage[] arrPages = null;
                // The nested wizard is built anew on each read and is null unless NTRIP is ticked,
                // which matches HasWizard.
                if (m_rtDataServer.UseNTRIP)
                {
                    arrPages = new IWizardPage[] { new Internet.MountpointSourceWizardPage() };
                    wzdObj = new Wizard("", arrPages, m_arrObjects);
                }

                return wzdObj;

            }
        }

        public System.IntPtr WindowHandle
        {
            // The wizard hosts the panel, not this form, so both the handle and the parent refer
            // to pnlPage.
            get { return pnlPage.Handle; }
        }

        public Control Parent
        {
            set { pnlPage.Parent = value; }
        }
        public bool HasWizard()
        {
            return m_rtDataServer.UseNTRIP;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            // arrObject must not be null. For each realtime profile, the device's source
            // connection must be an InternetConnection or null, or the cast throws. When several
            // profiles are present, the last one wins.
            foreach (var obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    var dev = (obj as IRealtimeProfile).Device;
                    m_internetConnection = (InternetConnection)dev.SourceConnection;
                }
            }
        }

        public void Activate()
        {

        }

        public bool Deactivate(PageNavigationType eType)
        {

            try
            {

                // Only forward navigation validates and saves; every other navigation type returns
                // true at once.
                if (eType == PageNavigationType.Next)
                {
                    if (string.IsNullOrEmpty(m_rtDataServer.Name))
                    {
                        MessageBox.Show(Resource.MsgEnterServerName, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    RealtimeDataServerManager rtDataServerManager = GNSSMeasurementEngine.RealtimeDataServerManager;

                    // A server keeping its own name, or a new one this page has already added, is
                    // not checked against itself.
                    if (string.IsNullOrEmpty(m_strNameBeforeEdit) ? rtDataServerManager.QueryServer(m_rtDataServer.ID) == null : m_strNameBeforeEdit != m_rtDataServer.Name)
                    {
                        if (m_strNameBeforeEdit != m_rtDataServer.Name)
                        {
                            if (!rtDataServerManager.IsServerNameUnique(m_rtDataServer.Name))
                            {
                                MessageBox.Show(Resource.MsgServerExists, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return false;
                            }
                        }
                    }


                    if (string.IsNullOrEmpty(m_rtDataServer.Address))
                    {
                        MessageBox.Show(Resource.MsgEnterServerAddress, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    // -1 is the marker that tbxPort_TextChanged sets for unparsable text; negative
                    // numbers typed in are rejected here as well.
                    if (m_rtDataServer.PortNumber < 0)
                    {
                        MessageBox.Show(Resource.MsgEnterPortNumber, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    // The server is added only when its ID is not yet known, and the manager is
                    // saved whether or not it was added.
                    if (rtDataServerManager.QueryServer(m_rtDataServer.ID) == null)
                        rtDataServerManager.AddServer(m_rtDataServer);
                    rtDataServerManager.Save();

                    if (m_internetConnection != null)
                    {
                        m_internetConnection.Server = m_rtDataServer;
                    }

                }
            }
            catch (Exception) { }
            // Also reached after a caught exception from validation or saving, so navigation then
            // goes ahead.
            return true;
        }
        #endregion
    }
}
