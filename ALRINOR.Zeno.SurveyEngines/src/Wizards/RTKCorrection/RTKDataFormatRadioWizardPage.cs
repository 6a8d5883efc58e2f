/*
 * Lets the user set up a radio correction source by choosing the RTK data format, the reference
 * antenna and an optional numeric base station ID, then writes these back to the profile's
 * RadioConnection. The constructor fills the combos. SetObjects loads the stored values from each
 * IRealtimeProfile passed in. Deactivate checks and saves them when the user moves Next. Changing
 * the format adds or removes the Automatic antenna entry, so the antenna list depends on the
 * format that is selected. While the check box is cleared the ID is kept in a field, so checking
 * the box again brings back the earlier text.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.RTKCorrection
{
    /// <summary>
    /// Presents to the user al the data relevant to RADIO connections.
    /// </summary>
    internal partial class RTKDataFormatRadioWizardPage : Form, IWizardPage
    {
        #region Private Fields

        /// <summary>
        /// Specifies the objects involved in the wizard.
        /// </summary>
        private object[] m_arrObjects;

        /// <summary>
        /// Specifies the current <see cref="IRealtimeDevice"/>.
        /// </summary>
        private IRealtimeDevice m_rtDevice;

        /// <summary>
        /// <see cref="ListItem"/> for Reference Antenna Automatic.
        /// </summary>
        private ListItem m_lstItemAutomatic;

        /// <summary>
        /// Holds the base station ID while the check box is cleared, so re-checking the box
        /// restores it; SetObjects fills it from the connection's stored ID.
        /// </summary>
        private string m_strID = "";
        /// <summary>
        /// Specifies the current <see cref="IRealtimeProfile"/>.
        /// </summary>
        private IRealtimeProfile m_rtProfile;

        /// <summary>
        /// Specifies the current <see cref="RTKDataFormat"/>.
        /// </summary>
        private RTKDataFormat m_enRtkDataFormat;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the RTKDataFormatRadioWizardPage class.
        /// </summary>
        public RTKDataFormatRadioWizardPage()
        {
            InitializeComponent();

            // DropDownList allows no free text, so the selection is always one of the listed
            // items, which the handlers and Deactivate cast to EnumListItem or ListItem.
            this.cmbRefAntenna.DropDownStyle = ComboBoxStyle.DropDownList;

            this.cmbRtkDataFormat.DropDownStyle = ComboBoxStyle.DropDownList;

            // Any failure while filling the lists is swallowed, and the page keeps whatever items
            // were added up to that point.
            try
            {
                EnumListItem[] arrItemRtkDataFormat = AppUtilities.GetRTKDataFormatListItems();

                foreach (EnumListItem lstItemDataFormat in arrItemRtkDataFormat)
                    this.cmbRtkDataFormat.Items.Add(lstItemDataFormat);

                // The Automatic antenna entry has a null value, so choosing it makes Deactivate
                // save an empty antenna name; the format handler inserts and removes this same
                // instance.
                m_lstItemAutomatic = new ListItem(null, "Automatic");

                if (!this.cmbRefAntenna.Items.Contains(m_lstItemAutomatic))
                    this.cmbRefAntenna.Items.Add(m_lstItemAutomatic);

                ListItem[] arrRefAnt = AppUtilities.GetReferenceAntennaList();

                foreach (ListItem lstItemRefAnt in arrRefAnt)
                    this.cmbRefAntenna.Items.Add(lstItemRefAnt);

                // Selecting the first format raises SelectedIndexChanged, which sets
                // m_enRtkDataFormat and adds or removes the Automatic antenna entry before the
                // antenna is selected below.
                this.cmbRtkDataFormat.SelectedIndex = 0;
                this.cmbRefAntenna.SelectedIndex = 0;
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        #endregion

        /// <summary>
        /// On Selected Index change of cmbRtkDataFormat
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">the event parameters</param>
        private void cmbRtkDataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The value is cached because Deactivate reads this field, not the combo, to pick
                // the ID range and to save the format.
                m_enRtkDataFormat = AppUtilities.GetRTKDataFormatEnumValue((EnumListItem)this.cmbRtkDataFormat.SelectedItem);

                bool bIsAutomaticIncludedInCmbRefAntenna = this.cmbRefAntenna.Items.Contains(m_lstItemAutomatic);

                // For the Automatic format, the Automatic antenna entry goes back to the top if it
                // is missing and is then selected.
                if (m_enRtkDataFormat == RTKDataFormat.Automatic)
                {
                    if (!bIsAutomaticIncludedInCmbRefAntenna)
                        this.cmbRefAntenna.Items.Insert(0, m_lstItemAutomatic);

                    this.cmbRefAntenna.SelectedItem = m_lstItemAutomatic;
                }
                else
                {
                    if (m_enRtkDataFormat != RTKDataFormat.Automatic)
                    {
                        if (bIsAutomaticIncludedInCmbRefAntenna)
                        {
                            // Any other format drops the Automatic entry; if that leaves nothing
                            // selected, the first remaining antenna is chosen.
                            this.cmbRefAntenna.Items.Remove(m_lstItemAutomatic);

                            if (this.cmbRefAntenna.SelectedIndex < 0)
                                this.cmbRefAntenna.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Do Nothing
            }
        }

        /// <summary>
        /// The box has already toggled when Click runs, so Checked holds the new state. Clearing it
        /// saves the typed ID in m_strID and empties the box; an empty box makes Deactivate skip
        /// the range check and store an empty ID.
        /// </summary>
        private void cbxUseBaseStationID_Click(object sender, EventArgs e)
        {
            if (this.cbxUseBaseStationID.Checked)
            {
                this.lblBaseStationID.Enabled = true;
                this.tbxBaseStationID.Enabled = true;
                this.tbxBaseStationID.Text = m_strID;
            }
            else
            {
                this.lblBaseStationID.Enabled = false;
                this.tbxBaseStationID.Enabled = false;
                m_strID = this.tbxBaseStationID.Text;
                this.tbxBaseStationID.Text = "";
            }
        }

        private void tbxBaseStationID_KeyDown(object sender, KeyEventArgs e)
        {
            // Suppresses every key except NumLock, Backspace, Delete, Left, Right, Home, End and
            // the top-row or keypad digits; pressing A, for example, sets SuppressKeyPress, so no
            // character is entered.
            e.SuppressKeyPress = (!((e.KeyCode == Keys.NumLock) || (e.KeyCode == Keys.Back) || (e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.End) || (e.KeyCode == Keys.Home) || ((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) || ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9))));
        }

        #region IWizardPage Members

        /// <summary>
        /// Gets the wizard to be shown after this page.
        /// </summary>
        /// <returns>The wizard.</returns>
        public IWizard Wizard
        {
            get
            {
                // Each read builds a new one-page wizard that shows the radio connection status
                // and passes it the same object array this page received.
                IWizardPage[] arrPages = { new Zeno.Wizards.RadioWizard.RadioConnectionStatusPage() };
                return new Wizard("", arrPages, m_arrObjects);
            }
        }

        /// <summary>
        /// Gets the window handle.
        /// </summary>
        /// <value>The window handle.</value>
        public IntPtr WindowHandle
        {
            // The host embeds the panel, not the form, so the handle and parent are those of
            // pnlPage.
            get { return this.pnlPage.Handle; }
        }

        /// <summary>
        /// Sets the page's parent.
        /// </summary>
        /// <value>The parent.</value>
        public Control Parent
        {
            set { this.pnlPage.Parent = value; }
        }

        /// <summary>
        /// Determines whether this instance has wizard.
        /// </summary>
        /// <returns></returns>
        public bool HasWizard()
        {
            return true;
        }

        /// <summary>
        /// Sets the objects.
        /// </summary>
        /// <param name="arrObject">The array object.</param>
        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            // Each IRealtimeProfile in the array is cast to a RadioConnection source, and that
            // connection's stored settings fill the controls.
            foreach (object o in m_arrObjects)
            {
                if (o is IRealtimeProfile)
                {
                    m_rtProfile = (IRealtimeProfile)o;

                    m_rtDevice = m_rtProfile.Device;

                    RadioConnection rconn = m_rtDevice.SourceConnection as RadioConnection;

                    // Base VHF and UHF radios let the user change the format, starting from the
                    // stored one; a beacon locks the combo to the fixed beacon format.
                    if (rconn.DeviceType == RadioDeviceType.BaseVHF || rconn.DeviceType == RadioDeviceType.BaseUHF)
                    {
                        this.cmbRtkDataFormat.Enabled = true;
                        this.cmbRtkDataFormat.SelectedItem = AppUtilities.GetRTKDataFormatListItem(rconn.RealtimeCorrectionSettings.DataFormat);
                    }
                    else if (rconn.DeviceType == RadioDeviceType.Beacon)
                    {
                        this.cmbRtkDataFormat.Enabled = false;
                        this.cmbRtkDataFormat.SelectedItem = AppUtilities.GetRTKDataFormatListItem(AppUtilities.BeaconDataFormat);
                    }

                    // The stored antenna is selected after the format, whose handler can change
                    // the antenna selection. With none stored, or one no longer listed, the
                    // format's default stays.
                    string strRefAnt = rconn.RealtimeCorrectionSettings.ReferenceAntennaName;
                    ListItem lstItemRefAnt = AppUtilities.GetReferenceAntennaListItem(strRefAnt);
                    if (!string.IsNullOrEmpty(strRefAnt) && this.cmbRefAntenna.Items.Contains(lstItemRefAnt))
                        this.cmbRefAntenna.SelectedItem = lstItemRefAnt;

                    // Setting Checked in code does not raise Click, so the enabled states are set
                    // here directly; a stored non-empty ID switches the option on.
                    m_strID = rconn.BaseStationID;
                    bool bEnable = !string.IsNullOrEmpty(m_strID);
                    this.tbxBaseStationID.Text = m_strID;
                    this.cbxUseBaseStationID.Checked = bEnable;
                    this.lblBaseStationID.Enabled = bEnable;
                    this.tbxBaseStationID.Enabled = bEnable;
                }
            }
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Deactivates the specified type.
        /// </summary>
        /// <param name="eType">The type.</param>
        /// <returns></returns>
        public bool Deactivate(PageNavigationType eType)
        {
            // Only Next checks and saves; Back and any other navigation return true without
            // touching the connection.
            if (eType == PageNavigationType.Next)
            {
                // Any exception while saving is swallowed and the method still returns true, so
                // navigation goes ahead.
                try
                {
                    string strID = this.tbxBaseStationID.Text;

                    if (!string.IsNullOrEmpty(strID))
                    {
                        int intMaxID = 0;
                        // Upper ID limit by format: Cmr, CmrPlus and Crd allow 0 to 31, RtBc_V3
                        // and the RTCM formats 0 to 1023, Automatic 0 to 4095; any other format
                        // keeps 0, so only an ID of 0 passes.
                        switch (m_enRtkDataFormat)
                        {
                            case RTKDataFormat.CmrPlus:
                            case RTKDataFormat.Cmr:
                            case RTKDataFormat.Crd:
                                intMaxID = 31;
                                break;

                            case RTKDataFormat.RtBc_V3:
                            case RTKDataFormat.Rtcm_V2:
                            case RTKDataFormat.Rtcm_V3:
                            case RTKDataFormat.RtcmAutomatic:
                                intMaxID = 1023;
                                break;

                            case RTKDataFormat.Automatic:
                                intMaxID = 4095;
                                break;
                        }

                        int intID = -1;
                        // Non-numeric or overflowing text leaves intID at -1, which fails the
                        // check; "40" with Cmr gives 40 > 31 and is rejected.
                        try { intID = Int32.Parse(strID); }
                        catch { }

                        if (intID < 0 || intID > intMaxID)
                        {
                            string strMsg = Resource.MsgInvalidBaseStationID;
                            // The range text fills the message's placeholder; if formatting
                            // throws, the raw resource text is shown.
                            try { strMsg = String.Format(strMsg, string.Format("0 >= ID <= {0}", intMaxID)); }
                            catch { }
                            MessageBox.Show(strMsg,
                                            Resource.ProfileProperties,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning,
                                            MessageBoxDefaultButton.Button1);
                            // Returning false keeps the wizard on this page so the user can
                            // correct the ID.
                            return false;
                        }
                    }

                    RadioConnection rconn = m_rtDevice.SourceConnection as RadioConnection;

                    rconn.RealtimeCorrectionSettings.DataFormat = m_enRtkDataFormat;

                    // The name is cleared first, so the Automatic entry, whose null value is no
                    // IGNSSAntenna, saves an empty name.
                    rconn.RealtimeCorrectionSettings.ReferenceAntennaName = "";

                    ListItem refAntItem = (ListItem)this.cmbRefAntenna.SelectedItem;

                    IGNSSAntenna referenceAntenna = refAntItem.Value as IGNSSAntenna;

                    if (referenceAntenna != null)
                    {
                        rconn.RealtimeCorrectionSettings.ReferenceAntennaName = referenceAntenna.Name;
                    }

                    // The ID is stored as typed text, which is empty when the check box is
                    // cleared.
                    rconn.BaseStationID = strID;
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }
            return true;
        }

        #endregion
    }
}
