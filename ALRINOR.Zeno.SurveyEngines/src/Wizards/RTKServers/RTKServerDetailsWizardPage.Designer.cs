namespace ALRINOR.Zeno.Wizards.RTKServers
{
    partial class RTKServerDetailsWizardPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTKServerDetailsWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.chbNtripServer = new System.Windows.Forms.CheckBox();
            this.tbxPassword = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbxUserId = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblUserID = new System.Windows.Forms.Label();
            this.tbxPort = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblPort = new System.Windows.Forms.Label();
            this.tbxAddress = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblAddress = new System.Windows.Forms.Label();
            this.tbxServerName = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblName = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.chbNtripServer);
            this.pnlPage.Controls.Add(this.tbxPassword);
            this.pnlPage.Controls.Add(this.lblPassword);
            this.pnlPage.Controls.Add(this.tbxUserId);
            this.pnlPage.Controls.Add(this.lblUserID);
            this.pnlPage.Controls.Add(this.tbxPort);
            this.pnlPage.Controls.Add(this.lblPort);
            this.pnlPage.Controls.Add(this.tbxAddress);
            this.pnlPage.Controls.Add(this.lblAddress);
            this.pnlPage.Controls.Add(this.tbxServerName);
            this.pnlPage.Controls.Add(this.lblName);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // chbNtripServer
            // 
            resources.ApplyResources(this.chbNtripServer, "chbNtripServer");
            this.chbNtripServer.Name = "chbNtripServer";
            this.chbNtripServer.CheckStateChanged += new System.EventHandler(this.chbNtripServer_CheckStateChanged);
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
            // lblUserID
            // 
            resources.ApplyResources(this.lblUserID, "lblUserID");
            this.lblUserID.Name = "lblUserID";
            // 
            // tbxPort
            // 
            resources.ApplyResources(this.tbxPort, "tbxPort");
            this.tbxPort.Name = "tbxPort";
            this.tbxPort.TextChanged += new System.EventHandler(this.tbxPort_TextChanged);
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // tbxAddress
            // 
            resources.ApplyResources(this.tbxAddress, "tbxAddress");
            this.tbxAddress.Name = "tbxAddress";
            this.tbxAddress.TextChanged += new System.EventHandler(this.tbxAddress_TextChanged);
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // tbxServerName
            // 
            resources.ApplyResources(this.tbxServerName, "tbxServerName");
            this.tbxServerName.Name = "tbxServerName";
            this.tbxServerName.TextChanged += new System.EventHandler(this.tbxServerName_TextChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // RTKServerDetailsWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RTKServerDetailsWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private UIControls.TextBoxEx tbxServerName;
        private System.Windows.Forms.Label lblName;
        private UIControls.TextBoxEx tbxUserId;
        private System.Windows.Forms.Label lblUserID;
        private UIControls.TextBoxEx tbxPort;
        private System.Windows.Forms.Label lblPort;
        private UIControls.TextBoxEx tbxAddress;
        private System.Windows.Forms.Label lblAddress;
        private UIControls.TextBoxEx tbxPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.CheckBox chbNtripServer;
    }
}
