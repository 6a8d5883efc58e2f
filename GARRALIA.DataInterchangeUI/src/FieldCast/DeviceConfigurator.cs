/*
 * Dialog that edits a Device's Name and LicenseSN and shows its type and ID as plain labels. The
 * text boxes are filled from the device and are read-only when allowEdit is false. OK copies the
 * box texts back, calls Device.Save, runs the optional onSaved callback and then closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.FieldCast;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
    /// <summary>
    /// Shows a device's type, ID and folders and lets the user name it and set its licence serial
    /// number; OK saves the device (its configuration file) and calls back the opener.
    /// </summary>
    public class DeviceConfigurator : FormInheritableUtils
    {
        private readonly Device _device;
        private readonly Action _onSaved;
        private readonly TextBox _nameTextBox = new TextBox { Left = 120, Top = 10, Width = 280 };
        private readonly TextBox _licenseTextBox = new TextBox { Left = 120, Top = 40, Width = 280 };

        /// <summary>
        /// Overload for openers that need no notice after the save.
        /// </summary>
        public DeviceConfigurator(Device device, bool allowEdit) : this(device, allowEdit, null) { }

        public DeviceConfigurator(Device device, bool allowEdit, Action onSaved)
        {
            _device = device;
            _onSaved = onSaved;
            Text = "Device Configuration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(410, 170);
            _nameTextBox.Text = device.Name;
            _licenseTextBox.Text = device.LicenseSN;
            // With allowEdit false the boxes cannot be edited, but OK still writes their unchanged
            // text back and saves the device.
            _nameTextBox.ReadOnly = _licenseTextBox.ReadOnly = !allowEdit;
            // OK has no DialogResult, so the dialog closes only after the whole save sequence has
            // finished.
            Button ok = new Button { Text = "OK", Left = 240, Top = 135 };
            Button cancel = new Button { Text = "Cancel", Left = 325, Top = 135, DialogResult = DialogResult.Cancel };
            ok.Click += delegate
            {
                // The order matters: the fields are set before Save, and onSaved runs only after
                // Save returns, so the opener sees the saved device. If Save throws, the callback
                // and the close are skipped.
                UIRunFunction(delegate
                {
                    _device.Name = _nameTextBox.Text;
                    _device.LicenseSN = _licenseTextBox.Text;
                    _device.Save();
                    if (_onSaved != null)
                        _onSaved();
                    DialogResult = DialogResult.OK;
                    Close();
                });
            };
            Controls.AddRange(new Control[] {
                new Label { Text = "Device name:", Left = 10, Top = 13, Width = 105 }, _nameTextBox,
                new Label { Text = "License S/N:", Left = 10, Top = 43, Width = 105 }, _licenseTextBox,
                new Label { Text = "Type: " + device.DeviceTypeString, Left = 10, Top = 72, Width = 390 },
                new Label { Text = "ID: " + device.DeviceIDString, Left = 10, Top = 95, Width = 390 },
                ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
