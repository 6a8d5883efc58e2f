using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI
{
	/// <summary>
	/// Shows a longer text (a log, load errors, a message) read-only in a resizable window.
	/// </summary>
	public class TextDisplayForm : FormInheritableUtils
	{
		public TextDisplayForm(string title, string text)
		{
			Text = title;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(600, 400);
			Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f), Text = text });
		}

		/// <summary>Shows the text without waiting for the window to close.</summary>
		public static void Show(string title, string text)
		{
			new TextDisplayForm(title, text).Show();
		}

		/// <summary>Shows the text and waits until the window is closed.</summary>
		public static void ShowDialog(string title, string text)
		{
			using (TextDisplayForm form = new TextDisplayForm(title, text))
				form.ShowDialog();
		}
	}
}
