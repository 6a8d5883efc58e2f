/*
 * Shows datum transformation parameters as a two-column Parameter/Value grid that fills the
 * control. Both columns are read-only unless Editable unlocks the value column. The grid's table
 * style applies only while the bound table and its columns have the names it maps: a table named
 * Parameters with columns "Paramter" and "Value". Column widths are recalculated whenever the grid
 * is resized.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.SpatialReferences
{
  public partial class DatumTransformationParamsView : System.Windows.Forms.UserControl
  {
    #region Private Members
    /// <summary>
    /// The table name must stay equal to the table style's MappingName, or the grid falls back to
    /// default columns.
    /// </summary>
    private System.Data.DataTable m_dtParams = new DataTable("Parameters");
    private bool m_bEditable = false;
    private DataGridColumnStyle m_dgClmValue;
    private DataGridColumnStyle m_dgClmParameter;
    #endregion

    #region Constructor

    public DatumTransformationParamsView()
    {
      InitializeComponent();
      try
      {
        dgParams.Location = new System.Drawing.Point(0, 0);
        dgParams.Size = new Size(this.Size.Width, this.Size.Height);
        // init types and create colums for DataTable
        m_dtParams.Columns.Add("Paramter");
        m_dtParams.Columns.Add("Value");
        // create datagrid
        DataGridTableStyle dgTableStyle = new DataGridTableStyle();
        dgTableStyle.MappingName = "Parameters";

        DataGridTextBoxColumn clmPoint =  new DataGridTextBoxColumn();
        // Must match the column name added above, spelling included, for this style to bind.
        clmPoint.MappingName = "Paramter";
        clmPoint.HeaderText = Resource.Parameter;
        dgTableStyle.GridColumnStyles.Add(clmPoint);
        m_dgClmParameter = clmPoint;
        DataGridTextBoxColumn clmXAxis = new DataGridTextBoxColumn();
        clmXAxis.MappingName = "Value";
        clmXAxis.HeaderText = Resource.Value;
        dgTableStyle.GridColumnStyles.Add(clmXAxis);
        m_dgClmValue = clmXAxis;

        this.dgParams.TableStyles.Add(dgTableStyle);
        this.dgParams.Resize += new System.EventHandler(this.dgParams_Resize);
        dgParams.DataSource = m_dtParams;
        AdjustColumnSize();
        dgTableStyle.AllowSorting = false;
        dgTableStyle.RowHeadersVisible = false;
        m_dgClmParameter.ReadOnly = true;
        m_dgClmValue.ReadOnly = true;
        m_dtParams.DefaultView.AllowNew = false;
        m_dtParams.DefaultView.AllowDelete = false;
        dgParams.CaptionVisible = false;
        m_dtParams.DefaultView.AllowNew = false;
        m_dtParams.DefaultView.AllowDelete = false;
      }
      catch { }
    }

    #endregion

    #region Public Properties

    public DataTable DataSource
    {
      get { return m_dtParams; }
      set
      {
        // A replacement table keeps the custom columns and read-only settings only if it uses the
        // same table and column names.
        m_dtParams = value;
        dgParams.DataSource = m_dtParams;
      }
    }
    public bool Editable
    {
      get { return m_bEditable; }
      set
      {
        m_bEditable = value;
        // Only the value column ever becomes editable; the parameter column stays read-only.
        m_dgClmValue.ReadOnly = (!m_bEditable);
      }
    }

    #endregion

    #region Private Methodes
    private void AdjustColumnSize()
    {
      try
      {
        m_dgClmParameter.Width = dgParams.Width / 2;
        // The parameter column takes half of the width and the value column takes the rest minus
        // 4. For example, a 300 pixel grid gives 150 and 146.
        m_dgClmValue.Width = dgParams.Width - m_dgClmParameter.Width - 4;
      
      }
      catch (Exception) { }
    }

    #endregion

    private void dgParams_Resize(object sender, EventArgs e)
    {
      AdjustColumnSize();
    }
  }
}
