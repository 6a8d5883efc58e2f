namespace ALRINOR.Zeno.GNSS.Controls
{
    partial class MemoryStatusControl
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
            this.pbxMemoryStatus = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pbxMemoryStatus
            // 
            this.pbxMemoryStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbxMemoryStatus.Location = new System.Drawing.Point(0, 0);
            this.pbxMemoryStatus.Name = "pbxMemoryStatus";
            this.pbxMemoryStatus.Size = new System.Drawing.Size(46, 46);
            this.pbxMemoryStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // MemoryStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.pbxMemoryStatus);
            this.Name = "MemoryStatusControl";
            this.Size = new System.Drawing.Size(46, 46);
            this.ResumeLayout(false);

        }
        #endregion //Component Designer generated code

        private System.Windows.Forms.PictureBox pbxMemoryStatus;

    }
}
