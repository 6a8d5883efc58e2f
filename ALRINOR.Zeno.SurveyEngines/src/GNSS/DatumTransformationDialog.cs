/*
 * Windows Forms dialog that lists the datum transformations stored for the datum of a spatial
 * reference, shows the parameters of the selected one, and lets the user create, edit or delete
 * entries before confirming a choice. Setting SpatialReference loads the transformations from the
 * factory's transformation set into a name-keyed sorted list, and that list fills the combo box.
 * Each change of combo selection calls ReloadTransformationParameters, which refills the parameter
 * grid and the type and direction boxes. New and Edit hand a copy to DatumTransformationEditDialog
 * and save what it returns back into the set. Delete removes the entry from the set, the list and
 * the combo. OK records the selection as the set's default and exposes it through
 * DatumTransformation, and the handlers discard exceptions in empty catch blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.SurveyEngines;
using System.Collections;
using System.Text.RegularExpressions;

namespace ALRINOR.Zeno.GNSS
{
    internal class DatumTransformationDialog : FormEx
    {
        #region Private Variables

        /// <summary>
        /// Datum code passed to GetDatumByType. It supplies the target datum when choosing a
        /// default transformation and the source datum of a brand-new transformation.
        /// </summary>
        private const int WGS84DatumCode = 6326;

        /// <summary>
        /// Same object as the parameter view's DataSource, so rows added here appear directly in
        /// paramsView.
        /// </summary>
        private DataTable m_dataTable;
        private ISpatialReference m_spatialRef;
        /// <summary>
        /// Holds the transformation passed to the constructor, or the set's default if none was
        /// passed, until OK replaces it. It is the value returned by DatumTransformation.
        /// </summary>
        private IDatumTransformation m_datumTrf;
        /// <summary>
        /// Transformation set for the current datum. Every save, delete and set-default call goes
        /// through it, and the SpatialReference setter replaces it.
        /// </summary>
        private IDatumTransformationSet m_datumTrfSet;
        /// <summary>
        /// Keys are transformation names and must be unique, because Add throws on a duplicate. The
        /// combo items are always rebuilt in this list's sort order, which comes from a comparer
        /// given the pattern for a parenthesised number such as "(2)".
        /// </summary>
        private SortedList<string, IDatumTransformation> m_dictDatumTrans = new SortedList<string, IDatumTransformation>
            (new AlphanumericStringComparer(@"\([0-9]*\)"));

        private IContainer components;
        private Button btnOk;
        private Button btnClose;
        private PanelEx panelEx1;
        private Label lblParameters;
        private Label lblType;
        private Label lblTransName;
        private ComboBox cmbTransformations;
        private TextBoxEx tbxTransType;
        private TextBoxEx tbxDirection;
        private Label lblDirection;
        private DatumTransformationParamsView paramsView;
        private TransparentPictureBox tpxEditDatum;
        private TransparentPictureBox tpxDeleteDatum;
        private TransparentPictureBox tpxNewDatum;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Works on a single spatial reference at a time. datumTrf may be null, in which case the
        /// set's default transformation is preselected.
        /// </summary>
        public DatumTransformationDialog(ISpatialReference spatialRef, IDatumTransformation datumTrf)
        {
            InitializeComponent();

            this.Height += 20;
            this.AcceptButton = btnOk;
            this.CancelButton = btnClose;

            cmbTransformations.DropDownStyle = ComboBoxStyle.DropDownList;

            tpxNewDatum.Image = Resource.NewProfile;
            tpxNewDatum.DisabledImage = Resource.NewProfile;
            tpxEditDatum.Image = Resource.Properties;
            tpxEditDatum.DisabledImage = Resource.DisabledProperties;
            tpxDeleteDatum.Image = Resource.DeleteItem;
            tpxDeleteDatum.DisabledImage = Resource.DisabledDeleteItem;

            m_dataTable = paramsView.DataSource;
            // Must be stored before SpatialReference is assigned, because the setter reads
            // m_datumTrf to decide which item to preselect.
            m_datumTrf = datumTrf;

            SpatialReference = spatialRef;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public ISpatialReference SpatialReference
        {
            get
            {
                return m_spatialRef;
            }
            set
            {
                // Rebuilds all state for a new spatial reference. A null value or a duplicate name
                // throws inside the try, and the empty catch leaves whatever was loaded before the
                // failure.
                try
                {
                    m_spatialRef = value;
                    m_dictDatumTrans.Clear();
                    cmbTransformations.Items.Clear();

                    ISpatialReferenceFactory spatialRefFactory = new SpatialReferenceFactoryClass();

                    m_datumTrfSet = spatialRefFactory.GetDatumTransformationSet(m_spatialRef.Datum);
                    IEnumDatumTransformation enum_DatumTrans = m_datumTrfSet.GetDatumTransformations();

                    IDatumTransformation datumTrans = null;
                    while ((datumTrans = enum_DatumTrans.Next()) != null)
                    {
                        m_dictDatumTrans.Add(datumTrans.Name, datumTrans);
                    }

                    // Values are added under their own Name, so each combo item text is also its
                    // dictionary key, which the handlers rely on for lookup.
                    foreach (KeyValuePair<string, IDatumTransformation> pair in m_dictDatumTrans)
                        cmbTransformations.Items.Add(pair.Value.Name);

                    if (cmbTransformations.Items.Count > 0)
                    {
                        if (m_datumTrf != null)
                        {
                            // Setting SelectedItem raises SelectedIndexChanged, which fills the
                            // parameter grid for this entry.
                            cmbTransformations.SelectedItem = m_datumTrf.Name;
                        }
                        else
                        {
                            // With no incoming transformation, the set is asked for its default
                            // transformation towards this datum, and that becomes both the
                            // preselection and the current result.
                            IDatum datum = spatialRefFactory.GetDatumByType(WGS84DatumCode);
                            m_datumTrf = m_datumTrfSet.GetDefaultDatumTransformation(datum);
                            cmbTransformations.SelectedItem = m_datumTrf.Name;
                        }
                    }
                    // Edit and Delete both read the selected item, so they are enabled only when
                    // at least one transformation exists.
                    tpxEditDatum.Enabled = cmbTransformations.Items.Count > 0;
                    tpxDeleteDatum.Enabled = cmbTransformations.Items.Count > 0;
                }
                catch
                { }
            }
        }

        public IDatumTransformation DatumTransformation
        {
            get
            {
                return m_datumTrf;
            }
        }

        #endregion


        #region Private methods
        /// <summary>
        /// Always appends a counter, even when the base name itself is free. It tries "{base} (1)",
        /// "{base} (2)" and so on until a key is unused. For example, with "A To B (1)" already
        /// present, base "A To B" yields "A To B (2)".
        /// </summary>
        private string GetUniqueTransformationName(string strBaseName)
        {
            string strUniqueName = "";
            try
            {
                int i = 1;
                while (true)
                {
                    strUniqueName = string.Format("{0} ({1})", strBaseName, i);
                    if (!m_dictDatumTrans.ContainsKey(strUniqueName))
                    {
                        break;
                    }
                    i++;
                }
            }
            catch { }

            return strUniqueName;
        }

        /// <summary>
        /// Builds a new object of the same kind, Bursa-Wolf or Molodensky-Badekas, and copies the
        /// descriptive fields. The seven or ten numeric parameters are copied only when
        /// bCopyParameters is true. Otherwise the copy keeps whatever defaults the new object has.
        /// </summary>
        private IDatumTransformation CloneDatumTransformation(IDatumTransformation datumTrans, bool bCopyParameters)
        {
            IDatumTransformation cloneDatumTrans = null;

            if (datumTrans is IBursaWolfTransformation)
            {
                cloneDatumTrans = new BursaWolfTransformationClass();
                IBursaWolfTransformation brsTrans = (IBursaWolfTransformation)datumTrans;
                IBursaWolfTransformation cloneBrsTrans = (IBursaWolfTransformation)cloneDatumTrans;
                if (bCopyParameters)
                {
                    brsTrans.GetParameters(out double X, out double Y, out double Z, out double RX, out double RY, out double RZ, out double S);
                    cloneBrsTrans.SetParameters(X, Y, Z, RX, RY, RZ, S);
                }
            }
            else if (datumTrans is IMolodenskyBadekasTransformation)
            {
                cloneDatumTrans = new MolodenskyBadekasTransformationClass();
                IMolodenskyBadekasTransformation mbTrans = (IMolodenskyBadekasTransformation)datumTrans;
                IMolodenskyBadekasTransformation cloneMolTrans = (IMolodenskyBadekasTransformation)cloneDatumTrans;
                if (bCopyParameters)
                {
                    mbTrans.GetParameters(out double x0, out double y0, out double z0, out double X, out double Y, out double Z, out double RX, out double RY, out double RZ, out double S);
                    cloneMolTrans.SetParameters(x0, y0, z0, X, Y, Z, RX, RY, RZ, S);
                }
            }

            // The creation time is set to now rather than copied. The name is copied unchanged, so
            // callers that need a distinct name must rename the result.
            cloneDatumTrans.Created = DateTime.Now;
            cloneDatumTrans.Datum1 = datumTrans.Datum1;
            cloneDatumTrans.Datum2 = datumTrans.Datum2;
            cloneDatumTrans.Description = datumTrans.Description;
            cloneDatumTrans.Name = datumTrans.Name;
            cloneDatumTrans.TransformationDirection = datumTrans.TransformationDirection;
            //Model property belongs to IGridBasedTransformation interface
            ((IGridBasedTransformation)cloneDatumTrans).Model = ((IGridBasedTransformation)datumTrans).Model;

            return cloneDatumTrans;
        }

        /// <summary>
        /// Looks up the selected name in m_dictDatumTrans and refills the grid. When nothing is
        /// selected, for example after the last entry is deleted, the lookup throws, the catch
        /// swallows it, and the grid stays empty.
        /// </summary>
        private void ReloadTransformationParameters()
        {
            try
            {
                m_dataTable.Rows.Clear();

                IDatumTransformation datumTrans = m_dictDatumTrans[cmbTransformations.SelectedItem.ToString()];

                // Rotations are listed in arc seconds and scale in ppm, as the row labels state.
                // Molodensky-Badekas shows the same seven rows plus X0, Y0 and Z0 at the end,
                // although GetParameters returns those three first.
                if (datumTrans is IBursaWolfTransformation)
                {
                    tbxTransType.Text = "Alrinor Bursa-Wolf";
                    IBursaWolfTransformation brsTrns = (IBursaWolfTransformation)datumTrans;
                    brsTrns.GetParameters(out double X, out double Y, out double Z, out double RX, out double RY, out double RZ, out double S);
                    m_dataTable.Rows.Add(new object[] { "X-Translation (m)", X });
                    m_dataTable.Rows.Add(new object[] { "Y-Translation (m)", Y });
                    m_dataTable.Rows.Add(new object[] { "Z-Translation (m)", Z });
                    m_dataTable.Rows.Add(new object[] { "X-Rotation (\")", RX });
                    m_dataTable.Rows.Add(new object[] { "Y-Rotation (\")", RY });
                    m_dataTable.Rows.Add(new object[] { "Z-Rotation (\")", RZ });
                    m_dataTable.Rows.Add(new object[] { "Scale [ppm]", S });
                }
                else if (datumTrans is IMolodenskyBadekasTransformation)
                {
                    tbxTransType.Text = "Alrinor Molodensky-Badekas";
                    IMolodenskyBadekasTransformation mbTrans = (IMolodenskyBadekasTransformation)datumTrans;
                    mbTrans.GetParameters(out double x0, out double y0, out double z0, out double X, out double Y, out double Z, out double RX, out double RY, out double RZ, out double S);
                    m_dataTable.Rows.Add(new object[] { "X-Translation (m)", X });
                    m_dataTable.Rows.Add(new object[] { "Y-Translation (m)", Y });
                    m_dataTable.Rows.Add(new object[] { "Z-Translation (m)", Z });
                    m_dataTable.Rows.Add(new object[] { "X-Rotation (\")", RX });
                    m_dataTable.Rows.Add(new object[] { "Y-Rotation (\")", RY });
                    m_dataTable.Rows.Add(new object[] { "Z-Rotation (\")", RZ });
                    m_dataTable.Rows.Add(new object[] { "Scale [ppm]", S });
                    m_dataTable.Rows.Add(new object[] { "X0 (m)", x0 });
                    m_dataTable.Rows.Add(new object[] { "Y0 (m)", y0 });
                    m_dataTable.Rows.Add(new object[] { "Z0 (m)", z0 });
                }

                ListItem[] multiListItems = null;
                // The direction text comes from AppUtilities. The list items it may fill through
                // the ref argument are not used by this dialog.
                tbxDirection.Text = AppUtilities.GetTransformationDirection(datumTrans, ref multiListItems);
            }
            catch (Exception ex)
            {
            }

        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// An empty combo yields a null result. Otherwise the chosen transformation becomes the
        /// set's default and the value returned by DatumTransformation. btnOk also carries
        /// DialogResult.OK from the designer.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (cmbTransformations.SelectedItem == null)
                {
                    m_datumTrf = null;
                }
                else
                {
                    m_datumTrf = m_dictDatumTrans[cmbTransformations.SelectedItem.ToString()];
                    m_datumTrfSet.SetDefaultDatumTransformation(m_datumTrf);
                }
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// m_datumTrf is left untouched, so after Cancel, DatumTransformation still returns the
        /// constructor's value or the default chosen when the list was loaded.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            { 
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// With existing entries, starts from a parameterless copy of the selection and gives it a
        /// fresh numbered name. With none, builds a forward Bursa-Wolf transformation from the
        /// WGS84 datum to the current datum.
        /// </summary>
        private void tpxNewDatum_Click(object sender, EventArgs e)
        {
            try
            {
                DatumTransformationEditDialog dlgDatumTransEdit = new DatumTransformationEditDialog();
                dlgDatumTransEdit.DialogMode = DatumTransformationEditDialog.Mode.New;

                IDatumTransformation datumTrans = null;
                if (cmbTransformations.Items.Count > 0)
                {
                    IDatumTransformation selDatumTrans = m_dictDatumTrans[cmbTransformations.SelectedItem.ToString()];

                    datumTrans = CloneDatumTransformation(selDatumTrans, false);  

                    // Strips a trailing "(n)" counter before numbering. Example: selected "X To Y
                    // (2)" gives base "X To Y", then "X To Y (1)" if that key is free. The pattern
                    // also matches an empty "()".
                    Regex reg = new Regex(@"\([0-9]*\)");
                    string name = selDatumTrans.Name;
                    MatchCollection mc = reg.Matches(name);
                    if (mc != null && mc.Count > 0)
                    { 
                        string strInc = mc[mc.Count - 1].Value;
                        if (name.EndsWith(strInc))
                        {
                            name = name.Substring(0, name.Length - strInc.Length).Trim();
                        }
                    }
                    datumTrans.Name = GetUniqueTransformationName(name);
                }
                else
                {
                    datumTrans = new BursaWolfTransformationClass();
                    datumTrans.Created = DateTime.Now;
                    SpatialReferenceFactory spatialRefFactory = new SpatialReferenceFactoryClass();
                    datumTrans.Datum1 = ((ISpatialReferenceFactory)spatialRefFactory).GetDatumByType(WGS84DatumCode);
                    datumTrans.Datum2 = m_spatialRef.Datum;
                    datumTrans.Name = datumTrans.Datum1.Name + " To " + datumTrans.Datum2.Name;
                    datumTrans.TransformationDirection = alrinorTransformationDirection.alrinorForward;
                }
                dlgDatumTransEdit.DatumTransformation = datumTrans;
                // The editor receives every existing name, including the name proposed here.
                dlgDatumTransEdit.DatumTransformationNames = new List<string>(m_dictDatumTrans.Keys);

                if (dlgDatumTransEdit.ShowDialog() == DialogResult.OK)
                {
                    datumTrans = dlgDatumTransEdit.DatumTransformation;

                    // The returned transformation is saved to the set first. Dictionary Add then
                    // throws if its name already exists, after the save has happened.
                    m_datumTrfSet.SaveDatumTransformation(datumTrans);
                    m_dictDatumTrans.Add(datumTrans.Name, datumTrans);
                    // The combo is rebuilt from the sorted list so the new name sits in sort
                    // order. Selecting it then triggers the parameter reload.
                    cmbTransformations.Items.Clear();
                    foreach (KeyValuePair<string, IDatumTransformation> pair in m_dictDatumTrans)
                        cmbTransformations.Items.Add(pair.Value.Name);
                    cmbTransformations.SelectedItem = datumTrans.Name;
                }

                tpxEditDatum.Enabled = true;
                tpxDeleteDatum.Enabled = true;
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Edits a full copy with parameters, so cancelling the editor leaves the stored
        /// transformation and the grid untouched.
        /// </summary>
        private void tpxEditDatum_Click(object sender, EventArgs e)
        {
            try
            {
                DatumTransformationEditDialog dlgDatumTransEdit = new DatumTransformationEditDialog();
                dlgDatumTransEdit.DialogMode = DatumTransformationEditDialog.Mode.Edit;

                IDatumTransformation datumTrans = m_dictDatumTrans[cmbTransformations.SelectedItem.ToString()];
                IDatumTransformation clonedDatumTrans = CloneDatumTransformation(datumTrans, true);

                dlgDatumTransEdit.DatumTransformation = clonedDatumTrans;
                dlgDatumTransEdit.DatumTransformationNames = new List<string>(m_dictDatumTrans.Keys);
                if (dlgDatumTransEdit.ShowDialog() == DialogResult.OK)
                {
                    clonedDatumTrans = dlgDatumTransEdit.DatumTransformation;

                    // The indexer replaces the entry stored under the returned name, or adds one
                    // if that name is new. The combo is not rebuilt, and only the grid is
                    // refreshed from the dictionary.
                    m_dictDatumTrans[clonedDatumTrans.Name] = clonedDatumTrans;
                    m_datumTrfSet.SaveDatumTransformation(clonedDatumTrans);
                    ReloadTransformationParameters();
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Asks for confirmation with the product name as the caption. It then deletes from the set
        /// before removing the entry from the dictionary and the combo.
        /// </summary>
        private void tpxDeleteDatum_Click(object sender, EventArgs e)
        {
            try
            {
                IDatumTransformation datumTrans = m_dictDatumTrans[cmbTransformations.SelectedItem.ToString()];
                if (MessageBox.Show(string.Format(Resource.MsgConfirmDatumTransDelete, datumTrans.Name), Product.Info(ProductType.SurveyController).Name,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                {
                    m_datumTrfSet.DeleteDatumTransformation(datumTrans);

                    m_dictDatumTrans.Remove(datumTrans.Name);
                    cmbTransformations.Items.Remove(datumTrans.Name);

                    // Setting SelectedIndex to 0 already triggers a reload, and the explicit
                    // reload below runs again. With the list empty, that reload finds no selection
                    // and leaves the grid cleared.
                    if (cmbTransformations.Items.Count > 0)
                    {
                        cmbTransformations.SelectedIndex = 0;
                    }
                    else
                    {
                        tbxDirection.Text = "";
                        tbxTransType.Text = "";
                        tpxEditDatum.Enabled = false;
                        tpxDeleteDatum.Enabled = false;
                    }

                    ReloadTransformationParameters();
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Keeps the grid, type and direction boxes in step with the selection. This also runs
        /// whenever code sets SelectedItem or SelectedIndex.
        /// </summary>
        private void cmbTransformations_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReloadTransformationParameters();
        }


        #endregion

        #region Designer

        /// <summary>
        /// Designer layout. It wires the click and selection handlers, and gives btnOk and btnClose
        /// their DialogResult values so clicking either also sets the form's result. The form is
        /// TopMost.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatumTransformationDialog));
            this.btnOk = new Button();
            this.btnClose = new Button();
            this.panelEx1 = new PanelEx();
            this.tpxEditDatum = new TransparentPictureBox();
            this.tpxDeleteDatum = new TransparentPictureBox();
            this.tpxNewDatum = new TransparentPictureBox();
            this.paramsView = new DatumTransformationParamsView();
            this.tbxDirection = new TextBoxEx();
            this.lblDirection = new Label();
            this.tbxTransType = new TextBoxEx();
            this.cmbTransformations = new ComboBox();
            this.lblParameters = new Label();
            this.lblType = new Label();
            this.lblTransName = new Label();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // panelEx1
            // 
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Controls.Add(this.tpxEditDatum);
            this.panelEx1.Controls.Add(this.tpxDeleteDatum);
            this.panelEx1.Controls.Add(this.tpxNewDatum);
            this.panelEx1.Controls.Add(this.paramsView);
            this.panelEx1.Controls.Add(this.tbxDirection);
            this.panelEx1.Controls.Add(this.lblDirection);
            this.panelEx1.Controls.Add(this.tbxTransType);
            this.panelEx1.Controls.Add(this.cmbTransformations);
            this.panelEx1.Controls.Add(this.lblParameters);
            this.panelEx1.Controls.Add(this.lblType);
            this.panelEx1.Controls.Add(this.lblTransName);
            this.panelEx1.Name = "panelEx1";
            // 
            // tpxEditDatum
            // 
            resources.ApplyResources(this.tpxEditDatum, "tpxEditDatum");
            this.tpxEditDatum.ForeColor = Color.Black;
            this.tpxEditDatum.Name = "tpxEditDatum";
            this.tpxEditDatum.Click += new EventHandler(this.tpxEditDatum_Click);
            // 
            // tpxDeleteDatum
            // 
            resources.ApplyResources(this.tpxDeleteDatum, "tpxDeleteDatum");
            this.tpxDeleteDatum.ForeColor = Color.Black;
            this.tpxDeleteDatum.Name = "tpxDeleteDatum";
            this.tpxDeleteDatum.Click += new EventHandler(this.tpxDeleteDatum_Click);
            // 
            // tpxNewDatum
            // 
            resources.ApplyResources(this.tpxNewDatum, "tpxNewDatum");
            this.tpxNewDatum.ForeColor = Color.Black;
            this.tpxNewDatum.Name = "tpxNewDatum";
            this.tpxNewDatum.Click += new EventHandler(this.tpxNewDatum_Click);
            // 
            // paramsView
            // 
            resources.ApplyResources(this.paramsView, "paramsView");
            this.paramsView.Name = "paramsView";
            // 
            // tbxDirection
            // 
            resources.ApplyResources(this.tbxDirection, "tbxDirection");
            this.tbxDirection.Name = "tbxDirection";
            this.tbxDirection.ReadOnly = true;
            // 
            // lblDirection
            // 
            resources.ApplyResources(this.lblDirection, "lblDirection");
            this.lblDirection.Name = "lblDirection";
            // 
            // tbxTransType
            // 
            resources.ApplyResources(this.tbxTransType, "tbxTransType");
            this.tbxTransType.Name = "tbxTransType";
            this.tbxTransType.ReadOnly = true;
            // 
            // cmbTransformations
            // 
            resources.ApplyResources(this.cmbTransformations, "cmbTransformations");
            this.cmbTransformations.Name = "cmbTransformations";
            this.cmbTransformations.SelectedIndexChanged += new EventHandler(this.cmbTransformations_SelectedIndexChanged);
            // 
            // lblParameters
            // 
            resources.ApplyResources(this.lblParameters, "lblParameters");
            this.lblParameters.Name = "lblParameters";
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
            // DatumTransformationDialog
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.Name = "DatumTransformationDialog";
            this.TopMost = true;
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
