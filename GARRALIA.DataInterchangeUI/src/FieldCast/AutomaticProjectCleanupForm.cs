/*
 * Dialog that edits Configuration.Instance.ProjectCacheDuration as a count of days. The
 * constructor loads the current value into the spinner, and OK writes it back before closing. If
 * the write throws, the dialog stays open and shows the error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
    /// <summary>
    /// Sets how many days downloaded projects stay in the project cache before Studio cleans them
    /// up at start (0 keeps them).
    /// </summary>
    public class AutomaticProjectCleanupForm : FormInheritableUtils
    {
        private readonly NumericUpDown _daysUpDown = new NumericUpDown { Left = 220, Top = 12, Width = 80, Minimum = 0, Maximum = 3650 };

        public AutomaticProjectCleanupForm()
        {
            Text = "Automatic Project Cleanup";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 80);
            // A negative stored value is shown as 0, because setting the spinner's Value below its
            // Minimum of 0 would throw.
            _daysUpDown.Value = Math.Max(0, Configuration.Instance.ProjectCacheDuration);
            // OK has no DialogResult of its own, so the form closes only once the setting has been
            // written; Cancel closes without writing anything.
            Button ok = new Button { Text = "OK", Left = 140, Top = 46 };
            Button cancel = new Button { Text = "Cancel", Left = 225, Top = 46, DialogResult = DialogResult.Cancel };
            ok.Click += delegate
            {
                try
                {
                    Configuration.Instance.ProjectCacheDuration = (int)_daysUpDown.Value;
                    DialogResult = DialogResult.OK;
                    Close();
                }
                catch (Exception ex)
                {
                    // DialogResult stays unset here, so the user can change the value and retry,
                    // or cancel.
                    ShowErrorMessage("Could not save the setting: " + ex.Message);
                }
            };
            Controls.AddRange(new Control[] { new Label { Text = "Remove projects older than (days):", Left = 10, Top = 15, Width = 205 }, _daysUpDown, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
