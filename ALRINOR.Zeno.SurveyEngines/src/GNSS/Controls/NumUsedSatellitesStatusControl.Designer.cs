namespace ALRINOR.Zeno.GNSS.Controls
{
    partial class NumUsedSatellitesStatusControl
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
            if (disposing)
            {
                this.DetachDeviceEvents();
            }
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
            this.pbxTotalSatellites = new System.Windows.Forms.PictureBox();
            this.pbxNumPerSatSystem = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pbxSatellitesInfo
            // 
            this.pbxTotalSatellites.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbxTotalSatellites.Location = new System.Drawing.Point(0, 0);
            this.pbxTotalSatellites.Name = "pbxSatellitesInfo";
            this.pbxTotalSatellites.Size = new System.Drawing.Size(46, 23);
            this.pbxTotalSatellites.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxTotalSatellites.TabIndex = 0;
            this.pbxTotalSatellites.TabStop = false;
            this.pbxTotalSatellites.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxTotalSatellites_Paint);
            this.pbxTotalSatellites.Resize += new System.EventHandler(this.pbxSatellitesInfo_Resize);
            // 
            // pbxSatSysNum
            // 
            this.pbxNumPerSatSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbxNumPerSatSystem.Location = new System.Drawing.Point(0, 23);
            this.pbxNumPerSatSystem.Name = "pbxSatSysNum";
            this.pbxNumPerSatSystem.Size = new System.Drawing.Size(46, 23);
            this.pbxNumPerSatSystem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxNumPerSatSystem.TabIndex = 1;
            this.pbxNumPerSatSystem.TabStop = false;
            this.pbxNumPerSatSystem.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxNumPerSatSystem_Paint);
            this.pbxNumPerSatSystem.Resize += new System.EventHandler(this.pbxSatSysNum_Resize);
            // 
            // NumUsedSatellitesStatusControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.pbxNumPerSatSystem);
            this.Controls.Add(this.pbxTotalSatellites);
            this.Name = "NumUsedSatellitesStatusControl";
            this.Size = new System.Drawing.Size(46, 46);
            this.Resize += new System.EventHandler(this.NumUsedSatellitesStatusControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbxTotalSatellites;
        private System.Windows.Forms.PictureBox pbxNumPerSatSystem;

    }
}
