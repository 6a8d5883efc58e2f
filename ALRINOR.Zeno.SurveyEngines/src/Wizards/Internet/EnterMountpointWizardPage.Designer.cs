namespace ALRINOR.Zeno.Wizards.Internet
{
    partial class EnterMountpointWizardPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterMountpointWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.tbxMountPt = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblMountPt = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.tbxMountPt);
            this.pnlPage.Controls.Add(this.lblMountPt);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // tbxMountPt
            // 
            resources.ApplyResources(this.tbxMountPt, "tbxMountPt");
            this.tbxMountPt.Name = "tbxMountPt";
            this.tbxMountPt.TextChanged += new System.EventHandler(this.tbxMountPt_TextChanged);
            // 
            // lblMountPt
            // 
            resources.ApplyResources(this.lblMountPt, "lblMountPt");
            this.lblMountPt.Name = "lblMountPt";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // EnterMountpointWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EnterMountpointWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxMountPt;
        private System.Windows.Forms.Label lblMountPt;
        private System.Windows.Forms.Label lblTitle;
    }
}
