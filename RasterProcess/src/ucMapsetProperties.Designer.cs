namespace RasterProcess
{
    partial class ucMapsetProperties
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
            this.labelInputDirectory = new System.Windows.Forms.Label();
            this.labelRootOutputDirectory = new System.Windows.Forms.Label();
            this.labelDataDirectory = new System.Windows.Forms.Label();
            this.labelMapsetName = new System.Windows.Forms.Label();
            this.labelZone = new System.Windows.Forms.Label();
            this.labelQuality = new System.Windows.Forms.Label();
            this.labelSubsmaple = new System.Windows.Forms.Label();
            this.labelLowerThreshold = new System.Windows.Forms.Label();
            this.labelUpperThreshold = new System.Windows.Forms.Label();
            this.labelSourceDatum = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelInputDirectory
            // 
            this.labelInputDirectory.AutoSize = true;
            this.labelInputDirectory.Location = new System.Drawing.Point(5, 82);
            this.labelInputDirectory.Name = "labelInputDirectory";
            this.labelInputDirectory.Size = new System.Drawing.Size(79, 13);
            this.labelInputDirectory.TabIndex = 0;
            this.labelInputDirectory.Text = "Input Directory:";
            // 
            // labelRootOutputDirectory
            // 
            this.labelRootOutputDirectory.AutoSize = true;
            this.labelRootOutputDirectory.Location = new System.Drawing.Point(5, 104);
            this.labelRootOutputDirectory.Name = "labelRootOutputDirectory";
            this.labelRootOutputDirectory.Size = new System.Drawing.Size(113, 13);
            this.labelRootOutputDirectory.TabIndex = 1;
            this.labelRootOutputDirectory.Text = "Root Output Directory:";
            // 
            // labelDataDirectory
            // 
            this.labelDataDirectory.AutoSize = true;
            this.labelDataDirectory.Location = new System.Drawing.Point(5, 126);
            this.labelDataDirectory.Name = "labelDataDirectory";
            this.labelDataDirectory.Size = new System.Drawing.Size(113, 13);
            this.labelDataDirectory.TabIndex = 2;
            this.labelDataDirectory.Text = "Data Output Directory:";
            // 
            // labelMapsetName
            // 
            this.labelMapsetName.AutoSize = true;
            this.labelMapsetName.Location = new System.Drawing.Point(5, 9);
            this.labelMapsetName.Name = "labelMapsetName";
            this.labelMapsetName.Size = new System.Drawing.Size(76, 13);
            this.labelMapsetName.TabIndex = 3;
            this.labelMapsetName.Text = "Mapset Name:";
            //
            // labelZone
            // 
            this.labelZone.AutoSize = true;
            this.labelZone.Location = new System.Drawing.Point(5, 31);
            this.labelZone.Name = "labelZone";
            this.labelZone.Size = new System.Drawing.Size(35, 13);
            this.labelZone.TabIndex = 4;
            this.labelZone.Text = "Zone:";
            // 
            // labelQuality
            // 
            this.labelQuality.AutoSize = true;
            this.labelQuality.Location = new System.Drawing.Point(145, 31);
            this.labelQuality.Name = "labelQuality";
            this.labelQuality.Size = new System.Drawing.Size(42, 13);
            this.labelQuality.TabIndex = 5;
            this.labelQuality.Text = "Quality:";
            // 
            // labelSubsmaple
            // 
            this.labelSubsmaple.AutoSize = true;
            this.labelSubsmaple.Location = new System.Drawing.Point(283, 31);
            this.labelSubsmaple.Name = "labelSubsmaple";
            this.labelSubsmaple.Size = new System.Drawing.Size(104, 13);
            this.labelSubsmaple.TabIndex = 6;
            this.labelSubsmaple.Text = "Down Sample Ratio:";
            // 
            // labelLowerThreshold
            // 
            this.labelLowerThreshold.AutoSize = true;
            this.labelLowerThreshold.Location = new System.Drawing.Point(145, 57);
            this.labelLowerThreshold.Name = "labelLowerThreshold";
            this.labelLowerThreshold.Size = new System.Drawing.Size(89, 13);
            this.labelLowerThreshold.TabIndex = 7;
            this.labelLowerThreshold.Text = "Lower Threshold:";
            // 
            // labelUpperThreshold
            // 
            this.labelUpperThreshold.AutoSize = true;
            this.labelUpperThreshold.Location = new System.Drawing.Point(283, 57);
            this.labelUpperThreshold.Name = "labelUpperThreshold";
            this.labelUpperThreshold.Size = new System.Drawing.Size(89, 13);
            this.labelUpperThreshold.TabIndex = 8;
            this.labelUpperThreshold.Text = "Upper Threshold:";
            // 
            // labelSourceDatum
            // 
            this.labelSourceDatum.AutoSize = true;
            this.labelSourceDatum.Location = new System.Drawing.Point(5, 57);
            this.labelSourceDatum.Name = "labelSourceDatum";
            this.labelSourceDatum.Size = new System.Drawing.Size(78, 13);
            this.labelSourceDatum.TabIndex = 9;
            this.labelSourceDatum.Text = "Source Datum:";
            // 
            // ucMapsetProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSourceDatum);
            this.Controls.Add(this.labelUpperThreshold);
            this.Controls.Add(this.labelLowerThreshold);
            this.Controls.Add(this.labelSubsmaple);
            this.Controls.Add(this.labelQuality);
            this.Controls.Add(this.labelZone);
            this.Controls.Add(this.labelMapsetName);
            this.Controls.Add(this.labelDataDirectory);
            this.Controls.Add(this.labelRootOutputDirectory);
            this.Controls.Add(this.labelInputDirectory);
            this.Name = "ucMapsetProperties";
            this.Size = new System.Drawing.Size(421, 150);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelInputDirectory;
        private System.Windows.Forms.Label labelRootOutputDirectory;
        private System.Windows.Forms.Label labelDataDirectory;
        private System.Windows.Forms.Label labelMapsetName;
        private System.Windows.Forms.Label labelZone;
        private System.Windows.Forms.Label labelQuality;
        private System.Windows.Forms.Label labelSubsmaple;
        private System.Windows.Forms.Label labelLowerThreshold;
        private System.Windows.Forms.Label labelUpperThreshold;
        private System.Windows.Forms.Label labelSourceDatum;

    }
}
