namespace ALRINOR.Zeno.Wizards.Internet
{
    partial class ApnInfoWizardPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApnInfoWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblApn = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tbxApn = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblInfo);
            this.pnlPage.Controls.Add(this.lblApn);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Controls.Add(this.tbxApn);
            this.pnlPage.Name = "pnlPage";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // lblApn
            // 
            resources.ApplyResources(this.lblApn, "lblApn");
            this.lblApn.Name = "lblApn";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // tbxApn
            // 
            resources.ApplyResources(this.tbxApn, "tbxApn");
            this.tbxApn.Name = "tbxApn";
            this.tbxApn.TextChanged += new System.EventHandler(this.tbxApn_TextChanged);
            // 
            // ApnInfoWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ApnInfoWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblApn;
        private System.Windows.Forms.Label lblInfo;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxApn;
    }
}
