/*
 * Shows a list of projects in a details list view and, depending on a bit-flag button
 * configuration, lets the user pick one project, delete projects, or remove staged projects from
 * an attached device. Each constructor fills _projectList and _configuration, then calls
 * UpdateData to rebuild the rows and SetPermissions to show the flagged buttons. The handlers map
 * a selected row back to its project by parsing the row's first-column text as a Guid and matching
 * it in _projectList. Selecting stores the match for SelectedProject, passes it to an optional
 * callback and closes with OK. Delete and remove change _projectList and then rebuild the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GARRALIA.DataInterchange;
using GARRALIA.FieldCast;
using GARRALIA.Project;
using GARRALIA.Util;
using static GARRALIA.Util.Configuration;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
    /// <summary>
    /// This class encapsulates a dialog that displays a list of projects.
    /// </summary>
    public class ProjectListForm : FormInheritableUtils
    {
        /// <summary>
        /// Each member ORs single-bit button flags, e.g. DisplayAndDeleteList = 0x08 | 0x10 = 0x18,
        /// which shows Close and Delete.
        /// </summary>
        private enum ButtonConfiguration : uint
        {
            DisplayList = CLOSE_BUTTON_ENABLED,
            DisplayAndDeleteList = CLOSE_BUTTON_ENABLED | DELETE_BUTTON_ENABLED,
            UploadList = CANCEL_BUTTON_ENABLED | SELECT_BUTTON_ENABLED,
            AttachedDeviceProjectList = CANCEL_BUTTON_ENABLED | REMOVE_BUTTON_ENABLED
        }

        /// <summary>
        /// Exposes three of the private combinations to callers; AttachedDeviceProjectList is
        /// reachable only through the device constructor.
        /// </summary>
        public enum ProjectListConfiguration : uint
        {
            DisplayList = (uint)ButtonConfiguration.DisplayList,
            DisplayAndDeleteList = (uint)ButtonConfiguration.DisplayAndDeleteList,
            SelectionList = (uint)ButtonConfiguration.UploadList
        }

        #region Member Variables
        /// <summary>
        /// Each flag is a distinct bit, so SetPermissions can test every button independently with
        /// a mask.
        /// </summary>
        private const uint CANCEL_BUTTON_ENABLED = 0x00000001;
        private const uint SELECT_BUTTON_ENABLED = 0x00000002;
        private const uint REMOVE_BUTTON_ENABLED = 0x00000004;
        private const uint CLOSE_BUTTON_ENABLED  = 0x00000008;
        private const uint DELETE_BUTTON_ENABLED = 0x00000010;
        private uint _configuration;
        /// <summary>
        /// Holds the project last matched from a row; the delete and remove loops overwrite it per
        /// row, so afterwards it is the last one processed.
        /// </summary>
        private ProjectModel _project;
        private List<ProjectModel> _projectList;
        private Device _currentDevice;
        /// <summary>
        /// Null when the two-argument or device constructor is used, hence the null check before
        /// invoking it.
        /// </summary>
        private SelectProjectDelegate _finishUpload;
        #endregion

        #region Properties
        #region Accessors
        /// <summary>
        /// Write-only; it just sets the form caption.
        /// </summary>
        public string Title { set { Text = value; } }

        /// <summary>
        /// Get the project selected by the user in the list.
        /// </summary>
        public ProjectModel SelectedProject { get { return _project; } }
        #endregion
        #endregion

        #region Construction / destruction
        public ProjectListForm(IEnumerable<ProjectModel> projectList, ProjectListConfiguration config, SelectProjectDelegate finishUpload)
        {
            // Must come first because UpdateData and SetPermissions read the designer-created
            // controls.
            InitializeComponent();
            // ToList builds a new list, so the later Remove calls do not touch the caller's
            // sequence.
            _projectList = projectList.ToList();
            _configuration = (uint) config;
            _finishUpload = finishUpload;
            // Runs before SetPermissions because it preselects the first row, which SetPermissions
            // reads to enable the action buttons.
            UpdateData();
            SetPermissions();
        }

        /// <summary>
        /// Create and initialize a new instance of this object.
        /// </summary>
        /// <param name="projectList">List of projects to display.</param>
        /// <param name="config">Initial listings of the form buttons.</param>
        public ProjectListForm(IEnumerable<ProjectModel> projectList, ProjectListConfiguration config)
        {
            InitializeComponent();
            _projectList = projectList.ToList();
            _configuration = (uint)config;
            UpdateData();
            SetPermissions();
        }

        public ProjectListForm(GARRALIA.FieldCast.Device device)
        {
            InitializeComponent();
            _configuration = (uint)ButtonConfiguration.AttachedDeviceProjectList;
            _currentDevice = device;
            // A null device is rejected here, before GetProjects would be called on it.
            if (_currentDevice == null) { throw new InvalidOperationException("Attached device must be configured for use with CDI."); }
            _projectList = _currentDevice.GetProjects(DeviceProjectListType.StagedProjects).ToList();
            UpdateData();
            SetPermissions();
            if (_projectListBox.Items.Count > 0) { _projectListBox.Items[0].Selected = true; }
        }

        /// <summary>
        /// Disposes the designer component container only on explicit disposal, then lets the base
        /// form clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Check the contents of the provide configuration and set form permissions appropriately.
        /// </summary>
        private void SetPermissions()
        {
            // Example: SelectionList is 0x03, so Select and Cancel are shown and Remove, Close and
            // Delete are hidden.
            _selectButton.Visible = (_configuration & SELECT_BUTTON_ENABLED) == SELECT_BUTTON_ENABLED;
            _cancelButton.Visible = (_configuration & CANCEL_BUTTON_ENABLED) == CANCEL_BUTTON_ENABLED;
            _removeButton.Visible = (_configuration & REMOVE_BUTTON_ENABLED) == REMOVE_BUTTON_ENABLED;
            _closeButton.Visible = (_configuration & CLOSE_BUTTON_ENABLED) == CLOSE_BUTTON_ENABLED;
            _deleteButton.Visible = (_configuration & DELETE_BUTTON_ENABLED) == DELETE_BUTTON_ENABLED;
            // Enabling depends only on whether any row is selected; hidden buttons are enabled too
            // but cannot be clicked.
            bool select = _projectListBox.SelectedItems.Count > 0;
            _deleteButton.Enabled = select;
            _removeButton.Enabled = select;
            _selectButton.Enabled = select;
        }

        /// <summary>
        /// Update the list of projects based on the current project list and
        /// the devices connected.
        /// </summary>
        private void UpdateData()
        {
            // Rows are rebuilt from scratch in list order, one per project, with cells matching
            // the headers: hidden ID, name, comment, device, download and upload.
            _projectListBox.Items.Clear();
            DeviceList devices = DeviceList.GetDevices();
            foreach (ProjectModel p in _projectList)
            {
                // This ID text is what every handler parses back into a Guid; the ProjectID column
                // has width 0, so it stays invisible.
                ListViewItem LVI = new ListViewItem(p.ID.ToString());
                LVI.SubItems.Add(p.DisplayName);
                LVI.SubItems.Add(p.Comment);
                // Shows the device name only if DownloadedDeviceID is in the freshly fetched
                // device list; otherwise "None".
                LVI.SubItems.Add(devices.Contains(p.DownloadedDeviceID) ? devices[p.DownloadedDeviceID].Name : "None");
                // DateTime.MinValue is treated as "never set" and shown as an empty cell.
                LVI.SubItems.Add(p.DownloadedDateTime == DateTime.MinValue ? "" : p.DownloadedDateTime.ToString());
                LVI.SubItems.Add(p.RetrievedDateTime == DateTime.MinValue ? "" : p.RetrievedDateTime.ToString());
                _projectListBox.Items.Add(LVI);
            }
            // Preselecting the first row means action buttons start enabled whenever the list is
            // non-empty.
            if (_projectListBox.Items.Count > 0) { _projectListBox.Items[0].Selected = true; }
        }
        #endregion

        #region UI handlers
        private void _selectButton_Click(object sender, EventArgs e)
        {
            try
            {

                Cursor = Cursors.WaitCursor;

                if (_projectListBox.SelectedIndices.Count > 0)
                {
                    // Only the first selected row counts; with no selection, _project keeps its
                    // earlier value, and FirstOrDefault yields null if no ID matches.
                    _project = _projectList.Where(p => p.ID == new Guid(_projectListBox.SelectedItems[0].Text)).FirstOrDefault();
                }

                // The callback runs before closing; if it throws, DialogResult is never set and
                // the catch keeps the dialog open with an error box.
                if (_finishUpload != null)
                {
                    _finishUpload(_project);
                }

                DialogResult = DialogResult.OK;
                Close();

            }
            catch (Exception exception)
            {
                MessageBox.Show(this, ExceptionFormatter.Format(exception), FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel and Close both end the dialog with DialogResult.Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ProjectList_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void _removeButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {

                // Both early returns still pass through the finally block, which restores the
                // cursor.
                if (_projectListBox.SelectedIndices.Count == 0) { return; }
                if (MessageBox.Show(this, "Are you sure you want to remove the selected project(s) from the device?", FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) == DialogResult.No) { return; }

                DeviceList devices = DeviceList.GetDevices();
                Device pocketPC;

                foreach (ListViewItem LVI in _projectListBox.SelectedItems)
                {
                    // First throws when no project has this ID; the catch below reports it.
                    _project = _projectList.Where(i => i.ID == new Guid(LVI.Text)).First();

                    // The device is found by the project's DownloadedDeviceID; a missing device
                    // raises UnexpectedException and stops the loop.
                    pocketPC = devices[_project.DownloadedDeviceID];
                    if (pocketPC == null) { throw new UnexpectedException("Device not found."); }
                    // Returns at once, so rows not yet processed keep their projects while rows
                    // handled earlier are already removed.
                    if (pocketPC.SoftwareIsRunning)
                    {
                        MessageBox.Show(this, OEM.ShortName + " software is running on the device, please exit before removing projects.");
                        return;
                    }

                    // Order matters: the device removal runs first, so if it throws, the project
                    // is neither deleted nor dropped from the list.
                    pocketPC.RemoveProject.Invoke(_project);
                    new ProjectController(_project).Delete();
                    // Safe while iterating SelectedItems because the list view itself is not
                    // changed until UpdateData runs.
                    _projectList.Remove(_project);
                }

                // Reached only when every selected row succeeded.
                UpdateData();

            }
            catch (Exception exception)
            {
                MessageBox.Show(this, ExceptionFormatter.Format(exception));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void _deleteButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {

                if (_projectListBox.SelectedIndices.Count == 0) { return; }
                if (MessageBox.Show(this, "Are you sure you want to delete the selected project(s)?  You will not be able to merge it back from the handheld if it is deleted.", "Confirm delete", MessageBoxButtons.YesNo) == DialogResult.No) { return; }

                // Each selected row is deleted through ProjectController and dropped from
                // _projectList; the device is not contacted here.
                foreach (ListViewItem LVI in _projectListBox.SelectedItems)
                {
                    _project = _projectList.Where(p => p.ID == new Guid(LVI.Text)).First();
                    new ProjectController(_project).Delete();
                    _projectList.Remove(_project);
                }

            }
            catch (Exception exception)
            {
                MessageBox.Show(this, ExceptionFormatter.Format(exception));
            }
            finally
            {
                // Sits in finally, so the rows reflect any deletions made before an exception or
                // early return.
                UpdateData();
                Cursor = Cursors.Default;
            }
        }

        private void _projectListBox_ColumnClick(object sender, ColumnClickEventArgs e)
        {
        }

        private void ProjectList_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void _projectListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-evaluates which action buttons are enabled on every selection change.
            SetPermissions();
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private ListView _projectListBox;
        private ColumnHeader ProjectID;
        private ColumnHeader ProjectName;
        private ColumnHeader DownloadDateTime;
        private ColumnHeader UploadDateTime;
        private ColumnHeader DeviceName;
        private Button _selectButton;
        private Button _cancelButton;
        private Button _removeButton;
        private Button _closeButton;
        private Button _deleteButton;
        private ColumnHeader Comments;

        /// <summary>
        /// Select, Remove and Delete share one position and Cancel and Close share another; in each
        /// of the four configurations at most one button per position is visible. Escape triggers
        /// _cancelButton through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this._projectListBox = new ListView();
            this.ProjectID = new ColumnHeader();
            this.ProjectName = new ColumnHeader();
            this.Comments = new ColumnHeader();
            this.DeviceName = new ColumnHeader();
            this.DownloadDateTime = new ColumnHeader();
            this.UploadDateTime = new ColumnHeader();
            this._selectButton = new Button();
            this._cancelButton = new Button();
            this._removeButton = new Button();
            this._closeButton = new Button();
            this._deleteButton = new Button();
            this.SuspendLayout();
            // 
            // _projectListBox
            // 
            this._projectListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._projectListBox.Columns.AddRange(new ColumnHeader[] {
                this.ProjectID,
                this.ProjectName,
                this.Comments,
                this.DeviceName,
                this.DownloadDateTime,
                this.UploadDateTime});
            this._projectListBox.FullRowSelect = true;
            this._projectListBox.Location = new Point(12, 12);
            this._projectListBox.Name = "_projectListBox";
            this._projectListBox.Size = new Size(672, 219);
            this._projectListBox.TabIndex = 0;
            this._projectListBox.UseCompatibleStateImageBehavior = false;
            this._projectListBox.View = View.Details;
            this._projectListBox.SelectedIndexChanged += new EventHandler(this._projectListBox_SelectedIndexChanged);
            this._projectListBox.ColumnClick += new ColumnClickEventHandler(this._projectListBox_ColumnClick);
            // 
            // ProjectID
            // 
            this.ProjectID.Text = "ProjectID";
            this.ProjectID.Width = 0;
            // 
            // ProjectName
            // 
            this.ProjectName.Text = "Name";
            this.ProjectName.Width = 139;
            // 
            // Comments
            // 
            this.Comments.Text = "Comments";
            this.Comments.Width = 218;
            // 
            // DeviceName
            // 
            this.DeviceName.Text = "Device";
            this.DeviceName.Width = 78;
            // 
            // DownloadDateTime
            // 
            this.DownloadDateTime.Text = "Download Date/Time";
            this.DownloadDateTime.Width = 117;
            // 
            // UploadDateTime
            // 
            this.UploadDateTime.Text = "Upload Date/Time";
            this.UploadDateTime.Width = 116;
            // 
            // _selectButton
            // 
            this._selectButton.Location = new Point(235, 237);
            this._selectButton.Name = "_selectButton";
            this._selectButton.Size = new Size(106, 27);
            this._selectButton.TabIndex = 1;
            this._selectButton.Text = "OK";
            this._selectButton.UseVisualStyleBackColor = true;
            this._selectButton.Click += new EventHandler(this._selectButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(347, 237);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(100, 27);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new EventHandler(this._cancelButton_Click);
            // 
            // _removeButton
            // 
            this._removeButton.Location = new Point(235, 237);
            this._removeButton.Name = "_removeButton";
            this._removeButton.Size = new Size(106, 27);
            this._removeButton.TabIndex = 3;
            this._removeButton.Text = "RemoveDatabase Project(s)";
            this._removeButton.UseVisualStyleBackColor = true;
            this._removeButton.Click += new EventHandler(this._removeButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._closeButton.Location = new Point(347, 237);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new Size(100, 27);
            this._closeButton.TabIndex = 4;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new EventHandler(this._closeButton_Click);
            // 
            // _deleteButton
            // 
            this._deleteButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._deleteButton.Location = new Point(235, 237);
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.Size = new Size(106, 27);
            this._deleteButton.TabIndex = 5;
            this._deleteButton.Text = "Delete Project(s)";
            this._deleteButton.UseVisualStyleBackColor = true;
            this._deleteButton.Click += new EventHandler(this._deleteButton_Click);
            // 
            // ProjectListForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(696, 271);
            this.Controls.Add(this._deleteButton);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._removeButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._selectButton);
            this.Controls.Add(this._projectListBox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "ProjectListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Project List";
            this.FormClosed += new FormClosedEventHandler(this.ProjectList_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.ProjectList_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
