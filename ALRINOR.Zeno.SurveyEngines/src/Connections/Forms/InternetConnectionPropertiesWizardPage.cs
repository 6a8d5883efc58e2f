/*
 * Edits an internet connection for realtime corrections in one of three modes, chosen with radio
 * buttons: GPRS with an access point name, dial-up through a stored station, or an already active
 * connection. The page keeps one cached connection object per mode plus a current one.
 * SetApnGprsControlProperties runs from the SourceConnection setter and from each radio
 * CheckedChanged handler; it makes the checked mode's object current, shows that mode's controls
 * and carries the mountpoint across. Text box and checkbox handlers write into the current object
 * as the user types, and Deactivate checks the entries only when moving Next. A host places
 * pnlPage through Parent and shows it in place of the form.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.DialUp;
using ALRINOR.Zeno.GNSS;
using log4net;
using System.Reflection;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Connections.Forms
{
    internal partial class InternetConnectionPropertiesWizardPage : Form, IWizardPage
    {
        public InternetConnectionPropertiesWizardPage()
        {
            InitializeComponent();
            // DropDownList lets the user pick only stations already in the list; new stations come
            // in through the station properties dialog instead.
            this.cmbStations.DropDownStyle = ComboBoxStyle.DropDownList;
            try
            {
                tpxStation.Image = ALRINOR.Zeno.SurveyEngines.Resource.Properties;
                tpxStation.DisabledImage = ALRINOR.Zeno.SurveyEngines.Resource.DisabledProperties;

                // Only stations whose connection type is Internet are listed. A failure here, such
                // as a null shared manager, is logged and leaves the list partly filled.
                for (int i = 0; i < m_dialUpStationManager.Count; i++)
                {
                    DialUpStation station = m_dialUpStationManager[i];
                    if (station.ConnectionType == RealtimeSourceConnectionType.Internet)
                        this.cmbStations.Items.Add(station);
                }
            }
            catch (Exception e)
            {
                AppUtilities.LogError(log, e);
            }
        }

        public InternetConnection SourceConnection
        {
            get
            {
                return m_internetConnection;
            }
            set
            {
                try
                {
                    // The value is stored before its type is read, so a null value is still kept
                    // and the exception that follows is only logged.
                    m_internetConnection = value;
                    // The matching per-mode cache becomes this same object. Checking its radio
                    // button raises CheckedChanged, which reruns the layout whenever the check
                    // state actually changes.
                    if (m_internetConnection.ConnectionType == InternetConnectionType.GPRS)
                    {
                        m_internetConnectionAPN = (InternetConnectionAPN)m_internetConnection;
                        this.rbtGprs.Checked = true;
                    }
                    else if (m_internetConnection.ConnectionType == InternetConnectionType.DialUp)
                    {
                        m_internetConnectionDialUp = (InternetConnectionDialUp)m_internetConnection;
                        this.rbtDialup.Checked = true;
                    }
                    else if (m_internetConnection.ConnectionType == InternetConnectionType.Internet)
                    {
                        m_internetConnectionActive = (InternetConnectionActive)m_internetConnection;
                        this.rbtActiveConn.Checked = true;
                    }

                    // This explicit call covers a button that was already checked, such as GPRS,
                    // which the designer checks by default, so no CheckedChanged was raised.
                    SetApnGprsControlProperties();
                }
                catch (Exception e)
                {
                    AppUtilities.LogError(log, e);
                }
            }
        }

        private void SetApnGprsControlProperties()
        {
            try
            {
                // The mountpoint is read from the object that is current before the swap and
                // written to the new one at the end. For example, going from GPRS with mountpoint
                // X to dial-up gives the dial-up object mountpoint X. With no connection yet, an
                // empty string is carried.
                string sMountPointID = (m_internetConnection == null) ? "" : m_internetConnection.MountpointID;
                if (this.rbtActiveConn.Checked)
                {
                    this.cmbStations.Visible = false;
                    this.tpxStation.Visible = false;
                    this.lblStation.Visible = false;
                    this.tbxApn.Visible = false;
                    this.tbxApn.Text = "";
                    this.tbxUserId.Visible = false;
                    this.tbxPassword.Visible = false;
                    this.lblUserId.Visible = false;
                    this.lblPassword.Visible = false;
                    // Each mode's object is created once on first use and then kept, so entries
                    // made in one mode survive a switch to another mode and back.
                    if (m_internetConnectionActive == null)
                    {
                        m_internetConnectionActive = new InternetConnectionActive();
                    }
                    m_internetConnection = m_internetConnectionActive;
                    // Unchecking raises CheckStateChanged, which writes UseAuthentication = false
                    // to the object that is current at that moment, after the swap above.
                    this.chbUseAuthentication.Checked = false;
                    this.chbUseAuthentication.Visible = false;
                }
                else
                {
                    this.lblStation.Visible = true;

                    if (this.rbtGprs.Checked)
                    {
                        this.cmbStations.Visible = false;
                        this.tpxStation.Visible = false;
                        if (m_internetConnectionAPN == null)
                        {
                            m_internetConnectionAPN = new InternetConnectionAPN();
                        }
                        this.lblStation.Text = "APN";
                        this.tbxApn.Visible = true;
                        // Setting the text raises TextChanged, which writes the same name back to
                        // the APN object.
                        this.tbxApn.Text = m_internetConnectionAPN.AccessPointName;
                        this.cmbStations.Visible = false;
                        this.tpxStation.Visible = false;
                        m_internetConnection = m_internetConnectionAPN;
                    }
                    else if (this.rbtDialup.Checked)
                    {
                        this.cmbStations.Visible = true;
                        this.tpxStation.Visible = true;
                        if (m_internetConnectionDialUp == null)
                        {
                            m_internetConnectionDialUp = new InternetConnectionDialUp();
                        }
                        this.lblStation.Text = Resource.Station;
                        this.tbxApn.Visible = false;
                        this.tbxApn.Text = "";
                        this.cmbStations.Visible = true;
                        this.tpxStation.Visible = true;
                        m_internetConnection = m_internetConnectionDialUp;
                        // Selecting an item raises SelectedIndexChanged, whose handler stores the
                        // station in m_dialupStation and as the dial-up object's AccessPoint. With
                        // no stored access point the first listed station is taken; with an empty
                        // list nothing is selected.
                        if (m_internetConnectionDialUp.AccessPoint != null)
                        {
                            this.cmbStations.SelectedItem = m_internetConnectionDialUp.AccessPoint;
                        }
                        else if (this.cmbStations.Items.Count > 0)
                        {
                            this.cmbStations.SelectedIndex = 0;
                        }
                    }
                    // If this unchecks the box, its handler clears both text boxes, and their
                    // TextChanged handlers write empty strings into the current object, so the
                    // next two lines read back empty credentials. Setting the texts also raises
                    // TextChanged, which writes the values back to the same object.
                    this.chbUseAuthentication.Checked = m_internetConnection.UseAuthentication;
                    this.chbUseAuthentication.Visible = true;
                    this.tbxUserId.Text = m_internetConnection.UserID;
                    this.tbxPassword.Text = m_internetConnection.Password;
                }
                m_internetConnection.MountpointID = sMountPointID;
            }
            catch (Exception e)
            {
                AppUtilities.LogError(log, e);
            }
        }

        private void pnlPage_ParentChanged(object sender, EventArgs e)
        {
            try
            {
                // The panel sits two levels below the window that shows it, so the caption goes to
                // the grandparent. It is set only when both levels exist, because Parent can also
                // become null.
                if (this.pnlPage.Parent != null && this.pnlPage.Parent.Parent != null)
                {
                    this.pnlPage.Parent.Parent.Text = Resource.IntConnSettings;
                }
            }
            catch (Exception exception)
            {
                AppUtilities.LogError(log, exception);
            }
        }

        private void rbtGprs_CheckedChanged(object sender, EventArgs e)
        {
            SetApnGprsControlProperties();
        }

        private void rbtDialup_CheckedChanged(object sender, EventArgs e)
        {
            SetApnGprsControlProperties();
        }

        private void rbtActiveConn_CheckedChanged(object sender, EventArgs e)
        {
            SetApnGprsControlProperties();
        }

        private void cmbStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps m_dialupStation and the dial-up object's access point in step with the
                // list. A failed cast or a missing dial-up object throws and is only logged.
                m_dialupStation = (DialUpStation)this.cmbStations.SelectedItem;
                m_internetConnectionDialUp.AccessPoint = m_dialupStation;
            }
            catch (Exception exception)
            {
                AppUtilities.LogError(log, exception);
            }
        }

        private void tpxStation_Click(object sender, EventArgs e)
        {
            try
            {
                DialUpStation station = null;
                DialUpStationDetailsWizardPage page = null;
                // With a station selected, a clone is edited so that cancelling the dialog leaves
                // the listed station untouched. Otherwise a blank station is opened in New mode.
                if (m_dialupStation != null)
                {
                    station = (DialUpStation)m_dialupStation.Clone();
                    page = new DialUpStationDetailsWizardPage(PageOpenMode.Edit);
                }
                else
                {
                    station = new DialUpStation();
                    page = new DialUpStationDetailsWizardPage(PageOpenMode.New);
                }
                page.Station = station;
                EditPropertiesWizardDialog dlgProperties = new EditPropertiesWizardDialog(page);
                dlgProperties.Text = Resource.DialupStationProperties;
                if (dlgProperties.Run() == DialogResult.OK)
                {
                    // A selected row means the edited clone replaces the old entry at the same
                    // index, and the manager updates the record stored under the original
                    // station's ID.
                    int n = this.cmbStations.SelectedIndex;
                    if (n >= 0)
                    {
                        this.cmbStations.Items.RemoveAt(n);
                        this.cmbStations.Items.Insert(n, station);
                        //update station manager
                        m_dialUpStationManager.UpdateStation(m_dialupStation.ID, station);
                    }
                    else
                    {
                        // The new station is read back from the page and marked Internet so the
                        // constructor's filter lists it next time. It is then put at the top,
                        // added to the shared manager, and the manager is saved.
                        station = page.Station;
                        station.ConnectionType = RealtimeSourceConnectionType.Internet;
                        this.cmbStations.Items.Insert(0, station);
                        //update station manager
                        m_dialUpStationManager.AddStation(station);
                        m_dialUpStationManager.Save();

                    }
                    //the selection is not set automatically
                    this.cmbStations.SelectedItem = station;
                }
            }
            catch (Exception exception)
            {
                AppUtilities.LogError(log, exception);
            }
        }

        private void chbUseAuthentication_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The flag is written to whichever connection object is current. A null one throws
                // before the controls change, and the exception is logged.
                m_internetConnection.UseAuthentication = this.chbUseAuthentication.Checked;
                if (this.chbUseAuthentication.Checked)
                {
                    this.lblUserId.Visible = true;
                    this.lblPassword.Visible = true;
                    this.tbxUserId.Visible = true;
                    this.tbxPassword.Visible = true;
                }
                else
                {
                    // Clearing the boxes raises their TextChanged handlers, which also blank
                    // UserID and Password in the current object.
                    this.tbxUserId.Text = "";
                    this.tbxPassword.Text = "";

                    this.lblUserId.Visible = false;
                    this.lblPassword.Visible = false;
                    this.tbxUserId.Visible = false;
                    this.tbxPassword.Visible = false;
                }
            }
            catch (Exception exception)
            {
                AppUtilities.LogError(log, exception);
            }
        }

        private void tbxUserId_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Each keystroke writes through to the current object. Any exception, such as
                // having no connection set yet, is dropped silently.
                m_internetConnection.UserID = this.tbxUserId.Text;
            }
            catch
            {
            }
        }

        private void tbxPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                m_internetConnection.Password = this.tbxPassword.Text;
            }
            catch
            {
            }
        }

        private void tbxApn_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only GPRS mode writes here, so when the other modes clear this box in
                // SetApnGprsControlProperties, the stored access point name is not erased.
                if (m_internetConnectionAPN != null && this.rbtGprs.Checked)
                {
                    m_internetConnectionAPN.AccessPointName = this.tbxApn.Text;
                }
            }
            catch
            {
            }
        }

        #region IWizardPage Members

        public IWizard Wizard
        {
            get
            {
                // This page has no follow-on wizard, matching HasWizard returning false.
                return null;
            }
        }

        public IntPtr WindowHandle
        {
            get
            {
                // The host shows pnlPage, not the form itself, so the panel's handle serves as the
                // page's window.
                return this.pnlPage.Handle;
            }
        }

        public Control Parent
        {
            set
            {
                // Reparenting the panel raises pnlPage_ParentChanged, which sets the host caption.
                this.pnlPage.Parent = value;
            }
        }

        public bool HasWizard()
        {
            return false;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            foreach (object obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                }
            }
        }

        public void Activate()
        {
        }

        public bool Deactivate(PageNavigationType eType)
        {
            // Only Next is validated; Back and any other navigation always pass.
            if (eType == PageNavigationType.Next)
            {
                try
                {
                    // The checks run in a fixed order: APN, then user ID, then password. The first
                    // missing entry shows its message and keeps the page open. An exception inside
                    // the checks is swallowed and navigation proceeds.
                    if (this.rbtGprs.Checked && String.IsNullOrEmpty(m_internetConnectionAPN.AccessPointName))
                    {
                        MessageBox.Show(Resource.MsgEnterAPN, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                    if (this.chbUseAuthentication.Checked)
                    {
                        if (string.IsNullOrEmpty(m_internetConnection.UserID))
                        {
                            MessageBox.Show(Resource.MsgEnterUserId, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }
                        if (string.IsNullOrEmpty(m_internetConnection.Password))
                        {
                            MessageBox.Show(Resource.MsgEnterPassword, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            return true;
        }

        private object[] m_arrObjects;
        /// <summary>
        /// This is the shared station list from the measurement engine. It is read when the page is
        /// constructed and updated by the station dialog.
        /// </summary>
        private DialUpStationManager m_dialUpStationManager = GNSSMeasurementEngine.DialUpStationManager;
        private DialUpStation m_dialupStation;
        /// <summary>
        /// This is the connection being edited; after each layout pass it is the cached object of
        /// the checked mode.
        /// </summary>
        private InternetConnection m_internetConnection;
        /// <summary>
        /// Per-mode caches, created on first use. SourceConnection fills the one matching the
        /// supplied connection.
        /// </summary>
        private InternetConnectionActive m_internetConnectionActive;
        private InternetConnectionAPN m_internetConnectionAPN;
        private InternetConnectionDialUp m_internetConnectionDialUp;
        #endregion
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
