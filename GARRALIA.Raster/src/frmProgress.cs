/*
 * Shows a small status window for a long job run on the caller's own thread: a main line, a step
 * line, a progress bar and a Cancel button. The caller calls Init, shows the form, sets Info and
 * Progress text, calls InitProgressBar with the step count, then calls StepProgressBar once per
 * step and reads Cancel after each.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.Raster 
{
    public class frmProgress : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        #region constructor
        public frmProgress()
        {
           InitializeComponent();
           this.m_bCancel = false;
        }
        #endregion

        #region public utilities
        public string Info
        {
            // Refresh repaints right away, so the new text shows even while the caller's thread is
            // busy with work.
            set { this.labelMain.Text = value; this.Refresh(); }
        }
        public string Progress
        {
            set { this.labelProgress.Text = value; this.Refresh(); }
        }
        /// <summary>
        /// With Minimum 0, Maximum iNumSteps and Step 1, the bar is full after iNumSteps steps; for
        /// 6 tiles, six calls fill it. This also shows the bar that Init hid.
        /// </summary>
        public void InitProgressBar(int iNumSteps)
        {
            this.progressBar1.Step = 1;
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = iNumSteps;
            this.progressBar1.Value = 0;
            this.progressBar1.Visible = true;
            this.Refresh();
        }
        /// <summary>
        /// Also handles the messages waiting on the caller's thread, so a Cancel click made while
        /// the work runs sets Cancel before the caller polls it.
        /// </summary>
        public void StepProgressBar()
        {
            this.progressBar1.PerformStep();
            this.Refresh();
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Only the Cancel button handler sets this flag, and nothing clears it, so once clicked it
        /// stays true for this form.
        /// </summary>
        public bool Cancel
        {
            get { return this.m_bCancel; }
        }
        public void Init()
        {
            this.labelMain.Text = "";
            this.labelProgress.Text = "";
            this.progressBar1.Visible = false;
        }
        #endregion

        #region handlers
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.m_bCancel = true;
        }
        #endregion

        /// <summary>
        /// The message box is modal, so the caller waits here until the user closes it.
        /// </summary>
        public void ErrorMessage(string strMessage, string strTitle)
        {
            System.Windows.Forms.MessageBox.Show(strMessage, strTitle, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        #region private members
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelMain;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonCancel;
        private bool m_bCancel;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProgress));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelMain = new System.Windows.Forms.Label();
            this.labelProgress = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(37, 45);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(243, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // labelMain
            // 
            this.labelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMain.AutoSize = true;
            this.labelMain.Location = new System.Drawing.Point(34, 9);
            this.labelMain.Name = "labelMain";
            this.labelMain.Size = new System.Drawing.Size(35, 13);
            this.labelMain.TabIndex = 2;
            this.labelMain.Text = "label1";
            // 
            // labelProgress
            // 
            this.labelProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(34, 28);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(35, 13);
            this.labelProgress.TabIndex = 3;
            this.labelProgress.Text = "label2";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(205, 76);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // frmProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 108);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.labelMain);
            this.Controls.Add(this.progressBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Raster File Import";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
