/*
 * Defines a dialog that asks which license type to use: None, Lite or Studio. The constructor
 * restores the last saved choice from UiState. Every close saves the current choice back.
 * SelectedLicense turns the checked radio button into a license type. The designer makes None the
 * default selection.
 */
using System;
using System.Windows.Forms;
using MidaLia.Licensing;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
    public partial class LicenseSelectionForm : FormInheritableUtils
    {
        public LicenseSelectionForm()
        {
            InitializeComponent();

            //Set the last state seen
            string strLastLicenseType = UiState.GetStateItem(this, "LastLicenseType");
            // Missing or empty saved state leaves the designer default, None, checked.
            if (!string.IsNullOrEmpty(strLastLicenseType))
            {
                try
                {
                    // Enum.Parse throws on a name it does not recognise. The catch logs that, and
                    // None stays selected.
                    MidaLiaLicenseType lastUsedMidaliaType = (MidaLiaLicenseType)Enum.Parse(typeof(MidaLiaLicenseType), strLastLicenseType);
                    switch (lastUsedMidaliaType)
                    {
                        case MidaLiaLicenseType.Lite:
                            _midaliaLiteRadioButton.Checked = true;
                            break;
                        case MidaLiaLicenseType.Studio:
                            _midaliaStudioRadioButton.Checked = true;
                            break;
                        // A saved None, or any other value, keeps the designer default.
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error parsing last license type.", ex);
                }
            }
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets the caller of ShowDialog see OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public MidaLiaLicenseType SelectedLicense
        {
            get
            {
                // The radio buttons share one container, so at most one is checked; if neither
                // license button is checked, None is returned.
                if (_midaliaStudioRadioButton.Checked)
                {
                    return MidaLiaLicenseType.Studio;
                }
                if (_midaliaLiteRadioButton.Checked)
                {
                    return MidaLiaLicenseType.Lite;
                }
                return MidaLiaLicenseType.None;
            }
        }

        private void _midaliaStudioRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void _midaliaLiteRadioButton_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void LicenseSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including Cancel and the window's close box. For example, a
            // user who picks Lite and then cancels will see Lite preselected next time.
            UiState.SaveStateItem(this, "LastLicenseType", SelectedLicense.ToString());
        }
    }
}
