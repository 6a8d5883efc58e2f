namespace ALRINOR.Zeno.UIControls
{
    partial class SkyView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SkyView));
            this.pnlSkyView = new System.Windows.Forms.Panel();
            this.lblOpenSky = new System.Windows.Forms.Label();
            this.tbrSkyView = new System.Windows.Forms.TrackBar();
            this.lblLocalObs = new System.Windows.Forms.Label();
            this.lblSkyView = new System.Windows.Forms.Label();
            this.pnlSkyView.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSkyView
            // 
            resources.ApplyResources(this.pnlSkyView, "pnlSkyView");
            this.pnlSkyView.BackColor = System.Drawing.SystemColors.Window;
            this.pnlSkyView.Controls.Add(this.lblOpenSky);
            this.pnlSkyView.Controls.Add(this.tbrSkyView);
            this.pnlSkyView.Controls.Add(this.lblLocalObs);
            this.pnlSkyView.Name = "pnlSkyView";
            this.pnlSkyView.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSkyView_Paint);
            // 
            // lblOpenSky
            // 
            resources.ApplyResources(this.lblOpenSky, "lblOpenSky");
            this.lblOpenSky.BackColor = System.Drawing.Color.White;
            this.lblOpenSky.Name = "lblOpenSky";
            // 
            // tbrSkyView
            // 
            resources.ApplyResources(this.tbrSkyView, "tbrSkyView");
            this.tbrSkyView.LargeChange = 1;
            this.tbrSkyView.Maximum = 2;
            this.tbrSkyView.Name = "tbrSkyView";
            // 
            // lblLocalObs
            // 
            this.lblLocalObs.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblLocalObs, "lblLocalObs");
            this.lblLocalObs.Name = "lblLocalObs";
            // 
            // lblSkyView
            // 
            this.lblSkyView.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblSkyView, "lblSkyView");
            this.lblSkyView.Name = "lblSkyView";
            // 
            // SkyView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblSkyView);
            this.Controls.Add(this.pnlSkyView);
            this.Name = "SkyView";
            resources.ApplyResources(this, "$this");
            this.pnlSkyView.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel pnlSkyView;
        private System.Windows.Forms.Label lblOpenSky;
        private System.Windows.Forms.TrackBar tbrSkyView;
        private System.Windows.Forms.Label lblLocalObs;
        private System.Windows.Forms.Label lblSkyView;
    }
}
