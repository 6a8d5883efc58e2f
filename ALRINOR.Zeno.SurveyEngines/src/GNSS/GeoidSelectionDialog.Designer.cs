namespace ALRINOR.Zeno.GNSS
{
  partial class GeoidSelectionDialog
  {
    private System.ComponentModel.IContainer components;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeoidSelectionDialog));
      this.btnOk = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
      this.rbGeoidModelFromSensor = new System.Windows.Forms.RadioButton();
      this.cmbGeoidFiles = new System.Windows.Forms.ComboBox();
      this.rbtGeoidFile = new System.Windows.Forms.RadioButton();
      this.lblUnits = new System.Windows.Forms.Label();
      this.rbtGeoidSep = new System.Windows.Forms.RadioButton();
      this.tpxGeoidFile = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
      this.tbxGeoidSep = new ALRINOR.Zeno.UIControls.TextBoxEx();
      this.pnlPage.SuspendLayout();
      this.SuspendLayout();

      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Name = "btnOk";
      this.btnOk.Click += new System.EventHandler(this.btnOK_Click);

      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Name = "btnClose";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

      resources.ApplyResources(this.pnlPage, "pnlPage");
      this.pnlPage.Controls.Add(this.rbGeoidModelFromSensor);
      this.pnlPage.Controls.Add(this.cmbGeoidFiles);
      this.pnlPage.Controls.Add(this.rbtGeoidFile);
      this.pnlPage.Controls.Add(this.lblUnits);
      this.pnlPage.Controls.Add(this.rbtGeoidSep);
      this.pnlPage.Controls.Add(this.tpxGeoidFile);
      this.pnlPage.Controls.Add(this.tbxGeoidSep);
      this.pnlPage.Name = "pnlPage";

      resources.ApplyResources(this.rbGeoidModelFromSensor, "rbGeoidModelFromSensor");
      this.rbGeoidModelFromSensor.Checked = true;
      this.rbGeoidModelFromSensor.Name = "rbGeoidModelFromSensor";

      resources.ApplyResources(this.cmbGeoidFiles, "cmbGeoidFiles");
      this.cmbGeoidFiles.Name = "cmbGeoidFiles";
      this.cmbGeoidFiles.SelectedIndexChanged += new System.EventHandler(this.cmbGeoidFiles_SelectedIndexChanged);

      resources.ApplyResources(this.rbtGeoidFile, "rbtGeoidFile");
      this.rbtGeoidFile.Name = "rbtGeoidFile";
      this.rbtGeoidFile.TabStop = false;
      this.rbtGeoidFile.CheckedChanged += new System.EventHandler(this.rbtGeoidFile_CheckedChanged);

      resources.ApplyResources(this.lblUnits, "lblUnits");
      this.lblUnits.Name = "lblUnits";

      resources.ApplyResources(this.rbtGeoidSep, "rbtGeoidSep");
      this.rbtGeoidSep.Name = "rbtGeoidSep";
      this.rbtGeoidSep.TabStop = false;
      this.rbtGeoidSep.CheckedChanged += new System.EventHandler(this.rbtGeoidSep_CheckedChanged);

      resources.ApplyResources(this.tpxGeoidFile, "tpxGeoidFile");
      this.tpxGeoidFile.Name = "tpxGeoidFile";
      this.tpxGeoidFile.Click += new System.EventHandler(this.tpxGeoidFile_Click);

      resources.ApplyResources(this.tbxGeoidSep, "tbxGeoidSep");
      this.tbxGeoidSep.Name = "tbxGeoidSep";

      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.pnlPage);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnClose);
      this.Name = "GeoidSelectionDialog";
      this.TopMost = true;
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.GeoidSelectionDialog_Paint);
      this.pnlPage.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnClose;
    private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
    private System.Windows.Forms.RadioButton rbtGeoidFile;
    private System.Windows.Forms.Label lblUnits;
    private System.Windows.Forms.RadioButton rbtGeoidSep;
    private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxGeoidFile;
    private ALRINOR.Zeno.UIControls.TextBoxEx tbxGeoidSep;
    private System.Windows.Forms.ComboBox cmbGeoidFiles;
    private System.Windows.Forms.RadioButton rbGeoidModelFromSensor;
  }
}
