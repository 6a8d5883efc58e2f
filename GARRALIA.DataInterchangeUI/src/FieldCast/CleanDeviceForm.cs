/*
 * Lets the user pick a target (an ActiveSync-attached handheld or the local PC) and choose which
 * projects, image sets, installed software and registry settings to remove from it, then runs
 * those removals when OK is clicked. The radio buttons decide which Device object the list
 * builders and the OK handler act on, and UpdateData and UpdateEnabled keep the checkboxes and the
 * OK button consistent with that choice. RepositionAndResize hides the project and image-set group
 * boxes and shrinks the form around them, using positions and a height captured once in the
 * constructor. Device connection changes arrive through a RapiHook callback and are marshalled
 * onto the UI thread before any control is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GARRALIA.FieldCast;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
    public partial class CleanDeviceForm : GARRALIA.Util.FormInheritableUtils
    {
        #region Private Members

        /// <summary>
        /// Matches updateRapiStatus so it can be passed to BeginInvoke.
        /// </summary>
        private delegate void updateRapiStatusDelegate();
        /// <summary>
        /// Layout baselines recorded in the constructor before any resizing; RepositionAndResize
        /// always offsets from these, never from current positions, so repeated toggling does not
        /// drift.
        /// </summary>
        private readonly int _cleanImageryCheckBoxOrigY;
        private readonly int _formOriginalHeight;
        private readonly int _imageryGroupBoxOrigY;

        private readonly bool _initComplete = false;
        /// <summary>
        /// Kept in a field so the exact same delegate instance can later be removed from RapiHook's
        /// list on dispose or finalization.
        /// </summary>
        private GARRALIA.FieldCast.RapiHook.SimpleDelegate _deviceStatusChanged;
        #endregion

        #region Constructors
        public CleanDeviceForm()
        {
            InitializeComponent();

            _initComplete = true;

            // RAPI is set up on first use; later forms find it already initialized.
            if (!RapiHook.IsInitialized)
                RapiHook.InitRAPI();
            if (RapiHook.RapiAvaliable)
            {
                _deviceStatusChanged = onRapiDeviceStatusChanged;
                RapiHook.RapiDeviceStatusChangedEvents.Add(_deviceStatusChanged);
                // Unsubscribes when the form is disposed so the static event list does not keep
                // calling into a closed form.
                Disposed += delegate { RapiHook.RapiDeviceStatusChangedEvents.Remove(_deviceStatusChanged); };
            }

            // Must be captured before the imagery toggle below, which shrinks the form; otherwise
            // the baseline height would already be reduced.
            _formOriginalHeight = Height;

            _cleanImageryCheckBoxOrigY = _cleanImageryCheckBox.Location.Y;
            _imageryGroupBoxOrigY = _imageryGroupBox.Location.Y;


            // The designer leaves this unchecked, so setting it to false alone would raise no
            // event; going true then false fires CheckedChanged twice, which runs
            // RepositionAndResize and hides the empty imagery group at startup.
            _cleanImageryCheckBox.Checked = true;
            _cleanImageryCheckBox.Checked = false;

            // The ActiveSync option is offered only when RAPI is available, reports a device
            // present and an attached device object exists; otherwise the local machine is
            // selected.
            _activesyncDeviceRadioButton.Enabled = (RapiHook.RapiAvaliable && RapiHook.Rapi.DevicePresent && RapiDevice.GetAttached() != null);
            _activesyncDeviceRadioButton.Checked = _activesyncDeviceRadioButton.Enabled;
            _localMachineRadioButton.Checked = !_activesyncDeviceRadioButton.Checked;
            UpdateProjectList();
            UpdateImageSetList();
            UpdateData();
        }

        /// <summary>
        /// Second path for removing the callback if the form is never disposed; any exception is
        /// swallowed because a finalizer must not throw.
        /// </summary>
        ~CleanDeviceForm()
        {
            try
            {
                if (RapiHook.RapiDeviceStatusChangedEvents.Contains(_deviceStatusChanged))
                    RapiHook.RapiDeviceStatusChangedEvents.Remove(_deviceStatusChanged);
            }
            catch { }
        }
        #endregion

        #region Rapi Device Connection Status Change Event

        /// <summary>
        /// The status callback may run on a non-UI thread, so the update is posted asynchronously
        /// to the form's thread with BeginInvoke.
        /// </summary>
        void onRapiDeviceStatusChanged()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new updateRapiStatusDelegate(updateRapiStatus));
                return;
            }

            updateRapiStatus();
        }

        void updateRapiStatus()
        {
            _activesyncDeviceRadioButton.Enabled = (RapiHook.RapiAvaliable && RapiHook.Rapi.DevicePresent && RapiDevice.GetAttached() != null);
            // If the device disappears while it is still the target, the selection falls back to
            // the local machine. Clearing the checked ActiveSync button raises its CheckedChanged
            // handler, which rebuilds both lists.
            if (!_activesyncDeviceRadioButton.Enabled && !_localMachineRadioButton.Checked)
            {
                _activesyncDeviceRadioButton.Checked = false;
                _localMachineRadioButton.Checked = true;
                UpdateProjectList();
            }
            UpdateData();
        }

        #endregion

        #region Public Methods

        public void UpdateProjectList()
        {
            // Resetting the select-all box goes through its CheckStateChanged handler, but the
            // list is already empty so nothing is selected.
            _selectedProjectListBox.Items.Clear();
            _selectDeselectAllProjects.CheckState = CheckState.Unchecked;
            Device device = (_activesyncDeviceRadioButton.Checked) ? (Device)RapiDevice.GetAttached() : (Device)PCDevice.Instance;

            // Items are the project objects themselves; the OK handler casts each selected item
            // back to ProjectModel. The designer sorts this list.
            _selectedProjectListBox.Items.AddRange(device.GetProjects(DeviceProjectListType.Existing).ToArray());
        }

        public void UpdateImageSetList()
        {
            _selectedImageSetsListBox.Items.Clear();
            _selectDeselectAllImageSets.CheckState = CheckState.Unchecked;
            Device device = (_activesyncDeviceRadioButton.Checked) ? (Device)RapiDevice.GetAttached() : (Device)PCDevice.Instance;

            _selectedImageSetsListBox.Items.AddRange(device.ImageSets.ToArray());
        }

        /// <summary>
        /// Re-checks device availability, then derives the other controls' states from the current
        /// checkboxes and target.
        /// </summary>
        public void UpdateData()
        {
            _activesyncDeviceRadioButton.Enabled = (RapiHook.RapiAvaliable && RapiHook.Rapi.DevicePresent && RapiDevice.GetAttached() != null);

            if (!_activesyncDeviceRadioButton.Enabled && _activesyncDeviceRadioButton.Checked)
            {
                _activesyncDeviceRadioButton.Checked = false;
                _localMachineRadioButton.Checked = true;
            }

            // Software removal is offered only for the handheld; it is unchecked when disabled so
            // a hidden choice cannot reach the OK handler.
            _cleanSoftwareCheckBox.Enabled = !_localMachineRadioButton.Checked;
            if (!_cleanSoftwareCheckBox.Enabled)
                _cleanSoftwareCheckBox.Checked = false;

            _projectGroupBox.Enabled = _cleanProjectCheckBox.Checked;
            _selectedProjectListBox.Enabled = _cleanProjectCheckBox.Checked;
            _selectDeselectAllProjects.Enabled = _cleanProjectCheckBox.Checked;

            UpdateEnabled();
        }
        #endregion

        #region Private Methods

        #region Event Handlers

        void _cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        void _okButton_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                string message = "Clean complete.";

                // The form is TopMost from the designer; this is cleared before any message box is
                // shown from it.
                TopMost = false;

                Device device = (_activesyncDeviceRadioButton.Checked) ? (Device)RapiDevice.GetAttached() : (Device)PCDevice.Instance;

                // Aborts before any removal if the software is running on the chosen target,
                // leaving everything untouched.
                if (device.SoftwareIsRunning)
                {
                    MessageBox.Show(this, GARRALIA.Util.Configuration.OEM.MobileName + " is running" + (device is RapiDevice ? " on the handheld" : "") + ".  Please exit before cleaning.",
                        MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                if (_cleanProjectCheckBox.Checked)
                {
                    // Selected projects are removed one by one first; when the select-all box is
                    // fully checked, RemoveAllProjects then runs as well.
                    foreach (object projectName in _selectedProjectListBox.SelectedItems)
                        device.RemoveProject.Invoke((GARRALIA.Project.ProjectModel)projectName);

                    if (_selectDeselectAllProjects.CheckState == CheckState.Checked)
                        device.RemoveAllProjects();
                }

                if (_cleanImageryCheckBox.Checked)
                {
                    foreach (string imageset in _selectedImageSetsListBox.SelectedItems)
                        device.RemoveImageSet.Invoke(imageset);

                    // Only the fully Checked state calls RemoveImagery, so a partial selection
                    // removes just the selected image sets. This matches the project branch,
                    // which tests CheckState == Checked.
                    if(_selectDeselectAllImageSets.CheckState == CheckState.Checked)
                        device.RemoveImagery();
                }

                if (_cleanSoftwareCheckBox.Checked)
                {
                    string[] remainingFiles;
                    // On partial failure the leftover paths are appended to the final message;
                    // success keeps the plain "Clean complete." text.
                    if (!device.RemoveSoftware(out remainingFiles))
                    {
                        message += "\r\n\r\nCould not remove all program files.  Remaining files / folders:\r\n";

                        foreach (string file in remainingFiles)
                            message += "\r\n" + file;

                        message += "\r\n\r\nYou can attempt another clean, or manually remove the files / folders listed above.";
                    }
                }

                if (_cleanRegistryCheckBox.Checked)
                    device.CleanRegistry(Device.CleanRegistryFlags.All);

                MessageBox.Show(this, message,
                    MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);

                Close();
            });
        }

        void _activesyncDeviceRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateProjectList();
            UpdateImageSetList();
            UpdateData();
        }

        void _cleanProjectCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
            RepositionAndResize();
        }

        private void _cleanSoftwareCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        void _cleanImageryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
            RepositionAndResize();
        }

        /// <summary>
        /// Example with the designer sizes: project group height 108, imagery checkbox at 223 and
        /// imagery group at 246. Unchecking projects moves them to 115 and 138 and shrinks the form
        /// by 108; also unchecking imagery takes off a further 106.
        /// </summary>
        private void RepositionAndResize()
        {
            _projectGroupBox.Visible = _cleanProjectCheckBox.Checked;
            _imageryGroupBox.Visible = _cleanImageryCheckBox.Checked;
            _cleanImageryCheckBox.Location = new System.Drawing.Point(_cleanImageryCheckBox.Location.X,
                _cleanProjectCheckBox.Checked ? _cleanImageryCheckBoxOrigY : _cleanImageryCheckBoxOrigY - _projectGroupBox.Height);
            _imageryGroupBox.Location = new System.Drawing.Point(_imageryGroupBox.Location.X,
                _cleanProjectCheckBox.Checked ? _imageryGroupBoxOrigY : _imageryGroupBoxOrigY - _projectGroupBox.Height);
            Height = _formOriginalHeight - (_cleanProjectCheckBox.Checked ? 0 : _projectGroupBox.Height)
                - (_cleanImageryCheckBox.Checked ? 0 : _imageryGroupBox.Height);
        }

        /// <summary>
        /// Recomputes control states through UpdateData.
        /// </summary>
        void _allImagesetsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateData();
        }

        void _cleanRegistryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            // OK is enabled only when at least one action will run; a checked but disabled
            // software box does not count.
            _okButton.Enabled = _cleanImageryCheckBox.Checked | _cleanProjectCheckBox.Checked | (_cleanSoftwareCheckBox.Checked && _cleanSoftwareCheckBox.Enabled) | _cleanRegistryCheckBox.Checked;
        }


        #endregion

        #region Event Handlers for Selecting all listbox items

        /// <summary>
        /// _userEvent blocks re-entry: SetSelected raises the list's SelectedIndexChanged, whose
        /// handler would otherwise rewrite this box's state mid-loop.
        /// </summary>
        private void _selectDeselectAllProjectsCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (_userEvent)
            {
                _userEvent = false;

                // A three-state box can reach Indeterminate by user clicks; that state is folded
                // into Unchecked so clicking acts as select-all or clear-all.
                if (_selectDeselectAllProjects.CheckState == CheckState.Indeterminate)
                    _selectDeselectAllProjects.CheckState = CheckState.Unchecked;


                bool select = (_selectDeselectAllProjects.CheckState == CheckState.Checked);

                for (int index = 0; index < _selectedProjectListBox.Items.Count; index++)
                    _selectedProjectListBox.SetSelected(index, select);

                _selectedProjectListBox.TopIndex = 0;  // scroll to top

                _userEvent = true;
            }
        }

        /// <summary>
        /// Mirrors the list selection in the three-state box: none is Unchecked, all is Checked,
        /// and anything between is Indeterminate. For example, 2 of 5 items selected gives
        /// Indeterminate.
        /// </summary>
        private void _selectedProjectListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_userEvent)
            {
                _userEvent = false;

                // With an empty list, zero selected items matches the first branch, so the box
                // becomes Unchecked rather than Checked.
                if (_selectedProjectListBox.SelectedItems.Count == 0)
                    _selectDeselectAllProjects.CheckState = CheckState.Unchecked;
                else if (_selectedProjectListBox.SelectedItems.Count == _selectedProjectListBox.Items.Count)
                    _selectDeselectAllProjects.CheckState = CheckState.Checked;
                else
                    _selectDeselectAllProjects.CheckState = CheckState.Indeterminate;

                _userEvent = true;
            }
        }

        /// <summary>
        /// Same logic as the project select-all handler, applied to the image-set list.
        /// </summary>
        private void _selectDeselectAllImageSetsCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (_userEvent)
            {
                _userEvent = false;

                if (_selectDeselectAllImageSets.CheckState == CheckState.Indeterminate)
                    _selectDeselectAllImageSets.CheckState = CheckState.Unchecked;


                bool select = (_selectDeselectAllImageSets.CheckState == CheckState.Checked);

                for (int index = 0; index < _selectedImageSetsListBox.Items.Count; index++)
                    _selectedImageSetsListBox.SetSelected(index, select);

                _selectedImageSetsListBox.TopIndex = 0;  // scroll to top

                _userEvent = true;
            }
        }

        /// <summary>
        /// Same three-way mapping as the project list, with the same _userEvent guard against the
        /// select-all handler firing back.
        /// </summary>
        private void _selectedImageSetsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_userEvent)
            {
                _userEvent = false;

                if (_selectedImageSetsListBox.SelectedItems.Count == 0)
                    _selectDeselectAllImageSets.CheckState = CheckState.Unchecked;
                else if (_selectedImageSetsListBox.SelectedItems.Count == _selectedImageSetsListBox.Items.Count)
                    _selectDeselectAllImageSets.CheckState = CheckState.Checked;
                else
                    _selectDeselectAllImageSets.CheckState = CheckState.Indeterminate;

                _userEvent = true;
            }
        }

        #endregion
        #endregion
    }
}
