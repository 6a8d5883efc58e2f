/*
 * Dialog that collects the options for a project download: target device, whether to include
 * project tables and imagery, project name, comments, user name, and a hosted selection criteria
 * view. The constructor stores the transfer definition and area first, then sets the checkboxes
 * and text boxes so that their handlers sync enabled states and the criteria view. A shared RAPI
 * status list calls back into the form. The handler is added in the constructor and again on
 * handle creation, and removed when the handle is destroyed or the form is finalized. Each
 * callback refreshes ActiveSync availability on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARRALIA.FieldCast;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Project;
using GARRALIA.DataInterchange;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
  public partial class DownloadForm : FormInheritableUtils
  {
    private TransferDef _transferDef;
    private RapiHook.SimpleDelegate _deviceStatusChanged;
    private TransferSet _selectedKeySet;
    private GeoDb.Rectangle _llwgs84Aoi;
    private readonly int _formOriginalHeight;
    private readonly bool _initializationComplete;
    private bool _enableTpcAutoLaunch;

    public DownloadForm(TransferDef transferDef, TransferSet selectedKeySet, GeoDb.Rectangle llwgs84Aoi, bool enableTpcAutoLaunch)
    {
      // InitializeComponent calls CreateSelectionCriteriaHost, which may wire the user name
      // TextChanged and Shown handlers, so those are live from here on.
      InitializeComponent();
      _formOriginalHeight = Height;

      _initializationComplete = true;

      // The designer leaves layers checked and imagery unchecked. Flipping each away and back
      // fires CheckedChanged on both boxes, so CheckBox_CheckedChanged sets the Download button
      // and the name box from the final values, which enables both.
      _projectLayersCheckBox.Checked = false; 
      _projectLayersCheckBox.Checked = true;
      _imageryCheckBox.Checked = true;
      _imageryCheckBox.Checked = false;

      // These must be set before the text boxes below: setting the user name fires
      // _userNameTextBox_TextChanged, which reads _transferDef and _llwgs84Aoi.
      _transferDef = transferDef;
      _selectedKeySet = selectedKeySet;
      _llwgs84Aoi = llwgs84Aoi;
      _enableTpcAutoLaunch = enableTpcAutoLaunch;

      _userNameTextBox.Text = Environment.UserName;

      _alternateProjectNameTextBox.Text = _transferDef.ProjectName;

      // The handler is registered only when RAPI is available; otherwise _deviceStatusChanged
      // stays null and the handle hooks skip it.
      if (!RapiHook.IsInitialized)
        RapiHook.InitRAPI();
      if (RapiHook.RapiAvaliable)
      {
        _deviceStatusChanged = new RapiHook.SimpleDelegate(onRapiDeviceStatusChanged);
        RapiHook.RapiDeviceStatusChangedEvents.Add(this._deviceStatusChanged);
      }

      if (_transferDef.NumExportTables == 0)
      {
        _projectLayersCheckBox.Enabled = false;
        // Unchecking fires CheckBox_CheckedChanged, which disables the name box and, unless
        // imagery is checked, the Download button.
        _projectLayersCheckBox.Checked = false;
      }

      if (_transferDef.NumExportRasterLayers == 0)
        _imageryCheckBox.Enabled = false;

      updateRapiStatus();
      // Cancel is the default result unless other code sets another before the form closes.
      DialogResult = DialogResult.Cancel;
    }

    ~DownloadForm()
    {
      try
      {
        // Removes this form's handler from the shared list; any failure here is ignored.
        if (RapiHook.RapiDeviceStatusChangedEvents.Contains(_deviceStatusChanged))
          RapiHook.RapiDeviceStatusChangedEvents.Remove(_deviceStatusChanged);
      }
      // Hand waving -- I'm not interested in figuring out a way to determine if 
      // the finalizer has run or not, so do the best I can.
      catch { }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      // After a handle is recreated, this re-adds the handler that OnHandleDestroyed removed and
      // refreshes state that may have changed meanwhile. Contains prevents a duplicate of the
      // constructor's entry.
      if (_deviceStatusChanged != null && !RapiHook.RapiDeviceStatusChangedEvents.Contains(_deviceStatusChanged))
      {
        RapiHook.RapiDeviceStatusChangedEvents.Add(_deviceStatusChanged);
        updateRapiStatus();
      }
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
      // Removed before the handle goes, since the BeginInvoke in onRapiDeviceStatusChanged needs a
      // window handle.
      if (_deviceStatusChanged != null && RapiHook.RapiDeviceStatusChangedEvents.Contains(_deviceStatusChanged))
        RapiHook.RapiDeviceStatusChangedEvents.Remove(_deviceStatusChanged);
      base.OnHandleDestroyed(e);
    }

    private delegate void updateRapiStatusDelegate();

    private void onRapiDeviceStatusChanged()
    {
      // Status events may arrive on another thread; BeginInvoke queues the update on the UI thread
      // without blocking the caller.
      if (InvokeRequired)
      {
        BeginInvoke(new updateRapiStatusDelegate(this.updateRapiStatus));
      }
      else
        updateRapiStatus();
    }

    private void updateRapiStatus()
    {
      // ActiveSync is selectable only while RAPI is available and reports a device.
      _activesyncDeviceRadioButton.Enabled = RapiHook.RapiAvaliable && RapiHook.Rapi.DevicePresent;
      UpdateData();
    }

    private bool _isUpdating = false;
    private void UpdateData()
    {
      try
			{
        _isUpdating = true;

        // If ActiveSync is disabled but still selected, this checks Local Machine, which unchecks
        // ActiveSync in the same group box. The |= never unchecks Local Machine, and _isUpdating
        // stops the resulting ActiveSync CheckedChanged from re-entering.
        _localMachineRadioButton.Checked |= !_activesyncDeviceRadioButton.Enabled && _activesyncDeviceRadioButton.Checked;
      }
      finally
      {
        _isUpdating = false;
      }
    }

    private void _activesyncDeviceRadioButton_CheckedChanged(object sender, EventArgs e)
    {
      if (_isUpdating)
        return;

      UpdateData();
    }

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    private string ProjectName
    {
      get
      {
        return _alternateProjectNameTextBox.Text;
      }
    }

    private bool configureRapiProject(RapiDevice configDevice)
    {
      DeviceConfigurator deviceConfigForm = new DeviceConfigurator(configDevice, true);
      // Only OK from the modal configurator, owned by this form, counts as success.
      return (deviceConfigForm.ShowDialog(this) == DialogResult.OK);
    }

    #region ExportToProject Private Helper Functions

    #region ExportToProject using FieldCast
    private bool IsProjectExists(ProjectModel p)
    {
      // All three checks compare CPName to the typed name ordinally and case-sensitively, so
      // "Roads" and "roads" differ.
      return String.Equals(p.CPName, ProjectName);
    }    
    #endregion

    #region ExportToProject to local project
    private bool IsLocalProjectExists(ProjectModel p)
    {
      return String.Equals(p.CPName, ProjectName);
    }
    #endregion

    #region ExportToProject to crpc 
    private bool IsCrpcProjectExists(ProjectModel p)
    {
      return String.Equals(p.CPName, ProjectName);
    }
    #endregion

    #endregion

    private void CheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Download needs at least one kind of content, and a project name applies only to project
      // tables.
      _downloadButton.Enabled = _projectLayersCheckBox.Checked || _imageryCheckBox.Checked;
      _alternateProjectNameTextBox.Enabled = _projectLayersCheckBox.Checked;
    }

    private void _alternateProjectNameTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Enter in the name box starts the download directly, passing null sender and args.
      if (e.KeyCode == Keys.Return)
        _downloadButton_Click(null, null);
    }

    /// <summary>
    /// The selection criteria view in an ElementHost, with the handlers that read it. Where WPF is
    /// absent (Mono) a blank control keeps its place and the view stays null: the download then
    /// takes no filter values.
    /// </summary>
    private Control CreateSelectionCriteriaHost()
    {
      // The WPF types sit in CreateElementHost, so they load only when it is called. A missing
      // assembly then fails that call inside this try rather than this method.
      try
      {
        return CreateElementHost();
      }
      catch (Exception e) when (e is System.IO.FileNotFoundException || e is TypeLoadException)
      {
        return new Control();
      }
    }

    private Control CreateElementHost()
    {
      var view = new GARRALIA.Project.UI.Views.SelectionCriteriaView { ViewModel = new SelectionCriteriaViewModel() };
      _selectionCriteriaView = view;
      // Handlers that use CriteriaView are wired only here, so they never run while
      // _selectionCriteriaView is null.
      _userNameTextBox.TextChanged += _userNameTextBox_TextChanged;
      Shown += DownloadForm_Shown;
      return new System.Windows.Forms.Integration.ElementHost { Child = view };
    }

    private GARRALIA.Project.UI.Views.SelectionCriteriaView CriteriaView
    {
      get { return (GARRALIA.Project.UI.Views.SelectionCriteriaView)_selectionCriteriaView; }
    }

    private void _userNameTextBox_TextChanged(object sender, EventArgs e)
    {
      CriteriaView.ViewModel.RequiredSelectionCriteria = _transferDef.GetRequiredSelectionCriteria(_userNameTextBox.Text, _llwgs84Aoi);
    }

    private void DownloadForm_Shown(object sender, EventArgs e)
    {
      if (CriteriaView.AdditionalHeightNeededToNotScroll > 0)
      {
        System.Drawing.Rectangle screen = Screen.GetWorkingArea(this);

        // The form grows by the view's extra height, capped at the working area height, then moves
        // up by any overflow. Example: 521 + 200 = 721; with a working height of 1040 and Top 400,
        // Bottom 1121 overflows by 81, so Top becomes 319.
        Height = Math.Min(Height + CriteriaView.AdditionalHeightNeededToNotScroll, screen.Height);

        if (Bottom > screen.Height && Top > 0)
          Top -= Bottom - screen.Height;
      }
    }

    private void _alternateProjectNameTextBox_TextChanged(object sender, EventArgs e)
    {
      if (_alternateProjectNameTextBox.Text == null ||
         _alternateProjectNameTextBox.Text.Length == 0)
        return; // Empty string means to use the data dictionary name, which is always valid

      // A non-empty invalid name shows the message after each edit that leaves it invalid; the
      // text is kept as typed.
      if (GeoDb.Project.IsValidName(_alternateProjectNameTextBox.Text))
        return;

      MessageBox.Show("Project names must begin with a letter and can only contain letters, numbers, or the following symbols: _, @, #, $. ",
        MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

  }
}
