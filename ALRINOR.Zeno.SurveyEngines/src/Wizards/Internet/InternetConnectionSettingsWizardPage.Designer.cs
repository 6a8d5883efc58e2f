namespace ALRINOR.Zeno.Wizards.Internet
{
    partial class InternetConnectionSettingsWizardPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetConnectionSettingsWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.tbxPassword = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbxUserId = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblUserId = new System.Windows.Forms.Label();
            this.chbUserId = new System.Windows.Forms.CheckBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.tbxPassword);
            this.pnlPage.Controls.Add(this.lblPassword);
            this.pnlPage.Controls.Add(this.tbxUserId);
            this.pnlPage.Controls.Add(this.lblUserId);
            this.pnlPage.Controls.Add(this.chbUserId);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // tbxPassword
            // 
            resources.ApplyResources(this.tbxPassword, "tbxPassword");
            this.tbxPassword.Name = "tbxPassword";
            this.tbxPassword.TextChanged += new System.EventHandler(this.tbxPassword_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // tbxUserId
            // 
            resources.ApplyResources(this.tbxUserId, "tbxUserId");
            this.tbxUserId.Name = "tbxUserId";
            this.tbxUserId.TextChanged += new System.EventHandler(this.tbxUserId_TextChanged);
            // 
            // lblUserId
            // 
            resources.ApplyResources(this.lblUserId, "lblUserId");
            this.lblUserId.Name = "lblUserId";
            // 
            // chbUserId
            // 
            resources.ApplyResources(this.chbUserId, "chbUserId");
            this.chbUserId.Name = "chbUserId";
            this.chbUserId.CheckStateChanged += new System.EventHandler(this.chbUserId_CheckStateChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // InternetConnectionSettingsWizardPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InternetConnectionSettingsWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxUserId;
        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.CheckBox chbUserId;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxPassword;
        private System.Windows.Forms.Label lblPassword;
    }
}
