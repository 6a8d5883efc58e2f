using System;
using System.Windows.Forms;

namespace GARRALIA.Util
{
	/// <summary>
	/// A MessageBox-like dialog that can have custom button labels.
	/// </summary>
	public class MessageBoxEx : Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The MessageBoxEx constructor.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <param name="icon"></param>
		private MessageBoxEx(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, string[] labels, MessageBoxIcon icon)
		{
			// Every spacing value below comes from the designer layout, so that layout must run
			// first.
			InitializeComponent();

			Text = caption;

			// Designer values: form width minus 307 and 75. The gap between buttons is 307 - 226 -
			// 75 = 6 and each button is 75 wide.
			var marginright = Size.Width - button3.Location.X - button3.Size.Width;
			var margin = button3.Location.X - button2.Location.X - button2.Size.Width;
			var buttonWidth = button3.Size.Width;
			var iconLeftMargin = messageBoxIcon.Location.X;
			// Minimum form width for one button. The switch widens it for two or three buttons so
			// they never overflow.
			var textLeftMargin = buttonWidth + (2 * marginright);
			var iconTextMargin = iconLeftMargin;
			int textWidth;
			switch (buttons)
			{
				case MessageBoxButtons.AbortRetryIgnore:
					button1.Text = labels != null && labels.Length > 0 ? labels[0] : "Abort";
					button1.DialogResult = DialogResult.Abort;
					button2.Text = labels != null && labels.Length > 1 ? labels[1] : "Retry";
					button2.DialogResult = DialogResult.Retry;
					button3.Text = labels != null && labels.Length > 2 ? labels[2] : "Ignore";
					button3.DialogResult = DialogResult.Ignore;
					CancelButton = button3;

					// Three buttons need 3*75 + 2*6 plus both side margins.
					textLeftMargin = (3 * buttonWidth) + (2 * margin) + (2 * marginright);
					break;
				case MessageBoxButtons.OK:
					button1.Text = labels != null && labels.Length > 0 ? labels[0] : "Ok";
					button1.DialogResult = DialogResult.OK;
					// The only visible button takes the rightmost slot so it stays right-aligned
					// like a standard message box.
					button1.Location = button3.Location;
					AcceptButton = button1;
					CancelButton = button1;

					//Hide the others
					button2.Visible = false;
					button3.Visible = false;
					break;
				case MessageBoxButtons.OKCancel:
					button1.Text = labels != null && labels.Length > 0 ? labels[0] : "Ok";
					button1.DialogResult = DialogResult.OK;
					// Two buttons move one slot right, into the positions of button2 and button3,
					// which leaves the left slot empty.
					button1.Location = button2.Location;
					AcceptButton = button1;
					button2.Text = labels != null && labels.Length > 1 ? labels[1] : "Cancel";
					button2.DialogResult = DialogResult.Cancel;
					button2.Location = button3.Location;
					CancelButton = button2;

					//Hide the third
					button3.Visible = false;
					textLeftMargin = (2 * buttonWidth) + (margin) + (2 * marginright);
					break;
				case MessageBoxButtons.RetryCancel:
					button1.Text = labels != null && labels.Length > 0 ? labels[0] : "Retry";
					button1.DialogResult = DialogResult.Retry;
					button1.Location = button2.Location;
					AcceptButton = button1;
					button2.Text = labels != null && labels.Length > 1 ? labels[1] : "Cancel";
					button2.DialogResult = DialogResult.Cancel;
					button2.Location = button3.Location;
					CancelButton = button2;

					//Hide the third
					button3.Visible = false;
					textLeftMargin = (2 * buttonWidth) + (margin) + (2 * marginright);
					break;
				case MessageBoxButtons.YesNo:
					button1.Text = labels != null && labels.Length > 0 ? labels[0] : "Yes";
					button1.DialogResult = DialogResult.Yes;
					button1.Location = button2.Location;
					AcceptButton = button1;
					button2.Text = labels != null && labels.Length > 1 ? labels[1] : "No";
					button2.DialogResult = DialogResult.No;
					button2.Location = button3.Location;
					CancelButton = button2;

					//Hide the third
					button3.Visible = false;
					textLeftMargin = (2 * buttonWidth) + (margin) + (2 * marginright);
					break;
				case MessageBoxButtons.YesNoCancel:
					button1.Text = labels != null && labels.Length > 0 ? labels[0] : "Yes";
					button1.DialogResult = DialogResult.Yes;
					button2.Text = labels != null && labels.Length > 1 ? labels[1] : "No";
					button2.DialogResult = DialogResult.No;
					button3.Text = labels != null && labels.Length > 2 ? labels[2] : "Cancel";
					button3.DialogResult = DialogResult.Cancel;
					CancelButton = button3;

					textLeftMargin = (3 * buttonWidth) + (2 * margin) + (2 * marginright);
					break;
			}

			// Unlisted icon values such as Information or Warning share underlying values with the
			// listed ones, so they still match a case.
			if (icon != MessageBoxIcon.None)
			{
				System.Drawing.Bitmap messagebitmap = null;
				switch (icon)
				{
					case MessageBoxIcon.Asterisk:
						messagebitmap = System.Drawing.SystemIcons.Asterisk.ToBitmap();
						break;
					case MessageBoxIcon.Exclamation:
						messagebitmap = System.Drawing.SystemIcons.Exclamation.ToBitmap();
						break;
					case MessageBoxIcon.Hand:
						messagebitmap = System.Drawing.SystemIcons.Hand.ToBitmap();
						break;
					case MessageBoxIcon.Question:
						messagebitmap = System.Drawing.SystemIcons.Question.ToBitmap();
						break;
				}
				messageBoxIcon.Image = messagebitmap;
				// A one-character text gives the label its single-line height, which is used to
				// center it vertically against the icon before the real text is set.
				messageText.Text = "|";  // Create a single character that will always fit within all the labels.
				messageText.Location = new System.Drawing.Point(messageBoxIcon.Location.X + messageBoxIcon.Size.Width + (iconTextMargin / 2),
					(messageBoxIcon.Location.Y + (messageBoxIcon.Size.Height / 2) - (messageText.Size.Height / 2)));

				textWidth = messageBoxIcon.Size.Width + (2 * iconLeftMargin) + (iconTextMargin / 2);
			}
			else
			{
				// The zero size keeps the hidden icon out of the width calculation.
				messageBoxIcon.Visible = false;
				messageBoxIcon.Size = new System.Drawing.Size(0, 0);
				messageText.Location = messageBoxIcon.Location;
				textWidth = 2 * iconLeftMargin;
			}
			messageText.Text = text;

			// AutoSize makes the label grow when Text is set, so the width must be read after the
			// real text is assigned.
			textWidth += messageText.Size.Width;

			// The fixed 75 leaves room for the margins below the text and around the button row.
			// The width is whichever is larger, the text or the button row.
			Size = new System.Drawing.Size(Math.Max(textWidth, textLeftMargin), messageText.Location.Y + messageText.Size.Height + button1.Size.Height + 75);
			if (owner == null)
			{
				StartPosition = FormStartPosition.CenterScreen;
			}
			else
			{
				StartPosition = FormStartPosition.CenterParent;
			}
		}

		#region new MessageBox

		/// <summary>
		/// Displays a message box with a specified text and an array of strings.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="labels"></param>
		/// <returns></returns>
		public static new DialogResult Show(string text, string[] labels)
		{
			var result = new MessageBoxEx(null, text, string.Empty, MessageBoxButtons.OK, labels, MessageBoxIcon.None);
			return result.ShowDialog();
		}

		/// <summary>
		/// Displays a message box with a specified owner, text and an array of strings.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		/// <param name="labels"></param>
		/// <returns></returns>
		public static new DialogResult Show(IWin32Window owner, string text, string[] labels)
		{
			var result = new MessageBoxEx(owner, text, string.Empty, MessageBoxButtons.OK, labels, MessageBoxIcon.None);
			return result.ShowDialog();
		}

		/// <summary>
		/// Displays a message box with a specified text, caption and an array ofstrings.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="labels"></param>
		/// <returns></returns>
		public static new DialogResult Show(string text, string caption, string[] labels)
		{
			var result = new MessageBoxEx(null, text, caption, MessageBoxButtons.OK, labels, MessageBoxIcon.None);
			return result.ShowDialog();
		}

		/// <summary>
		/// Displays a message box with the specified caption, and an array of strings.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="labels"></param>
		/// <returns></returns>
		public static new DialogResult Show(IWin32Window owner, string text, string caption, string[] labels)
		{
			var result = new MessageBoxEx(owner, text, caption, MessageBoxButtons.OK, labels, MessageBoxIcon.None);
			return result.ShowDialog();
		}
		/// <summary>
		/// Displays a message box with the specified text, caption, buttons and an array of strings.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <returns></returns>
		public static new DialogResult Show(string text, string caption, MessageBoxButtons buttons, string[] labels)
		{
			var result = new MessageBoxEx(null, text, caption, buttons, labels, MessageBoxIcon.None);
			return result.ShowDialog();
		}

		/// <summary>
		/// Displays a message box in front of the specified object and with the specified text, caption, buttons and an array of strings.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <returns></returns>
		public static new DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, string[] labels)
		{
			var result = new MessageBoxEx(owner, text, caption, buttons, labels, MessageBoxIcon.None);
			// The owner overloads pass owner to ShowDialog. The other overloads let WinForms
			// choose the active window.
			return result.ShowDialog(owner);
		}

		/// <summary>
		/// Displays a message box with the specified text, caption, buttons and icon and an array of strings.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <param name="icon"></param>
		/// <returns></returns>
		public static new DialogResult Show(string text, string caption, MessageBoxButtons buttons, string[] labels, MessageBoxIcon icon)
		{
			var result = new MessageBoxEx(null, text, caption, buttons, labels, icon);
			return result.ShowDialog();
		}

		/// <summary>
		/// Displays a message box in front of the specified object and with the specified text, caption, buttons, icon, default button and an array of strings.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <param name="icon"></param>
		/// <returns></returns>
		public static new DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, string[] labels, MessageBoxIcon icon)
		{
			var result = new MessageBoxEx(owner, text, caption, buttons, labels, icon);
			return result.ShowDialog(owner);
		}

		/// <summary>
		/// Displays a message box with the specified text, caption, buttons, icon, default button and an array of strings.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <param name="icon"></param>
		/// <param name="defaultButton"></param>
		/// <returns></returns>
		public static new DialogResult Show(string text, string caption, MessageBoxButtons buttons, string[] labels, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			var result = new MessageBoxEx(null, text, caption, buttons, labels, icon);
			// This overrides the AcceptButton the constructor chose. Picking a button the chosen
			// layout hid still assigns it.
			switch (defaultButton)
			{
				case MessageBoxDefaultButton.Button1:
					result.AcceptButton = result.button1;
					break;
				case MessageBoxDefaultButton.Button2:
					result.AcceptButton = result.button2;
					break;
				case MessageBoxDefaultButton.Button3:
					result.AcceptButton = result.button3;
					break;
			}
			return result.ShowDialog();
		}

		/// <summary>
		/// Displays a message box in front of the specified object and with the specified text, caption, buttons, icon, default button, and an array of strings.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <param name="labels"></param>
		/// <param name="icon"></param>
		/// <param name="defaultButton"></param>
		/// <returns></returns>
		public static new DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, string[] labels, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			var result = new MessageBoxEx(owner, text, caption, buttons, labels, icon);
			switch (defaultButton)
			{
				case MessageBoxDefaultButton.Button1:
					result.AcceptButton = result.button1;
					break;
				case MessageBoxDefaultButton.Button2:
					result.AcceptButton = result.button2;
					break;
				case MessageBoxDefaultButton.Button3:
					result.AcceptButton = result.button3;
					break;
			}
			return result.ShowDialog(owner);
		}
		#endregion

		#region Windows Form Designer-generated code

		private System.Windows.Forms.Label messageText;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.PictureBox messageBoxIcon;
		private System.Windows.Forms.Panel panel1;
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.messageText = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.messageBoxIcon = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.messageBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// messageText
			// 
			this.messageText.AutoSize = true;
			this.messageText.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.messageText.Location = new System.Drawing.Point(70, 32);
			this.messageText.Name = "messageText";
			this.messageText.Size = new System.Drawing.Size(70, 13);
			this.messageText.TabIndex = 0;
			this.messageText.Text = "messageText";
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.Location = new System.Drawing.Point(145, 189);
			this.button1.Margin = new System.Windows.Forms.Padding(0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.Location = new System.Drawing.Point(226, 189);
			this.button2.Margin = new System.Windows.Forms.Padding(0);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "button2";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// button3
			// 
			this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button3.Location = new System.Drawing.Point(307, 189);
			this.button3.Margin = new System.Windows.Forms.Padding(0);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 23);
			this.button3.TabIndex = 3;
			this.button3.Text = "button3";
			this.button3.UseVisualStyleBackColor = true;
			// 
			// messageBoxIcon
			// 
			this.messageBoxIcon.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.messageBoxIcon.Location = new System.Drawing.Point(28, 30);
			this.messageBoxIcon.Name = "messageBoxIcon";
			this.messageBoxIcon.Size = new System.Drawing.Size(32, 32);
			this.messageBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.messageBoxIcon.TabIndex = 4;
			this.messageBoxIcon.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(396, 175);
			this.panel1.TabIndex = 5;
			// 
			// MessageBoxEx
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 224);
			this.Controls.Add(this.messageBoxIcon);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.messageText);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(6, 100);
			this.Name = "MessageBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MessageBox";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.messageBoxIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
