/*
 * A fixed 328 by 352 user control that frames an embedded ActiveX input-form control between a
 * title bar, a title strip, a status strip and a command bar, and passes tab and control selection
 * calls through to that control's COM interface. The constructor builds the designer layout, then
 * creates the ActiveX control inside panelClientArea, sites it and hides it. InitCustomControl
 * later shows it and loads a form into it. Each forwarding method fetches the COM object through
 * GetOcx on every call and ends in an empty catch, so callers never learn whether a call took
 * effect.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// Exposes its layout to IDialogFrame callers through fixed spacing values, the frame width,
    /// the inner client width and a coordinate conversion relative to the embedded control.
    /// </summary>
    public class ucCEDialogFrame : GARRALIA.Util.UCInheritableUtils, IDialogFrame
    {
        #region UCInheritableUtils Overrides

        public ucCEDialogFrame()
        {
            UIRunFunction(() =>
            {
                InitializeComponent();

                // Created after InitializeComponent so that panelClientArea already exists when
                // the control is added to it.
                axCustomInputFormCtrl1 = new AxFenraVio.AxCustomInputFormCtrl();
                ((System.ComponentModel.ISupportInitialize)(this.axCustomInputFormCtrl1)).BeginInit();
                this.panelClientArea.Controls.Add(this.axCustomInputFormCtrl1);
                // The ActiveX host needs its containing control set before EndInit, so keep this
                // assignment inside the BeginInit/EndInit pair.
                this.axCustomInputFormCtrl1.ContainingControl = this;
                this.axCustomInputFormCtrl1.Enabled = true;
                // These fixed position and size values feed FormClientWidth and
                // PointToInternalClient, so changing them changes what those members return.
                this.axCustomInputFormCtrl1.Location = new System.Drawing.Point(24, 48);
                this.axCustomInputFormCtrl1.Name = "axCustomInputFormCtrl1";
                this.axCustomInputFormCtrl1.Size = new System.Drawing.Size(200, 224);
                this.axCustomInputFormCtrl1.TabIndex = 14;
                ((System.ComponentModel.ISupportInitialize)(this.axCustomInputFormCtrl1)).EndInit();

                // Runs last so the form control is created and sited but starts hidden. The
                // frame's own bars still show.
                HideControl();
            });
        }

        /// <summary>
        /// Runs only the managed cleanup when disposing is true, then always defers to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Setting the field to null afterwards makes HideControl skip the control and
                // keeps a second Dispose from touching it again.
                if (this.axCustomInputFormCtrl1 != null)
                {
                    this.axCustomInputFormCtrl1.Dispose();
                    this.axCustomInputFormCtrl1 = null;
                }
            }

            // The base call comes last so the child control is released before the base class
            // tears down the rest of the control tree.
            base.Dispose(disposing);
        }        
        #endregion


        #region Designer Code


        private System.Windows.Forms.Label labelSystemTitle;
        private System.Windows.Forms.Panel panelClientArea;
        private AxFenraVio.AxCustomInputFormCtrl axCustomInputFormCtrl1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelTitleBar;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Panel panelTitleBottom;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Panel panelCommandBar;
        private System.Windows.Forms.Label labelCancel;
        private System.Windows.Forms.Label labelOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelGPSStatusBarBottom;
        private System.Windows.Forms.Panel panelGPSStatusBar;
        private System.Windows.Forms.Label labelGPSStatusBar;
        /// <summary>
        /// The field starts as null and InitializeComponent never assigns it, so the null check in
        /// Dispose is what keeps that call from throwing.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Layout is suspended on every container until the end so docking is computed once.
        /// panelClientArea is added before panelTitleBar, and WinForms docks in reverse z-order, so
        /// the Top title bar claims its 24 pixels first and the Fill panel takes the remaining 328
        /// by 328 of the 352 pixel height.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTitleBar = new System.Windows.Forms.Panel();
            this.labelSystemTitle = new System.Windows.Forms.Label();
            this.panelClientArea = new System.Windows.Forms.Panel();
            this.panelGPSStatusBarBottom = new System.Windows.Forms.Panel();
            this.panelTitleBottom = new System.Windows.Forms.Panel();
            this.panelGPSStatusBar = new System.Windows.Forms.Panel();
            this.labelGPSStatusBar = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.panelCommandBar = new System.Windows.Forms.Panel();
            this.labelCancel = new System.Windows.Forms.Label();
            this.labelOK = new System.Windows.Forms.Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelTitleBar.SuspendLayout();
            this.panelClientArea.SuspendLayout();
            this.panelGPSStatusBar.SuspendLayout();
            this.panelCommandBar.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitleBar
            // 
            this.panelTitleBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelTitleBar.Controls.Add(this.labelSystemTitle);
            this.panelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitleBar.Location = new System.Drawing.Point(0, 0);
            this.panelTitleBar.Name = "panelTitleBar";
            this.panelTitleBar.Size = new System.Drawing.Size(328, 24);
            this.panelTitleBar.TabIndex = 14;
            // 
            // labelSystemTitle
            // 
            this.labelSystemTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelSystemTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelSystemTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelSystemTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSystemTitle.Location = new System.Drawing.Point(0, 0);
            this.labelSystemTitle.Name = "labelSystemTitle";
            this.labelSystemTitle.Size = new System.Drawing.Size(324, 20);
            this.labelSystemTitle.TabIndex = 8;
            this.labelSystemTitle.Text = GARRALIA.Util.Configuration.OEM.ShortName + "CE";
            this.labelSystemTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelClientArea
            // 
            this.panelClientArea.BackColor = System.Drawing.SystemColors.Control;
            this.panelClientArea.Controls.Add(this.panelGPSStatusBarBottom);
            this.panelClientArea.Controls.Add(this.panelTitleBottom);
            this.panelClientArea.Controls.Add(this.panelGPSStatusBar);
            this.panelClientArea.Controls.Add(this.panelCommandBar);
            this.panelClientArea.Controls.Add(this.panelTitle);
            this.panelClientArea.Controls.Add(this.panelBottom);
            this.panelClientArea.Controls.Add(this.buttonCancel);
            this.panelClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClientArea.Location = new System.Drawing.Point(0, 24);
            this.panelClientArea.Name = "panelClientArea";
            this.panelClientArea.Size = new System.Drawing.Size(328, 328);
            this.panelClientArea.TabIndex = 15;
            // 
            // panelGPSStatusBarBottom
            // 
            this.panelGPSStatusBarBottom.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panelGPSStatusBarBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelGPSStatusBarBottom.Location = new System.Drawing.Point(2, 58);
            this.panelGPSStatusBarBottom.Name = "panelGPSStatusBarBottom";
            this.panelGPSStatusBarBottom.Size = new System.Drawing.Size(326, 2);
            this.panelGPSStatusBarBottom.TabIndex = 2;
            // 
            // panelTitleBottom
            // 
            this.panelTitleBottom.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panelTitleBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelTitleBottom.Location = new System.Drawing.Point(1, 31);
            this.panelTitleBottom.Name = "panelTitleBottom";
            this.panelTitleBottom.Size = new System.Drawing.Size(326, 2);
            this.panelTitleBottom.TabIndex = 1;
            // 
            // panelGPSStatusBar
            // 
            this.panelGPSStatusBar.Controls.Add(this.labelGPSStatusBar);
            this.panelGPSStatusBar.Controls.Add(this.buttonNew);
            this.panelGPSStatusBar.Location = new System.Drawing.Point(0, 33);
            this.panelGPSStatusBar.Name = "panelGPSStatusBar";
            this.panelGPSStatusBar.Size = new System.Drawing.Size(327, 27);
            this.panelGPSStatusBar.TabIndex = 20;
            // 
            // labelGPSStatusBar
            // 
            this.labelGPSStatusBar.AutoSize = true;
            this.labelGPSStatusBar.Location = new System.Drawing.Point(10, 6);
            this.labelGPSStatusBar.Name = "labelGPSStatusBar";
            this.labelGPSStatusBar.Size = new System.Drawing.Size(89, 13);
            this.labelGPSStatusBar.TabIndex = 0;
            this.labelGPSStatusBar.Text = "GNSS Status Bar";
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.SystemColors.Control;
            this.buttonNew.Location = new System.Drawing.Point(240, 1);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(75, 24);
            this.buttonNew.TabIndex = 18;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = false;            
            // 
            // panelCommandBar
            // 
            this.panelCommandBar.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.panelCommandBar.Controls.Add(this.labelCancel);
            this.panelCommandBar.Controls.Add(this.labelOK);
            this.panelCommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCommandBar.Location = new System.Drawing.Point(0, 301);
            this.panelCommandBar.Name = "panelCommandBar";
            this.panelCommandBar.Size = new System.Drawing.Size(328, 25);
            this.panelCommandBar.TabIndex = 19;
            // 
            // labelCancel
            // 
            this.labelCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.labelCancel.AutoSize = true;
            this.labelCancel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelCancel.Location = new System.Drawing.Point(260, 7);
            this.labelCancel.Name = "labelCancel";
            this.labelCancel.Size = new System.Drawing.Size(40, 13);
            this.labelCancel.TabIndex = 1;
            this.labelCancel.Text = "Cancel";
            // 
            // labelOK
            // 
            this.labelOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.labelOK.AutoSize = true;
            this.labelOK.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelOK.Location = new System.Drawing.Point(32, 7);
            this.labelOK.Name = "labelOK";
            this.labelOK.Size = new System.Drawing.Size(22, 13);
            this.labelOK.TabIndex = 0;
            this.labelOK.Text = "OK";
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.SystemColors.Control;
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(328, 32);
            this.panelTitle.TabIndex = 17;
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.SystemColors.Control;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(8, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(304, 23);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Title";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 326);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(328, 2);
            this.panelBottom.TabIndex = 16;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.Location = new System.Drawing.Point(240, 271);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 24);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Visible = false;            
            // 
            // ucCEDialogFrame
            // 
            this.Controls.Add(this.panelClientArea);
            this.Controls.Add(this.panelTitleBar);
            this.Name = "ucCEDialogFrame";
            this.Size = new System.Drawing.Size(328, 352);
            this.panelTitleBar.ResumeLayout(false);
            this.panelClientArea.ResumeLayout(false);
            this.panelGPSStatusBar.ResumeLayout(false);
            this.panelGPSStatusBar.PerformLayout();
            this.panelCommandBar.ResumeLayout(false);
            this.panelCommandBar.PerformLayout();
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion

        /// <summary>
        /// Loads the form into the hosted control; without a created OCX nothing is shown.
        /// </summary>
        public void InitCustomControl(FenraVio.DynamicInputForm dif)
        {
            // Any exception, including one thrown by Init in the OCX, is swallowed, and the
            // control may already be visible by then.
            try
            {
                // GetOcx returns the underlying COM object of the AxHost wrapper, and the cast
                // exposes the form interface used below.
                FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
                if (OCXInputForm == null)
                    return;
                // Visibility is set before Init, and reading Handle creates the frame's window if
                // it does not exist yet, so the OCX receives a valid parent handle as a 32-bit
                // integer.
                axCustomInputFormCtrl1.Visible = true;
                OCXInputForm.Init(this.Handle.ToInt32(), dif);
            }
            catch { }
        }

        /// <summary>
        /// Every selection method swallows all exceptions, including COM errors and null
        /// references, so a failed selection leaves the form unchanged and reports nothing.
        /// </summary>
        public void SelectTab(int iIndex)
        {
            try
            {
                ICustomInputFormCtrl QA_Graphical_Editor;

                // GetOcx can return null while the ActiveX object is not yet created. The cast of
                // null then gives null, which the check below turns into a silent return.
                QA_Graphical_Editor = (ICustomInputFormCtrl)axCustomInputFormCtrl1.GetOcx();
                if (QA_Graphical_Editor == null)
                    return;

                // The cast to short wraps values outside -32768..32767, for example 32768 becomes
                // -32768, instead of failing.
                QA_Graphical_Editor.SelectTab((short)iIndex);
            }
            catch
            {
            }
        }

        public void SelectTabAndCtrl(int iTabIndex, int iCtrlIndex)
        {
            try
            {
                ICustomInputFormCtrl QA_Graphical_Editor;

                QA_Graphical_Editor = (ICustomInputFormCtrl)axCustomInputFormCtrl1.GetOcx();
                // There is no null check here. A missing OCX raises a NullReferenceException,
                // which the catch swallows, so the effect matches the checked methods.
                QA_Graphical_Editor.SelectTabAndCtrl((short)iTabIndex, (short)iCtrlIndex);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Like SelectTabAndCtrl, this has no null check, so a missing OCX ends in the empty catch.
        /// The tab index is narrowed to short with the same wrapping.
        /// </summary>
        public void SelectTabAndReleaseAllSelectedCtrls(int iTabIndex)
        {
            try
            {
                ICustomInputFormCtrl QA_Graphical_Editor;

                QA_Graphical_Editor = (ICustomInputFormCtrl)axCustomInputFormCtrl1.GetOcx();
                QA_Graphical_Editor.SelectTabAndReleaseAllSelectedCtrls((short)iTabIndex);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Follows the same pattern as SelectTab, with a null check and an index narrowed to short.
        /// </summary>
        public void SelectCtrl(int iIndex)
        {
            try
            {
                ICustomInputFormCtrl QA_Graphical_Editor;

                QA_Graphical_Editor = (ICustomInputFormCtrl)axCustomInputFormCtrl1.GetOcx();

                if (QA_Graphical_Editor == null)
                    return;

                QA_Graphical_Editor.SelectCtrl((short)iIndex);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Takes no index, so only a missing OCX or a COM error can make it do nothing.
        /// </summary>
        public void ReleaseAllSelectedCtrls()
        {
            try
            {
                ICustomInputFormCtrl QA_Graphical_Editor;

                QA_Graphical_Editor = (ICustomInputFormCtrl)axCustomInputFormCtrl1.GetOcx();

                if (QA_Graphical_Editor == null)
                    return;


                QA_Graphical_Editor.ReleaseAllSelectedCtrls();
            }
            catch
            {
            }

        }

        /// <summary>
        /// Shows or hides the whole frame. This is separate from the embedded control's own Visible
        /// flag, so the frame can be visible while HideControl keeps the form control hidden.
        /// </summary>
        public bool ControlVisible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        /// <summary>
        /// This is the width of the whole frame (328 by design), not of the embedded form control.
        /// </summary>
        public int ControlWidth
        {
            get
            {
                return Width;
            }
        }

        /// <summary>
        /// Called at the end of the constructor. Of the code shown, only InitCustomControl makes
        /// the control visible again.
        /// </summary>
        public void HideControl()
        {
            if (axCustomInputFormCtrl1 != null)
                axCustomInputFormCtrl1.Visible = false;
        }        

        /// <summary>
        /// Returns the same value as STD_Y_SPACE, so keep the two in step.
        /// </summary>
        public short StdYSpace
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Returns the same value as STD_X_SPACE, so keep the two in step.
        /// </summary>
        public short StdXSpace
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// The width is reduced by 2 for the control's edges, for example 200 gives 198. This
        /// throws after Dispose because the field is then null.
        /// </summary>
        public short FormClientWidth
        {
            get
            {
                return (short)(axCustomInputFormCtrl1.Width - 2);
            }
        }

        /// <summary>
        /// Converts screen coordinates into the embedded control's client coordinates, not the
        /// frame's, so the result is offset by the control's position (24, 48) within
        /// panelClientArea.
        /// </summary>
        public System.Drawing.Point PointToInternalClient(System.Drawing.Point coords)
        {
            return axCustomInputFormCtrl1.PointToClient(coords);
        }

        #region Constants

        /// <summary>
        /// These constants describe the standard client and button sizes; STD_Y_SPACE and
        /// STD_X_SPACE back the values that StdYSpace and StdXSpace return.
        /// </summary>
        const short STD_CLIENT_WIDTH = 231;
        const short STD_CLIENT_HEIGHT = 239;
        const short STD_Y_SPACE = 5;
        const short STD_X_SPACE = 5;
        /// <summary>
        /// 24 by 75 matches the Size given to buttonNew and buttonCancel in InitializeComponent.
        /// </summary>
        const short STD_BUTTON_HEIGHT = 24;
        const short STD_BUTTON_WIDTH = 75;

        #endregion Constants

    }
}
