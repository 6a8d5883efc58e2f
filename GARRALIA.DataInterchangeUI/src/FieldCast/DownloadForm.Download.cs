using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.FieldCast;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
  public partial class DownloadForm
  {
    /// <summary>
    /// Exports the solution's data to a project (named by the alternate name box, or the data
    /// dictionary name) and copies it to the chosen target: the attached device, this machine or a
    /// .crpc file. An existing project of the same name is replaced only after the user agrees.
    /// With Imagery checked, the export raster layers of each CPName are chopped into one image set
    /// of that name (in the zone of the area of interest) and put on the same target.
    /// </summary>
    private void _downloadButton_Click(object sender, EventArgs e)
    {
      if (!_downloadButton.Enabled)
        return;
      UIRunFunction(delegate
      {
        ProjectTargetBase target;
        Func<ProjectModel, bool> exists;
        if (_activesyncDeviceRadioButton.Checked)
        {
          target = RapiDevice.GetAttached(configureRapiProject);
          exists = IsProjectExists;
        }
        else if (_crpcRadioButton.Checked || _fileSystemRadioButton.Checked)
        {
          SaveFileDialog dlg = new SaveFileDialog { Filter = Configuration.OEM.ShortName + " RPC (*.crpc)|*.crpc", OverwritePrompt = false };
          if (dlg.ShowDialog(this) != DialogResult.OK)
            return;
          target = new RemoteProjectContainer(dlg.FileName);
          exists = IsCrpcProjectExists;
        }
        else
        {
          target = PCDevice.Instance;
          exists = IsLocalProjectExists;
        }
        if (target == null)
          return;

        if (_projectLayersCheckBox.Checked)
        {
          ProjectModel existing = target.Projects.FirstOrDefault(exists);
          if (existing != null)
          {
            if (MessageBox.Show(this, "A project named " + ProjectName + " already exists.  Replace it?", MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
              return;
            target.RemoveProject.Invoke(existing);
          }

          SelectionCriteria criteria = new SelectionCriteria
          {
            ExportedProjectName = string.IsNullOrEmpty(ProjectName) ? _transferDef.ProjectName : ProjectName,
            Username = _userNameTextBox.Text,
            // The features selected in the map (none in Studio itself).
            SelectedKeys = _selectedKeySet == null ? new List<SelectedKeyInfo>() : _selectedKeySet.Select(l => new SelectedKeyInfo
              { UniqueInternalTableName = l.Table.UniqueInternalName, OIDColumnName = l.KeyAttribute.Name, Keys = l.KeysToTransfer.Select(Convert.ToInt32).ToArray() }).ToList(),
            FilterValues = new List<StringKeyValuePair>()
          };
          if (_llwgs84Aoi != null)
            criteria.LlWgs84Aoi = new Envelope { XMin = _llwgs84Aoi.UpperLeft.X, YMax = _llwgs84Aoi.UpperLeft.Y, XMax = _llwgs84Aoi.LowerRight.X, YMin = _llwgs84Aoi.LowerRight.Y };
          if (_selectionCriteriaView != null)
            AddFilterValues(criteria);
          criteria.AddSystemValues(_transferDef.ProjectName);

          ProjectModel project = _transferDef.ExportToProject.Invoke(criteria);
          target.CopyProjectFromCache.Invoke(project);
        }

        if (_imageryCheckBox.Checked)
        {
          // Zone 0 lets each layer take its own when there is no area of interest.
          int zone = _llwgs84Aoi == null ? 0 : GeoDb.Util.CalculateZone(_llwgs84Aoi);
          foreach (IRasterLayerCollection layers in _transferDef.GroupedExportRasterLayers)
          {
            ImageSet imageSet = new ImageSet(layers[0].CPName);
            ImageSetIO imageSetIO = new ImageSetIO(imageSet);
            foreach (IRasterLayer layer in layers)
              imageSetIO.AddRasterLayer.Invoke(new ImageSetIO.AddRasterLayerArgs(layer, _llwgs84Aoi, zone));
            target.PutImageSet.Invoke(imageSet);
          }
        }

        DialogResult = DialogResult.OK;
        Close();
      });
    }

    /// <summary>The values chosen in the selection criteria view (WPF).</summary>
    private void AddFilterValues(SelectionCriteria criteria)
    {
      if (CriteriaView.ViewModel != null && CriteriaView.ViewModel.ProjectSelectionCriteria != null)
        foreach (var filter in CriteriaView.ViewModel.ProjectSelectionCriteria)
          criteria.FilterValues.Add(new StringKeyValuePair(filter.FilterPlaceholderName, filter.SelectedValue));
    }
  }
}
