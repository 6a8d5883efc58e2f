/*
 * A modal dialog that lets the user pick one of six screen formats; only the formats passed to the
 * constructor can be selected. The caller reads DialogResult, which becomes OK only when the OK
 * button is clicked, and then reads Selection, which maps the checked radio button back to a
 * FORMAT_TYPE.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    public partial class FormatSelectionForm : Form
    {
        public FormatSelectionForm(List<FORMAT_TYPE> enabledFormats) {
            InitializeComponent();

            // Starts as Cancel so that closing through the Cancel button, which only calls Close,
            // reports Cancel.
            DialogResult = DialogResult.Cancel;

            _qvgaLandscapeRadioButton.Enabled = enabledFormats.Contains(FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE);
            _qvgaPortraitRadioButton.Enabled = enabledFormats.Contains(FORMAT_TYPE.FORMAT_QVGA_PORTRAIT);
            _tabletLandscapeRadioButton.Enabled = enabledFormats.Contains(FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE);
            _tabletPortraitRadioButton.Enabled = enabledFormats.Contains(FORMAT_TYPE.FORMAT_TABLET_PORTRAIT);
            _vgaLandscapeRadioButton.Enabled = enabledFormats.Contains(FORMAT_TYPE.FORMAT_VGA_LANDSCAPE);
            _vgaPortraitRadioButton.Enabled = enabledFormats.Contains(FORMAT_TYPE.FORMAT_VGA_PORTRAIT);

            // Pre-checks the first enabled button in this priority order, and checks nothing if
            // none is enabled. Example: enabled formats {VGA_PORTRAIT, TABLET_LANDSCAPE} check VGA
            // portrait, and Selection then returns FORMAT_VGA_PORTRAIT.
            if (_qvgaPortraitRadioButton.Enabled) _qvgaPortraitRadioButton.Checked = true;
            else if (_qvgaLandscapeRadioButton.Enabled) _qvgaLandscapeRadioButton.Checked = true;
            else if (_vgaLandscapeRadioButton.Enabled) _vgaLandscapeRadioButton.Checked = true;
            else if (_vgaPortraitRadioButton.Enabled) _vgaPortraitRadioButton.Checked = true;
            else if (_tabletPortraitRadioButton.Enabled) _tabletPortraitRadioButton.Checked = true;
            else if (_tabletLandscapeRadioButton.Enabled) _tabletLandscapeRadioButton.Checked = true;

            // OK can be clicked only when at least one format was enabled, so an empty list leaves
            // Cancel as the only way to close.
            _okButton.Enabled = _qvgaLandscapeRadioButton.Enabled || _qvgaPortraitRadioButton.Enabled || _vgaLandscapeRadioButton.Enabled || _vgaPortraitRadioButton.Enabled || _tabletLandscapeRadioButton.Enabled || _tabletPortraitRadioButton.Enabled;
        }

        private void _okButton_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }

        public FORMAT_TYPE Selection {
            get {
                if (_qvgaPortraitRadioButton.Checked) return FORMAT_TYPE.FORMAT_QVGA_PORTRAIT;
                if (_qvgaLandscapeRadioButton.Checked) return FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE;
                if (_tabletLandscapeRadioButton.Checked) return FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE;
                if (_tabletPortraitRadioButton.Checked) return FORMAT_TYPE.FORMAT_TABLET_PORTRAIT;
                if (_vgaLandscapeRadioButton.Checked) return FORMAT_TYPE.FORMAT_VGA_LANDSCAPE;
                if (_vgaPortraitRadioButton.Checked) return FORMAT_TYPE.FORMAT_VGA_PORTRAIT;
                // Reached only when no button is checked, for example when no formats were
                // enabled.
                return FORMAT_TYPE.FORMAT_QVGA_PORTRAIT;
            }
        }

        private void _cancelButton_Click(object sender, EventArgs e) {
            Close();
        }
    }
}
