/*
 * A user control that frames an embedded ActiveX custom input form. The surrounding layout is a
 * system title bar, a title panel, a status strip with a New button, and a command bar carrying OK
 * and Cancel labels. The constructor builds the designer layout, adds the ActiveX control to
 * panelClientArea and hides it. InitCustomControl makes the control visible and hands it a form.
 * The selection methods fetch the COM object through GetOcx, narrow their indices to short,
 * forward the call and swallow any exception, so failures are silent. The StdXSpace, StdYSpace and
 * FormClientWidth properties report spacing and usable width to callers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
  public class ucQVGALandscapeCEDialogFrame : GARRALIA.Util.UCInheritableUtils, IDialogFrame
  {
    private const short STD_CLIENT_WIDTH = 320;
    private const short STD_CLIENT_HEIGHT = 161;
    /// <summary>
    /// These two spacing values are what StdYSpace and StdXSpace return, both 5 pixels.
    /// </summary>
    private const short STD_Y_SPACE = 5;
    private const short STD_X_SPACE = 5;
    private const short STD_BUTTON_HEIGHT = 24;
    private const short STD_BUTTON_WIDTH = 75;

    /// <summary>
    /// Created in the constructor rather than in InitializeComponent, and set to null by Dispose.
    /// Members that dereference it without a check will throw after disposal.
    /// </summary>
    private AxFenraVio.AxCustomInputFormCtrl axCustomInputFormCtrl1;
    private System.Windows.Forms.Panel panelClientArea;
    private System.Windows.Forms.Panel panelTitle;
    private System.Windows.Forms.Panel panelTitleBottom;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Panel panelBottom;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Panel panelTitleBar;
    private System.Windows.Forms.Label labelSystemTitle;
    private System.Windows.Forms.Panel panelCommandBar;
    private System.Windows.Forms.Label labelCancel;
    private System.Windows.Forms.Label labelOK;
    private Panel panelGPSStatusBarBottom;
    private Panel panelGPSStatusBar;
    private Label labelGPSStatusBar;
    private Button buttonNew;
    /// <summary>
    /// InitializeComponent never assigns this, so it stays null unless set elsewhere, which is why
    /// Dispose checks it.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ucQVGALandscapeCEDialogFrame()
    {

      // All construction runs through UIRunFunction so the designer code and the ActiveX setup
      // happen in one delegate.
      UIRunFunction(delegate
      {
        InitializeComponent();
        this.axCustomInputFormCtrl1 = new AxFenraVio.AxCustomInputFormCtrl();
        ((System.ComponentModel.ISupportInitialize)(this.axCustomInputFormCtrl1)).BeginInit();
        // Added to panelClientArea, which fills the frame below the title bar. The Location set
        // below is therefore relative to that panel, not to the frame.
        this.panelClientArea.Controls.Add(this.axCustomInputFormCtrl1);
        // ContainingControl must point at this frame before the ActiveX control is shown; it is
        // set after adding to panelClientArea and inside BeginInit/EndInit so all properties apply
        // together when the control is created.
        this.axCustomInputFormCtrl1.ContainingControl = this;
        this.axCustomInputFormCtrl1.Enabled = true;
        this.axCustomInputFormCtrl1.Location = new System.Drawing.Point(24, 48);
        this.axCustomInputFormCtrl1.Name = "axCustomInputFormCtrl1";
        this.axCustomInputFormCtrl1.Size = new System.Drawing.Size(200, 224);
        this.axCustomInputFormCtrl1.TabIndex = 14;
        ((System.ComponentModel.ISupportInitialize)(this.axCustomInputFormCtrl1)).EndInit();

        // The embedded form starts hidden; callers show the frame through ControlVisible, and the
        // form control stays invisible until something else sets its Visible.
        HideControl();
      });
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        // The ActiveX control is created outside InitializeComponent and is not in components, so
        // it must be disposed here and nulled so HideControl skips it afterwards.
        if (this.axCustomInputFormCtrl1 != null)
        {
          this.axCustomInputFormCtrl1.Dispose();
          this.axCustomInputFormCtrl1 = null;
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelClientArea = new System.Windows.Forms.Panel();
      this.panelCommandBar = new System.Windows.Forms.Panel();
      this.labelCancel = new System.Windows.Forms.Label();
      this.labelOK = new System.Windows.Forms.Label();
      this.panelTitle = new System.Windows.Forms.Panel();
      this.panelTitleBottom = new System.Windows.Forms.Panel();
      this.labelTitle = new System.Windows.Forms.Label();
      this.panelBottom = new System.Windows.Forms.Panel();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.panelTitleBar = new System.Windows.Forms.Panel();
      this.labelSystemTitle = new System.Windows.Forms.Label();
      this.panelGPSStatusBarBottom = new System.Windows.Forms.Panel();
      this.panelGPSStatusBar = new System.Windows.Forms.Panel();
      this.labelGPSStatusBar = new System.Windows.Forms.Label();
      this.buttonNew = new System.Windows.Forms.Button();
      this.panelClientArea.SuspendLayout();
      this.panelCommandBar.SuspendLayout();
      this.panelTitle.SuspendLayout();
      this.panelTitleBar.SuspendLayout();
      this.panelGPSStatusBar.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelClientArea
      // 
      this.panelClientArea.BackColor = System.Drawing.SystemColors.Control;
      this.panelClientArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelClientArea.Controls.Add(this.panelGPSStatusBarBottom);
      this.panelClientArea.Controls.Add(this.panelGPSStatusBar);
      this.panelClientArea.Controls.Add(this.panelCommandBar);
      this.panelClientArea.Controls.Add(this.panelTitle);
      this.panelClientArea.Controls.Add(this.panelBottom);
      this.panelClientArea.Controls.Add(this.buttonCancel);
      this.panelClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelClientArea.Location = new System.Drawing.Point(0, 24);
      this.panelClientArea.Name = "panelClientArea";
      this.panelClientArea.Size = new System.Drawing.Size(424, 249);
      this.panelClientArea.TabIndex = 17;
      // 
      // panelCommandBar
      // 
      this.panelCommandBar.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this.panelCommandBar.Controls.Add(this.labelCancel);
      this.panelCommandBar.Controls.Add(this.labelOK);
      this.panelCommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelCommandBar.Location = new System.Drawing.Point(0, 220);
      this.panelCommandBar.Name = "panelCommandBar";
      this.panelCommandBar.Size = new System.Drawing.Size(422, 25);
      this.panelCommandBar.TabIndex = 20;
      // 
      // labelCancel
      // 
      this.labelCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.labelCancel.AutoSize = true;
      this.labelCancel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
      this.labelCancel.Location = new System.Drawing.Point(357, 7);
      this.labelCancel.Name = "labelCancel";
      this.labelCancel.Size = new System.Drawing.Size(40, 13);
      this.labelCancel.TabIndex = 1;
      this.labelCancel.Text = "Cancel";
      // 
      // labelOK
      // 
      this.labelOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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
      this.panelTitle.Controls.Add(this.panelTitleBottom);
      this.panelTitle.Controls.Add(this.labelTitle);
      this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelTitle.Location = new System.Drawing.Point(0, 0);
      this.panelTitle.Name = "panelTitle";
      this.panelTitle.Size = new System.Drawing.Size(422, 32);
      this.panelTitle.TabIndex = 17;
      // 
      // panelTitleBottom
      // 
      this.panelTitleBottom.BackColor = System.Drawing.SystemColors.WindowFrame;
      this.panelTitleBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelTitleBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelTitleBottom.Location = new System.Drawing.Point(0, 30);
      this.panelTitleBottom.Name = "panelTitleBottom";
      this.panelTitleBottom.Size = new System.Drawing.Size(422, 2);
      this.panelTitleBottom.TabIndex = 1;
      // 
      // labelTitle
      // 
      this.labelTitle.BackColor = System.Drawing.SystemColors.Control;
      this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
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
      this.panelBottom.Location = new System.Drawing.Point(0, 245);
      this.panelBottom.Name = "panelBottom";
      this.panelBottom.Size = new System.Drawing.Size(422, 2);
      this.panelBottom.TabIndex = 16;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
      this.buttonCancel.Location = new System.Drawing.Point(338, 192);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 24);
      this.buttonCancel.TabIndex = 15;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = false;
      this.buttonCancel.Visible = false;
      // 
      // panelTitleBar
      // 
      this.panelTitleBar.Controls.Add(this.labelSystemTitle);
      this.panelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelTitleBar.Location = new System.Drawing.Point(0, 0);
      this.panelTitleBar.Name = "panelTitleBar";
      this.panelTitleBar.Size = new System.Drawing.Size(424, 24);
      this.panelTitleBar.TabIndex = 16;
      // 
      // labelSystemTitle
      // 
      this.labelSystemTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.labelSystemTitle.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelSystemTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.labelSystemTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelSystemTitle.Location = new System.Drawing.Point(0, 0);
      this.labelSystemTitle.Name = "labelSystemTitle";
      this.labelSystemTitle.Size = new System.Drawing.Size(424, 24);
      this.labelSystemTitle.TabIndex = 8;
      this.labelSystemTitle.Text = GARRALIA.Util.Configuration.OEM.ShortName + "CE";
      this.labelSystemTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelGPSStatusBarBottom
      // 
      this.panelGPSStatusBarBottom.BackColor = System.Drawing.SystemColors.WindowFrame;
      this.panelGPSStatusBarBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelGPSStatusBarBottom.Location = new System.Drawing.Point(2, 57);
      this.panelGPSStatusBarBottom.Name = "panelGPSStatusBarBottom";
      this.panelGPSStatusBarBottom.Size = new System.Drawing.Size(421, 2);
      this.panelGPSStatusBarBottom.TabIndex = 21;
      // 
      // panelGPSStatusBar
      // 
      this.panelGPSStatusBar.Controls.Add(this.labelGPSStatusBar);
      this.panelGPSStatusBar.Controls.Add(this.buttonNew);
      this.panelGPSStatusBar.Location = new System.Drawing.Point(0, 32);
      this.panelGPSStatusBar.Name = "panelGPSStatusBar";
      this.panelGPSStatusBar.Size = new System.Drawing.Size(422, 27);
      this.panelGPSStatusBar.TabIndex = 22;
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
      this.buttonNew.Location = new System.Drawing.Point(338, 1);
      this.buttonNew.Name = "buttonNew";
      this.buttonNew.Size = new System.Drawing.Size(75, 24);
      this.buttonNew.TabIndex = 18;
      this.buttonNew.Text = "New";
      this.buttonNew.UseVisualStyleBackColor = false;
      // 
      // ucQVGALandscapeCEDialogFrame
      // 
      this.Controls.Add(this.panelClientArea);
      this.Controls.Add(this.panelTitleBar);
      this.Cursor = System.Windows.Forms.Cursors.No;
      this.Name = "ucQVGALandscapeCEDialogFrame";
      this.Size = new System.Drawing.Size(424, 273);
      this.panelClientArea.ResumeLayout(false);
      this.panelCommandBar.ResumeLayout(false);
      this.panelCommandBar.PerformLayout();
      this.panelTitle.ResumeLayout(false);
      this.panelTitleBar.ResumeLayout(false);
      this.panelGPSStatusBar.ResumeLayout(false);
      this.panelGPSStatusBar.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
    /// <summary>
    /// Loads the form into the hosted control; without a created OCX nothing is shown.
    /// </summary>
    public void InitCustomControl(FenraVio.DynamicInputForm dif)
    {
        try
        {
            // If the COM object does not implement ICustomInputFormCtrl, the cast throws and the
            // catch below turns the call into a no-op.
            FenraVio.ICustomInputFormCtrl OCXInputForm = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
            if (OCXInputForm == null)
                return;
            // Made visible before Init, undoing the HideControl call from the constructor, so the
            // form appears once it is loaded.
            axCustomInputFormCtrl1.Visible = true;
            // Reading Handle creates the frame's window if it does not exist yet. The handle is
            // passed as a 32-bit integer along with the form to load.
            OCXInputForm.Init(this.Handle.ToInt32(), dif);
        }
        catch { }
    }

    public void SelectTab(int iIndex)
    {
      try
      {
        // GetOcx returns the underlying COM object; before the control handle exists it can be
        // null, which this method checks for and then does nothing.
        FenraVio.ICustomInputFormCtrl icustomInputFormCtrl1 
          = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();

        if (icustomInputFormCtrl1 == null)
        {
          return;
        }

        // The index is narrowed to short for the COM call, so values outside -32768..32767 wrap,
        // e.g. 32768 becomes -32768.
        icustomInputFormCtrl1.SelectTab((short)iIndex);
      }
      catch 
      {
      }
    }

    /// <summary>
    /// Unlike SelectTab there is no null check; a null OCX throws inside the try and is swallowed,
    /// giving the same silent no-op.
    /// </summary>
    public void SelectTabAndCtrl(int iTabIndex, int iCtrlIndex)
    {
      try
      {
        FenraVio.ICustomInputFormCtrl icustomInputFormCtrl1 
          = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
        // Both indices are narrowed to short, with the same wrap-around as SelectTab.
        icustomInputFormCtrl1.SelectTabAndCtrl((short)iTabIndex, (short)iCtrlIndex);
      }
      catch 
      {
      }
    }

    public void SelectTabAndReleaseAllSelectedCtrls(int iTabIndex)
    {
      try
      {
        FenraVio.ICustomInputFormCtrl icustomInputFormCtrl1 
          = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();
        // There is no null check here either, so a missing OCX ends in the swallowed exception.
        icustomInputFormCtrl1.SelectTabAndReleaseAllSelectedCtrls((short)iTabIndex);
      }
      catch 
      {
      }
    }

    public void SelectCtrl(int iIndex)
    {
      try
      {
        FenraVio.ICustomInputFormCtrl icustomInputFormCtrl1 
          = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();

        if (icustomInputFormCtrl1 == null)
        {
          return;
        }
        // The index wraps to short as in SelectTab, e.g. 40000 becomes -25536.
        icustomInputFormCtrl1.SelectCtrl((short)iIndex);
      }
      catch 
      {
      }
    }

    public void ReleaseAllSelectedCtrls()
    {
      try
      {
        FenraVio.ICustomInputFormCtrl icustomInputFormCtrl1 
          = (FenraVio.ICustomInputFormCtrl)this.axCustomInputFormCtrl1.GetOcx();

        if (icustomInputFormCtrl1 == null)
        {
          return;
        }

        icustomInputFormCtrl1.ReleaseAllSelectedCtrls();
      }
      catch 
      {
      }
    }

    /// <summary>
    /// Shows or hides the whole frame, while HideControl affects only the embedded form control.
    /// </summary>
    public bool ControlVisible { get { return this.Visible; } set { this.Visible = value; } }
    /// <summary>
    /// This is the frame's own width (424 from the designer), not the embedded control's width that
    /// FormClientWidth is based on.
    /// </summary>
    public int ControlWidth { get { return this.Width; } }
    public void HideControl()
    {
      // The null check lets this run both during construction and after Dispose has cleared the
      // field.
      if (this.axCustomInputFormCtrl1 != null)
        this.axCustomInputFormCtrl1.Visible = false;
    }
    public short StdYSpace
    {
      get
      {
        return STD_Y_SPACE;
      }
    }

    public short StdXSpace
    {
      get
      {
        return STD_X_SPACE;
      }
    }

    /// <summary>
    /// Reads the control's current width, so it follows any resize of the embedded control. After
    /// Dispose the field is null and this getter throws.
    /// </summary>
    public short FormClientWidth
    {
      get
      {
        // Two pixels are taken off the control width, e.g. the 200-pixel width set in the
        // constructor gives 198.
        return (short) (this.axCustomInputFormCtrl1.Width - 2);
      }
    }

    /// <summary>
    /// Converts screen coordinates into the embedded form control's client coordinates, not this
    /// frame's.
    /// </summary>
    public Point PointToInternalClient(Point coords)
    {
      // The result depends on the embedded control's current position within panelClientArea, so
      // it changes if that control is moved.
      return this.axCustomInputFormCtrl1.PointToClient(coords);
    }
  }
}
