using System;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;
using GARRALIA.Util.Async;

namespace GARRALIA.DataInterchangeUI
{
    /// <summary>
    /// A modal progress dialog with a message, a progress bar and an optional Cancel button. The work
    /// runs on other threads: UpdateStatus and Close may be called from any thread.
    /// </summary>
    public class ProgressBarForm : FormInheritableUtils
    {
        private readonly Label _messageLabel = new Label { Left = 12, Top = 12, Width = 360, Height = 32 };
        private readonly ProgressBar _progressBar = new ProgressBar { Left = 12, Top = 48, Width = 360, Height = 20 };
        private readonly Button _cancelButton = new Button { Text = "Cancel", Left = 297, Top = 78 };

        /// <summary>Raised when the user presses Cancel; the work decides when to stop.</summary>
        public event EventHandler CancelButtonClicked;

        public ProgressBarForm(bool showCancelButton, IWin32Window owner)
        {
            Text = MESSAGE_BOX_TITLE;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ClientSize = new Size(384, showCancelButton ? 112 : 80);
            _cancelButton.Visible = showCancelButton;
            _cancelButton.Click += delegate
            {
                _cancelButton.Enabled = false;
                if (CancelButtonClicked != null)
                    CancelButtonClicked(this, EventArgs.Empty);
            };
            Controls.AddRange(new Control[] { _messageLabel, _progressBar, _cancelButton });
        }

        public void UpdateStatus(Status status)
        {
            SetProgress(status.Message, status.ProgressTotal > 0 ? (int)(100L * status.ProgressValue / status.ProgressTotal) : 0);
        }

        public void UpdateStatus(ProgressChangedEventArgs e)
        {
            SetProgress(e.Message, e.ProgressPercentage);
        }

        private void SetProgress(string message, int percent)
        {
            if (!IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, int>(SetProgress), message, percent);
                return;
            }
            _messageLabel.Text = message;
            _progressBar.Value = Math.Max(0, Math.Min(100, percent));
        }

        /// <summary>Closes the dialog; from another thread the close is passed to the dialog's thread.</summary>
        public new void Close()
        {
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(new Action(Close));
            else
                base.Close();
        }
    }
}
