using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace ALRINOR.Zeno.GNSS.Controls
{
    // ################################################################## 
    partial class PositionAccuracyControl
    // ################################################################## 
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region UI Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlQuality = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlQuality
            // 
            this.pnlQuality.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlQuality.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlQuality.Location = new System.Drawing.Point(0, 0);
            this.pnlQuality.Name = "pnlQuality";
            this.pnlQuality.Size = new System.Drawing.Size(46, 46);
            this.pnlQuality.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlQuality_Paint);
            // 
            // PositionAccuracyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.pnlQuality);
            this.Name = "PositionAccuracyControl";
            this.Size = new System.Drawing.Size(46, 46);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlQuality;
        private System.ComponentModel.IContainer components = null;
    }
    // ################################################################## 
}
