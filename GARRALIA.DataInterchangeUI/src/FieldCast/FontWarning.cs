/*
 * Modal prompt about missing fonts whose result tells the caller OK (download fonts), No (continue
 * without them) or Cancel. Only the two continue buttons save the checkbox value.
 */
using System;
using System.Windows.Forms;
using GARRALIA.Util;
namespace GARRALIA.DataInterchangeUI.FieldCast
{
  public partial class FontWarning : Form
  {
    private const string FONT_WARNING = "DisableWarnFonts";

    public FontWarning()
    {
      InitializeComponent();
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    private void SaveIgnore()
    {
      UiState.SaveStateItem(this, FONT_WARNING, _dontShowMessageCheckBox.Checked.ToString());
    }

    private void _continueAndDownload_Click(object sender, EventArgs e)
    {
      SaveIgnore();
      DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    private void _continueWithoutDownload_Click(object sender, EventArgs e)
    {
      SaveIgnore();
      DialogResult = System.Windows.Forms.DialogResult.No;
      this.Close();
    }

    private void _cancel_Click(object sender, EventArgs e)
    {
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    private void FontWarning_Shown(object sender, EventArgs e)
    {
      // The saved value comes from bool.ToString, so a saved "True" closes the dialog with OK as
      // soon as it is shown.
      if (UiState.GetStateItem(this, FONT_WARNING) == true.ToString())
      {
        DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
      }
    }

  }
}
