namespace GARRALIA.Imagery.Application
{
  partial class ucAboutAcknowledgements
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.textBoxAck = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // textBoxAck
      // 
      this.textBoxAck.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxAck.Location = new System.Drawing.Point(4, 4);
      this.textBoxAck.Multiline = true;
      this.textBoxAck.Name = "textBoxAck";
      this.textBoxAck.ReadOnly = true;
      this.textBoxAck.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxAck.Size = new System.Drawing.Size(389, 289);
      this.textBoxAck.TabIndex = 0;
      // 
      // ucAboutAcknowledgements
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textBoxAck);
      this.Name = "ucAboutAcknowledgements";
      this.Size = new System.Drawing.Size(396, 296);
      this.Load += new System.EventHandler(this.ucAboutAcknowledgements_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.TextBox textBoxAck;
  }
}
