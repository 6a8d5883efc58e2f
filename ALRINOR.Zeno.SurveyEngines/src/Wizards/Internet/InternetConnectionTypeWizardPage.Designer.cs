namespace ALRINOR.Zeno.Wizards.Internet
{
    partial class InternetConnectionTypeWizardPage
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetConnectionTypeWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblCSD = new System.Windows.Forms.Label();
            this.lblGprsCdma = new System.Windows.Forms.Label();
            this.rbtGprsCdma = new System.Windows.Forms.RadioButton();
            this.rbtDialUp = new System.Windows.Forms.RadioButton();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblCSD);
            this.pnlPage.Controls.Add(this.lblGprsCdma);
            this.pnlPage.Controls.Add(this.rbtGprsCdma);
            this.pnlPage.Controls.Add(this.rbtDialUp);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // lblCSD
            // 
            resources.ApplyResources(this.lblCSD, "lblCSD");
            this.lblCSD.Name = "lblCSD";
            // 
            // lblGprsCdma
            // 
            resources.ApplyResources(this.lblGprsCdma, "lblGprsCdma");
            this.lblGprsCdma.Name = "lblGprsCdma";
            // 
            // rbtGprsCdma
            // 
            resources.ApplyResources(this.rbtGprsCdma, "rbtGprsCdma");
            this.rbtGprsCdma.Name = "rbtGprsCdma";
            this.rbtGprsCdma.CheckedChanged += new System.EventHandler(this.rbtGprsCdma_CheckedChanged);
            // 
            // rbtDialUp
            // 
            resources.ApplyResources(this.rbtDialUp, "rbtDialUp");
            this.rbtDialUp.Name = "rbtDialUp";
            this.rbtDialUp.CheckedChanged += new System.EventHandler(this.rbtDialUp_CheckedChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // InternetConnectionTypeWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InternetConnectionTypeWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.RadioButton rbtDialUp;
        private System.Windows.Forms.RadioButton rbtGprsCdma;
        private System.Windows.Forms.Label lblGprsCdma;
        private System.Windows.Forms.Label lblCSD;
    }
}
