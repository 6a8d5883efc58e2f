/*
 * A small progress window, with no control box or taskbar entry, that shows a status line and a
 * percentage bar and can be updated from any thread. The form stays hidden until the first
 * SetProgressInfo call shows it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalraFen
{
    public class frmDownloadingBaseData : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.ProgressBar progressBar1;

        private delegate void OnSetProgressInfoDelegate(int iProgressPercent, string strProgressInfo);

        public frmDownloadingBaseData()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // Create the window handle on the constructing (UI) thread so InvokeRequired is reliable
            CreateHandle();
        }

        public void SetProgressInfo(int iProgressPercent, string strProgressInfo)
        {
            // Invoke blocks the calling thread until the update has run on the thread that owns
            // the handle, so updates are applied in call order.
            if (InvokeRequired)
            {
                OnSetProgressInfoDelegate progressDelegate = new OnSetProgressInfoDelegate(OnSetProgressInfo);
                Invoke(progressDelegate, new object[] { iProgressPercent, strProgressInfo });
            }
            else
            {
                OnSetProgressInfo(iProgressPercent, strProgressInfo);
            }
        }
        private void OnSetProgressInfo(int iProgressPercent, string strProgressInfo)
        {
            Show();
            labelProgress.Text = strProgressInfo;
            // The bar keeps its default range of 0 to 100, so a percentage outside it throws
            // ArgumentOutOfRangeException, which Invoke passes back to the calling thread.
            progressBar1.Value = iProgressPercent;
            BringToFront();
            // Refresh repaints at once instead of waiting for queued paint messages.
            Refresh();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(13, 13);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(116, 13);
            this.labelProgress.TabIndex = 0;
            this.labelProgress.Text = "Preparing for download";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(16, 30);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(264, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // frmDownloadingBaseData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 70);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelProgress);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDownloadingBaseData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Downloading Base Data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
