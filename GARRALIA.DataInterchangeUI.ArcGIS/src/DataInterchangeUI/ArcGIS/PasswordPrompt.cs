/*
 * Shows a fixed-size dialog with a message line and user and password boxes, both prefilled from
 * the constructor arguments. Enter acts as OK and Escape as Cancel; callers check the ShowDialog
 * result and then read Username and Password, as the extension does when rebuilding a connection
 * string.
 */
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// Asks for a user name and password, prefilled with the given values.
	/// </summary>
	public class PasswordPrompt : FormInheritableUtils
	{
		private readonly TextBox _userTextBox = new TextBox { Left = 90, Top = 40, Width = 220 };
		/// <summary>
		/// Typed characters are masked with the system password character.
		/// </summary>
		private readonly TextBox _passwordTextBox = new TextBox { Left = 90, Top = 70, Width = 220, UseSystemPasswordChar = true };

		public PasswordPrompt(string message, string username, string password)
		{
			Text = MESSAGE_BOX_TITLE;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new System.Drawing.Size(330, 140);
			_userTextBox.Text = username;
			_passwordTextBox.Text = password;
			Button ok = new Button { Text = "OK", Left = 150, Top = 105, DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", Left = 235, Top = 105, DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = message, Left = 10, Top = 10, Width = 310 },
				new Label { Text = "User:", Left = 10, Top = 43, Width = 75 }, _userTextBox,
				new Label { Text = "Password:", Left = 10, Top = 73, Width = 75 }, _passwordTextBox,
				ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Username { get { return _userTextBox.Text; } }

		public string Password { get { return _passwordTextBox.Text; } }
	}
}
