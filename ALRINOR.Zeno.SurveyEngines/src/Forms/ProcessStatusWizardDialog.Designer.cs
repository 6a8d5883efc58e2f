namespace ALRINOR.Zeno.Forms
{
    partial class ProcessStatusWizardDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessStatusWizardDialog));
            this.pnlPage = new System.Windows.Forms.Panel();
            this.btnTryAgain = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Name = "pnlPage";
            // 
            // btnTryAgain
            // 
            resources.ApplyResources(this.btnTryAgain, "btnTryAgain");
            this.btnTryAgain.Name = "btnTryAgain";
            this.btnTryAgain.Click += new System.EventHandler(this.btnTryAgain_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProcessStatusWizardDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnTryAgain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProcessStatusWizardDialog";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ProcessStatusWizardDialog_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ProcessStatusWizardDialog_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel pnlPage;
        private System.Windows.Forms.Button btnTryAgain;
        private System.Windows.Forms.Button btnCancel;
    }
}
