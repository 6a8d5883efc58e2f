/*
 * A fixed-size modal prompt for a name, plus a mapset variant that only changes the title and
 * exposes m_strName as MapsetName. The text box is filled from m_strName in OnLoad, so callers set
 * the field before showing the dialog. The field is overwritten only when the dialog closes with
 * OK.
 */
using System;
using System.Windows.Forms;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Asks for a name. m_strName is shown when the dialog opens and holds the entered text after OK.
    /// </summary>
    public class frmName : Form
    {
        public string m_strName = "";
        private TextBox textBoxName = new TextBox();

        public frmName()
        {
            Text = "Name";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, 70);
            textBoxName.SetBounds(10, 10, 280, 20);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(134, 40, 75, 23);
            cancel.SetBounds(215, 40, 75, 23);
            Controls.AddRange(new Control[] { textBoxName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            textBoxName.Text = m_strName;
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // The text is trimmed, so a name made only of spaces comes back empty. Cancel,
                // Escape or the window's close box leave m_strName as it was.
                m_strName = textBoxName.Text.Trim();
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>
    /// Asks for the name of a mapset.
    /// </summary>
    public class frmMapsetName : frmName
    {
        public frmMapsetName()
        {
            Text = "Mapset Name";
        }

        public string MapsetName
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
    }
}
