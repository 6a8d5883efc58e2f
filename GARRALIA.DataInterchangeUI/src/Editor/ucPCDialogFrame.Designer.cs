using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor
{
    public partial class ucPCDialogFrame
    {
        public ucPCDialogFrame()
        {
            UIRunFunction((UCInheritableUtils.UIRunFunctionDelegate)delegate
            {
                InitializeComponent();

                this.axCustomInputFormCtrl1 = new AxFenraVio.AxCustomInputFormCtrl();
                ((System.ComponentModel.ISupportInitialize)(this.axCustomInputFormCtrl1)).BeginInit();
                this.Controls.Add(this.axCustomInputFormCtrl1);
                this.axCustomInputFormCtrl1.ContainingControl = this;
                this.axCustomInputFormCtrl1.Enabled = true;
                this.axCustomInputFormCtrl1.Location = new System.Drawing.Point(5, 24);
                this.axCustomInputFormCtrl1.Name = "axCustomInputFormCtrl1";
                this.axCustomInputFormCtrl1.Size = new System.Drawing.Size(230, 192);
                this.axCustomInputFormCtrl1.TabIndex = 6;
                ((System.ComponentModel.ISupportInitialize)(this.axCustomInputFormCtrl1)).EndInit();

                this.HideControl();
            });


        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (this.axCustomInputFormCtrl1 != null)
                {
                    this.axCustomInputFormCtrl1.Dispose();
                    this.axCustomInputFormCtrl1 = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTitleBar = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelLeftEdge = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonNew = new System.Windows.Forms.Button();
            this.panelGPSStatusBar = new System.Windows.Forms.Panel();
            this.labelGPSStatusBar = new System.Windows.Forms.Label();
            this.panelGPSStatusBarBottom = new System.Windows.Forms.Panel();
            this.panelTitleBar.SuspendLayout();
            this.panelGPSStatusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitleBar
            // 
            this.panelTitleBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelTitleBar.Controls.Add(this.buttonClose);
            this.panelTitleBar.Controls.Add(this.labelTitle);
            this.panelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitleBar.Location = new System.Drawing.Point(0, 0);
            this.panelTitleBar.Name = "panelTitleBar";
            this.panelTitleBar.Size = new System.Drawing.Size(248, 24);
            this.panelTitleBar.TabIndex = 0;
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonClose.Location = new System.Drawing.Point(224, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(24, 24);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "X";
            this.buttonClose.UseVisualStyleBackColor = false;
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(248, 24);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Title";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLeftEdge
            // 
            this.panelLeftEdge.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelLeftEdge.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeftEdge.Location = new System.Drawing.Point(0, 24);
            this.panelLeftEdge.Name = "panelLeftEdge";
            this.panelLeftEdge.Size = new System.Drawing.Size(4, 240);
            this.panelLeftEdge.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(86, 232);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(73, 24);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(162, 232);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(73, 24);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(244, 24);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(4, 240);
            this.panelRight.TabIndex = 4;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(4, 260);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(240, 4);
            this.panelBottom.TabIndex = 5;
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.SystemColors.Control;
            this.buttonNew.Location = new System.Drawing.Point(10, 232);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(73, 24);
            this.buttonNew.TabIndex = 19;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = false;
            // 
            // panelGPSStatusBar
            // 
            this.panelGPSStatusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGPSStatusBar.Controls.Add(this.labelGPSStatusBar);
            this.panelGPSStatusBar.Location = new System.Drawing.Point(4, 24);
            this.panelGPSStatusBar.Name = "panelGPSStatusBar";
            this.panelGPSStatusBar.Size = new System.Drawing.Size(241, 22);
            this.panelGPSStatusBar.TabIndex = 20;
            // 
            // labelGPSStatusBar
            // 
            this.labelGPSStatusBar.AutoSize = true;
            this.labelGPSStatusBar.Location = new System.Drawing.Point(6, 3);
            this.labelGPSStatusBar.Name = "labelGPSStatusBar";
            this.labelGPSStatusBar.Size = new System.Drawing.Size(81, 13);
            this.labelGPSStatusBar.TabIndex = 0;
            this.labelGPSStatusBar.Text = "GPS Status Bar";
            // 
            // panelGPSStatusBarBottom
            // 
            this.panelGPSStatusBarBottom.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panelGPSStatusBarBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelGPSStatusBarBottom.Location = new System.Drawing.Point(4, 44);
            this.panelGPSStatusBarBottom.Name = "panelGPSStatusBarBottom";
            this.panelGPSStatusBarBottom.Size = new System.Drawing.Size(240, 2);
            this.panelGPSStatusBarBottom.TabIndex = 21;
            // 
            // ucPCDialogFrame
            // 
            this.Controls.Add(this.panelGPSStatusBarBottom);
            this.Controls.Add(this.panelGPSStatusBar);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeftEdge);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelTitleBar);
            this.Name = "ucPCDialogFrame";
            this.Size = new System.Drawing.Size(248, 264);
            this.panelTitleBar.ResumeLayout(false);
            this.panelGPSStatusBar.ResumeLayout(false);
            this.panelGPSStatusBar.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panelTitleBar;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Panel panelLeftEdge;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelBottom;
        private AxFenraVio.AxCustomInputFormCtrl axCustomInputFormCtrl1;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Panel panelGPSStatusBar;
        private System.Windows.Forms.Label labelGPSStatusBar;
        private System.Windows.Forms.Panel panelGPSStatusBarBottom;
        private System.ComponentModel.Container components;

        #region IDialogFrame Members

        /// <summary>
        /// Loads the form into the hosted control; without a created OCX nothing is shown.
        /// </summary>
        public void InitCustomControl(FenraVio.DynamicInputForm dif)
        {
            try
            {
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
                if (OCXInputForm == null)
                    return;
                axCustomInputFormCtrl1.Visible = true;
                OCXInputForm.Init(this.Handle.ToInt32(), dif);
            }
            catch { }
        }

        public void HideControl()
        {
            if (axCustomInputFormCtrl1 != null)
            {
                axCustomInputFormCtrl1.Visible = false;
            }
        }

        public void SelectTab(int iIndex)
        {
            try
            {
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();

                OCXInputForm.SelectTab((System.Int16)iIndex);
            }
            catch { }
        }

        public void SelectTabAndCtrl(int iTabIndex, int iCtrlIndex)
        {
            try
            {
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();

                OCXInputForm.SelectTabAndCtrl((System.Int16)iTabIndex, (System.Int16)iCtrlIndex);
            }
            catch { }
        }

        public void SelectTabAndReleaseAllSelectedCtrls(int iTabIndex)
        {
            try
            {
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();

                OCXInputForm.SelectTabAndReleaseAllSelectedCtrls((System.Int16)iTabIndex);
            }
            catch { }
        }

        public void SelectCtrl(int iIndex)
        {
            try
            {
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
                if (OCXInputForm == null)
                {
                    return;
                }
                OCXInputForm.SelectCtrl((System.Int16)iIndex);
            }
            catch { }
        }

        public void ReleaseAllSelectedCtrls()
        {
            try
            {
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
                if (OCXInputForm == null)
                {
                    return;
                }
                OCXInputForm.ReleaseAllSelectedCtrls();
            }
            catch { }
        }

        public bool ControlVisible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        public int ControlWidth
        {
            get { return this.Width; }
        }

        public Int16 StdYSpace
        {
            get { return STD_Y_SPACE; }
        }

        public Int16 StdXSpace
        {
            get { return STD_X_SPACE; }
        }

        public Int16 FormClientWidth
        {
            get { return (Int16)(axCustomInputFormCtrl1.Width - (panelLeftEdge.Width + panelRight.Width)); }
        }

        public Point PointToInternalClient(Point coords)
        {
            return axCustomInputFormCtrl1.PointToClient(coords);
        }
        #endregion
    }
}
