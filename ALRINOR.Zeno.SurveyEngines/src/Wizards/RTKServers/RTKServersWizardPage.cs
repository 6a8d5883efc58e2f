/*
 * Lists the realtime data servers held by the engine-wide RealtimeDataServerManager and lets the
 * user add, edit or delete them through an EditPropertiesWizardDialog hosting
 * RTKServerDetailsWizardPage. Every change goes to the manager and the list box at once, but the
 * manager is saved only when the user moves Next. That step also assigns the selected server to
 * the profile's InternetConnection. The selected server's UseNTRIP flag decides whether a
 * follow-up wizard with a mountpoint page is offered.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.Internet;

namespace ALRINOR.Zeno.Wizards.RTKServers
{
    internal partial class RTKServersWizardPage : Form, IWizardPage
    {
        /// <summary>
        /// Drives HasWizard and Wizard, and follows whichever server was last added, edited or
        /// selected, which is also the selected one.
        /// </summary>
        private bool m_bUserNtrip;
        private object[] m_arrObjects;
        private RealtimeDataServer m_rtDataServer;
        private InternetConnection m_InternetConnection;
        /// <summary>
        /// Shared engine-wide instance; additions, edits and deletions here change it in memory
        /// before Deactivate saves it.
        /// </summary>
        private RealtimeDataServerManager m_ServerManager;

        public RTKServersWizardPage()
        {
            InitializeComponent();
            try
            {
                m_ServerManager = GNSSMeasurementEngine.RealtimeDataServerManager;
                for (int i = 0; i < m_ServerManager.Count; i++)
                {
                    lbxServers.Items.Add(m_ServerManager[i]);
                }
                // Selecting the first item raises SelectedIndexChanged, so m_rtDataServer and
                // m_bUserNtrip start with that server; any failure leaves the list as filled so
                // far.
                if (lbxServers.Items.Count > 0)
                {
                    lbxServers.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            try
            {
                RTKServerDetailsWizardPage detailsPage = new RTKServerDetailsWizardPage();
                EditPropertiesWizardDialog dialog = new EditPropertiesWizardDialog(detailsPage);
                dialog.Text = ALRINOR.Zeno.SurveyEngines.Resource.RealtimeServerProperties;
                if (dialog.Run() == DialogResult.OK)
                {
                    // The new server is appended and selected, so m_rtDataServer follows it.
                    RealtimeDataServer server = detailsPage.Server;
                    m_ServerManager.AddServer(server);
                    lbxServers.Items.Add(server);
                    lbxServers.SelectedItem = server;
                    // Repeats what the SelectedIndexChanged handler already set when the item was
                    // selected; a cancelled dialog adds nothing.
                    m_bUserNtrip = server.UseNTRIP;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (lbxServers.SelectedIndex < 0)
                {
                    return;
                }
                RealtimeDataServer selectedServer = (RealtimeDataServer)lbxServers.SelectedItem;
                // The dialog edits a clone, so cancelling leaves the listed server untouched.
                RealtimeDataServer editedServer = (RealtimeDataServer)selectedServer.Clone();
                RTKServerDetailsWizardPage detailsPage = new RTKServerDetailsWizardPage(PageOpenMode.Edit);
                detailsPage.Server = editedServer;
                EditPropertiesWizardDialog dialog = new EditPropertiesWizardDialog(detailsPage);
                dialog.Text = ALRINOR.Zeno.SurveyEngines.Resource.RealtimeServerProperties;
                if (dialog.Run() == DialogResult.OK)
                {
                    // The clone replaces the original at the same position: editing item 2 of 4
                    // removes it, inserts the clone at 2 and reselects it, which updates
                    // m_rtDataServer through SelectedIndexChanged.
                    int index = lbxServers.SelectedIndex;
                    lbxServers.Items.RemoveAt(index);
                    lbxServers.Items.Insert(index, editedServer);
                    lbxServers.SelectedItem = editedServer;
                    // The manager entry is found by the original server's ID.
                    m_ServerManager.UpdateServer(selectedServer.ID, editedServer);
                    m_bUserNtrip = editedServer.UseNTRIP;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (lbxServers.SelectedIndex < 0)
                {
                    return;
                }
                RealtimeDataServer server = (RealtimeDataServer)lbxServers.SelectedItem;
                // Deletes without confirmation, from the manager first and then from the list.
                m_ServerManager.RemoveServer(server.ID);
                lbxServers.Items.Remove(server);
                // The selection handler ignores index -1, so without this reset m_rtDataServer
                // would still hold the deleted server and Next would accept it.
                if (lbxServers.SelectedIndex < 0)
                {
                    m_rtDataServer = null;
                    m_bUserNtrip = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void lbxServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index -1 is ignored, keeping the last server; btnDelete_Click clears it instead.
                if (lbxServers.SelectedIndex >= 0)
                {
                    m_rtDataServer = (RealtimeDataServer)lbxServers.SelectedItem;
                    m_bUserNtrip = m_rtDataServer.UseNTRIP;
                }
            }
            catch (Exception)
            {
            }
        }

        public IWizard Wizard
        {
            get
            {
                IWizard wizard = null;
                // Null when the selected server does not use NTRIP; otherwise a new one-page
                // wizard with an empty title is built on each read.
                if (m_bUserNtrip)
                {
                    IWizardPage[] pages = new IWizardPage[1];
                    pages[0] = new MountpointSourceWizardPage();
                    wizard = new Wizard("", pages, m_arrObjects);
                }
                return wizard;
            }
        }

        public IntPtr WindowHandle
        {
            get { return pnlPage.Handle; }
        }

        public new Control Parent
        {
            // Hides Form.Parent; only the panel is moved into the host.
            set { pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return m_bUserNtrip;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            IRealtimeDevice device;
            foreach (object obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    device = ((IRealtimeProfile)obj).Device;
                    // If several profiles are present, the last one wins; with none,
                    // m_InternetConnection stays null and Deactivate only saves.
                    m_InternetConnection = (InternetConnection)device.SourceConnection;
                }
            }
        }

        public void Activate()
        {
        }

        /// <summary>
        /// Only Next is checked: it requires a selected server, assigns it to the connection when
        /// there is one, and saves the manager, persisting every change made on the page. Other
        /// navigation returns true without saving.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            if (eType == PageNavigationType.Next)
            {
                if (m_rtDataServer == null)
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgSelectServer, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (m_InternetConnection != null)
                {
                    m_InternetConnection.Server = m_rtDataServer;
                }
                m_ServerManager.Save();
            }
            return true;
        }
    }
}
