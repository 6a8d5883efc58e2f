/*
 * Builds a fixed licence dialog that fills both boxes from the shared Configuration and checks the
 * licence once at start and again on every edit, so OK is enabled only while the current text
 * passes. Pressing OK writes both values back to Configuration and closes with DialogResult.OK. If
 * writing throws, the dialog stays open and shows an error.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.Util;
using MidaLia.Licensing;

namespace GARRALIA.DataInterchangeUI
{
	/// <summary>
	/// Licence dialog of Studio and of the ArcGIS extension: the customer name and licence number are
	/// checked as they are typed against this machine, the caller's version and any of the caller's
	/// products, with the 7-day grace period. Only a licence that passes can be saved to the configuration.
	/// </summary>
	public class LicenseInfo : FormInheritableUtils
	{
		private readonly TextBox _customerNameTextBox = new TextBox { Left = 120, Top = 10, Width = 260 };
		private readonly TextBox _licenseNumberTextBox = new TextBox { Left = 120, Top = 40, Width = 260 };
		private readonly Label _statusLabel = new Label { Left = 10, Top = 130, Width = 370, Height = 30 };
		private readonly Button _okButton = new Button { Text = "OK", Left = 220, Top = 165 };

		private readonly Version _version;
		/// <summary>
		/// A licence passes when it is valid for any one of these products, so an empty array keeps
		/// OK disabled whatever is typed.
		/// </summary>
		private readonly ProductFlag[] _products;

		public LicenseInfo(string title, Version version, params ProductFlag[] products)
		{
			_version = version;
			_products = products;
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new System.Drawing.Size(390, 200);
			Button cancel = new Button { Text = "Cancel", Left = 305, Top = 165, DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Customer name:", Left = 10, Top = 13, Width = 105 }, _customerNameTextBox,
				new Label { Text = "License number:", Left = 10, Top = 43, Width = 105 }, _licenseNumberTextBox,
				new Label { Text = "Machine: " + Configuration.Instance.MachineName, Left = 10, Top = 75, Width = 370 },
				new Label { Text = "Machine ID: " + Configuration.Instance.MachineID, Left = 10, Top = 100, Width = 370 },
				_statusLabel, _okButton, cancel });
			CancelButton = cancel;

			// The saved values are filled in before the TextChanged handlers are attached, so
			// these assignments trigger no check; the explicit call below sets the first state.
			_customerNameTextBox.Text = Configuration.Instance.LicenseCompanyName;
			_licenseNumberTextBox.Text = Configuration.Instance.LicenseNumber;
			_customerNameTextBox.TextChanged += delegate { ValidateLicense(); };
			_licenseNumberTextBox.TextChanged += delegate { ValidateLicense(); };
			_okButton.Click += _okButton_Click;
			ValidateLicense();
		}

		private void ValidateLicense()
		{
			// A new controller is built from the current text on each check; nothing is kept
			// between checks.
			LicenseInfoController controller = new LicenseInfoController(new LicenseInfoModel
			{
				RegisteredName = _customerNameTextBox.Text,
				LicenseAgreementNumber = _licenseNumberTextBox.Text,
				MachineName = Configuration.Instance.MachineName,
				MachineID = Configuration.Instance.MachineID,
			});
			// Each product flag is passed as its unsigned number, together with the caller's
			// version and the grace period.
			bool valid = _products.Any(product => controller.IsValid(_version, (uint)product, LicenseInfoController.GRACE_PERIOD));
			_okButton.Enabled = valid;
			_statusLabel.Text = valid ? "The license is valid." : "The license is not valid for this machine, version or product.";
		}

		private void _okButton_Click(object sender, EventArgs e)
		{
			try
			{
				Configuration.Instance.LicenseNumber = _licenseNumberTextBox.Text;
				Configuration.Instance.LicenseCompanyName = _customerNameTextBox.Text;
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception)
			{
				// DialogResult stays unset on this path, so the user can retry or cancel.
				ShowErrorMessage("Could not save license info. Be sure that you are a local administrator on this machine.");
			}
		}
	}
}
