/*
 * Shows HTML in a modal dialog whose single OK button closes it; ShowDialog builds the form and
 * blocks until it closes.
 */
namespace GARRALIA.Util
{
    using System.Windows.Forms;

    public partial class HtmlMessageBox : Form
    {
        public static DialogResult ShowDialog(string title, string html)
        {
            var tempForm = new HtmlMessageBox(title, html);
            tempForm.ShowDialog();

            // The dialog's own result is ignored; OK is always returned.
            return DialogResult.OK;
        }

        private HtmlMessageBox(string title, string html)
        {
            this.InitializeComponent();
            this.Text = title;
            this._webBrowser.DocumentText = html;
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}
