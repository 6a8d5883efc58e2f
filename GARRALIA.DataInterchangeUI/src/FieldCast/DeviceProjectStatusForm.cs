/*
 * Lists cached projects in a grid and known devices in a list view on two tabs, and runs project
 * deletion, export, manual and automatic post-processing, merging, and device removal and
 * configuration. The constructor binds a sortable list to the grid, restores window size, visible
 * columns and column order from UiState, and registers UpdateData for device-change events;
 * FormClosing writes that layout back and Dispose removes the registration. UpdateData is the
 * shared refresh: it rebuilds only the tab being shown, and many actions call it when they finish.
 * The selection handlers set which buttons and menu items are enabled, and several menu handlers
 * rely on those states instead of checking for missing data themselves. Post-processing goes
 * through PostProcessor, ProjectController and the transfer definition's MergeProject, and the
 * result is stored on the project before any merge is tried.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using GARRALIA.Project;
using GARRALIA.Util;
using GARRALIA.DataInterchange.Base;
using System.Threading;
using GARRALIA.Util.Async;
using GARRALIA.FieldCast;
using System.Collections.ObjectModel;
using System.Reflection;
using GARRALIA.PostProcessing;
using TalraFen;


namespace GARRALIA.DataInterchangeUI.FieldCast
{
    /// <summary>
    /// Form that shows Raw Project Status and device configurations
    /// </summary>
    public class DeviceProjectStatusForm : FormInheritableUtils
    {

        /// <summary>
        /// Column names come from every readable public property of ProjectModel. This list bounds
        /// which grid columns may exist and which entries the "Visible Columns" menu offers.
        /// </summary>
        static readonly ReadOnlyCollection<string> _availableColumns = 
            new ReadOnlyCollection<string>(
                typeof(ProjectModel).GetProperties().Where(p=>p.CanRead).Select(p=>p.Name).ToList());
        /// <summary>
        /// Used when no visible-column list has been saved for this form yet. Every entry must also
        /// be in _availableColumns, or the grid drops that column on creation.
        /// </summary>
        static readonly ReadOnlyCollection<string> _defaultColumns = new ReadOnlyCollection<string>(
     new string[] {
         nameof(ProjectModel.DisplayName),
         nameof(ProjectModel.Comment),
         nameof(ProjectModel.ExportedDateTime),
         nameof(ProjectModel.MergedDateTime),
         nameof(ProjectModel.PostProcessedDateTime),
         nameof(ProjectModel.User),
         nameof(ProjectModel.Organization),
         nameof(ProjectModel.Ctdf),
         nameof(ProjectModel.PostProcessingStatus)
     }
 );
        /// <summary>
        /// May be null. When it is, both post-processing group boxes stay disabled and the
        /// post-processing handlers show a message and stop. When set, its ProjectName is compared
        /// with each project's Name before importing or merging.
        /// </summary>
        private TransferDef _transferDef;
        /// <summary>
        /// Loaded once here, replaced when the Properties dialog is accepted, and saved again on
        /// every close.
        /// </summary>
        private PostProcessingSettings _postProcessingSettings;
        /// <summary>
        /// Bound to the grid as its data source. UpdateData clears and refills it in place, so the
        /// binding and the user's sort survive a refresh.
        /// </summary>
        private readonly SortableBindingList<ProjectModel> _projectList;
        /// <summary>
        /// Names of the grid columns to show. Loaded from UiState or the defaults, toggled by the
        /// Visible Columns menu, reapplied on each Projects refresh and written back on close.
        /// </summary>
        List<string> _visibleColumns;
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceProjectStatusForm(TransferDef transferDef)
        {
            // Must run first, because every control used below, including _projectsView and the
            // menu items, is created in InitializeComponent.
            InitializeComponent();

            // Kept as given, null included. Handlers test it before each post-processing action.
            _transferDef = transferDef;
            // A null result is replaced by a new instance, so the Save calls on close and in the
            // Properties handler have an object to work on.
            _postProcessingSettings = PostProcessingSettings.GetSettings() ?? new PostProcessingSettings();

            // Starts with the same unfiltered cache call that UpdateData uses, so the grid has
            // rows before the first refresh.
            _projectList = new SortableBindingList<ProjectModel>(ProjectModel.LoadCache(-1));
            // Hooked before DataSource is set, so every column that binding generates passes
            // through the rename and filter in _projectsView_ColumnAdded as it is created.
            _projectsView.ColumnAdded += _projectsView_ColumnAdded;
            // Setting the data source makes the grid generate its bound columns here; the
            // visibility and order code below depends on them existing.
            _projectsView.DataSource = _projectList;

            // RAPI must be initialised before its device-change event list is used.
            if (!RapiHook.IsInitialized) RapiHook.InitRAPI();
            // Device status events can arrive off the UI thread. UpdateData marshals itself back
            // through InvokeRequired for that reason.
            RapiHook.RapiDeviceStatusChangedEvents.Add(UpdateData);


            // The text is set once, from the mode flag as it is when the form is built; nothing
            // else here updates it.
            _processingStatusLabel.Text = "Processing: " + (UIUtil.SERVER_PROJECT_MODE ? "Server Projects" : "Local Projects");

            // Stays empty unless a saved "Size" entry exists. The designer size is then kept.
            Size size = default(Size);
            if (!String.IsNullOrEmpty(UiState.GetStateItem(this, "Size")))
            {
                // The stored text is what UiState.ToString produced in FormClosing.
                UiState.Parse(UiState.GetStateItem(this, "Size"), out size);
                this.Size = size;
            }

            // A missing entry leaves the window in its normal state.
            if (!String.IsNullOrEmpty(UiState.GetStateItem(this, "Maximized"))
                && bool.Parse(UiState.GetStateItem(this, "Maximized")) == true)
            {
                // Applied after the size, so the restored size becomes the normal size behind the
                // maximised window. bool.Parse reads the "True" or "False" written on close.
                this.WindowState = FormWindowState.Maximized;
            }

            // An empty or missing entry falls back to the defaults. So an empty saved list,
            // written when no columns were visible, also restores the defaults.
            if (String.IsNullOrEmpty(UiState.GetStateItem(this, "VisibleProjectColumns")))
                _visibleColumns = new List<string>(_defaultColumns);
            else
            {
                // Stored as comma-separated column names, as written by
                // DeviceProjectStatusForm_FormClosing.
                string colString = UiState.GetStateItem(this, "VisibleProjectColumns");
                // The saved list is used as written: names are not trimmed or checked, and a name
                // that matches no column simply shows nothing.
                _visibleColumns = new List<string>();
                foreach (string colName in colString.Split(','))
                {
                    _visibleColumns.Add(colName);
                }
            }

            // Applied after binding, so the columns already exist here.
            foreach (DataGridViewColumn col in _projectsView.Columns)
            {
                // col.Name is the property name here, since _projectsView_ColumnAdded renamed each
                // column as it was added.
                col.Visible = _visibleColumns.Contains(col.Name);
            }

            // Saved order is "Name-Index," repeated, as written on close. Entries for columns no
            // longer in the grid are ignored.
            var orders = new Dictionary<string, int>();
            {
                // No saved order leaves the columns in the order binding created them.
                if (!string.IsNullOrEmpty(UiState.GetStateItem(this, "ProjectColumnOrder")))
                {

                    var orderStr = UiState.GetStateItem(this, "ProjectColumnOrder");
                    foreach (string colString in orderStr.Split(','))
                    {
                        // A piece that does not split into exactly two parts is skipped. This
                        // covers the empty piece after the trailing comma and any name that itself
                        // contains '-'.
                        var colOrderParts = colString.Split('-');
                        if (colOrderParts.Length == 2)
                        {
                            string colName = colOrderParts[0];
                            // A non-numeric index or a name the grid does not have drops that
                            // entry only; the rest of the string is still read.
                            if (int.TryParse(colOrderParts[1], out int colOrder) && _projectsView.Columns.Contains(colName))
                            {
                                // Indexer assignment means a name that appears twice keeps its
                                // last index instead of throwing.
                                orders[colName] = colOrder;
                            }
                        }
                    }

                    // Stored indexes are only used for ranking and are renumbered from 0. For
                    // example, "Comment-3,DisplayName-1," makes DisplayName 0 and Comment 1.
                    // Columns without a saved entry keep whatever index they end up with.
                    var sodered = orders.OrderBy(it => it.Value).ToList();
                    // Positions are assigned in ascending rank starting at 0. Each assignment
                    // shifts only columns at or after the new position, so columns already placed
                    // stay put.
                    int i = 0;
                    foreach (var k in sodered)
                    {
                        _projectsView.Columns[k.Key].DisplayIndex = i++;
                    }

                }
                // Menu items carry the column name as their Text. changeColumnVisiblity relies on
                // this to find the column.
                foreach (string column in _availableColumns)
                {
                    // One item per entry of _availableColumns. CheckOnClick flips the check mark
                    // itself, while changeColumnVisiblity toggles _visibleColumns separately, so
                    // both must start from the same list to stay in step.
                    var item = new ToolStripMenuItem(column);
                    item.Click += changeColumnVisiblity;
                    item.CheckOnClick = true;
                    item.Checked = _visibleColumns.Contains(column);
                    _visibleColumnsToolStripMenuItem.DropDownItems.Add(item);
                }
                // Newest exports are shown first on open.
                _projectsView.Sort(_projectsView.Columns[nameof(ProjectModel.ExportedDateTime)], ListSortDirection.Descending);

                // These two menu actions are hidden on this form even though their handlers are
                // wired.
                _exportReturnedProjectToTPCToolStripMenuItem.Visible = false;
                _showProjectCacheOnDiskToolStripMenuItem.Visible = false;
            }
        }
        #endregion


        SortedList<string, int> _widths = new SortedList<string, int>();

        /// <summary>
        /// Renaming first makes Name equal the property name, which is what _availableColumns,
        /// _visibleColumns and the saved column order all use.
        /// </summary>
        private void _projectsView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Columns are bound ones; Mono names them by DisplayName, .NET by property name.
            e.Column.Name = e.Column.DataPropertyName;
            // A column whose property name is not among the readable properties of ProjectModel is
            // taken out of the grid at once.
            if (!_availableColumns.Contains(e.Column.Name))
            {
                _projectsView.Columns.Remove(e.Column);
            }
        }

        /// <summary>
        /// Toggles the column named by the clicked item. The grid only changes on the next
        /// UpdateData while the Projects tab is selected, because that is where visibility is
        /// reapplied.
        /// </summary>
        private void changeColumnVisiblity(object sender, EventArgs e)
        {
            // The sender is one of the menu items built in the constructor, which are the only
            // items wired to this handler.
            var item = (ToolStripMenuItem)sender;

            // The item's Text was set to the column name when it was created.
            var column = item.Text;

            // Membership in the list decides the toggle, not the item's check state. List.Remove
            // takes out only the first matching entry.
            if (_visibleColumns.Contains(column))
            {
                _visibleColumns.Remove(column);
            }
            else
            {
                _visibleColumns.Add(column);
            }
            // A full refresh, so the project cache is also reloaded just to apply the new
            // visibility.
            UpdateData();


        }

        #region UpdateData
        /// <summary>
        /// Updates the UI with current device and project status information
        /// </summary>
        public void UpdateData()
        {
            // Called from device-change events on other threads. The call is re-queued on the UI
            // thread and this invocation returns.
            if (InvokeRequired)
            {
                // The delegate type has no parameters, so it binds to this parameterless overload
                // and not to the EventHandler-shaped one.
                UpdateDataDelegate d = new UpdateDataDelegate(UpdateData);
                // BeginInvoke posts the call and returns at once; the calling thread does not wait
                // for the refresh.
                BeginInvoke(d);
                return;
            }

            try
            {
                // Queried before the tab check, so the device lookup runs on every refresh
                // whichever tab is shown. An InvalidOperationException raised here is handled by
                // the retry logic below.
                DeviceList devices = DeviceList.GetDevices();


                // Only the tab being shown is rebuilt. Changing tabs calls UpdateData again, so
                // the other tab refreshes when it is opened.
                if (_tabControl.SelectedTab == _projectTabPage) // Projects Tab
                {
                        // Bit of a hack but oh well;
                        foreach (DataGridViewColumn column in _projectsView.Columns)
                        {
                            // Reapplied on every refresh so menu toggles take effect here.
                            column.Visible = _visibleColumns.Contains(column.Name);
                        }

                    // The cache is reloaded from scratch on every refresh. Selection in the grid
                    // is lost.
                    _projectList.Clear();
                    var all = ProjectModel.LoadCache(-1);
                    // Example: with Unmerged selected a merged project is skipped; with Completed
                    // selected a merged project that is post-processable but not yet
                    // post-processed is skipped.
                    foreach (var thisCacheElement in all)
                    {
                        // Filters map to radio buttons. "All Projects" matches none of these
                        // tests, so nothing is skipped. Unmerged: only projects not yet merged.
                        if (_unMergedProjectsRadioButton.Checked && thisCacheElement.IsMerged) continue;
                        // Needing post-processing: post-processable and not yet post-processed.
                        if (_unPostProcessedProjectsRadioButton.Checked && (!thisCacheElement.IsPostProcessable || thisCacheElement.IsPostProcessed)) continue;
                        // Completed: merged, and either not post-processable or already
                        // post-processed.
                        if (_completedProjectsRadioButton.Checked && (!thisCacheElement.IsMerged || (thisCacheElement.IsPostProcessable && !thisCacheElement.IsPostProcessed))) continue;
                        // Only projects that pass the checked filter reach the bound list and
                        // appear in the grid.
                        _projectList.Add(thisCacheElement);
                    }

                }
                else if (_tabControl.SelectedTab == _deviceTabPage) // Device Tab
                {

                    // Clearing removes the old rows and with them the current selection.
                    _deviceListView.Items.Clear();
                    // Rows follow the order of the DeviceList, so row 0 is whichever device comes
                    // first; the selection handler never lets that row be removed.
                    foreach (Device device in devices)
                    {

                        // Subitem order must match the ListView columns: ID, name, type, then the
                        // fourth column.
                        ListViewItem item = new ListViewItem(new string[]
                        {
                            device.DeviceIDString,
                            device.Name,
                            device.DeviceTypeString,
                            device.IsCurrentlyAccessible ? ((device is PCDevice) ? "Yes - Local Machine" : "Yes - ActiveSync") : "No"
                        });

                        // For a reachable non-PC device the Tag holds the attached RAPI device
                        // rather than the listed entry. The PC entry and unreachable devices keep
                        // the listed Device. Handlers cast Tag to Device, so both kinds must
                        // derive from it.
                        item.Tag = device.IsCurrentlyAccessible && !(device is PCDevice) ? RapiDevice.GetAttached(null) : device;

                        _deviceListView.Items.Add(item);
                    }

                    // The list was cleared, so button states are recomputed for the now-empty
                    // selection.
                    this._deviceListView_SelectedIndexChanged(null, null);
                }
                // A run that completes resets the flag, so a later failure may again be retried
                // once.
                _updateRetried = false;
            }
            catch(InvalidOperationException)
            {
                //This is here if the form is closed while the update data method is waiting for a response 
                // from a remote device, in most cases, this doesn't matter and is safe to ignore.
                if (!_updateRetried && IsHandleCreated && !IsDisposed && !Disposing)
                {
                    // The flag allows one retry. A second failure before any successful run is not
                    // queued again, which stops an endless chain of retries.
                    _updateRetried = true;
                    UpdateDataDelegate d = new UpdateDataDelegate(UpdateData);
                    BeginInvoke(d);
                }
            }
        }

        /// <summary>
        /// Shared across calls: set just before a retry is queued and cleared when a refresh
        /// completes.
        /// </summary>
        private bool _updateRetried;

        /// <summary>
        /// Parameterless, so it matches the public UpdateData overload when used with BeginInvoke.
        /// </summary>
        private delegate void UpdateDataDelegate();

        /// <summary>
        /// EventHandler-shaped overload, so designer events such as radio buttons and tab change
        /// can call UpdateData directly.
        /// </summary>
        private void UpdateData(Object sender, EventArgs e)
        {
            // The sender and event arguments are ignored; every caller gets the same full refresh.
            UpdateData();
        }
        #endregion


        #region CloseButton

        /// <summary>
        /// Closes window
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void _closeButton_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves the layout. The designer also makes this
            // button the form's CancelButton, so Escape ends up here too.
            Close();
        }
        #endregion // CloseButton

        #region ProjectTab
        #region ProjectUpdating
        /// <summary>
        /// Each call sets every affected control from scratch, based only on how many rows are
        /// selected.
        /// </summary>
        private void _projectsView_SelectionChanged(object sender, EventArgs e)
        {
            // Button and menu states follow the selection count. Most actions need exactly one
            // project.
            switch (_projectsView.SelectedRows.Count)
            {
                case 0:
                    // With nothing selected there is nothing to delete, post-process or view.
                    _deleteProjectButton.Enabled = false;
                    _manualPostProcessingGroupBox.Enabled = false;
                    _automaticPostProcessingGroupBox.Enabled = false;

                    _viewMergeLogToolStripMenuItem.Enabled = false;
                    _viewMergeErrorXmlToolStripMenuItem.Enabled = false;
                    _viewPostProcessingLogToolStripMenuItem.Enabled = false;
                    _viewPostProcessingMergeLogToolStripMenuItem.Enabled = false;
                    _viewPostProcessMergeErrorXmlToolStripMenuItem.Enabled = false;

                    break;

                case 1:
                    // With FullRowSelect the selected row's bound item is the ProjectModel.
                    ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;

                    _deleteProjectButton.Enabled = true;
                    // Post-processing needs a transfer definition, which is null when the form is
                    // opened without one.
                    _manualPostProcessingGroupBox.Enabled = _transferDef != null && project.IsPostProcessable;
                    // Example: a post-processable AlrinorLGO project with a transfer definition
                    // enables manual post-processing but not automatic, because automatic needs
                    // TrimblePFO.
                    _automaticPostProcessingGroupBox.Enabled = _transferDef != null && project.IsPostProcessable && PostProcessor.CanRunAutoPostProcess && project.PostProcessingType == PostProcessingType.TrimblePFO; // only trimble projects can be autoPostProcessed

                    // Each log or error item is enabled only when its data is present. The view
                    // handlers rely on this because they dereference these members without checks.
                    _viewMergeLogToolStripMenuItem.Enabled = project.MergeResult != null && project.MergeResult.Log != null;
                    // The length test keeps the item disabled for an empty XML string as well as
                    // for a null one.
                    _viewMergeErrorXmlToolStripMenuItem.Enabled = project.MergeResult != null && project.MergeResult.ErrorDataXml != null && project.MergeResult.ErrorDataXml.Length > 0;
                    _viewPostProcessingLogToolStripMenuItem.Enabled = project.PostProcessingResult != null && project.PostProcessingResult.Log != null;
                    _viewPostProcessingMergeLogToolStripMenuItem.Enabled = project.PostProcessingResult != null && project.PostProcessingResult.MergeResult != null && project.PostProcessingResult.MergeResult.Log != null;
                    _viewPostProcessMergeErrorXmlToolStripMenuItem.Enabled = project.PostProcessingResult != null && project.PostProcessingResult.MergeResult != null && project.PostProcessingResult.MergeResult.ErrorDataXml != null && project.PostProcessingResult.MergeResult.ErrorDataXml.Length > 0;

                    break;

                // With two or more rows, delete and automatic post-processing stay available.
                // Single-project views are turned off.
                default:
                    // Deleting works per row, so it stays available for any number of rows.
                    _deleteProjectButton.Enabled = true;

                    // The manual export and import handlers act only on the first selected row, so
                    // the group is turned off here.
                    _manualPostProcessingGroupBox.Enabled = false;

                    // The view handlers also return unless exactly one row is selected.
                    _viewMergeLogToolStripMenuItem.Enabled = false;
                    _viewPostProcessingLogToolStripMenuItem.Enabled = false;
                    _viewPostProcessingMergeLogToolStripMenuItem.Enabled = false;


                    // only allow automatic post-processing if ALL projects are trimble
                    bool allPostProcessable = _transferDef != null;
                    // Without a transfer definition the flag stays false and the loop is skipped.
                    if (_transferDef != null)
                    {
                        // Example: with one TrimblePFO row and one AlrinorLGO row, the scan clears
                        // the flag at the AlrinorLGO row and breaks.
                        foreach (DataGridViewRow p in _projectsView.SelectedRows)
                        {
                            if (!PostProcessor.CanRunAutoPostProcess || !((ProjectModel)p.DataBoundItem).IsPostProcessable || ((ProjectModel)p.DataBoundItem).PostProcessingType != PostProcessingType.TrimblePFO)
                            {
                                allPostProcessable = false;
                                break;
                            }
                        }
                    }
                    // One failing row disables automatic post-processing for the whole selection.
                    _automaticPostProcessingGroupBox.Enabled = allPostProcessable;

                    break;
            }
        }
        #endregion // Updating

        #region DeleteButton
        /// <summary>
        /// Deletes each selected project through its controller, showing progress on a separate
        /// thread, then refreshes the grid.
        /// </summary>
        private void _deleteProjectButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Are you sure you want to delete the selected project(s)?  By doing so you will not be able to upload or post-process their data.",
                MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            // The progress dialog runs modally on its own thread, so deletion can proceed on the
            // UI thread while the dialog stays responsive.
            ProgressBarForm pbar = new ProgressBarForm(true, this);

            // Set from the dialog's cancel event. It is checked before each project, so the
            // project currently being deleted always finishes.
            bool _cancelDelete = false;
            // The handler captures the local, so the loop below sees the flag as soon as the
            // dialog's cancel event sets it.
            pbar.CancelButtonClicked += delegate { _cancelDelete = true; };

            // Any exception thrown while the dialog is shown on this thread is swallowed inside
            // the thread, and deletion on the UI thread carries on.
            Thread aThread = new Thread(delegate()
            {
                try
                {

                    pbar.ShowDialog();
                }
                catch
                {
                }
            });
            aThread.Start();

            // Counts projects started, for the status text and progress value.
            int count = 0;

            // The bound list is not changed until UpdateData at the end, so the selected rows stay
            // valid for the whole loop.
            foreach (DataGridViewRow row in _projectsView.SelectedRows)
            {
                if (_cancelDelete) break;

                // Example: with three rows selected, the first pass shows "Deleting project 1 of
                // 3" with progress 1/3.
                pbar.UpdateStatus(new Status("Deleting project " + (++count) + " of " + _projectsView.SelectedRows.Count,
                    count, _projectsView.SelectedRows.Count));

                ProjectModel project = (ProjectModel)row.DataBoundItem;
                // Each project gets its own controller; the delete itself happens inside
                // ProjectController.
                new ProjectController(project).Delete();
            }

            // Ends the dialog once the loop stops, whether it ran to the end or was cancelled.
            pbar.Close();

            // The refresh reloads the cache, so deleted projects leave the grid.
            UpdateData();
        }
        #endregion DeleteButton

        #region ExportSSF Button
        private void _exportSSFButton_Click(object sender, EventArgs e)
        {
            // UIRunFunction wraps the body. Only the first selected project is exported.
            UIRunFunction(delegate
            {
                // Checked inside the wrapped body, so an empty selection ends without any dialog.
                if (_projectsView.SelectedRows.Count == 0) return;
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;

                SaveFileDialog dlg = new SaveFileDialog();
                // The last confirmed export folder, or whatever GetStateItem returns when nothing
                // has been saved yet.
                dlg.InitialDirectory = UiState.GetStateItem(this, "DefaultSSFExportDir");
                dlg.Title = "Please Select a Place to Save the Raw Post-processing Data File";

                // The filter and extension follow the project's post-processing type. The name
                // embeds the merged time, for example "Site--Merged
                // DateTime=20240102T13-05-09.ssf". Other types get no filter or default name.
                switch (project.PostProcessingType)
                {
                    case PostProcessingType.TrimblePFO:
                        dlg.Filter = "Trimble SSF File (*.ssf)|*.ssf";
                        dlg.FileName = project.Name + "--Merged DateTime="
                            + project.MergedDateTime.ToString("yyyyMMddTHH-mm-ss") + ".ssf";
                        break;
                    case PostProcessingType.AlrinorLGO:
                        dlg.Filter = "Alrinor Data File (*.m00)|*.m00";
                        dlg.FileName = project.Name + "--Merged DateTime="
                            + project.MergedDateTime.ToString("yyyyMMddTHH-mm-ss") + ".m00";
                        break;
                }

                // Cancelling leaves both the saved folder and the project untouched.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // The chosen folder is remembered only after a confirmed save.
                UiState.SaveStateItem(this, "DefaultSSFExportDir", Path.GetDirectoryName(dlg.FileName));

                // The export goes to exactly the path chosen in the dialog.
                new ProjectController(project).ExportSSF(dlg.FileName);
            });
        }
        #endregion ExportSSF Button

        #region Post-Processing Controls
        /// <summary>
        /// Shows the post-processing log and returns true only for a Yes answer.
        /// </summary>
        bool ContinueWithPostProcessing(string text, string log)
        {
            // Modal over this form. Any result other than Yes, closing the dialog included, counts
            // as a refusal.
            PPLogContinue cont = new PPLogContinue(text, log);
            return cont.ShowDialog(this) == DialogResult.Yes;
        }

        private void _importPPCorrectedDataButton_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                // Only the first selected row is used; the selection handler enables this group
                // only when exactly one row is selected.
                if (_projectsView.SelectedRows.Count == 0) return;
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;

                if (_transferDef == null)
                {
                    // Shown without a title or icon, unlike the other messages on this form.
                    MessageBox.Show(this, "Please open the correct ArcMap Document to post-process this project");
                    return;
                }

                // A name mismatch with the open transfer definition requires two separate OK
                // confirmations. Cancelling either one aborts.
                if (_transferDef.ProjectName != project.Name)
                {
                    // Example: a project named "North" with a transfer definition for "South"
                    // shows both warnings, and only two OK answers let the import go on.
                    if (MessageBox.Show(this, "Warning, selected project (" + project.Name + ") has a different name than your current project (" + _transferDef.ProjectName + "). Importing to this project may cause data loss.",
                            MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK
                        || MessageBox.Show(this, "Warning, data loss may occur.",
                            MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        return;
                }

                // Validation runs before any project files are touched.
                if (_transferDef.Validate().ValidationFailed)
                {
                    // Nothing has been changed yet at this point, so stopping here leaves the
                    // project as it was.
                    MessageBox.Show(this, "There are validation errors in your transfer definition.  Please fix these before post-processing.",
                        MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                OpenFileDialog dlg = new OpenFileDialog();
                // Remembers the folder of the last correction file picked, which is saved only
                // after a file is confirmed.
                dlg.InitialDirectory = UiState.GetStateItem(this, "ImportCorrectionInitialDir");
                dlg.Filter = "shx files (*.shx)|*.shx";
                dlg.AddExtension = true;
                dlg.Multiselect = false;
                dlg.Title = "Please select a correction file";

                // Cancelling the file choice ends the import before the project is prepared.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                UiState.SaveStateItem(this, "ImportCorrectionInitialDir", Path.GetDirectoryName(dlg.FileName));

                // The project is prepared before corrections are imported into its post-processing
                // directory.
                ProjectController controller = new ProjectController(project);
                controller.PrepareForPostProcessing();

                PostProcessor postProcessor = new PostProcessor();
                // The required horizontal and vertical accuracies are taken from the open transfer
                // definition, not from the project.
                PostProcessingResult ppResult = postProcessor.ImportCorrectionFiles(project.CPName, controller.GetDirectory(GeoDbProjectDirectory.PostProcess),
                    dlg.FileName, _transferDef.PPRequiredHorizontalAccuracy, _transferDef.PPRequiredVerticalAccuracy, true);
                // The result is stored on the project even on failure, so its log remains viewable
                // afterwards.
                controller.SetPostProcessed(ppResult);

                if (!ppResult.Success)
                {
                    // Returning here also skips the final refresh, so the grid shows the old
                    // status until the next refresh.
                    MessageBox.Show("Error Post-Processing Data:\n" + ppResult.Message, MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Merging happens only after a successful import. It is flagged as a post-process
                // merge.
                TransferDefMergeResult mergeResult = _transferDef.MergeProject.Invoke(new TransferDefMergeArguments
                {
                    Project = project,
                    IsPostProcessMerge = true,
                    ConstantMergeValues = null
                });

                // A failed merge offers to save the error data; either way the flow continues to
                // the refresh at the end.
                if (!mergeResult.Success)
                {
                    if (MessageBox.Show("Error merging post-processed data.  Would you like to save the error records to a file?",
                        MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    {
                        SaveFileDialog saveDlg = new SaveFileDialog();
                        // The error file folder is remembered separately from the export and
                        // import folders.
                        saveDlg.InitialDirectory = UiState.GetStateItem(this, "DefaultExportErrorFileDir");
                        saveDlg.AddExtension = true;
                        saveDlg.Filter = "*.xml|*.xml";
                        // The error data is written only if the user picks a file. Nothing is kept
                        // otherwise.
                        if (saveDlg.ShowDialog() == DialogResult.OK)
                        {
                            UiState.SaveStateItem(this, "DefaultExportErrorFileDir", Path.GetDirectoryName(saveDlg.FileName));
                            // Encoding.UTF8 writes the XML with a byte-order mark.
                            File.WriteAllText(saveDlg.FileName, mergeResult.ErrorDataXml, Encoding.UTF8);
                        }
                    }
                }
                else
                {
                    // Success is reported with the number of merged records from the merge result.
                    MessageBox.Show(this, "Post-Processing Success. " + mergeResult.NumRecordsMerged + " records merged.",
                        MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // Runs after both merge outcomes, but not after any of the earlier returns.
                UpdateData();
            });
        }

        /// <summary>
        /// Runs automatic post-processing for each selected project in turn, collecting one
        /// combined log for the summary at the end.
        /// </summary>
        private void _automaticPostProcessButton_Click(object sender, EventArgs e)
        {
            // Nothing selected means nothing to process, and no message is shown.
            if (_projectsView.SelectedRows.Count == 0) return;

            if (_transferDef == null)
            {
                MessageBox.Show(this, "Please open the correct ArcMap Document to post-process the project(s)",
                    MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Validation runs once for the whole batch, before any name checks or processing.
            if (_transferDef.Validate().ValidationFailed)
            {
                MessageBox.Show(this, "There are validation errors in your transfer definition.  Please fix these before post-processing.",
                    MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // All name mismatches are confirmed up front. Declining any of them aborts the whole
            // batch before processing starts.
            foreach (DataGridViewRow row in _projectsView.SelectedRows)
            {
                ProjectModel project = (ProjectModel)row.DataBoundItem;
                // Compared by exact string equality, so names that differ only in case still
                // trigger the warnings.
                if (project.Name != _transferDef.ProjectName)
                {
                    if (MessageBox.Show(this, "Warning, the selected project '" + project.Name + "' has a different name than your current project. Importing to this project may cause data loss.",
                            MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK
                        || MessageBox.Show(this, "Warning, data loss may occur.",
                            MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        return;
                }
            }

            // Starts null. String concatenation treats null as empty, so appending works from the
            // first project on.
            string fullLog = null;
            // Cleared when any project's post-processing or merge reports failure.
            bool allSucceeded = true;
            // Kept outside the loop so the catch block can close the dialog of the project that
            // failed.
            ProgressBarForm progressBar = null;
            // One processor is shared by all iterations. Handlers added in earlier iterations stay
            // attached, so every handler filters on its own instanceID.
            PostProcessor postProcessor = new PostProcessor();

            foreach (DataGridViewRow row in _projectsView.SelectedRows)
            {
                ProjectModel project = (ProjectModel)row.DataBoundItem;
                ProjectController controller = new ProjectController(project);
                // Also starts null and relies on the same concatenation rule; it holds only this
                // project's text.
                string log = null;

                try
                {
                    // The form is hidden while a project is processed. The finally block shows it
                    // again on every exit path, including return and continue.
                    Hide();
                    // Runs for every project before its run starts.
                    controller.PrepareForPostProcessing();

                    // Identifies this run so progress, cancel and completion events from other
                    // runs on the shared processor are ignored.
                    Guid instanceID = Guid.NewGuid();
                    // A new dialog for each project, because the previous one was closed when its
                    // run completed.
                    progressBar = new ProgressBarForm(true, this);
                    bool cancelled = false;
                    Exception error = null;
                    // These three are written by the completion handler and read after ShowDialog
                    // returns.
                    PostProcessingResult result = null;

                    // Handlers from earlier iterations refer to their own dialog and ID, so they
                    // ignore this run's events.
                    postProcessor.PostProcessProject.ProgressChanged += args =>
                    {
                        if (args.InstanceID == instanceID) progressBar.UpdateStatus(args);
                    };
                    // Cancelling passes this run's ID, so only this run is asked to stop.
                    progressBar.CancelButtonClicked += delegate { postProcessor.PostProcessProject.Cancel(instanceID); };
                    postProcessor.PostProcessProject.MethodComplete += args =>
                    {
                        if (args.InstanceID != instanceID) return;
                        cancelled = args.Cancelled;
                        error = args.Error;
                        result = args.Result;
                        // Closing the dialog ends the modal ShowDialog below, so the loop resumes
                        // only once the run has completed.
                        progressBar.Close();
                    };

                    // Built for this project before the optional manual base data choice, which
                    // can change these arguments.
                    PostProcessingArgs ppArgs = PostProcessingArgs.Create(project, true, null);
                    // With auto-select off, the user picks base data. Backing out of that choice
                    // stops the whole batch, not just this project.
                    if (!_autoSelectBaseStationsCheckBox.Checked && !PostProcessor.SelectBaseProviderWithUI(Handle, ppArgs))
                    {
                        // The return still passes through finally, so the separator is added and
                        // the form is shown again, but the refresh and summary are skipped.
                        ShowErrorMessage("Cancelled by user.");
                        return;
                    }

                    // Started before ShowDialog so the modal dialog is already pending when
                    // progress events arrive.
                    postProcessor.PostProcessProject.InvokeAsync(ppArgs, instanceID);
                    // Blocks until the completion handler closes the dialog.
                    progressBar.ShowDialog();

                    // An exception skips this project and moves to the next one. Nothing is
                    // appended to the log beyond the separator.
                    if (error != null)
                    {
                        // The dialog was already closed by the completion handler. error.ToString
                        // includes the exception type and stack trace.
                        ShowErrorMessage("An exception occured post-processing the project: " + error.ToString());
                        continue;
                    }
                    // Cancelling stops the batch. The refresh and the summary prompt are skipped.
                    if (cancelled) return;

                    // Example: a project with Name "North" and CPName "N1" starts its entry with
                    // "Project Name: North/N1".
                    log += "Project Name: " + project.Name + "/" + project.CPName + "\r\n";
                    // result is read without a null check, so a run that completes without error
                    // or cancel is expected to supply a result.
                    log += "Result: " + (result.Success ? "Post-Process Success" : "Post-Process Failure") + "\r\n";
                    log += result.Log + "\r\n";
                    log += result.NumVertexProcessed + " verticies processed.\r\n";

                    // Stored before any merge decision, so a declined or failed merge still leaves
                    // the project marked post-processed with its result.
                    controller.SetPostProcessed(result);

                    // A failed post-process is still stored on the project but is never merged,
                    // and no per-project log file is written.
                    if (!result.Success)
                    {
                        allSucceeded = false;
                    }
                    else if (_promptBeforeMergeCheckBox.Checked && !ContinueWithPostProcessing(result.Message + "\nWould you like to merge this data?\n", result.Log))
                    {
                        // Declining at the log prompt skips the merge and the per-project log
                        // file, and the batch goes on with the next project.
                        log += "Merge canceled by user.\r\n";
                    }
                    else
                    {
                        // A second confirmation appears only when some vertices are out of
                        // tolerance. Declining skips the merge and the per-project log file.
                        if (_promptBeforeMergeCheckBox.Checked && result.NumVertexOutOfTolerance > 0
                            && MessageBox.Show("Warning, some verticies are out of tolerance, are you sure you want to proceeed?",
                                MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            log += "Merge canceled by user.\r\n";
                            // continue still runs the finally block, so this project's text still
                            // goes into the combined log.
                            continue;
                        }

                        // The same post-process merge call as in the manual import handler.
                        TransferDefMergeResult mergeResult = _transferDef.MergeProject.Invoke(new TransferDefMergeArguments
                        {
                            Project = project,
                            IsPostProcessMerge = true,
                            ConstantMergeValues = null
                        });

                        // The merge log is framed by star lines, so it is set apart inside the
                        // project's entry.
                        log += "\r\n*********************************\r\n";
                        log += "\r\n\nMerging data to master database:\r\n";
                        log += mergeResult.Log;
                        log += "\r\n*********************************\r\n";

                        if (!mergeResult.Success)
                        {
                            // On merge failure the error records go to a fixed file name in the
                            // project's post-processing directory, replacing any earlier one.
                            string errorFile = controller.GetDirectory(GeoDbProjectDirectory.PostProcess) + "ERROR_DATA.xml";
                            File.WriteAllText(errorFile, mergeResult.ErrorDataXml, Encoding.UTF8);
                            // Records the merge message and where the error data was written.
                            log += "Errors during merge:\r\n";
                            log += mergeResult.Message;
                            log += "Error data written to " + errorFile + "\r\n";
                            allSucceeded = false;
                        }
                        else
                        {
                            // Written only when the merge succeeds.
                            log += mergeResult.NumRecordsMerged + " records merged.";
                        }

                        // Failure to write the per-project log is ignored. The text still reaches
                        // the combined log shown at the end.
                        try
                        {
                            // The path is joined by plain concatenation, as for ERROR_DATA.xml, so
                            // it relies on GetDirectory returning a path that ends with a
                            // separator. Each run replaces the file.
                            File.WriteAllText(controller.GetDirectory(GeoDbProjectDirectory.PostProcess) + "PP_LOG.txt", log);
                        }
                        catch
                        {
                        }
                    }
                    progressBar.Close();
                }
                catch (Exception ex)
                {
                    // Any exception in this project's steps is recorded in its log, and the batch
                    // moves on to the next project.
                    if (progressBar != null) progressBar.Close();
                    log += "Exception post-processing: " + ExceptionFormatter.Format(ex);
                }
                finally
                {
                    // Runs for every project, so each entry in the combined log ends with the
                    // separator, including skipped or failed ones.
                    log += "\r\n\r\n*****************************************************************************\r\n\r\n";
                    // Appended even for skipped or failed projects, so the combined log has one
                    // entry per project processed.
                    fullLog += log;
                    // Brings back the form hidden at the start of this iteration.
                    Show();
                }
            }

            // One refresh after the whole batch, not one per project.
            UpdateData();

            // allSucceeded is cleared only by a failed post-process or a failed merge.
            if (MessageBox.Show(this, "Post-Processing Complete.\n" + (allSucceeded ? "" : "Some projects did not post-process successfully.\n") + "Would you like to see a log?",
                MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                // Shows the combined text of every project reached in the loop.
                TextDisplayForm.Show("Post-Processing Log", fullLog);
            }
        }

        #endregion

        #endregion // ProjectTab

        #region DeviceTab
        #region DeviceUpdate
        /// <summary>
        /// Also called by UpdateData with null arguments after the device list is rebuilt.
        /// </summary>
        private void _deviceListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove and configure depend on the selection. The first row can never be removed.
            switch (_deviceListView.SelectedItems.Count)
            {
                case 0:
                    _removeDeviceButton.Enabled = false;
                    _configurationButton.Enabled = false;
                    break;

                case 1:
                    // Index 0 is the first row UpdateData added, which this form never offers for
                    // removal.
                    _removeDeviceButton.Enabled = !_deviceListView.SelectedIndices.Contains(0);

                    // Tag always holds a Device, either the listed one or the attached RAPI
                    // device, as set in UpdateData.
                    Device device = (Device)_deviceListView.SelectedItems[0].Tag;
                    // Configuration needs the device to be reachable right now.
                    _configurationButton.Enabled = device.IsCurrentlyAccessible;
                    break;

                default:
                    // Several devices can be removed together unless row 0 is among them;
                    // configuration needs exactly one.
                    _removeDeviceButton.Enabled = !_deviceListView.SelectedIndices.Contains(0);
                    _configurationButton.Enabled = false;
                    break;
            }
        }
        #endregion // Update

        #region DeviceRemove
        private void _removeDeviceButton_Click(object sender, EventArgs e)
        {
            // Declining leaves every device in place.
            if (MessageBox.Show(this, "Are you sure you want to remove the selected device(s)?", MESSAGE_BOX_TITLE,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                return;

            // Tag holds either the listed Device or the attached RAPI device, as set in
            // UpdateData.
            foreach (ListViewItem item in _deviceListView.SelectedItems)
            {
                ((Device)item.Tag).Delete();
            }
            // The refresh rebuilds the list and recomputes the button states.
            UpdateData();
        }
        #endregion // DeviceRemove

        #region DeviceConfiguration
        private void _configurationButton_Click(object sender, EventArgs e)
        {
            // The button is enabled only for exactly one selected device; this check repeats that
            // rule.
            if (_deviceListView.SelectedItems.Count != 1) return;
            // UpdateData is passed in so the configurator can refresh this list. TopMost keeps it
            // above this window.
            new DeviceConfigurator((Device)_deviceListView.SelectedItems[0].Tag, true, UpdateData)
            {
                // Shown modally, with this form as owner.
                TopMost = true
            }.ShowDialog(this);
        }
        #endregion // DeviceConfiguration
        #endregion DeviceTab

        #region MenuStrip

        #region MenuStrip

        #region View Merge Log

        /// <summary>
        /// Enabled only when the single selected project has a merge log, so MergeResult is present
        /// here.
        /// </summary>
        private void _viewMergeLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The count check runs before UIRunFunction, so a wrong selection returns without
            // entering the wrapper.
            if (_projectsView.SelectedRows.Count != 1) return;

            UIRunFunction(delegate
            {
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;
                // Shown non-modally, so several log windows can be open at the same time.
                TextDisplayForm form = new TextDisplayForm("Project Merge Log", project.MergeResult.Log);
                form.Show();
            });
        }
        #endregion // View Merge Log

        #region View Processing Log
        private void _viewPostProcessingLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_projectsView.SelectedRows.Count != 1) return;

            UIRunFunction(delegate
            {
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;
                // Relies on the PostProcessingResult log being present, which the menu item's
                // enabled state checks.
                TextDisplayForm form = new TextDisplayForm("Project Post-Processing Log", project.PostProcessingResult.Log);
                form.Show();
            });
        }
        #endregion // View Processing Log

        #region View Post-Processing Merge Log

        private void _viewPostProcessingMergeLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_projectsView.SelectedRows.Count != 1) return;

            UIRunFunction(delegate
            {
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;
                // Relies on the post-processing merge log being present, which the menu item's
                // enabled state checks.
                TextDisplayForm form = new TextDisplayForm("Project Post-Processing Log", project.PostProcessingResult.MergeResult.Log);
                form.Show();
            });
        }
        #endregion

        #region View Merge Error Xml
        private void _viewMergeErrorXmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_projectsView.SelectedRows.Count != 1) return;

            UIRunFunction(delegate
            {
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;

                // The XML is written to a temporary folder and opened with the default program for
                // .xml. The folder is cleaned up when that process exits. When Start returns no
                // process, no cleanup is hooked.
                TempDir tdir = new TempDir();
                // Written without an explicit encoding, so File.WriteAllText uses UTF-8 without a
                // byte-order mark.
                File.WriteAllText(tdir + "errordata.xml", project.MergeResult.ErrorDataXml);
                // Opens the file with whatever program the system uses for .xml. Start can return
                // null, so pr is tested before use.
                System.Diagnostics.Process pr = System.Diagnostics.Process.Start(tdir + "errordata.xml");
                if (pr != null)
                    pr.Exited += (s, ex) => { tdir.CleanUp(); };
            });
        }
        #endregion

        #region View Post-Process Merge Error Xml
        private void _viewPostProcessMergeErrorXmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_projectsView.SelectedRows.Count != 1) return;

            UIRunFunction(delegate
            {
                ProjectModel project = (ProjectModel)_projectsView.SelectedRows[0].DataBoundItem;

                TempDir tdir = new TempDir();
                // Same temporary-file steps as the merge error view, using the merge error data of
                // the post-processing result instead.
                File.WriteAllText(tdir + "errordata.xml", project.PostProcessingResult.MergeResult.ErrorDataXml);
                System.Diagnostics.Process pr = System.Diagnostics.Process.Start(tdir + "errordata.xml");
                if (pr != null)
                    pr.Exited += (s, ex) => { tdir.CleanUp(); };
            });
        }
        #endregion


        private void _visibleToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Settings, size, maximised state, visible columns and column order are saved for the next
        /// opening.
        /// </summary>
        private void DeviceProjectStatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved on every close, whether or not they changed.
            _postProcessingSettings.Save();
            // RestoreBounds is used when the window is not in its normal state, so the stored size
            // is the normal size rather than the maximised one.
            UiState.SaveStateItem(this, "Size", UiState.ToString((this.WindowState == FormWindowState.Normal) ? this.Size : this.RestoreBounds.Size));
            // bool.ToString writes "True" or "False", which bool.Parse in the constructor reads
            // back.
            UiState.SaveStateItem(this, "Maximized", (this.WindowState == FormWindowState.Maximized).ToString());

            var colOrder = "";
            var headerNameOrderList = "";

            // Walks the Columns collection, so the visible list follows creation order; display
            // order is kept only in the second string.
            foreach (DataGridViewColumn column in _projectsView.Columns)
            {
                if (column.Visible)
                {
                    // Only visible columns are listed. If none are visible, the empty string makes
                    // the next opening fall back to the defaults.
                    colOrder += column.Name + ",";
                }
                // Every column is recorded as "Name-DisplayIndex,", with a trailing comma that the
                // constructor's parser skips.
                headerNameOrderList += column.Name + "-" + column.DisplayIndex + ",";
                
            }
            // Example: "DisplayName,Comment," becomes "DisplayName,Comment"; with nothing visible
            // it stays empty.
            colOrder = colOrder.TrimEnd(',');
            UiState.SaveStateItem(this, "VisibleProjectColumns", colOrder);
            // Example: two columns give "DisplayName-0,Comment-1,", which the constructor reads
            // back.
            UiState.SaveStateItem(this, "ProjectColumnOrder", headerNameOrderList);
        }

        private void _postProcessingPropertiesButton_Click(object sender, EventArgs e)
        {
            // A new properties dialog each time; nothing from an earlier opening is kept.
            frmProperties _properties = new frmProperties();
            // Used to give the properties dialog the base station settings it edits.
            SSFPostProcessing baseStationReader = new SSFPostProcessing();

            // The dialog starts from the form's current settings.
            _properties.Initalize(_postProcessingSettings, baseStationReader);
            // Any result other than Cancel counts as accept. Both the post-processing settings and
            // the base station settings are then saved.
            if (_properties.ShowDialog() != DialogResult.Cancel)
            {
                // The form keeps the dialog's settings, which later Save calls use.
                _postProcessingSettings = _properties.GetSettings();
                _postProcessingSettings.Save();
                baseStationReader.BaseStationSettings.Save();
            }
            else // changes were canceled, removed changes to base data manager
            {
                // On cancel the base station settings are reloaded from storage, keeping the
                // existing provider manager. This discards edits made in the dialog.
                var mgr = baseStationReader.BaseStationSettings.BaseStations.BaseProviderManager; // save manager
                // The reloaded settings are built around the existing provider manager captured on
                // the line above.
                baseStationReader.BaseStationSettings = GARRALIA.PostProcessing.Automation.BaseStationSettings.Load(mgr);  // reload
            }
        }

        private void _automaticCleanupButton_Click(object sender, EventArgs e)
        {
            AutomaticProjectCleanupForm _prompt = new AutomaticProjectCleanupForm();
            // Modal; the grid is not refreshed afterwards.
            _prompt.ShowDialog();
        }
        #endregion // MenuStrip

        #region RPC MenuStrip
        private void _exportProjectToRPCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
            {
                SaveFileDialog fileDlg = new SaveFileDialog();
                // The last folder used for an RPC export, saved only after a file is chosen.
                fileDlg.InitialDirectory = UiState.GetStateItem(this, "ExportRpcInitialDir");
                // The filter label uses the configured OEM short name.
                fileDlg.Filter = Configuration.OEM.ShortName + " RPC (*.crpc)|*.crpc";
                fileDlg.ValidateNames = true;
                // No overwrite prompt is shown. The chosen path is handed straight to the
                // container.
                fileDlg.OverwritePrompt = false;
 
                // Only Cancel stops here; any other result goes on to the export.
                if (fileDlg.ShowDialog() == DialogResult.Cancel) return;
                UiState.SaveStateItem(this, "ExportRpcInitialDir", Path.GetDirectoryName(fileDlg.FileName));

                // One container for the chosen path, filled with each selected project in turn.
                RemoteProjectContainer rppContainer = new RemoteProjectContainer(fileDlg.FileName);
                foreach (DataGridViewRow row in _projectsView.SelectedRows)
                {
                    ProjectModel project = (ProjectModel)row.DataBoundItem;
                    rppContainer.CopyProjectFromCache.Invoke(project);
                }
                // Shown even when no rows are selected and nothing was copied.
                MessageBox.Show("Export complete.");
            });
        }
        #endregion RPC MenuStrip

        #region TPC MenuStrip
        /// <summary>
        /// Copies every selected project from the cache to the local PC device.
        /// </summary>
        private void _exportReturnedProjectToTPCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(delegate
                {
                    foreach (DataGridViewRow row in _projectsView.SelectedRows)
                    {
                        ProjectModel project = (ProjectModel)row.DataBoundItem;
                        // Copies through the PC device's shared instance, one project per selected
                        // row.
                        PCDevice.Instance.CopyProjectFromCache.Invoke(project);
                    }
                    MessageBox.Show("Export complete.");
                }
            );
        }
        #endregion TPC MenuStrip

        #region Cache Information

        /// <summary>
        /// Opens the folder holding each selected project's definition file, one window per
        /// project.
        /// </summary>
        private void _showProjectCacheOnDiskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UIRunFunction(() =>
            {
                foreach (DataGridViewRow row in _projectsView.SelectedRows)
                {
                    ProjectModel project = (ProjectModel)row.DataBoundItem;

                    // One folder window per selected project, opened from the folder that holds
                    // the project definition path.
                    System.Diagnostics.Process.Start(Path.GetDirectoryName(new ProjectController(project).ProjectDefinitionPath));
                }
            });
        }

        #endregion

        #endregion MenuStrip

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the disposing path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removing the handler keeps the static device-event list from calling UpdateData on a
            // disposed form.
            if (disposing) RapiHook.RapiDeviceStatusChangedEvents.Remove(UpdateData);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, the designer wires the refresh: each filter radio button and the tab
        /// change call UpdateData. A radio button change raises CheckedChanged on both the old and
        /// the new button, so changing a filter refreshes twice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceProjectStatusForm));
            this._projectMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._viewMergeLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewMergeErrorXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._viewPostProcessingLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewPostProcessingMergeLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewPostProcessMergeErrorXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._visibleColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._exportProjectToRPCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._exportReturnedProjectToTPCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._showProjectCacheOnDiskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._closeButton = new System.Windows.Forms.Button();
            this._deviceTabPage = new System.Windows.Forms.TabPage();
            this._configurationButton = new System.Windows.Forms.Button();
            this._removeDeviceButton = new System.Windows.Forms.Button();
            this._deviceListView = new System.Windows.Forms.ListView();
            this._deviceIDColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._deviceNameColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this._deviceTypeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._hasValidLicenseColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._isAccessibleColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._projectTabPage = new System.Windows.Forms.TabPage();
            this._projectsView = new System.Windows.Forms.DataGridView();
            this._automaticCleanupButton = new System.Windows.Forms.Button();
            this._processingStatusLabel = new System.Windows.Forms.Label();
            this._completedProjectsRadioButton = new System.Windows.Forms.RadioButton();
            this._automaticPostProcessingGroupBox = new System.Windows.Forms.GroupBox();
            this._promptBeforeMergeCheckBox = new System.Windows.Forms.CheckBox();
            this._postProcessingPropertiesButton = new System.Windows.Forms.Button();
            this._autoSelectBaseStationsCheckBox = new System.Windows.Forms.CheckBox();
            this._automaticPostProcessButton = new System.Windows.Forms.Button();
            this._manualPostProcessingGroupBox = new System.Windows.Forms.GroupBox();
            this._importPPCorrectedDataButton = new System.Windows.Forms.Button();
            this._exportSSFButton = new System.Windows.Forms.Button();
            this._unPostProcessedProjectsRadioButton = new System.Windows.Forms.RadioButton();
            this._unMergedProjectsRadioButton = new System.Windows.Forms.RadioButton();
            this._allProjectsRadioButton = new System.Windows.Forms.RadioButton();
            this._deleteProjectButton = new System.Windows.Forms.Button();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._projectMenuStrip.SuspendLayout();
            this._deviceTabPage.SuspendLayout();
            this._projectTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._projectsView)).BeginInit();
            this._automaticPostProcessingGroupBox.SuspendLayout();
            this._manualPostProcessingGroupBox.SuspendLayout();
            this._tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // _projectMenuStrip
            // 
            this._projectMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._viewMergeLogToolStripMenuItem,
            this._viewMergeErrorXmlToolStripMenuItem,
            this.toolStripSeparator1,
            this._viewPostProcessingLogToolStripMenuItem,
            this._viewPostProcessingMergeLogToolStripMenuItem,
            this._viewPostProcessMergeErrorXmlToolStripMenuItem,
            this._visibleColumnsToolStripMenuItem,
            this.toolStripSeparator2,
            this._exportProjectToRPCToolStripMenuItem,
            this._exportReturnedProjectToTPCToolStripMenuItem,
            this._showProjectCacheOnDiskToolStripMenuItem});
            this._projectMenuStrip.Name = "_projectMenuStrip";
            this._projectMenuStrip.Size = new System.Drawing.Size(330, 214);
            // 
            // _viewMergeLogToolStripMenuItem
            // 
            this._viewMergeLogToolStripMenuItem.Name = "_viewMergeLogToolStripMenuItem";
            this._viewMergeLogToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._viewMergeLogToolStripMenuItem.Text = "View Merge Log";
            this._viewMergeLogToolStripMenuItem.Click += new System.EventHandler(this._viewMergeLogToolStripMenuItem_Click);
            // 
            // _viewMergeErrorXmlToolStripMenuItem
            // 
            this._viewMergeErrorXmlToolStripMenuItem.Name = "_viewMergeErrorXmlToolStripMenuItem";
            this._viewMergeErrorXmlToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._viewMergeErrorXmlToolStripMenuItem.Text = "View Merge Error Xml";
            this._viewMergeErrorXmlToolStripMenuItem.Click += new System.EventHandler(this._viewMergeErrorXmlToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(326, 6);
            // 
            // _viewPostProcessingLogToolStripMenuItem
            // 
            this._viewPostProcessingLogToolStripMenuItem.Name = "_viewPostProcessingLogToolStripMenuItem";
            this._viewPostProcessingLogToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._viewPostProcessingLogToolStripMenuItem.Text = "View Post-Processing Log";
            this._viewPostProcessingLogToolStripMenuItem.Click += new System.EventHandler(this._viewPostProcessingLogToolStripMenuItem_Click);
            // 
            // _viewPostProcessingMergeLogToolStripMenuItem
            // 
            this._viewPostProcessingMergeLogToolStripMenuItem.Name = "_viewPostProcessingMergeLogToolStripMenuItem";
            this._viewPostProcessingMergeLogToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._viewPostProcessingMergeLogToolStripMenuItem.Text = "View Post-Processing Merge Log";
            this._viewPostProcessingMergeLogToolStripMenuItem.Click += new System.EventHandler(this._viewPostProcessingMergeLogToolStripMenuItem_Click);
            // 
            // _viewPostProcessMergeErrorXmlToolStripMenuItem
            // 
            this._viewPostProcessMergeErrorXmlToolStripMenuItem.Name = "_viewPostProcessMergeErrorXmlToolStripMenuItem";
            this._viewPostProcessMergeErrorXmlToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._viewPostProcessMergeErrorXmlToolStripMenuItem.Text = "View Post-Process Merge Error Xml";
            this._viewPostProcessMergeErrorXmlToolStripMenuItem.Click += new System.EventHandler(this._viewPostProcessMergeErrorXmlToolStripMenuItem_Click);
            // 
            // _visibleColumnsToolStripMenuItem
            // 
            this._visibleColumnsToolStripMenuItem.Name = "_visibleColumnsToolStripMenuItem";
            this._visibleColumnsToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._visibleColumnsToolStripMenuItem.Text = "Visible Columns";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(326, 6);
            // 
            // _exportProjectToRPCToolStripMenuItem
            // 
            this._exportProjectToRPCToolStripMenuItem.Name = "_exportProjectToRPCToolStripMenuItem";
            this._exportProjectToRPCToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._exportProjectToRPCToolStripMenuItem.Text = "Export Project to RPC";
            this._exportProjectToRPCToolStripMenuItem.Click += new System.EventHandler(this._exportProjectToRPCToolStripMenuItem_Click);
            // 
            // _exportReturnedProjectToTPCToolStripMenuItem
            // 
            this._exportReturnedProjectToTPCToolStripMenuItem.Name = "_exportReturnedProjectToTPCToolStripMenuItem";
            this._exportReturnedProjectToTPCToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._exportReturnedProjectToTPCToolStripMenuItem.Text = "Export Returned / Post-Processed Project to TPC";
            this._exportReturnedProjectToTPCToolStripMenuItem.Click += new System.EventHandler(this._exportReturnedProjectToTPCToolStripMenuItem_Click);
            // 
            // _showProjectCacheOnDiskToolStripMenuItem
            // 
            this._showProjectCacheOnDiskToolStripMenuItem.Name = "_showProjectCacheOnDiskToolStripMenuItem";
            this._showProjectCacheOnDiskToolStripMenuItem.Size = new System.Drawing.Size(329, 22);
            this._showProjectCacheOnDiskToolStripMenuItem.Text = "Show Project Cache on Disk";
            this._showProjectCacheOnDiskToolStripMenuItem.Click += new System.EventHandler(this._showProjectCacheOnDiskToolStripMenuItem_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Location = new System.Drawing.Point(880, 440);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 4;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _deviceTabPage
            // 
            this._deviceTabPage.Controls.Add(this._configurationButton);
            this._deviceTabPage.Controls.Add(this._removeDeviceButton);
            this._deviceTabPage.Controls.Add(this._deviceListView);
            this._deviceTabPage.Location = new System.Drawing.Point(4, 22);
            this._deviceTabPage.Name = "_deviceTabPage";
            this._deviceTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._deviceTabPage.Size = new System.Drawing.Size(935, 400);
            this._deviceTabPage.TabIndex = 1;
            this._deviceTabPage.Text = "Devices";
            this._deviceTabPage.UseVisualStyleBackColor = true;
            // 
            // _configurationButton
            // 
            this._configurationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._configurationButton.Location = new System.Drawing.Point(773, 371);
            this._configurationButton.Name = "_configurationButton";
            this._configurationButton.Size = new System.Drawing.Size(156, 23);
            this._configurationButton.TabIndex = 2;
            this._configurationButton.Text = "Configuration";
            this._configurationButton.UseVisualStyleBackColor = true;
            this._configurationButton.Click += new System.EventHandler(this._configurationButton_Click);
            // 
            // _removeDeviceButton
            // 
            this._removeDeviceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._removeDeviceButton.Location = new System.Drawing.Point(773, 342);
            this._removeDeviceButton.Name = "_removeDeviceButton";
            this._removeDeviceButton.Size = new System.Drawing.Size(156, 23);
            this._removeDeviceButton.TabIndex = 1;
            this._removeDeviceButton.Text = "Remove";
            this._removeDeviceButton.UseVisualStyleBackColor = true;
            this._removeDeviceButton.Click += new System.EventHandler(this._removeDeviceButton_Click);
            // 
            // _deviceListView
            // 
            this._deviceListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._deviceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._deviceIDColumnHeader,
            this._deviceNameColumnHeader1,
            this._deviceTypeColumnHeader,
            this._hasValidLicenseColumnHeader,
            this._isAccessibleColumnHeader});
            this._deviceListView.FullRowSelect = true;
            this._deviceListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._deviceListView.HideSelection = false;
            this._deviceListView.Location = new System.Drawing.Point(6, 6);
            this._deviceListView.Name = "_deviceListView";
            this._deviceListView.Size = new System.Drawing.Size(761, 388);
            this._deviceListView.TabIndex = 0;
            this._deviceListView.UseCompatibleStateImageBehavior = false;
            this._deviceListView.View = System.Windows.Forms.View.Details;
            this._deviceListView.SelectedIndexChanged += new System.EventHandler(this._deviceListView_SelectedIndexChanged);
            // 
            // _deviceIDColumnHeader
            // 
            this._deviceIDColumnHeader.Text = "Device ID";
            this._deviceIDColumnHeader.Width = 0;
            // 
            // _deviceNameColumnHeader1
            // 
            this._deviceNameColumnHeader1.Text = "Device Name";
            this._deviceNameColumnHeader1.Width = 166;
            // 
            // _deviceTypeColumnHeader
            // 
            this._deviceTypeColumnHeader.Text = "Device Type";
            this._deviceTypeColumnHeader.Width = 135;
            // 
            // _hasValidLicenseColumnHeader
            // 
            this._hasValidLicenseColumnHeader.Text = "License Checked Out";
            this._hasValidLicenseColumnHeader.Width = 129;
            // 
            // _isAccessibleColumnHeader
            // 
            this._isAccessibleColumnHeader.Text = "Is Accessible";
            this._isAccessibleColumnHeader.Width = 147;
            // 
            // _projectTabPage
            // 
            this._projectTabPage.Controls.Add(this._projectsView);
            this._projectTabPage.Controls.Add(this._automaticCleanupButton);
            this._projectTabPage.Controls.Add(this._processingStatusLabel);
            this._projectTabPage.Controls.Add(this._completedProjectsRadioButton);
            this._projectTabPage.Controls.Add(this._automaticPostProcessingGroupBox);
            this._projectTabPage.Controls.Add(this._manualPostProcessingGroupBox);
            this._projectTabPage.Controls.Add(this._unPostProcessedProjectsRadioButton);
            this._projectTabPage.Controls.Add(this._unMergedProjectsRadioButton);
            this._projectTabPage.Controls.Add(this._allProjectsRadioButton);
            this._projectTabPage.Controls.Add(this._deleteProjectButton);
            this._projectTabPage.Location = new System.Drawing.Point(4, 22);
            this._projectTabPage.Name = "_projectTabPage";
            this._projectTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._projectTabPage.Size = new System.Drawing.Size(935, 400);
            this._projectTabPage.TabIndex = 0;
            this._projectTabPage.Text = "Projects";
            this._projectTabPage.UseVisualStyleBackColor = true;
            // 
            // _projectsView
            // 
            this._projectsView.AllowUserToAddRows = false;
            this._projectsView.AllowUserToDeleteRows = false;
            this._projectsView.AllowUserToOrderColumns = true;
            this._projectsView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._projectsView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this._projectsView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._projectsView.ContextMenuStrip = this._projectMenuStrip;
            this._projectsView.Location = new System.Drawing.Point(6, 29);
            this._projectsView.Name = "_projectsView";
            this._projectsView.ReadOnly = true;
            this._projectsView.RowHeadersVisible = false;
            this._projectsView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._projectsView.Size = new System.Drawing.Size(923, 280);
            this._projectsView.TabIndex = 12;
            this._projectsView.SelectionChanged += new System.EventHandler(this._projectsView_SelectionChanged);
            // 
            // _automaticCleanupButton
            // 
            this._automaticCleanupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._automaticCleanupButton.Location = new System.Drawing.Point(816, 344);
            this._automaticCleanupButton.Name = "_automaticCleanupButton";
            this._automaticCleanupButton.Size = new System.Drawing.Size(113, 39);
            this._automaticCleanupButton.TabIndex = 11;
            this._automaticCleanupButton.Text = "Run Automatic Project Cleanup";
            this._automaticCleanupButton.UseVisualStyleBackColor = true;
            this._automaticCleanupButton.Click += new System.EventHandler(this._automaticCleanupButton_Click);
            // 
            // _processingStatusLabel
            // 
            this._processingStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._processingStatusLabel.AutoSize = true;
            this._processingStatusLabel.Location = new System.Drawing.Point(797, 8);
            this._processingStatusLabel.Name = "_processingStatusLabel";
            this._processingStatusLabel.Size = new System.Drawing.Size(132, 13);
            this._processingStatusLabel.TabIndex = 6;
            this._processingStatusLabel.Text = "Processing: Local Projects";
            this._processingStatusLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _completedProjectsRadioButton
            // 
            this._completedProjectsRadioButton.AutoSize = true;
            this._completedProjectsRadioButton.Location = new System.Drawing.Point(401, 6);
            this._completedProjectsRadioButton.Name = "_completedProjectsRadioButton";
            this._completedProjectsRadioButton.Size = new System.Drawing.Size(116, 17);
            this._completedProjectsRadioButton.TabIndex = 10;
            this._completedProjectsRadioButton.TabStop = true;
            this._completedProjectsRadioButton.Text = "Completed Projects";
            this._completedProjectsRadioButton.UseVisualStyleBackColor = true;
            this._completedProjectsRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
            // 
            // _automaticPostProcessingGroupBox
            // 
            this._automaticPostProcessingGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._automaticPostProcessingGroupBox.Controls.Add(this._promptBeforeMergeCheckBox);
            this._automaticPostProcessingGroupBox.Controls.Add(this._postProcessingPropertiesButton);
            this._automaticPostProcessingGroupBox.Controls.Add(this._autoSelectBaseStationsCheckBox);
            this._automaticPostProcessingGroupBox.Controls.Add(this._automaticPostProcessButton);
            this._automaticPostProcessingGroupBox.Location = new System.Drawing.Point(179, 315);
            this._automaticPostProcessingGroupBox.Name = "_automaticPostProcessingGroupBox";
            this._automaticPostProcessingGroupBox.Size = new System.Drawing.Size(437, 79);
            this._automaticPostProcessingGroupBox.TabIndex = 9;
            this._automaticPostProcessingGroupBox.TabStop = false;
            this._automaticPostProcessingGroupBox.Text = "Automatic Post-Processing";
            // 
            // _promptBeforeMergeCheckBox
            // 
            this._promptBeforeMergeCheckBox.AutoSize = true;
            this._promptBeforeMergeCheckBox.Checked = true;
            this._promptBeforeMergeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._promptBeforeMergeCheckBox.Location = new System.Drawing.Point(176, 42);
            this._promptBeforeMergeCheckBox.Name = "_promptBeforeMergeCheckBox";
            this._promptBeforeMergeCheckBox.Size = new System.Drawing.Size(237, 17);
            this._promptBeforeMergeCheckBox.TabIndex = 12;
            this._promptBeforeMergeCheckBox.Text = "Prompt Before Merging Post-Processed Data";
            this._promptBeforeMergeCheckBox.UseVisualStyleBackColor = true;
            // 
            // _postProcessingPropertiesButton
            // 
            this._postProcessingPropertiesButton.Location = new System.Drawing.Point(6, 46);
            this._postProcessingPropertiesButton.Name = "_postProcessingPropertiesButton";
            this._postProcessingPropertiesButton.Size = new System.Drawing.Size(164, 23);
            this._postProcessingPropertiesButton.TabIndex = 11;
            this._postProcessingPropertiesButton.Text = "Properties";
            this._postProcessingPropertiesButton.UseVisualStyleBackColor = true;
            this._postProcessingPropertiesButton.Click += new System.EventHandler(this._postProcessingPropertiesButton_Click);
            // 
            // _autoSelectBaseStationsCheckBox
            // 
            this._autoSelectBaseStationsCheckBox.AutoSize = true;
            this._autoSelectBaseStationsCheckBox.Checked = true;
            this._autoSelectBaseStationsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._autoSelectBaseStationsCheckBox.Location = new System.Drawing.Point(176, 19);
            this._autoSelectBaseStationsCheckBox.Name = "_autoSelectBaseStationsCheckBox";
            this._autoSelectBaseStationsCheckBox.Size = new System.Drawing.Size(174, 17);
            this._autoSelectBaseStationsCheckBox.TabIndex = 10;
            this._autoSelectBaseStationsCheckBox.Text = "Automatically Select Base Data";
            this._autoSelectBaseStationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _automaticPostProcessButton
            // 
            this._automaticPostProcessButton.Location = new System.Drawing.Point(6, 16);
            this._automaticPostProcessButton.Name = "_automaticPostProcessButton";
            this._automaticPostProcessButton.Size = new System.Drawing.Size(164, 23);
            this._automaticPostProcessButton.TabIndex = 7;
            this._automaticPostProcessButton.Text = "Post-Process";
            this._automaticPostProcessButton.UseVisualStyleBackColor = true;
            this._automaticPostProcessButton.Click += new System.EventHandler(this._automaticPostProcessButton_Click);
            // 
            // _manualPostProcessingGroupBox
            // 
            this._manualPostProcessingGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._manualPostProcessingGroupBox.Controls.Add(this._importPPCorrectedDataButton);
            this._manualPostProcessingGroupBox.Controls.Add(this._exportSSFButton);
            this._manualPostProcessingGroupBox.Location = new System.Drawing.Point(6, 315);
            this._manualPostProcessingGroupBox.Name = "_manualPostProcessingGroupBox";
            this._manualPostProcessingGroupBox.Size = new System.Drawing.Size(167, 79);
            this._manualPostProcessingGroupBox.TabIndex = 8;
            this._manualPostProcessingGroupBox.TabStop = false;
            this._manualPostProcessingGroupBox.Text = "Manual Post-Processing";
            // 
            // _importPPCorrectedDataButton
            // 
            this._importPPCorrectedDataButton.Location = new System.Drawing.Point(6, 45);
            this._importPPCorrectedDataButton.Name = "_importPPCorrectedDataButton";
            this._importPPCorrectedDataButton.Size = new System.Drawing.Size(152, 23);
            this._importPPCorrectedDataButton.TabIndex = 3;
            this._importPPCorrectedDataButton.Text = "Import PP Corrected Data";
            this._importPPCorrectedDataButton.UseVisualStyleBackColor = true;
            this._importPPCorrectedDataButton.Click += new System.EventHandler(this._importPPCorrectedDataButton_Click);
            // 
            // _exportSSFButton
            // 
            this._exportSSFButton.Location = new System.Drawing.Point(6, 16);
            this._exportSSFButton.Name = "_exportSSFButton";
            this._exportSSFButton.Size = new System.Drawing.Size(152, 23);
            this._exportSSFButton.TabIndex = 2;
            this._exportSSFButton.Text = "Export PP Info";
            this._exportSSFButton.UseVisualStyleBackColor = true;
            this._exportSSFButton.Click += new System.EventHandler(this._exportSSFButton_Click);
            // 
            // _unPostProcessedProjectsRadioButton
            // 
            this._unPostProcessedProjectsRadioButton.AutoSize = true;
            this._unPostProcessedProjectsRadioButton.Location = new System.Drawing.Point(208, 6);
            this._unPostProcessedProjectsRadioButton.Name = "_unPostProcessedProjectsRadioButton";
            this._unPostProcessedProjectsRadioButton.Size = new System.Drawing.Size(185, 17);
            this._unPostProcessedProjectsRadioButton.TabIndex = 6;
            this._unPostProcessedProjectsRadioButton.Text = "Projects Needing Post-Processing";
            this._unPostProcessedProjectsRadioButton.UseVisualStyleBackColor = true;
            this._unPostProcessedProjectsRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
            // 
            // _unMergedProjectsRadioButton
            // 
            this._unMergedProjectsRadioButton.AutoSize = true;
            this._unMergedProjectsRadioButton.Location = new System.Drawing.Point(87, 6);
            this._unMergedProjectsRadioButton.Name = "_unMergedProjectsRadioButton";
            this._unMergedProjectsRadioButton.Size = new System.Drawing.Size(115, 17);
            this._unMergedProjectsRadioButton.TabIndex = 5;
            this._unMergedProjectsRadioButton.Text = "Unmerged Projects";
            this._unMergedProjectsRadioButton.UseVisualStyleBackColor = true;
            this._unMergedProjectsRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
            // 
            // _allProjectsRadioButton
            // 
            this._allProjectsRadioButton.AutoSize = true;
            this._allProjectsRadioButton.Checked = true;
            this._allProjectsRadioButton.Location = new System.Drawing.Point(6, 6);
            this._allProjectsRadioButton.Name = "_allProjectsRadioButton";
            this._allProjectsRadioButton.Size = new System.Drawing.Size(77, 17);
            this._allProjectsRadioButton.TabIndex = 4;
            this._allProjectsRadioButton.TabStop = true;
            this._allProjectsRadioButton.Text = "All Projects";
            this._allProjectsRadioButton.UseVisualStyleBackColor = true;
            this._allProjectsRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
            // 
            // _deleteProjectButton
            // 
            this._deleteProjectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._deleteProjectButton.Location = new System.Drawing.Point(816, 315);
            this._deleteProjectButton.Name = "_deleteProjectButton";
            this._deleteProjectButton.Size = new System.Drawing.Size(113, 23);
            this._deleteProjectButton.TabIndex = 1;
            this._deleteProjectButton.Text = "Delete";
            this._deleteProjectButton.UseVisualStyleBackColor = true;
            this._deleteProjectButton.Click += new System.EventHandler(this._deleteProjectButton_Click);
            // 
            // _tabControl
            // 
            this._tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tabControl.Controls.Add(this._projectTabPage);
            this._tabControl.Controls.Add(this._deviceTabPage);
            this._tabControl.Location = new System.Drawing.Point(12, 12);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(943, 426);
            this._tabControl.TabIndex = 5;
            this._tabControl.SelectedIndexChanged += new System.EventHandler(this.UpdateData);
            // 
            // DeviceProjectStatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._closeButton;
            this.ClientSize = new System.Drawing.Size(967, 469);
            this.Controls.Add(this._tabControl);
            this.Controls.Add(this._closeButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(983, 505);
            this.Name = "DeviceProjectStatusForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Project / Device Status";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DeviceProjectStatusForm_FormClosing);
            this._projectMenuStrip.ResumeLayout(false);
            this._deviceTabPage.ResumeLayout(false);
            this._projectTabPage.ResumeLayout(false);
            this._projectTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._projectsView)).EndInit();
            this._automaticPostProcessingGroupBox.ResumeLayout(false);
            this._automaticPostProcessingGroupBox.PerformLayout();
            this._manualPostProcessingGroupBox.ResumeLayout(false);
            this._tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.ContextMenuStrip _projectMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _viewMergeLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewPostProcessingLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewPostProcessingMergeLogToolStripMenuItem;
        private System.Windows.Forms.TabPage _deviceTabPage;
        private System.Windows.Forms.Button _configurationButton;
        private System.Windows.Forms.Button _removeDeviceButton;
        /// <summary>
        /// Five columns are declared, while UpdateData supplies four subitems per row.
        /// </summary>
        private System.Windows.Forms.ListView _deviceListView;
        /// <summary>
        /// A width of 0 keeps the ID column out of sight while it still holds each row's first
        /// subitem.
        /// </summary>
        private System.Windows.Forms.ColumnHeader _deviceIDColumnHeader;
        private System.Windows.Forms.ColumnHeader _deviceNameColumnHeader1;
        private System.Windows.Forms.ColumnHeader _deviceTypeColumnHeader;
        private System.Windows.Forms.ColumnHeader _hasValidLicenseColumnHeader;
        private System.Windows.Forms.ColumnHeader _isAccessibleColumnHeader;
        private System.Windows.Forms.TabPage _projectTabPage;
        private System.Windows.Forms.Label _processingStatusLabel;
        private System.Windows.Forms.RadioButton _completedProjectsRadioButton;
        private System.Windows.Forms.GroupBox _automaticPostProcessingGroupBox;
        /// <summary>
        /// Checked by default, so the manual base data choice is skipped unless the user unchecks
        /// it.
        /// </summary>
        private System.Windows.Forms.CheckBox _autoSelectBaseStationsCheckBox;
        private System.Windows.Forms.Button _automaticPostProcessButton;
        private System.Windows.Forms.GroupBox _manualPostProcessingGroupBox;
        private System.Windows.Forms.Button _importPPCorrectedDataButton;
        private System.Windows.Forms.Button _exportSSFButton;
        private System.Windows.Forms.RadioButton _unPostProcessedProjectsRadioButton;
        private System.Windows.Forms.RadioButton _unMergedProjectsRadioButton;
        private System.Windows.Forms.Button _deleteProjectButton;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.ToolStripMenuItem _viewMergeErrorXmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _viewPostProcessMergeErrorXmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _visibleColumnsToolStripMenuItem;
        private System.Windows.Forms.Button _postProcessingPropertiesButton;
        /// <summary>
        /// Checked by default, so automatic post-processing asks before each merge unless the user
        /// unchecks it.
        /// </summary>
        private System.Windows.Forms.CheckBox _promptBeforeMergeCheckBox;
        private System.Windows.Forms.Button _automaticCleanupButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _exportProjectToRPCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _exportReturnedProjectToTPCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _showProjectCacheOnDiskToolStripMenuItem;
        /// <summary>
        /// Checked by default, so the first refresh shows the cache unfiltered.
        /// </summary>
        private System.Windows.Forms.RadioButton _allProjectsRadioButton;
        /// <summary>
        /// Read-only, full-row selection and user-reorderable columns; the order the user sets is
        /// saved on close.
        /// </summary>
        private System.Windows.Forms.DataGridView _projectsView;

        #endregion
    }
}
