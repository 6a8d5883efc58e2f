namespace ALRINOR.Zeno.SpatialReferences
{
  partial class DatumTransformationParamsView
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DataGrid dgParams;
    private ALRINOR.Zeno.UIControls.TextBoxEx tbEdit;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatumTransformationParamsView));
      this.dgParams = new System.Windows.Forms.DataGrid();
      this.tbEdit = new ALRINOR.Zeno.UIControls.TextBoxEx();
      this.SuspendLayout();

      resources.ApplyResources(this.dgParams, "dgParams");
      this.dgParams.BackgroundColor = System.Drawing.SystemColors.Control;
      this.dgParams.Name = "dgParams";

      resources.ApplyResources(this.tbEdit, "tbEdit");
      this.tbEdit.Name = "tbEdit";

      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.tbEdit);
      this.Controls.Add(this.dgParams);
      this.Name = "DatumTransformationParamsView";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
    }

    #endregion
  }
}
