/*
 * Lets the user set up an Internet or dial-up correction source by choosing the RTK data format,
 * the network type and the reference antenna, and writes these into the connection's correction
 * settings. The constructor fills the combos and selects the Automatic format. Its change handler
 * adds and selects the Automatic network type and antenna entries, and any other format removes
 * them. SetObjects captures the profile and its correction settings, Deactivate saves the choices
 * on Next, and Wizard picks the next status page from the profile type. The controls are not
 * loaded from the stored settings, so the page opens on the constructor's defaults.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS;
using log4net;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;

namespace ALRINOR.Zeno.Wizards.RTKCorrection
{
    /// <summary>
    /// Presents to the user al the data relevant to RTK connections.
    /// </summary>
    internal partial class RTKDataFormatWizardPage : Form, IWizardPage
    {
        # region Private Fields

        /// <summary>
        /// Logger for this type; only the format handler writes to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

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
        private ListItem m_lstItemRefAntAuto;

        /// <summary>
        /// Specifies the current <see cref="IRealtimeProfile"/>.
        /// </summary>
        private IRealtimeProfile m_rtProfile;

        /// <summary>
        /// Specifies the current <see cref="RTKDataFormat"/>.
        /// </summary>
        private RTKDataFormat m_enRtkDataFormat;

        /// <summary>
        /// <see cref="EnumListItem"/> for the value of <see cref="RTKNetworkType"/> set as: automatic.
        /// </summary>
        private EnumListItem m_enItemNetTypeAuto;

        /// <summary>
        /// Correction settings of the Internet or dial-up connection, captured in SetObjects; for
        /// other connection types it stays null and Deactivate saves nothing.
        /// </summary>
        private IRealtimeCorrectionSettings m_rtCorrectionSet;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the RTKDataFormatWizardPage class.
        /// </summary>
        public RTKDataFormatWizardPage()
        {
            InitializeComponent();

            // DropDownList limits each combo to its listed items, which later code casts to
            // EnumListItem or ListItem.
            this.cmbRefAntenna.DropDownStyle = ComboBoxStyle.DropDownList;

            this.cmbRtkDataFormat.DropDownStyle = ComboBoxStyle.DropDownList;

            this.cmbNetworkType.DropDownStyle = ComboBoxStyle.DropDownList;

            // Failures while filling the lists are swallowed.
            try
            {
                EnumListItem[] arrItemRtkDataFormat = AppUtilities.GetRTKDataFormatListItems();

                foreach (EnumListItem lstItemDataFormat in arrItemRtkDataFormat)
                    this.cmbRtkDataFormat.Items.Add(lstItemDataFormat);

                // This Automatic network type instance is kept in a field so the handler can
                // remove it and reinsert it at index 0.
                m_enItemNetTypeAuto = AppUtilities.GetRTKNetworkTypeListItem(RTKNetworkType.Automatic);

                if (!this.cmbNetworkType.Items.Contains(m_enItemNetTypeAuto))
                    this.cmbNetworkType.Items.Add(m_enItemNetTypeAuto);

                EnumListItem[] arrNetTyp = AppUtilities.GetRTKNetworkTypeListItems();

                foreach (EnumListItem lstItemNetTyp in arrNetTyp)
                    this.cmbNetworkType.Items.Add(lstItemNetTyp);

                // The Automatic antenna entry has a null value, so choosing it saves an empty
                // antenna name.
                m_lstItemRefAntAuto = new ListItem(null, Resource.OptionAutomatic);

                if (!this.cmbRefAntenna.Items.Contains(m_lstItemRefAntAuto))
                    this.cmbRefAntenna.Items.Add(m_lstItemRefAntAuto);

                ListItem[] arrRefAnt = AppUtilities.GetReferenceAntennaList();

                foreach (ListItem lstItemRefAnt in arrRefAnt)
                    this.cmbRefAntenna.Items.Add(lstItemRefAnt);


                // Selecting Automatic raises SelectedIndexChanged, which selects the Automatic
                // antenna and network entries; it comes last so both lists are already filled.
                this.cmbRtkDataFormat.SelectedItem = AppUtilities.GetRTKDataFormatListItem(RTKDataFormat.Automatic);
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
                // Cached because Deactivate saves this field instead of reading the combo.
                m_enRtkDataFormat = AppUtilities.GetRTKDataFormatEnumValue((EnumListItem)this.cmbRtkDataFormat.SelectedItem);

                // For the Automatic format, both Automatic entries go back to the top if they are
                // missing and are then selected.
                if (m_enRtkDataFormat == RTKDataFormat.Automatic)
                {
                    if (!this.cmbRefAntenna.Items.Contains(m_lstItemRefAntAuto))
                        this.cmbRefAntenna.Items.Insert(0, m_lstItemRefAntAuto);

                    this.cmbRefAntenna.SelectedItem = m_lstItemRefAntAuto;

                    if (!this.cmbNetworkType.Items.Contains(m_enItemNetTypeAuto))
                        this.cmbNetworkType.Items.Insert(0, m_enItemNetTypeAuto);

                    this.cmbNetworkType.SelectedItem = m_enItemNetTypeAuto;
                }
                else
                {
                    if (m_enRtkDataFormat != RTKDataFormat.Automatic)
                    {
                        // Other formats remove both Automatic entries; where that leaves nothing
                        // selected, the first remaining item is chosen so Deactivate has an item
                        // to cast.
                        if (this.cmbRefAntenna.Items.Contains(m_lstItemRefAntAuto))
                            this.cmbRefAntenna.Items.Remove(m_lstItemRefAntAuto);

                        if (this.cmbRefAntenna.SelectedIndex < 0)
                            this.cmbRefAntenna.SelectedIndex = 0;

                        if (this.cmbNetworkType.Items.Contains(m_enItemNetTypeAuto))
                            this.cmbNetworkType.Items.Remove(m_enItemNetTypeAuto);

                        if (this.cmbNetworkType.SelectedIndex < 0)
                            this.cmbNetworkType.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Here failures are logged, whereas the constructor and Deactivate drop them
                // silently.
                AppUtilities.LogError(log, ex);
            }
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
                IWizardPage wizardPage = null;
                // The next page follows the profile type: Internet status for a network device,
                // dial-up status for a dial-up device.
                if (m_rtProfile.Type == RealtimeProfileType.NetworkDevice)
                {
                    wizardPage = new Zeno.Wizards.Internet.InternetConnectionStatusPage();
                }
                else if (m_rtProfile.Type == RealtimeProfileType.DialUpDevice)
                {
                    wizardPage = new Zeno.Wizards.DialUp.DialUpConnectionStatusPage();
                }
                IWizardPage[] arrPages = { wizardPage };
                return new Wizard("", arrPages, m_arrObjects);
            }
        }

        /// <summary>
        /// Gets the window handle.
        /// </summary>
        /// <value>The window handle.</value>
        public IntPtr WindowHandle
        {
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
            // Each IRealtimeProfile in the array overwrites the stored profile, device and
            // settings, so the last one found wins.
            foreach (object o in m_arrObjects)
            {
                if (o is IRealtimeProfile)
                {
                    m_rtProfile = (IRealtimeProfile)o;

                    m_rtDevice = m_rtProfile.Device;

                    IRealtimeSourceConnection sourceConnection = m_rtProfile.Device.SourceConnection;

                    if (sourceConnection is InternetConnection)
                    {
                        m_rtCorrectionSet = ((InternetConnection)sourceConnection).RealtimeCorrectionSettings;
                    }
                    else if (sourceConnection is DialUpConnection)
                    {
                        m_rtCorrectionSet = ((DialUpConnection)sourceConnection).RealtimeCorrectionSettings;
                    }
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
            // Only Next saves; other navigation returns true with no change.
            if (eType == PageNavigationType.Next)
            {
                // Exceptions while saving are swallowed and the method still returns true.
                try
                {
                    if (m_rtCorrectionSet != null)
                    {
                        m_rtCorrectionSet.DataFormat = m_enRtkDataFormat;

                        // The network type is read straight from its combo, while the format comes
                        // from the cached field.
                        m_rtCorrectionSet.NetworkType = AppUtilities.GetRTKNetworkTypeEnumValue((EnumListItem)this.cmbNetworkType.SelectedItem);

                        // Cleared first, so the Automatic antenna, whose value is no IGNSSAntenna,
                        // saves an empty name.
                        m_rtCorrectionSet.ReferenceAntennaName = "";

                        ListItem refAntItem = (ListItem) this.cmbRefAntenna.SelectedItem;

                        IGNSSAntenna referenceAntenna = refAntItem.Value as IGNSSAntenna;

                        if (referenceAntenna != null)
                        {
                            m_rtCorrectionSet.ReferenceAntennaName = referenceAntenna.Name;
                        }
                    }
                }
                catch(Exception)
                {
                    // Do nothing
                }
            }
            return true;
        }

        #endregion
    }
}
