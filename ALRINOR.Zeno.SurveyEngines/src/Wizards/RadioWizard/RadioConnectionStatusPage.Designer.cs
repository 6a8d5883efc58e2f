namespace ALRINOR.Zeno.Wizards.RadioWizard
{
    internal partial class RadioConnectionStatusPage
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadioConnectionStatusPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.circularProgressBar = new ALRINOR.Zeno.UIControls.CircularProgressBar();
            this.lblDeviceConnection = new System.Windows.Forms.Label();
            this.pbxDeviceConnection = new System.Windows.Forms.PictureBox();
            this.lblRtkCorrection = new System.Windows.Forms.Label();
            this.pbxRtkCorrection = new System.Windows.Forms.PictureBox();
            this.lblGnssPosition = new System.Windows.Forms.Label();
            this.pbxGnssPosition = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.circularProgressBar);
            this.pnlPage.Controls.Add(this.lblDeviceConnection);
            this.pnlPage.Controls.Add(this.pbxDeviceConnection);
            this.pnlPage.Controls.Add(this.lblRtkCorrection);
            this.pnlPage.Controls.Add(this.pbxRtkCorrection);
            this.pnlPage.Controls.Add(this.lblGnssPosition);
            this.pnlPage.Controls.Add(this.pbxGnssPosition);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // circularProgressBar
            // 
            this.circularProgressBar.AnimationImages = new System.Drawing.Bitmap[] {
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages1"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages2"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages3"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages4"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages5"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages6"))),
                ((System.Drawing.Bitmap)(resources.GetObject("circularProgressBar.AnimationImages7")))};
            this.circularProgressBar.AnimationSpeed = 200;
            resources.ApplyResources(this.circularProgressBar, "circularProgressBar");
            this.circularProgressBar.Name = "circularProgressBar";
            // 
            // lblDeviceConnection
            // 
            resources.ApplyResources(this.lblDeviceConnection, "lblDeviceConnection");
            this.lblDeviceConnection.Name = "lblDeviceConnection";
            // 
            // pbxDeviceConnection
            // 
            resources.ApplyResources(this.pbxDeviceConnection, "pbxDeviceConnection");
            this.pbxDeviceConnection.Name = "pbxDeviceConnection";
            this.pbxDeviceConnection.Resize += new System.EventHandler(this.pbxDeviceConnection_Resize);
            this.pbxDeviceConnection.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxDeviceConnection_Paint);
            // 
            // lblRtkCorrection
            // 
            resources.ApplyResources(this.lblRtkCorrection, "lblRtkCorrection");
            this.lblRtkCorrection.Name = "lblRtkCorrection";
            // 
            // pbxRtkCorrection
            // 
            resources.ApplyResources(this.pbxRtkCorrection, "pbxRtkCorrection");
            this.pbxRtkCorrection.Name = "pbxRtkCorrection";
            this.pbxRtkCorrection.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxRtkCorrection_Paint);
            // 
            // lblGnssPosition
            // 
            resources.ApplyResources(this.lblGnssPosition, "lblGnssPosition");
            this.lblGnssPosition.Name = "lblGnssPosition";
            // 
            // pbxGnssPosition
            // 
            resources.ApplyResources(this.pbxGnssPosition, "pbxGnssPosition");
            this.pbxGnssPosition.Name = "pbxGnssPosition";
            this.pbxGnssPosition.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxGnssPosition_Paint);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // RadioConnectionStatusPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RadioConnectionStatusPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblGnssPosition;
        private System.Windows.Forms.PictureBox pbxGnssPosition;
        private System.Windows.Forms.Label lblRtkCorrection;
        private System.Windows.Forms.PictureBox pbxRtkCorrection;
        private System.Windows.Forms.Label lblDeviceConnection;
        private System.Windows.Forms.PictureBox pbxDeviceConnection;
        private ALRINOR.Zeno.UIControls.CircularProgressBar circularProgressBar;
    }
}
