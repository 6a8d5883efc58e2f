/*
 * Lets the user choose how geoid heights are obtained: the sensor's own model, a geoid file, or
 * one fixed separation value. The constructor fills the combo with a blank entry followed by the
 * stored geoid models that suit the given spatial reference and datum transformation.
 * ActivateControls is the one place that maps the checked radio button to the model type and
 * enables or clears the matching inputs. The file browser can register new geoid files into the
 * shared model list. On OK, the chosen separation or file is checked before the dialog may close.
 */
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SpatialReferences;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace ALRINOR.Zeno.GNSS
{
  public partial class GeoidSelectionDialog : FormEx
  {
    #region Private Members

    /// <summary>
    /// NaN means no separation has been entered yet; the setter and the separation radio handler
    /// both show it as "0.000".
    /// </summary>
    private double m_dGeoidSep = Double.NaN;
    private string m_strGeoidFile;
    private IGeoidModels m_geoidModels;
    private Pen m_BlackPen = new Pen(Color.Black);
    /// <summary>
    /// Blank combo entry with a null value; it sits at index 0 whenever the file option is not
    /// active.
    /// </summary>
    private ListItem m_lstItemEmpty = new ListItem(null, "");
    private GeoidModelType m_eGeoidModelType = GeoidModelType.UseSensorGeoidModel;

    #endregion

    #region Constructors

    public GeoidSelectionDialog(ISpatialReference spatialRef, IDatumTransformation datumTrf)
    {
      InitializeComponent();
      this.AcceptButton = this.btnOk;
      this.CancelButton = this.btnClose;
      this.cmbGeoidFiles.DropDownStyle = ComboBoxStyle.DropDownList;
      try
      {
        this.tpxGeoidFile.Image = ALRINOR.Zeno.SurveyEngines.Resource.BrowseFile;
        this.tpxGeoidFile.DisabledImage = ALRINOR.Zeno.SurveyEngines.Resource.BrowseFileDisabled;

        ISpatialReferenceFactory spatialRefFact = new ALRINOR.Zeno.SpatialReferences.SpatialReferenceFactory();
        m_geoidModels = spatialRefFact.GetGeoidModels();
        cmbGeoidFiles.Items.Add(m_lstItemEmpty);
        // Only a geographic system on the WGS 1984 datum counts here; a projected system on that
        // datum leaves this false.
        bool bWGS84 = spatialRef is IGeographicCoordinateSystem && spatialRef.Datum.Code == (int)alrinorDatum.alrinorDatumWGS_1984;
        for (int i = 0; i < m_geoidModels.Count; i++)
        {
          IGeoidModel geoidmodel = m_geoidModels.get_Model(i);
          var gct = geoidmodel.CoordinateSystemType;
          // A model is offered for a projected system when a datum transformation is given, or
          // when the model is neither based on nor applied to a local ellipsoid. For a geographic
          // system, the model's own coordinate system must not be local, and then it needs either
          // no local-ellipsoid tie or a non-WGS84 datum with a transformation. Because && binds
          // tighter than ||, the two local-ellipsoid tests form one branch.
          if ((spatialRef is SpatialReferences.IProjectedCoordinateSystem &&
                (datumTrf != null ||
                 (!geoidmodel.IsBasedOnLocalEllipsoid() && !geoidmodel.ToBeAppliedOnLocalEllipsoid()))) ||
              (spatialRef is SpatialReferences.IGeographicCoordinateSystem &&
                geoidmodel.CoordinateSystemType != alrinorCoordinateSystemType.alrinorCoordinateSystemLocal &&
                (!geoidmodel.IsBasedOnLocalEllipsoid() && !geoidmodel.ToBeAppliedOnLocalEllipsoid() ||
                   (!bWGS84 && datumTrf != null))))
          {
            string strGeoidFile = geoidmodel.Dataset;
            cmbGeoidFiles.Items.Add(new ListItem(strGeoidFile, Path.GetFileName(strGeoidFile)));
          }

        }
        // Index 0 is the blank entry, so index 1 is the first model; selecting it sets
        // m_strGeoidFile through the selection handler.
        if (cmbGeoidFiles.Items.Count > 1)
          cmbGeoidFiles.SelectedIndex = 1;
      }
      catch { }

    }

    #endregion
    #region Public Properties

    public GeoidModelType ModelType
    {
      get { return m_eGeoidModelType; }
      // Checking a radio button fires its CheckedChanged handler, but the sensor button has no
      // handler, and setting Checked to its current value raises no event. The explicit
      // ActivateControls call covers both cases.
      set
      {
        m_eGeoidModelType = value;
        switch (m_eGeoidModelType)
        {
          case GeoidModelType.UseSensorGeoidModel:
            rbGeoidModelFromSensor.Checked = true;
            break;
          case GeoidModelType.UseCustomGeoidModel:
            rbtGeoidFile.Checked = true;
            break;
          case GeoidModelType.UseAverageGeoidSeparation:
            rbtGeoidSep.Checked = true;
            break;
        }
        this.ActivateControls();
      }
    }
    public double GeoidSeperation
    {
      get { return m_dGeoidSep; }
      set
      {
        m_dGeoidSep = value;
        // The value is formatted to three decimals in the current culture, for example 12.3456
        // shows as "12.346". The caret is then moved to the end of the text.
        tbxGeoidSep.Text = (Double.IsNaN(m_dGeoidSep)) ? "0.000" : m_dGeoidSep.ToString(@"0.000");
        try
        {
          tbxGeoidSep.Select(tbxGeoidSep.Text.Length, 0);
        }
        catch { }
      }
    }
    public string GeoidFile
    {
      get { return m_strGeoidFile; }
      set
      {
        m_strGeoidFile = value;
        // A new ListItem is built from the path and its file name, the same shape the constructor
        // used for its entries.
        cmbGeoidFiles.SelectedItem = new ListItem(m_strGeoidFile, Path.GetFileName(m_strGeoidFile));
      }
    }

    public enum GeoidModelType
    {
      UseSensorGeoidModel = 0,
      UseCustomGeoidModel = 1,
      UseAverageGeoidSeparation = 2
    }
    #endregion

    #region Event Handlers
    private void rbtGeoidSep_CheckedChanged(object sender, EventArgs e)
    {
      this.ActivateControls();
      if (rbtGeoidSep.Checked)
      {
        tbxGeoidSep.Text = (Double.IsNaN(m_dGeoidSep)) ? "0.000" : m_dGeoidSep.ToString(@"0.000");
      }
      try
      {
        tbxGeoidSep.Focus();
        tbxGeoidSep.Select(tbxGeoidSep.Text.Length, 0);
      }
      catch { }
    }
    private void rbtGeoidFile_CheckedChanged(object sender, EventArgs e)
    {
      this.ActivateControls();
    }
    private void ActivateControls()
    {
      try
      {
        // Radio order decides the mode: separation first, then file, otherwise the sensor model.
        // m_eGeoidModelType is always rewritten from whichever button is checked.
        if (rbtGeoidSep.Checked)
        {
          m_eGeoidModelType = GeoidModelType.UseAverageGeoidSeparation;
          tbxGeoidSep.Enabled = true;
          lblUnits.Enabled = true;
          cmbGeoidFiles.Enabled = false;
          tpxGeoidFile.Enabled = false;
          // The empty item is put back at index 0 so the combo can show blank. It is inserted only
          // when it is not already there.
          if (!cmbGeoidFiles.Items.Contains(m_lstItemEmpty))
            cmbGeoidFiles.Items.Insert(0, m_lstItemEmpty);
          cmbGeoidFiles.Text = "";
        }
        else if (rbtGeoidFile.Checked)
        {
          m_eGeoidModelType = GeoidModelType.UseCustomGeoidModel;
          // The typed separation is kept before the box is cleared. Unparsable text leaves the
          // previous value unchanged.
          try { m_dGeoidSep = Convert.ToDouble(tbxGeoidSep.Text); }
          catch { }
          tbxGeoidSep.Text = "";
          tbxGeoidSep.Enabled = false;
          lblUnits.Enabled = false;
          cmbGeoidFiles.Enabled = true;
          tpxGeoidFile.Enabled = true;
          // Once the empty item is removed, real files start at index 0, so this picks the first
          // file.
          cmbGeoidFiles.Items.Remove(m_lstItemEmpty);
          if (cmbGeoidFiles.Items.Count > 0)
            cmbGeoidFiles.SelectedIndex = 0;
        }
        else
        {
          m_eGeoidModelType = GeoidModelType.UseSensorGeoidModel;
          tbxGeoidSep.Text = "";
          tbxGeoidSep.Enabled = false;
          lblUnits.Enabled = false;
          cmbGeoidFiles.Enabled = false;
          tpxGeoidFile.Enabled = false;
          if (!cmbGeoidFiles.Items.Contains(m_lstItemEmpty))
            cmbGeoidFiles.Items.Insert(0, m_lstItemEmpty);
          cmbGeoidFiles.Text = "";
        }
      }
      catch (Exception) { }
    }
    private void tpxGeoidFile_Click(object sender, EventArgs e)
    {
      try
      {
        // The loop shows the file dialog again, starting in the same folder, only when the user
        // declines to replace an existing model. Cancel ends the loop with nothing changed.
        bool bShowAgain = true;
        string strName = "";
        string strInitialDirectory = "";
        DialogResult result = DialogResult.Cancel;
        while (bShowAgain)
        {
          bShowAgain = false;
          OpenFileDialog OpenFileDlg = new OpenFileDialog();
          OpenFileDlg.Filter = ALRINOR.Zeno.SurveyEngines.Resource.BrowseGeoidFileFilter;
          OpenFileDlg.InitialDirectory = strInitialDirectory;
          OpenFileDlg.DefaultExt = "*.gem";

          result = OpenFileDlg.ShowDialog();
          strName = OpenFileDlg.FileName;
          if (result == DialogResult.OK)
          {
            // Existing models are matched by file name alone, so a file with the same name in
            // another folder still counts as a clash.
            IGeoidModel geoidModel = m_geoidModels.GetModelByName(Path.GetFileName(strName));
            if (geoidModel != null)
            {
              if (MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgOverrideGeoidFile,
                                  ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,
                                  MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                  MessageBoxDefaultButton.Button2) == DialogResult.Yes)
              {
                // On Yes, the old model is deleted and its combo entry removed before the new file
                // is added below.
                m_geoidModels.DeleteModel(strName);
                cmbGeoidFiles.Items.Remove(new ListItem(geoidModel.Dataset, Path.GetFileName(geoidModel.Dataset)));
              }
              else
              {
                // The trailing separator makes the reopened dialog start inside the folder that
                // was just picked.
                strInitialDirectory = Path.GetDirectoryName(strName) + "\\";
                bShowAgain = true;
                continue;
              }
            }

            geoidModel = new AlrinorGeoidModel();
            geoidModel.Dataset = strName;
            // Only a file that the model reports as valid is added to the shared model list and
            // the combo. An invalid file shows a message and ends the click with no change.
            if (geoidModel.IsValid())
            {
              m_geoidModels.AddModel(geoidModel);
              m_strGeoidFile = geoidModel.Dataset;
              cmbGeoidFiles.Items.Add(new ListItem(m_strGeoidFile, Path.GetFileName(m_strGeoidFile)));
            }
            else
            {
              MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgGeoidFileNotValid,
                              ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,
                              MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                              MessageBoxDefaultButton.Button1);
              return;
            }
            cmbGeoidFiles.SelectedItem = new ListItem(m_strGeoidFile, Path.GetFileName(m_strGeoidFile));
          }
        }
      }
      catch { }
    }
    private void cmbGeoidFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // The blank entry has a null value, so its ToString throws and is caught, and
        // m_strGeoidFile keeps the previous file.
        m_strGeoidFile = ((ListItem)cmbGeoidFiles.SelectedItem).Value.ToString();
      }
      catch (Exception) { }
    }
    private void btnOK_Click(object sender, EventArgs e)
    {
      try
      {
        if (rbtGeoidSep.Checked)
        {
          try { m_dGeoidSep = Convert.ToDouble(tbxGeoidSep.Text); }
          catch
          {
            MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterGeoidSepValue,
                            ALRINOR.Zeno.Product.Info(ProductType.SurveyEngines).Name,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1);
            // The OK button already carries DialogResult.OK. Resetting to None here keeps the
            // modal dialog open so the user can correct the input.
            DialogResult = System.Windows.Forms.DialogResult.None;
            return;
          }
        }
        if (rbtGeoidFile.Checked)
        {
          // The selected path is rechecked at OK time, because the combo may still hold a file
          // that was never validated, such as one loaded from the stored models.
          IGeoidModel geoidModel = new AlrinorGeoidModel();
          geoidModel.Dataset = m_strGeoidFile;
          if (!geoidModel.IsValid())
          {
            MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgGeoidFileNotValid,
                            ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1);
            DialogResult = System.Windows.Forms.DialogResult.None;
            return;
          }

        }
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
      }
      catch (Exception) { }
    }
    private void btnClose_Click(object sender, EventArgs e)
    {
      try
      {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
      }
      catch (Exception) { }
    }

    private void GeoidSelectionDialog_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        e.Graphics.DrawLine(m_BlackPen,
                            pnlPage.Left + 10, pnlPage.Bottom + 5,
                            pnlPage.Right - 10, pnlPage.Bottom + 5);
      }
      catch (Exception) { }
    }
    #endregion


  }
}
