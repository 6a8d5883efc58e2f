/*
 * Edits a datum transformation's name, method, direction and numeric parameters; the parameters
 * are name/value rows in a DataTable supplied by the parameters view. DatumTransformation must be
 * set before the dialog is used, and DatumTransformationNames must be set before OK is pressed in
 * New mode. Choosing the other method swaps in a new transformation object, so callers read
 * DatumTransformation back after OK. Each method selection rebuilds the table from that object's
 * current parameters. OK parses every row into a dictionary keyed by row label and looks values up
 * by the same labels, so the labels in both places must match exactly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data;
using ALRINOR.Zeno;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.SurveyEngines;


namespace ALRINOR.Zeno.GNSS
{
    public class DatumTransformationEditDialog : FormEx
    {
        public enum Mode
        {
            New,
            Edit
        }

        /// <summary>
        /// Set through DialogMode. In Edit mode the name, method and direction are locked and only
        /// parameter values change.
        /// </summary>
        Mode m_enMode;
        /// <summary>
        /// This is the parameters view's own table, so rows added here show in the view and values
        /// the user edits there are read back in btnOK_Click.
        /// </summary>
        DataTable m_dataTable;

        IDatumTransformation m_datumTrans;        
       
        /// <summary>
        /// Existing names, used in New mode to reject a duplicate name on OK.
        /// </summary>
        List<string> m_lstDatumTransNames;       

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnClose;
        private PanelEx panelEx1;
        private System.Windows.Forms.Label lblParameters;
        private System.Windows.Forms.ComboBox cmbTransMethods;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblTransName;
        private System.Windows.Forms.Label lblDirection;
        private TextBoxEx tbxName;
        private System.Windows.Forms.ComboBox cmbDirection;
        private DatumTransformationParamsView paramsView;

        public DatumTransformationEditDialog()
        {
            InitializeComponent();
            this.Height += 20;
            try
            {
                this.AcceptButton = btnOk;
                this.CancelButton = btnClose;

                cmbTransMethods.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbDirection.DropDownStyle = ComboBoxStyle.DropDownList;

                // The table must be taken from the view before any method is selected, because the
                // selection handler writes rows into it.
                m_dataTable = paramsView.DataSource;
                // These exact strings are also compared in the DatumTransformation setter and in
                // the selection handler.
                cmbTransMethods.Items.Add("Alrinor Bursa-Wolf");
                cmbTransMethods.Items.Add("Alrinor Molodensky-Badekas");
            }
            catch (System.Exception /*ex*/)
            {
            }
        }


        public IDatumTransformation DatumTransformation
        {
            get
            {
                return m_datumTrans;
            }
            // Setting SelectedItem raises cmbTransMethods_SelectedIndexChanged, which fills the
            // table from this transformation's parameters. If the object implements both
            // interfaces, the second check wins.
            set
            {
                m_datumTrans = value;
                try
                {
                    tbxName.Text = m_datumTrans.Name;
                    if (m_datumTrans is IBursaWolfTransformation)
                    {
                        cmbTransMethods.SelectedItem = "Alrinor Bursa-Wolf";
                    }
                    if (m_datumTrans is IMolodenskyBadekasTransformation)
                    {
                        cmbTransMethods.SelectedItem = "Alrinor Molodensky-Badekas";
                    }

                    // Index 0 is the alrinorToDatum entry and index 1 the datumToAlrinor entry,
                    // matching the selection below; a third direction value leaves no item
                    // selected.
                    ListItem[] arrDirs = new ListItem[2];                    
                    // The helper fills both slots with ListItem entries whose Value is cast back
                    // to alrinorTransformationDirection when the selection changes.
                    AppUtilities.GetTransformationDirection(m_datumTrans, ref arrDirs);

                    cmbDirection.Items.Add(arrDirs[0]);
                    cmbDirection.Items.Add(arrDirs[1]);

                    if (m_datumTrans.TransformationDirection == alrinorTransformationDirection.alrinorToDatum)
                    {
                        cmbDirection.SelectedItem = arrDirs[0];
                    }
                    else if (m_datumTrans.TransformationDirection == alrinorTransformationDirection.datumToAlrinor)
                    {
                        cmbDirection.SelectedItem = arrDirs[1];
                    }
                }
                catch (System.Exception /*ex*/)
                {
                }
            }
        }

        public List<string> DatumTransformationNames
        {
            set
            {
                m_lstDatumTransNames = value;
            }
        }

        public DatumTransformationEditDialog.Mode DialogMode
        {
            get
            {
                return m_enMode;
            }
            set
            {
                m_enMode = value;
                // New mode enables the name, method and direction controls; Edit mode disables
                // them.
                bool enabled = (m_enMode == DatumTransformationEditDialog.Mode.Edit) ? false : true;

                tbxName.Enabled = enabled;
                cmbTransMethods.Enabled = enabled;
                cmbDirection.Enabled = enabled;

                this.Text = (m_enMode == Mode.Edit) ? Resource.DatumTransEdit : Resource.DatumTransNew;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                string sName;

                // The name is validated only in New mode: it must be non-empty and not already in
                // m_lstDatumTransNames, and it is written to the transformation only after both
                // checks pass. An Edit keeps the existing name.
                if (m_enMode == Mode.New)
                {
                    sName = tbxName.Text;
                    if (string.IsNullOrEmpty(sName))
                    {
                        MessageBox.Show(Resource.MsgDatumTransNameRequired, Product.Info(ProductType.ZENO).Name,
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    if (m_lstDatumTransNames.Contains(sName))
                    {
                        MessageBox.Show(Resource.MsgDatumTransExists, Product.Info(ProductType.ZENO).Name,
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    m_datumTrans.Name = sName;
                }
                               
                Double in_dbVal;
                
                Dictionary<string, double> dictParams = new System.Collections.Generic.Dictionary<string, double>();

                string key;
                foreach (DataRow rowParam in m_dataTable.Rows)
                {                   
                    // The key is the row label as written by the selection handler, read from the
                    // column named "Paramter".
                    key = rowParam["Paramter"].ToString();
                    try
                    {
                        // Each value is converted with the current culture. On the first row that
                        // fails, OK stops without changing the transformation.
                        in_dbVal = System.Convert.ToDouble(rowParam["Value"].ToString());
                    }
                    catch
                    {                        
                        // The message names the label up to its first space; for example,
                        // "X-Translation (m)" becomes "X-Translation" and "Scale [ppm]" becomes
                        // "Scale". Every label added by the selection handler contains a space.
                        string sMsg = string.Format(Resource.MsgInvalidParamValue, key.Substring(0, key.IndexOf(" ")));

                        MessageBox.Show(sMsg, Product.Info(ProductType.ZENO).Name,
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Add throws on a repeated label; the outer catch then swallows it and the
                    // dialog stays open.
                    dictParams.Add(key, in_dbVal);
                }

                // Values are looked up by label, so the order of rows in the table does not
                // matter. A missing label throws KeyNotFoundException, which the outer catch
                // swallows, leaving the dialog open.
                if (m_datumTrans is IBursaWolfTransformation)
                {
                    ((IBursaWolfTransformation)m_datumTrans).SetParameters(dictParams["X-Translation (m)"],
                                                              dictParams["Y-Translation (m)"],
                                                              dictParams["Z-Translation (m)"],
                                                              dictParams["X-Rotation (\")"],
                                                              dictParams["Y-Rotation (\")"],
                                                              dictParams["Z-Rotation (\")"],
                                                              dictParams["Scale [ppm]"]);
                }
                else if (m_datumTrans is IMolodenskyBadekasTransformation)
                {
                    ((IMolodenskyBadekasTransformation)m_datumTrans).SetParameters(dictParams["X0 (m)"],
                                                                                 dictParams["Y0 (m)"],
                                                                                 dictParams["Z0 (m)"],                                                                 
                                                                                 dictParams["X-Translation (m)"],
                                                                                 dictParams["Y-Translation (m)"],
                                                                                 dictParams["Z-Translation (m)"],
                                                                                 dictParams["X-Rotation (\")"],
                                                                                 dictParams["Y-Rotation (\")"],
                                                                                 dictParams["Z-Rotation (\")"],
                                                                                 dictParams["Scale [ppm]"]);
              }

                // Closing is done here because btnOk's DialogResult is None, so the form stays
                // open when any validation fails.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }
        
        private void cmbTransMethods_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {                
                // The table is cleared first so that switching methods replaces the rows instead
                // of appending to them.
                m_dataTable.Rows.Clear();
                
                double x0, y0, z0, x, y, z, xR, yR, zR, dbScale;

                string sSelection = cmbTransMethods.SelectedItem.ToString();

                if (sSelection == "Alrinor Bursa-Wolf")
                {
                    // When the current object is the other kind, a new Bursa-Wolf object takes
                    // over the name, datums, description and direction, with Created set to now.
                    // Its parameters come from the new object, not from the old one. The new
                    // object replaces m_datumTrans, which is why callers must read
                    // DatumTransformation after the dialog closes.
                    if (!(m_datumTrans is IBursaWolfTransformation))
                    {
                        IDatumTransformation dt_Params = new BursaWolfTransformationClass();
                        dt_Params.Name = m_datumTrans.Name;
                        dt_Params.Created = System.DateTime.Now;
                        dt_Params.Datum1 = m_datumTrans.Datum1;
                        dt_Params.Datum2 = m_datumTrans.Datum2;
                        dt_Params.Description = m_datumTrans.Description;
                        dt_Params.TransformationDirection = m_datumTrans.TransformationDirection;

                        m_datumTrans = dt_Params;
                    }

                    IBursaWolfTransformation dt_bw = (IBursaWolfTransformation)m_datumTrans;
                 
                    dt_bw.GetParameters(out x, out y, out z, out xR, out yR, out zR, out dbScale);                       
                            
                    // These seven labels are the keys btnOK_Click passes to the Bursa-Wolf
                    // SetParameters.
                    m_dataTable.Rows.Add("X-Translation (m)", x);
                    m_dataTable.Rows.Add("Y-Translation (m)", y);
                    m_dataTable.Rows.Add("Z-Translation (m)", z);
                    m_dataTable.Rows.Add("X-Rotation (\")", xR);
                    m_dataTable.Rows.Add("Y-Rotation (\")", yR);
                    m_dataTable.Rows.Add("Z-Rotation (\")", zR);
                    m_dataTable.Rows.Add("Scale [ppm]", dbScale);
                }
                else if (sSelection == "Alrinor Molodensky-Badekas")
                {
                    // This mirrors the Bursa-Wolf branch: a new Molodensky-Badekas object takes
                    // over the same descriptive fields, with Created set to now.
                    if (!(m_datumTrans is IMolodenskyBadekasTransformation))
                    {
                        IDatumTransformation dt_Params = new MolodenskyBadekasTransformationClass();
                        dt_Params.Name = m_datumTrans.Name;
                        dt_Params.Created = System.DateTime.Now;
                        dt_Params.Datum1 = m_datumTrans.Datum1;
                        dt_Params.Datum2 = m_datumTrans.Datum2;
                        dt_Params.Description = m_datumTrans.Description;
                        dt_Params.TransformationDirection = m_datumTrans.TransformationDirection;

                        m_datumTrans = dt_Params;                        
                    }

                   

                    IMolodenskyBadekasTransformation dt_mb = (IMolodenskyBadekasTransformation)m_datumTrans;

                    dt_mb.GetParameters(out x0, out y0, out z0, out x, out y, out z, out xR, out yR, out zR, out dbScale);                    
                    
                    // The ten rows list the translations, rotations and scale first and the X0,
                    // Y0, Z0 origin last. btnOK_Click reads them by label in SetParameters order,
                    // with the origin first.
                    m_dataTable.Rows.Add("X-Translation (m)", x);                    
                    m_dataTable.Rows.Add("Y-Translation (m)", y);
                    m_dataTable.Rows.Add("Z-Translation (m)", z);
                    
                    m_dataTable.Rows.Add("X-Rotation (\")", xR);                    
                    m_dataTable.Rows.Add("Y-Rotation (\")", yR);
                    m_dataTable.Rows.Add("Z-Rotation (\")", zR);

                    m_dataTable.Rows.Add("Scale [ppm]", dbScale);

                    m_dataTable.Rows.Add("X0 (m)", x0);
                    m_dataTable.Rows.Add("Y0 (m)", y0);
                    m_dataTable.Rows.Add("Z0 (m)", z0);
                    
                }
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Writes the chosen direction straight onto the current transformation. A later method
        /// switch copies it to the new object, so the direction survives switching methods.
        /// </summary>
        private void cmbDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The item's Value must be a alrinorTransformationDirection value or the cast
                // throws and is ignored.
                m_datumTrans.TransformationDirection = (alrinorTransformationDirection)(((ListItem)cmbDirection.SelectedItem).Value);
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatumTransformationEditDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panelEx1 = new PanelEx();
            this.paramsView = new DatumTransformationParamsView();
            this.cmbDirection = new System.Windows.Forms.ComboBox();
            this.tbxName = new TextBoxEx();
            this.lblDirection = new System.Windows.Forms.Label();
            this.lblParameters = new System.Windows.Forms.Label();
            this.cmbTransMethods = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.lblTransName = new System.Windows.Forms.Label();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panelEx1
            // 
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Controls.Add(this.paramsView);
            this.panelEx1.Controls.Add(this.cmbDirection);
            this.panelEx1.Controls.Add(this.tbxName);
            this.panelEx1.Controls.Add(this.lblDirection);
            this.panelEx1.Controls.Add(this.lblParameters);
            this.panelEx1.Controls.Add(this.cmbTransMethods);
            this.panelEx1.Controls.Add(this.lblType);
            this.panelEx1.Controls.Add(this.lblTransName);
            this.panelEx1.Name = "panelEx1";
            // 
            // paramsView
            // 
            resources.ApplyResources(this.paramsView, "paramsView");
            this.paramsView.Editable = true;
            this.paramsView.Name = "paramsView";
            // 
            // cmbDirection
            // 
            resources.ApplyResources(this.cmbDirection, "cmbDirection");
            this.cmbDirection.Name = "cmbDirection";
            this.cmbDirection.SelectedIndexChanged += new System.EventHandler(this.cmbDirection_SelectedIndexChanged);
            // 
            // tbxName
            // 
            resources.ApplyResources(this.tbxName, "tbxName");
            this.tbxName.Name = "tbxName";
            // 
            // lblDirection
            // 
            resources.ApplyResources(this.lblDirection, "lblDirection");
            this.lblDirection.Name = "lblDirection";
            // 
            // lblParameters
            // 
            resources.ApplyResources(this.lblParameters, "lblParameters");
            this.lblParameters.Name = "lblParameters";
            // 
            // cmbTransMethods
            // 
            resources.ApplyResources(this.cmbTransMethods, "cmbTransMethods");
            this.cmbTransMethods.Name = "cmbTransMethods";
            this.cmbTransMethods.SelectedIndexChanged += new System.EventHandler(this.cmbTransMethods_SelectedIndexChanged);
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblTransName
            // 
            resources.ApplyResources(this.lblTransName, "lblTransName");
            this.lblTransName.Name = "lblTransName";
            // 
            // DatumTransformationEditDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.Name = "DatumTransformationEditDialog";
            this.TopMost = true;
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
    }
}
