/*
 * Edits post-processing settings in a modal dialog. Initalize copies a settings object and the
 * post-processing object into public fields; Load moves those fields into the controls; the OK
 * handler validates each control and writes it back into the same fields; GetSettings turns the
 * fields back into a settings object. The altitude-reference radio buttons and the geoid text box
 * decide the export setup name shown in a label, and UpdateExportSetup creates that setup when the
 * post-processing object reports it missing. Initalize has to run before the form is shown,
 * because Load and the radio-button handlers reach m_ssfpostprocessing through UpdateExportSetup.
 */
using System;
using System.Windows.Forms;
using GARRALIA.PostProcessing;
using GARRALIA.PostProcessing.Automation;

namespace TalraFen
{
    public partial class frmProperties : Form
    {
        /// <summary>
        /// Shared between the steps: Initalize fills it, Load shows it, the OK handler replaces it
        /// with the trimmed text box value, and GetSettings reads it.
        /// </summary>
        public string m_strBaseDataLocalFolder = "";

        /// <summary>
        /// Horizontal limits in metres, as the "m." labels show. The OK handler only stores them
        /// after a value above zero is parsed.
        /// </summary>
        public double m_dblRequiredSingleBaseHorizontalEstimatedAccuracy;
        public double m_dblRequiredHStarHorizontalEstimatedAccuracy;

        /// <summary>
        /// Vertical counterparts of the limits above, checked by the same greater-than-zero rule.
        /// </summary>
        public double m_dblRequiredSingleBaseVerticalEstimatedAccuracy;
        public double m_dblRequiredHStarVerticalEstimatedAccuracy;

        /// <summary>
        /// These initial values only show up if Load runs without Initalize, which overwrites all
        /// four from the settings object.
        /// </summary>
        public int m_iNumBaseStationsInHStarGroup = 4;

        public int m_iNumSingleBaseStationRetries = 3;

        /// <summary>
        /// Valid range enforced on OK is 0.0 up to but not including 100.0. The distance value
        /// below, shown with the "KM" label, only has to be zero or more.
        /// </summary>
        public double m_dblMinIntegrityIndex = 80.0;
        public double m_dblMaxBaseDistance = 200.0;
        public bool m_bAcceptUnknownIntegrities;

        /// <summary>
        /// Kept as the caller's instance. It is assigned only when Initalize receives a non-null
        /// object.
        /// </summary>
        public SSFPostProcessing m_ssfpostprocessing;

        /// <summary>
        /// Picks which radio button is checked on load and which export setup name is used. It is
        /// written back on OK from whichever radio button is checked.
        /// </summary>
        public PFOExportConfig.ALTITUDE_MEASURED_FROM m_altitude_measured_from;
        /// <summary>
        /// Changed by the OK handler only when the other-geoid option is chosen. With HAE or EGM96
        /// selected it keeps its previous value.
        /// </summary>
        public string m_strGeoidModel = "GEOID03 (Conus)";
        /// <summary>
        /// Private helper that maps an altitude reference and geoid name to an export setup name.
        /// It also applies that configuration through SetExportConfig.
        /// </summary>
        private PFOExportConfig m_pfoexportconfig = new PFOExportConfig();

        /// <summary>
        /// Handed by reference to the inclusion/exclusion list dialog, so the same object reaches
        /// that dialog.
        /// </summary>
        public BaseStationSettings m_basestationsettings;

        /// <summary>
        /// True when the multiple-providers radio button was checked at the last successful OK.
        /// </summary>
        public bool m_bUseMultipleHStarProviders;

        public frmProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies every stored value into the fields and sets the altitude and provider radio
        /// buttons. m_ssfpostprocessing is assigned first because checking a radio button raises
        /// CheckedChanged, and those handlers call UpdateExportSetup, which uses it.
        /// </summary>
        public void Initalize( PostProcessingSettings settings,
                               SSFPostProcessing postProcessing)
        {
            if( (null != postProcessing) )
            {
                m_ssfpostprocessing = postProcessing;
            }

            m_strBaseDataLocalFolder = settings.BaseDataLocalFolder;

            m_dblRequiredSingleBaseHorizontalEstimatedAccuracy = settings.RequiredSingleBaseHorizontalEstimatedAccuracy;
            m_dblRequiredSingleBaseVerticalEstimatedAccuracy = settings.RequiredSingleBaseVerticalEstimatedAccuracy;

            m_dblRequiredHStarHorizontalEstimatedAccuracy = settings.RequiredHStarHorizontalEstimatedAccuracy;
            m_dblRequiredHStarVerticalEstimatedAccuracy = settings.RequiredHStarVerticalEstimatedAccuracy;

            m_iNumBaseStationsInHStarGroup = settings.NumBaseStationsInHStarGroup;

            m_iNumSingleBaseStationRetries = settings.NumSingleBaseStationRetries;

            m_dblMinIntegrityIndex = settings.MinIntegrityIndex;

            m_dblMaxBaseDistance = settings.MaxDistance;

            m_bAcceptUnknownIntegrities = settings.AcceptUnknownIntegrities;

            m_altitude_measured_from = settings.AltitudeMeasuredFrom;

            m_strGeoidModel = settings.GeoidName;

            // Read from the argument, not from m_ssfpostprocessing.
            m_basestationsettings = postProcessing.BaseStationSettings;

            m_bUseMultipleHStarProviders = settings.UseMultipleHStarProviders;

            // make sure base station settings exist 
            if (m_basestationsettings == null)
            {
                // When no base station settings exist yet, Init is called with zero handles, no
                // log, HAE and an empty geoid name. BaseStationSettings is then read again so the
                // list dialog has an object to work with.
                postProcessing.Init(
                    IntPtr.Zero,    // hwnd
                    IntPtr.Zero,    // environment
                    IntPtr.Zero,    // session task
                    null,           // log
                    PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE,         // altitude reference
                    "",             // geoid model name
                    null);          // progress event handler
                m_basestationsettings = postProcessing.BaseStationSettings;
            }

            // display the altitude measured from options appropriately.
            switch (m_altitude_measured_from)
            {
                // Only the other-geoid option enables the geoid label and text box. The HAE and
                // EGM96 cases disable them.
                case PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE:
                    this.radioButtonHAE.Checked = true;
                    this.labelOtherGeoid.Enabled = false;
                    this.textBoxGeoidModel.Enabled = false;
                    break;

                case PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_EGM96:
                    this.radioButtonMSL.Checked = true;
                    this.labelOtherGeoid.Enabled = false;
                    this.textBoxGeoidModel.Enabled = false;
                    break;

                case PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID:
                    this.radioButtonMSLOther.Checked = true;
                    this.labelOtherGeoid.Enabled = true;
                    this.textBoxGeoidModel.Enabled = true;
                    break;
            }

            // Setting the text raises textBoxGeoidModel_TextChanged, which rewrites the export
            // label with the other-geoid setup name whatever option is selected. Load later
            // restores the label by calling UpdateExportSetup.
            this.textBoxGeoidModel.Text = m_strGeoidModel;

            if (m_bUseMultipleHStarProviders)
                this.radioButtonMulti.Checked = true;
            else
                this.radioButtonSingle.Checked = true;

        }

        /// <summary>
        /// Starts from the stored settings, or a new object when none is returned. Only the members
        /// this form edits are overwritten, so any other members of the stored object keep their
        /// values.
        /// </summary>
        public PostProcessingSettings GetSettings()
        {
            PostProcessingSettings settings = PostProcessingSettings.GetSettings() ?? new PostProcessingSettings();

            settings.BaseDataLocalFolder = m_strBaseDataLocalFolder;

            settings.RequiredSingleBaseHorizontalEstimatedAccuracy = m_dblRequiredSingleBaseHorizontalEstimatedAccuracy;
            settings.RequiredSingleBaseVerticalEstimatedAccuracy = m_dblRequiredSingleBaseVerticalEstimatedAccuracy;

            settings.RequiredHStarHorizontalEstimatedAccuracy = m_dblRequiredHStarHorizontalEstimatedAccuracy;
            settings.RequiredHStarVerticalEstimatedAccuracy = m_dblRequiredHStarVerticalEstimatedAccuracy;

            settings.NumBaseStationsInHStarGroup = m_iNumBaseStationsInHStarGroup;

            settings.NumSingleBaseStationRetries = m_iNumSingleBaseStationRetries;

            settings.MinIntegrityIndex = m_dblMinIntegrityIndex;

            settings.MaxDistance = m_dblMaxBaseDistance;

            settings.AcceptUnknownIntegrities = m_bAcceptUnknownIntegrities;

            settings.AltitudeMeasuredFrom = m_altitude_measured_from;

            settings.GeoidName = m_strGeoidModel;

            settings.UseMultipleHStarProviders = m_bUseMultipleHStarProviders;

            return settings;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult on a modal form closes it. The designer also gives the Cancel
            // button CausesValidation false, so pressing Cancel is not blocked by validation.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure with a message, focus
        /// change and error icon. Because DialogResult stays unset on failure, the dialog stays
        /// open. Each field is stored as soon as it passes, so fields checked before a failure
        /// already hold their new values.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            bool bSuccess = false;
            double dblResult = 0.0;
            
            // if we don't have a good folder tell the user, and don't dismiss the dialog
            if (this.textBoxBaseDataLocalFolder.Text.Length < 1)
            {
                MessageBox.Show(this, "Please enter a value for the Base Data Local Folder", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxBaseDataLocalFolder, "Value Required");
                return;
            }

            // if we don't have a good single base accuracy tell the user, and don't dismiss the dialog
            this.m_strBaseDataLocalFolder = this.textBoxBaseDataLocalFolder.Text.Trim();

            if (this.textBoxSingleBaseAccuracy.Text.Length < 1)
            {
                bSuccess = false;
            }
            else
            {
                try
                {

                    dblResult = Convert.ToDouble(this.textBoxSingleBaseAccuracy.Text);
                    if (dblResult > 0.0)
                        bSuccess = true;
                    else
                        bSuccess = false;
                }
                catch
                {
                    bSuccess = false;
                }
            }

            if (!bSuccess)
            {
                MessageBox.Show(this,
                    "Please enter a value greater than 0 for the Required Single Base Horizontal Estimated Accuracy",
                    "Invalid Single Base Accuracy",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                this.textBoxSingleBaseAccuracy.Focus();
                errorProvider1.SetError(textBoxSingleBaseAccuracy, "Value > 0.0 Required");
                return;
            }
            // dblResult is reused by each later check, so it is copied into its field right after
            // it passes.
            this.m_dblRequiredSingleBaseHorizontalEstimatedAccuracy = dblResult;

            // if we don't have a good star accuracy tell the user, and don't dismiss the dialog
            if (this.textBoxHStarAccuracy.Text.Length < 1)
            {
                bSuccess = false;
            }
            else
            {
                try
                {

                    dblResult = Convert.ToDouble(this.textBoxHStarAccuracy.Text);
                    if (dblResult > 0.0)
                        bSuccess = true;
                    else
                        bSuccess = false;
                }
                catch
                {
                    bSuccess = false;
                }
            }
            if (!bSuccess)
            {
                MessageBox.Show(this, "Please enter a value greater than 0 for the Required H-Star Horizontal Estimated Accuracy", "Invalid H-Star Accuracy", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxHStarAccuracy.Focus();
                errorProvider1.SetError(textBoxHStarAccuracy, "Value > 0.0 Required");
                return;
            }
            this.m_dblRequiredHStarHorizontalEstimatedAccuracy = dblResult;

            // if we don't have a good single base accuracy tell the user, and don't dismiss the dialog
            if (this.textBoxVerticalSingleBase.Text.Length < 1)
            {
                bSuccess = false;
            }
            else
            {
                try
                {

                    dblResult = Convert.ToDouble(this.textBoxVerticalSingleBase.Text);
                    if (dblResult > 0.0)
                        bSuccess = true;
                    else
                        bSuccess = false;
                }
                catch
                {
                    bSuccess = false;
                }
            }

            if (!bSuccess)
            {
                MessageBox.Show(this,
                    "Please enter a value greater than 0 for the Required Single Base Vertical Estimated Accuracy",
                    "Invalid Single Base Accuracy",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                this.textBoxVerticalSingleBase.Focus();
                errorProvider1.SetError(textBoxVerticalSingleBase, "Value > 0.0 Required");
                return;
            }
            this.m_dblRequiredSingleBaseVerticalEstimatedAccuracy = dblResult;

            // if we don't have a good star accuracy tell the user, and don't dismiss the dialog
            if (this.textBoxVerticalHStar.Text.Length < 1)
            {
                bSuccess = false;
            }
            else
            {
                try
                {

                    dblResult = Convert.ToDouble(this.textBoxVerticalHStar.Text);
                    if (dblResult > 0.0)
                        bSuccess = true;
                    else
                        bSuccess = false;
                }
                catch
                {
                    bSuccess = false;
                }
            }
            if (!bSuccess)
            {
                MessageBox.Show(this, "Please enter a value greater than 0 for the Required H-Star Vertical Estimated Accuracy", "Invalid H-Star Accuracy", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxVerticalHStar.Focus();
                errorProvider1.SetError(textBoxVerticalHStar, "Value > 0.0 Required");
                return;
            }
            this.m_dblRequiredHStarVerticalEstimatedAccuracy = dblResult;

            // if we don't have a good base station count
            if (this.textBoxHStarGroup.Text.Length < 1)
            {
                MessageBox.Show(this, "Please enter a value for the Number of Base Stations in H-Star Group", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxHStarGroup, "Value Required");
                return;
            }
            // Non-numeric text such as "4a" is treated as an out-of-range value, so the message
            // below is shown. The same holds for the retries, distance and integrity fields below.
            int iResult;
            // A failed parse yields 0, so the check below rejects it. "4" is accepted and "0" or
            // "-2" is rejected.
            if (!int.TryParse(this.textBoxHStarGroup.Text, out iResult))
                iResult = 0;
            if (iResult < 1)
            {
                MessageBox.Show(this, "Please enter a value for the Number of Base Stations in a H-Star Group >= 1.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxHStarGroup, "Invalid Value");
                return;
            }

            this.m_iNumBaseStationsInHStarGroup = iResult;

            // if we don't have a good number of single base retries 
            if (this.textBoxSingleBaseRetries.Text.Length < 1)
            {
                MessageBox.Show(this, "Please enter a value for the Number of Single Base Stations Retries", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxSingleBaseRetries.Focus();
                errorProvider1.SetError(textBoxSingleBaseRetries, "Value Required");
                return;
            }
            // A failed parse becomes -1 here, so zero retries is accepted but non-numeric text is
            // rejected.
            if (!int.TryParse(this.textBoxSingleBaseRetries.Text, out iResult))
                iResult = -1;
            if (iResult < 0)
            {
                MessageBox.Show(this, "Please enter a value for the Number of Single Base Stations Retires >= 0.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxSingleBaseRetries.Focus();
                errorProvider1.SetError(textBoxSingleBaseRetries, "Invalid Value");
                return;
            }

            this.m_iNumSingleBaseStationRetries = iResult;

            // if we don't have a good distance
            if (this.textBoxMaxDistance.Text.Length < 1)
            {
                MessageBox.Show(this, "Please enter a value for the Maximum Distance to a Base Station in a H-Star Group.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxMaxDistance, "Value Required");
                return;
            }
            // Zero is accepted. Only negative or unparsable text, mapped to -1.0, fails.
            if (!double.TryParse(this.textBoxMaxDistance.Text, out dblResult))
                dblResult = -1.0;
            if (dblResult < 0.0)
            {
                MessageBox.Show(this, "Please enter a value for the Maximum Distance to a Base Station in a H-Star Group greater than or equal to zero.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxMaxDistance, "Value Required");
                return;
            }

            this.m_dblMaxBaseDistance = dblResult;

            // if we don't have a good integrity index 
            if (this.textBoxMinIntegrity.Text.Length < 1)
            {
                MessageBox.Show(this, "Please enter a value for the Minimum Integrity Index for a Base Station in a H-Star Group.\n\nThe recommended value is 80.0, recommended maximum 200.0.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxMinIntegrity, "Value Required");
                return;
            }

            if (!double.TryParse(this.textBoxMinIntegrity.Text, out dblResult))
                dblResult = -1.0;
            // The upper bound is exclusive. Example: 99.99 passes and 100 is rejected.
            if (dblResult < 0.0 || dblResult >= 100.0) 
            {
                MessageBox.Show(this, "Please enter a value for the Minimum Integrity Index for a Base Station in a H-Star Group between 0.0 and 100.0.\n\nThe recommended value is 80.0.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.textBoxBaseDataLocalFolder.Focus();
                errorProvider1.SetError(textBoxMinIntegrity, "Value Required");
                return;
            }

            this.m_dblMinIntegrityIndex = dblResult;

            // The check box needs no validation and is copied directly.
            this.m_bAcceptUnknownIntegrities = this.checkBoxAcceptUnknownIntegrities.Checked;

            // get the altitude measured from options
            if (this.radioButtonHAE.Checked)
            {
                // Radio buttons are checked in the order HAE, then EGM96, and anything else counts
                // as the other-geoid option. That option is the only one that also requires a
                // non-empty geoid model.
                this.m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE;
            }
            else if (this.radioButtonMSL.Checked)
            {
                this.m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_EGM96;
            }
            else
            {
                this.m_altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID;

                // if we don't have a geoid model, tell the user
                if (this.textBoxGeoidModel.Text.Length < 1)
                {
                    MessageBox.Show(this, "Please enter a value for the Geoid Model.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.textBoxBaseDataLocalFolder.Focus();
                    errorProvider1.SetError(textBoxGeoidModel, "Value Required");
                    return;
                }
                else
                {
                    this.m_strGeoidModel = this.textBoxGeoidModel.Text;
                }
            }

            if (this.radioButtonMulti.Checked)
                this.m_bUseMultipleHStarProviders = true;
            else
                this.m_bUseMultipleHStarProviders = false;

            // Applies the accepted altitude reference and geoid name to the export configuration
            // before the dialog closes with OK.
            m_pfoexportconfig.SetExportConfig(m_altitude_measured_from, this.m_strGeoidModel);

            // seems we succeeded
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs when the form is first shown and copies every field into its control. It relies on
        /// Initalize having set the fields, and on m_ssfpostprocessing being set for
        /// UpdateExportSetup.
        /// </summary>
        private void frmProperties_Load(object sender, EventArgs e)
        {
            textBoxBaseDataLocalFolder.Text = this.m_strBaseDataLocalFolder;

            // if we don't have a folder jump to the folder text field
            if (this.m_strBaseDataLocalFolder.Length < 1)
            {
                textBoxBaseDataLocalFolder.Focus();
            }

            // The "0.00" format shows two decimals, so 0.5 appears as "0.50".
            textBoxSingleBaseAccuracy.Text = this.m_dblRequiredSingleBaseHorizontalEstimatedAccuracy.ToString("0.00");
            textBoxHStarAccuracy.Text = this.m_dblRequiredHStarHorizontalEstimatedAccuracy.ToString("0.00");

            textBoxVerticalSingleBase.Text = this.m_dblRequiredSingleBaseVerticalEstimatedAccuracy.ToString("0.00");
            textBoxVerticalHStar.Text = this.m_dblRequiredHStarVerticalEstimatedAccuracy.ToString("0.00");

            textBoxHStarGroup.Text = this.m_iNumBaseStationsInHStarGroup.ToString();

            // The "0" format rounds to a whole number, so 200.6 is shown as "201".
            this.textBoxMaxDistance.Text = this.m_dblMaxBaseDistance.ToString("0");
            textBoxMinIntegrity.Text = this.m_dblMinIntegrityIndex.ToString("0.00");

            this.checkBoxAcceptUnknownIntegrities.Checked = this.m_bAcceptUnknownIntegrities;

            textBoxSingleBaseRetries.Text = this.m_iNumSingleBaseStationRetries.ToString();

            // display the altitude measured from options appropriately.
            switch (this.m_altitude_measured_from)
            {
                case PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE:
                    this.radioButtonHAE.Checked = true;
                    this.labelOtherGeoid.Enabled = false;
                    this.textBoxGeoidModel.Enabled = false;
                    break;

                case PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_EGM96:
                    this.radioButtonMSL.Checked = true;
                    this.labelOtherGeoid.Enabled = false;
                    this.textBoxGeoidModel.Enabled = false;
                    break;

                case PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID:
                    this.radioButtonMSLOther.Checked = true;
                    this.labelOtherGeoid.Enabled = true;
                    this.textBoxGeoidModel.Enabled = true;
                    break;
            }   

            if (this.m_bUseMultipleHStarProviders)
                this.radioButtonMulti.Checked = true;
            else
                this.radioButtonSingle.Checked = true;

            // The geoid text is set after the radio buttons. Its TextChanged handler overwrites
            // the export label, which is why UpdateExportSetup is called next to show the name for
            // the actual selection.
            this.textBoxGeoidModel.Text = m_strGeoidModel;

            // update export setup
            UpdateExportSetup(m_altitude_measured_from, m_strGeoidModel);

            // If PFOffice isn't installed, disable base station list
            if ((null != this.m_ssfpostprocessing) && (m_ssfpostprocessing.PFOfficeInstalled))
            {
                // The list button is enabled only when a post-processing object exists and reports
                // PFOfficeInstalled as true.
                this.buttonBaseStationList.Enabled = true;
            }
            else
            {
                this.buttonBaseStationList.Enabled = false;
            }


        }

        /// <summary>
        /// The browser opens at the path already typed. The text box changes only when the user
        /// confirms with OK.
        /// </summary>
        private void buttonBaseDataLocalFolder_Click(object sender, EventArgs e)
        {
            // get a folder using the browse for folders dialog
            this.folderBrowserDialog1.SelectedPath = this.textBoxBaseDataLocalFolder.Text;

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxBaseDataLocalFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void buttonExportSetup_Click(object sender, EventArgs e)
        {
            string strSetupName;

            // HAE is the starting value, and the else branch below treats the other-geoid option
            // as chosen whenever neither of the first two is checked.
            PFOExportConfig.ALTITUDE_MEASURED_FROM altitude_measured_from =
                  PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE;

            if (this.radioButtonHAE.Checked)
            {
                altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE;
            }
            else if (this.radioButtonMSL.Checked)
            {
                altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_EGM96;
            }
            else
            {
                altitude_measured_from = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID;
            }

           // tell the export config object about these settings
            m_pfoexportconfig.SetExportConfig(altitude_measured_from, this.textBoxGeoidModel.Text);

            // Get the export script name
            strSetupName = m_pfoexportconfig.ExportSetupName(altitude_measured_from,
                this.textBoxGeoidModel.Text);

            // Creates the export object through its MelsaVex class and opens its settings dialog
            // for the current setup name. The label is refreshed afterwards, because the setup may
            // have been created or changed there.
            MelsaVex.Export export = new MelsaVex.ExportClass();

            export.SetupName = strSetupName;
            export.ShowSettingsDialog(null);

            UpdateExportSetup(altitude_measured_from, this.textBoxGeoidModel.Text);

            // Releases the runtime wrapper for the export object at once, instead of waiting for
            // garbage collection.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(export);
        }

        /// <summary>
        /// Looks up the setup name for the given altitude reference and geoid name. When
        /// m_ssfpostprocessing reports that no such setup exists, SetExportConfig is called for it.
        /// The label is updated in either case.
        /// </summary>
        private void UpdateExportSetup(PFOExportConfig.ALTITUDE_MEASURED_FROM altitude_measured_from,
            string strGeoidName)
        {
            string strSetupName;

            // Get the export script name
            strSetupName = m_pfoexportconfig.ExportSetupName(altitude_measured_from,
                strGeoidName);

            // if we don't have one yet, then create it
            if (false == m_ssfpostprocessing.ExportSetupExists(strSetupName))
            {
                m_pfoexportconfig.SetExportConfig(altitude_measured_from,
                    strGeoidName);
            }

            // Show the export script name
            this.labelExportSetup.Text = "Export Setup: " + strSetupName;
        }

        // Handlers to remove any errors
        private void textBoxBaseDataLocalFolder_TextChanged(object sender, EventArgs e)
        {
            // Clears the error icon as soon as the user edits the field. The designer wires this
            // handler to the folder text box.
            errorProvider1.SetError(textBoxBaseDataLocalFolder, "");
        }

        private void textBoxSingleBaseAccuracy_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(textBoxSingleBaseAccuracy, "");
        }

        private void textBoxHStarAccuracy_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(textBoxHStarAccuracy, "");

        }

        private void textBoxVerticalSingleBase_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxVerticalHStar_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// CheckedChanged fires both when this option gains the check and when it loses it, so the
        /// geoid controls follow its state either way. The export setup is refreshed only when the
        /// option becomes checked.
        /// </summary>
        private void radioButtonMSLOther_CheckedChanged(object sender, EventArgs e)
        {
            this.labelOtherGeoid.Enabled = this.radioButtonMSLOther.Checked;
            this.textBoxGeoidModel.Enabled = this.radioButtonMSLOther.Checked;
            
            if (this.radioButtonMSLOther.Checked)
            {
                UpdateExportSetup(PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID,
                    this.textBoxGeoidModel.Text);
            }
        }

        private void radioButtonHAE_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only for the button that became checked, so one selection change refreshes the
            // export setup once instead of twice.
            if (this.radioButtonHAE.Checked)
            {
                UpdateExportSetup(PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE,
                    this.textBoxGeoidModel.Text);
            }

        }

        private void radioButtonMSL_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonMSL.Checked)
            {
                UpdateExportSetup(PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_EGM96,
                    this.textBoxGeoidModel.Text);
            }
        }

        private void textBoxGeoidModel_TextChanged(object sender, EventArgs e)
        {
            // The error icon is cleared only once text is present.
            if (this.textBoxGeoidModel.Text.Length > 0)
            {
                errorProvider1.SetError(textBoxGeoidModel, "");
            }

            // Always shows the other-geoid setup name for the typed text, without checking whether
            // that option is selected or creating the setup.
            this.labelExportSetup.Text = "Export Setup: " + m_pfoexportconfig.ExportSetupName(PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID,
                this.textBoxGeoidModel.Text);
        }

        /// <summary>
        /// Opens the inclusion/exclusion list as a modal dialog with the shared base station
        /// settings object. Its dialog result is not used.
        /// </summary>
        private void buttonBaseStationList_Click(object sender, EventArgs e)
        {
            frmBaseStationList dialog = new frmBaseStationList();

            dialog.m_basestationsettings = this.m_basestationsettings;
            
            dialog.ShowDialog();
        }
    }
}
