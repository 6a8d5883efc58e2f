/*
 * Yes/No dialog that shows a question above a scrollable, read-only log. The caller reads the
 * answer from the DialogResult that ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
    /// <summary>
    /// Shows a question with the post-processing log below it; Yes continues, No stops.
    /// </summary>
    public class PPLogContinue : FormInheritableUtils
    {
        public PPLogContinue(string text, string log)
        {
            Text = MESSAGE_BOX_TITLE;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 380);
            TextBox logBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = log };
            Label question = new Label { Dock = DockStyle.Top, Height = 40, Text = text };
            // The right-to-left flow puts No, which is added first, at the right edge, with Yes to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button no = new Button { Text = "No", DialogResult = DialogResult.No };
            Button yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes };
            buttons.Controls.AddRange(new Control[] { no, yes });
            // The Fill box is added first, so it is docked last and takes only the space that the
            // top label and the bottom button panel leave.
            Controls.AddRange(new Control[] { logBox, question, buttons });
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
