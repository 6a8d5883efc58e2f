namespace GARRALIA.Imagery.Application
{
    partial class frmLatSort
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
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelBins = new System.Windows.Forms.Label();
            this.textBoxBins = new System.Windows.Forms.TextBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.buttonSort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(12, 25);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(492, 20);
            this.textBoxPath.TabIndex = 0;
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(12, 9);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(84, 13);
            this.labelPath.TabIndex = 1;
            this.labelPath.Text = "Path to Imagery:";
            // 
            // labelBins
            // 
            this.labelBins.AutoSize = true;
            this.labelBins.Location = new System.Drawing.Point(12, 48);
            this.labelBins.Name = "labelBins";
            this.labelBins.Size = new System.Drawing.Size(137, 13);
            this.labelBins.TabIndex = 2;
            this.labelBins.Text = "Number of Bins to Sort Into:";
            // 
            // textBoxBins
            // 
            this.textBoxBins.Location = new System.Drawing.Point(12, 64);
            this.textBoxBins.Name = "textBoxBins";
            this.textBoxBins.Size = new System.Drawing.Size(137, 20);
            this.textBoxBins.TabIndex = 3;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(12, 91);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(40, 13);
            this.labelStatus.TabIndex = 4;
            this.labelStatus.Text = "Status:";
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.AcceptsReturn = true;
            this.textBoxStatus.Location = new System.Drawing.Point(13, 108);
            this.textBoxStatus.Multiline = true;
            this.textBoxStatus.Name = "textBoxStatus";
            this.textBoxStatus.ReadOnly = true;
            this.textBoxStatus.Size = new System.Drawing.Size(491, 205);
            this.textBoxStatus.TabIndex = 5;
            // 
            // buttonSort
            // 
            this.buttonSort.Location = new System.Drawing.Point(429, 329);
            this.buttonSort.Name = "buttonSort";
            this.buttonSort.Size = new System.Drawing.Size(75, 23);
            this.buttonSort.TabIndex = 6;
            this.buttonSort.Text = "Sort";
            this.buttonSort.UseVisualStyleBackColor = true;
            this.buttonSort.Click += new System.EventHandler(this.buttonSort_Click);
            // 
            // frmLatSort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 364);
            this.Controls.Add(this.buttonSort);
            this.Controls.Add(this.textBoxStatus);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.textBoxBins);
            this.Controls.Add(this.labelBins);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.textBoxPath);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLatSort";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Sort Imagery Files By Latitude";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.Label labelBins;
        private System.Windows.Forms.TextBox textBoxBins;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.TextBox textBoxStatus;
        private System.Windows.Forms.Button buttonSort;
    }
}
