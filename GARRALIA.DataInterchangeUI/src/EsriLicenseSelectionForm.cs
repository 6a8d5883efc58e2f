using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI
{
    /// <summary>
    /// Whether Studio checks out an ESRI license when it starts (the highest level available); when it
    /// does not, or none is available, Studio runs in standalone mode. The choice is kept in the UI
    /// state; by default a license is checked out.
    /// </summary>
    public class EsriLicenseSelectionForm : FormInheritableUtils
    {
        private const string ALWAYS_CHECK_OUT = "AlwaysCheckOutLicenseFromConfig";
        private readonly CheckBox _alwaysCheckOutCheckBox = new CheckBox { Text = "Check out an ESRI license when Studio starts", Left = 12, Top = 12, Width = 330 };

        public EsriLicenseSelectionForm()
        {
            Text = "ESRI License";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(350, 80);
            _alwaysCheckOutCheckBox.Checked = AlwaysCheckOutLicenseFromConfig;
            Button ok = new Button { Text = "OK", Left = 180, Top = 45, DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", Left = 265, Top = 45, DialogResult = DialogResult.Cancel };
            ok.Click += delegate { UiState.SaveStateItem(this, ALWAYS_CHECK_OUT, UiState.ToString(_alwaysCheckOutCheckBox.Checked)); };
            Controls.AddRange(new Control[] { _alwaysCheckOutCheckBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool AlwaysCheckOutLicenseFromConfig
        {
            get
            {
                string saved = UiState.GetStateItem(this, ALWAYS_CHECK_OUT);
                if (string.IsNullOrEmpty(saved))
                    return true;
                bool value;
                UiState.Parse(saved, out value);
                return value;
            }
        }
    }
}
