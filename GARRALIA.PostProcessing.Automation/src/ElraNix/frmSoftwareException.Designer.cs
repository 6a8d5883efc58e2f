namespace ElraNix
{
    partial class frmSoftwareException
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmSoftwareException()
        {
            //
            // Required for Win Form Designer support
            //
            InitializeComponent();
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSoftwareException));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelButtonsLeft = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonMoreInfo = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelMessageAndIcon = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelTopBorder = new System.Windows.Forms.Panel();
            this.panelIcon = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelButtons.SuspendLayout();
            this.panelButtonsLeft.SuspendLayout();
            this.panelMessageAndIcon.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.panelButtonsLeft);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 166);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(304, 34);
            this.panelButtons.TabIndex = 4;
            // 
            // panelButtonsLeft
            // 
            this.panelButtonsLeft.Controls.Add(this.buttonClose);
            this.panelButtonsLeft.Controls.Add(this.buttonMoreInfo);
            this.panelButtonsLeft.Controls.Add(this.buttonOK);
            this.panelButtonsLeft.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelButtonsLeft.Location = new System.Drawing.Point(78, 0);
            this.panelButtonsLeft.Name = "panelButtonsLeft";
            this.panelButtonsLeft.Size = new System.Drawing.Size(226, 34);
            this.panelButtonsLeft.TabIndex = 1;
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(160, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(62, 20);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "Quit";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonMoreInfo
            // 
            this.buttonMoreInfo.Location = new System.Drawing.Point(13, 7);
            this.buttonMoreInfo.Name = "buttonMoreInfo";
            this.buttonMoreInfo.Size = new System.Drawing.Size(63, 20);
            this.buttonMoreInfo.TabIndex = 8;
            this.buttonMoreInfo.Text = "More Info";
            this.buttonMoreInfo.Click += new System.EventHandler(this.buttonMoreInfo_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(87, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(62, 20);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "&Continue";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelMessageAndIcon
            // 
            this.panelMessageAndIcon.Controls.Add(this.panel1);
            this.panelMessageAndIcon.Controls.Add(this.panelIcon);
            this.panelMessageAndIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMessageAndIcon.Location = new System.Drawing.Point(0, 0);
            this.panelMessageAndIcon.Name = "panelMessageAndIcon";
            this.panelMessageAndIcon.Size = new System.Drawing.Size(304, 166);
            this.panelMessageAndIcon.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelMessage);
            this.panel1.Controls.Add(this.panelTopBorder);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(40, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(264, 166);
            this.panel1.TabIndex = 7;
            // 
            // labelMessage
            // 
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelMessage.Location = new System.Drawing.Point(0, 14);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(264, 152);
            this.labelMessage.TabIndex = 11;
            this.labelMessage.Text = "Message ...";
            // 
            // panelTopBorder
            // 
            this.panelTopBorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopBorder.Location = new System.Drawing.Point(0, 0);
            this.panelTopBorder.Name = "panelTopBorder";
            this.panelTopBorder.Size = new System.Drawing.Size(264, 14);
            this.panelTopBorder.TabIndex = 10;
            // 
            // panelIcon
            // 
            this.panelIcon.Controls.Add(this.pictureBox1);
            this.panelIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelIcon.Location = new System.Drawing.Point(0, 0);
            this.panelIcon.Name = "panelIcon";
            this.panelIcon.Size = new System.Drawing.Size(40, 166);
            this.panelIcon.TabIndex = 6;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(13, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 21);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // frmSoftwareException
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(304, 200);
            this.Controls.Add(this.panelMessageAndIcon);
            this.Controls.Add(this.panelButtons);
            this.Name = "frmSoftwareException";
            this.Text = "Software Error";
            this.Load += new System.EventHandler(this.frmSoftwareException_Load);
            this.panelButtons.ResumeLayout(false);
            this.panelButtonsLeft.ResumeLayout(false);
            this.panelMessageAndIcon.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelIcon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public System.Exception m_exception ;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelMessageAndIcon;
        private System.Windows.Forms.Panel panelButtonsLeft;
		private System.Windows.Forms.Button buttonMoreInfo;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Panel panelIcon;
		private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelTopBorder;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonClose;
    }
}
