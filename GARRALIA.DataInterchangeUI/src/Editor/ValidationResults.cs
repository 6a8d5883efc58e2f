/*
 * Shows the results of validating the editor's transfer definition in a dockable panel, with
 * toolbar buttons that filter by severity and toggle forms validation, auto-validation and async
 * mode. A request passes from ValidateTransferDef to DoValidation, either on the calling thread or
 * on a new thread. DoValidation fills _validationResults under _validationLock, and
 * RefreshDataGrid then builds a filtered copy in _displayedValidationResults. The grid's
 * DataSource is set only by the one-second timer, which reads _validationGate and the displayed
 * copy. Toggle states are saved through UiState, and ignored warnings are stored by message text
 * on the transfer definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.Util;
using WeifenLuo.WinFormsUI.Docking;
using GARRALIA.Util.Validation;
using GARRALIA.DataInterchangeUI.Properties;
using System.Threading;
using GARRALIA.DataInterchangeUI.Editor.Forms;


namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// Depends on parent for TransferDef, the Forms libraries and FindAndSelect, and reads them
    /// fresh on every validation pass and every double-click.
    /// </summary>
    public class ValidationResults : DockContentInheritableUtils
    {
        private IEditorContainer _parent;
        /// <summary>
        /// Full result of the last pass, with each forms library's result added as a child. It is
        /// null when that pass found no TransferDef, and it is read and replaced under
        /// _validationLock.
        /// </summary>
        private GARRALIA.Util.Validation.ValidationResult _validationResults;
        /// <summary>
        /// Filtered copy that the timer binds to the grid, so row indexes from grid events index
        /// into its ValidationStepResults.
        /// </summary>
        private GARRALIA.Util.Validation.ValidationResult _displayedValidationResults;
        /// <summary>
        /// Set by each request and cleared at the start of each pass. It is volatile because
        /// ValidateTransferDef can set it on one thread while a validation thread's loop reads it.
        /// </summary>
        internal volatile bool _outOfDate = true;
        internal bool _autoValidation;
        /// <summary>
        /// False while a pass runs and true after it. It starts false, so the timer shows the
        /// greyed grid and progress label until the first pass completes.
        /// </summary>
        internal volatile bool _validationGate;
        /// <summary>
        /// The last thread started in async mode, null until then. ValidateTransferDef and
        /// ValidationInProgress both decide from its ThreadState.
        /// </summary>
        internal Thread _validationThread;
        /// <summary>
        /// Guards both result fields between a validation pass, RefreshDataGrid and the timer's
        /// binding.
        /// </summary>
        internal volatile Object _validationLock = new object();
        /// <summary>
        /// True at construction, so the first DoValidation call validates even with auto-validation
        /// off. DoValidation clears it after each call, and ForceValidateTransferDef sets it again.
        /// </summary>
        private bool _force = true;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolStripButton _errorsToolStripButton;
        private System.Windows.Forms.ToolStripButton _warningsToolStripButton;
        private System.Windows.Forms.ToolStripButton _infoToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton _validateFormsButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem _ignoreWarningToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _showAllWarningsToolStripMenuItem;
        private System.Windows.Forms.DataGridViewImageColumn ImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RowCountColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Message;
        private System.Windows.Forms.DataGridViewLinkColumn OpenInViewerColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Source;
        private System.Windows.Forms.DataGridViewTextBoxColumn _propertyColumn1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolStripStatusLabel progressLabel;
        private System.Windows.Forms.ToolStripMenuItem forceValidateToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton _autoValidateButton;
        private System.Windows.Forms.ToolStripButton _asyncValidateButton;

        internal ValidationResults(IEditorContainer parent)
        {
            InitializeComponent();

            _parent = parent;

            // The designer defines every column with its own DataPropertyName. With
            // auto-generation on, binding the ValidationStepResult list would also add a column
            // for each of its public properties.
            dataGridView1.AutoGenerateColumns = false;


            _validationThread = null;

            // Defaults for missing or unparsable saved values. They match the designer's initial
            // button states, so with nothing saved the assignments below change no button.
            bool validatingForms = true;
            bool showAllWarnings = true;
            bool asyncValidate = false;

            string validatingFormsString;
            // A missing or unparsable saved value keeps the local default for this session and
            // writes a value to the stored state.
            try
            {
                validatingFormsString = UiState.GetStateItem(this, "_validateFormsButton");
                UiState.Parse(validatingFormsString, out validatingForms);
            }
            catch (Exception ex)
            {
                UiState.SaveStateItem(this, "_validateFormsButton", true.ToString());
            }

            string autoValidateString;
            try
            {
                autoValidateString = UiState.GetStateItem(this, "_autoValidateButton");
                // This saved value drives the auto-validation button.
                UiState.Parse(autoValidateString, out showAllWarnings);
            }
            catch (Exception ex)
            {
                UiState.SaveStateItem(this, "_autoValidateButton", true.ToString());
            }

            string asyncValidateString;
            try
            {
                asyncValidateString = UiState.GetStateItem(this, "_asyncValidateButton");
                UiState.Parse(asyncValidateString, out asyncValidate);
            }
            catch (Exception ex)
            {
                UiState.SaveStateItem(this, "_asyncValidateButton", false.ToString());
            }

            // An assignment that changes a button raises its handler. For forms validation, that
            // handler runs RefreshContents, and because _force is still true here, that first
            // request validates even if auto-validation is off.
            _validateFormsButton.Checked = validatingForms;
            _autoValidateButton.Checked = showAllWarnings;
            _asyncValidateButton.Checked = asyncValidate;
        }

        /// <summary>
        /// Turns auto-validation on for one run and then restores it. Setting Checked raises the
        /// button's CheckStateChanged handler, which saves the state each time. If the button was
        /// unchecked, that handler also starts a validation of its own.
        /// </summary>
        public void ForceValidateTransferDef()
        {
            bool autoValidate = _autoValidateButton.Checked;
            _autoValidateButton.Checked = true;
            // This also covers async mode. The button is restored right after the thread starts,
            // before or while DoValidation reads it, and _force still lets that run go ahead.
            _force = true;
            ValidateTransferDef();
            _autoValidateButton.Checked = autoValidate;
        }

        /// <summary>
        /// Setting this raises the button's handler when the value changes, which saves the state
        /// and runs RefreshContents.
        /// </summary>
        public bool FormsValidationEnabled
        {
            get { return _validateFormsButton.Checked; }
            set { _validateFormsButton.Checked = value; }
        }

        /// <summary>
        /// RefreshContents, the auto-validation toggle and ForceValidateTransferDef all reach
        /// DoValidation through this method.
        /// </summary>
        public void ValidateTransferDef()
        {
            // In async mode a new thread starts only when none exists or the last one has stopped.
            // If one is running, the request just marks the results out of date, and that thread's
            // loop runs once more. In any other thread state the request is dropped.
            if (_asyncValidateButton.Checked)
            {
                if (_validationThread == null || _validationThread.ThreadState.Equals(ThreadState.Stopped))
                {
                    _validationThread = new Thread(DoValidation);
                    // Validation threads run with IsBackground set to false.
                    _validationThread.IsBackground = false;
                    _validationThread.Start();
                }
                else if (_validationThread.ThreadState.Equals(ThreadState.Running))
                {
                    _outOfDate = true;
                }
            }
            else
            {
                // In sync mode DoValidation runs on the calling thread, and any existing
                // validation thread is not checked.
                DoValidation();
            }
        }

        private void InvokeValidation()
        {
            Action action = new Action(DoValidation);
            // BeginInvoke queues DoValidation on the control's UI thread and returns at once.
            this.BeginInvoke(action);
        }

        /// <summary>
        /// Runs passes until no request is pending, then clears _force. It is called directly in
        /// sync mode and as the thread's start method in async mode.
        /// </summary>
        public void DoValidation()
        {
            // Set before the auto-validation check, so a skipped request still leaves the results
            // marked out of date for the next run.
            _outOfDate = true;

            // A skipped request leaves the previous results, counts and grid binding as they were.
            if (!_autoValidateButton.Checked && !_force)
            {
                return;
            }

            // While the gate is false, the timer greys the grid and shows the progress label, and
            // double-clicks are ignored.
            UIRunFunction(delegate()
            {
                _validationGate = false;

                // Held across the whole loop, so a RefreshDataGrid call from a filter or menu
                // click waits until every pass has finished.
                lock (_validationLock)
                {
                    // Repeats while requests keep arriving during a pass. Each pass clears the
                    // flag before validating, so a request made mid-pass causes exactly one more
                    // pass.
                    while (_outOfDate)
                    {
                        _outOfDate = false;

                        // If there is no TransferDef, the results stay null and the timer unbinds
                        // the grid. The grid is not refreshed in that case.
                        _validationResults = null;

                        _errorsToolStripButton.Text = "Errors";
                        _warningsToolStripButton.Text = "Warnings";
                        _infoToolStripButton.Text = "Information";

                        if (_parent.TransferDef != null)
                        {

                            // Forms results are added to this same object below, after the
                            // displayed copy is taken. RefreshDataGrid then rebuilds the copy from
                            // the complete result.
                            _validationResults = _parent.TransferDef.Validate();

                            // The displayed list is a separate copy, so filtering rows out of it
                            // never removes anything from the full results or their counts.
                            _displayedValidationResults = new ValidationResult(_validationResults);


                            if (_validateFormsButton.Checked)
                            {
                                foreach (FormsLibraryWrapper library in _parent.Forms)
                                {
                                    try
                                    {
                                        // Each library's result is added as a child of the
                                        // definition's result. A library that throws is recorded
                                        // as a failed message against that library, and validation
                                        // of the other libraries continues.
                                        _validationResults.AddChild(library.Validate());
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.LogError("Unexpected exception validating forms library.", ex);
                                        _validationResults.AddFailedMessage("Unexpected exception when validating forms library '" + library.FormsLibrary.Name + "'.\n" + ex.ToString(), "", library);
                                    }
                                }
                            }

                            // Inside the loop, so each completed pass updates the counts and the
                            // displayed copy before any extra pass begins.
                            RefreshDataGrid();
                        }
                    }
                }

                // The next timer tick after this binds the grid to the displayed copy and
                // renumbers the rows.
                _validationGate = true;
            });

            // A forced run applies to one call only. Later calls again depend on the
            // auto-validation button.
            _force = false;
        }

        /// <summary>
        /// Shared by all three severity buttons. Toggling any of them rebuilds the displayed copy
        /// from the last results without running validation again.
        /// </summary>
        private void _infoToolStripButton_CheckStateChanged(object sender, EventArgs e)
        {
            if (_parent.TransferDef != null)
            {
                // Filter changes are not applied while a validation thread exists and has not
                // stopped.
                if (!ValidationInProgress())
                {
                    UIRunFunction(delegate()
                    {
                        RefreshDataGrid();
                    });
                }
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row indexes map into the displayed list. Until validation finishes, the grid and
            // that list may not match.
            if (!_validationGate)
            {
                return;
            }

            // A double-click on the column header reports row index -1.
            if (e.RowIndex < 0)
            {
                return;
            }

            // The grid's row order matches the displayed list because the timer binds the grid to
            // that list.
            object obj = _displayedValidationResults.ValidationStepResults[e.RowIndex].Object;
            string propertyName = _displayedValidationResults.ValidationStepResults[e.RowIndex].PropertyName;

            _parent.FindAndSelect(obj, propertyName);

            return;
        }

        /// <summary>
        /// Refreshing this panel means a new validation request, subject to the async and
        /// auto-validation rules in ValidateTransferDef.
        /// </summary>
        public override void RefreshContents()
        {
            ValidateTransferDef();
        }

        /// <summary>
        /// Forms validation changes what a pass includes, so this sends a request even when
        /// auto-validation is off. DoValidation still skips that request unless a forced run is
        /// pending.
        /// </summary>
        private void _toggleValidationButton_CheckStateChanged(object sender, EventArgs e)
        {
            _validateFormsButton.Text = "Forms Validation (" + (_validateFormsButton.Checked ? "Enabled" : "Disabled") + ")";
            UiState.SaveStateItem(this, "_validateFormsButton", _validateFormsButton.Checked.ToString());
            RefreshContents();
        }

        /// <summary>
        /// Turning auto-validation on requests a validation at once. Turning it off only updates
        /// the label and the saved state.
        /// </summary>
        private void _autoValidateButton_CheckStateChanged(object sender, EventArgs e)
        {
            _autoValidateButton.Text = "Auto-Validation (" + (_autoValidateButton.Checked ? "Enabled" : "Disabled") + ")";
            UiState.SaveStateItem(this, "_autoValidateButton", _autoValidateButton.Checked.ToString());
            if (_autoValidateButton.Checked)
            { ValidateTransferDef(); }
        }

        /// <summary>
        /// The mode is read only when ValidateTransferDef next runs, so a thread that is already
        /// running is not affected.
        /// </summary>
        private void _asyncValidateButton_CheckStateChanged(object sender, EventArgs e)
        {
            _asyncValidateButton.Text = "Async Validation (" + (_asyncValidateButton.Checked ? "Enabled" : "Disabled") + ")";
            UiState.SaveStateItem(this, "_asyncValidateButton", _asyncValidateButton.Checked.ToString());
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // With no TransferDef, the item keeps whatever Enabled state it had after the last
            // opening.
            if (_parent.TransferDef == null)
            {
                return;
            }

            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                // Ignore Warning is enabled only when every selected row is a warning. With
                // nothing selected, it is enabled.
                if (_displayedValidationResults.ValidationStepResults[row.Index].Class != ValidationStepResult.StepClass.Warning)
                {
                    _ignoreWarningToolStripMenuItem.Enabled = false;
                    return;
                }
            }

            _ignoreWarningToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// The ignore list lives on the TransferDef rather than in this panel. Later passes rebuild
        /// the display through RefreshDataGrid, so the hidden warnings stay hidden.
        /// </summary>
        private void _ignoreWarningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_parent.TransferDef == null)
            {
                return;
            }

            string warning;

            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                // Warnings are ignored by message text. Every warning with the same text is
                // hidden, and text already in the list is not added twice.
                warning = _displayedValidationResults.ValidationStepResults[row.Index].Message;

                if (!_parent.TransferDef.IgnoredValidationWarnings.ContainsKey(warning))
                {
                    // Only the keys are read in this class, so the value is left null.
                    _parent.TransferDef.IgnoredValidationWarnings.Add(warning, null);
                }
            }

            RefreshDataGrid();
        }

        /// <summary>
        /// Clears the ignore list and makes sure warnings are shown, so the restored rows appear in
        /// the rebuilt copy.
        /// </summary>
        private void _showAllWarningsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_parent.TransferDef == null)
            {
                return;
            }

            _parent.TransferDef.IgnoredValidationWarnings.Clear();
            // Re-checking the Warnings button raises its CheckStateChanged handler, which may
            // refresh the grid again.
            _warningsToolStripButton.Checked = true;

            RefreshDataGrid();
        }
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == OpenInViewerColumn.Index)
            {
                // The link column shows "view" on every row and opens the full message text, which
                // may be too long for the cell.
                TextDisplayForm.ShowDialog("Text Viewer", ((ValidationStepResult)this.dataGridView1.Rows[e.RowIndex].DataBoundItem).Message);
            }
        }

        /// <summary>
        /// Lets the context menu's Validate item run even when auto-validation is off.
        /// </summary>
        private void forceValidateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ForceValidateTransferDef();
        }

        /// <summary>
        /// Runs every second on the UI thread. It rebinds the grid to the latest displayed results,
        /// so filtering and validation never touch the grid directly.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // While a pass runs, the grid is emptied and greyed so rows from the previous results
            // are not shown.
            if (!_validationGate)
            {
                progressLabel.Visible = true;
                dataGridView1.DataSource = null;
                dataGridView1.BackgroundColor = Color.SlateGray;
                dataGridView1.Rows.Clear();
            }
            else
            {
                progressLabel.Visible = false;
                dataGridView1.BackgroundColor = Color.White;
                // Locked so that a RefreshDataGrid call cannot replace the displayed copy while it
                // is being bound.
                lock (_validationLock)
                {
                    // Null after a pass that found no TransferDef, which leaves the grid empty.
                    if (_validationResults == null)
                    {
                        dataGridView1.DataSource = null;
                    }
                    else
                    {
                        dataGridView1.DataSource = _displayedValidationResults.ValidationStepResults;
                    }
                    // Column 1 gets a 1-based row number. For example, three shown rows read 1, 2,
                    // 3, and the numbers are recomputed on every tick after filtering.
                    int i = 1;
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        row.Cells[1].Value = i++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when async validation has never run, because then no thread exists.
        /// </summary>
        internal bool ValidationInProgress()
        {
            if (_validationThread == null || _validationThread.ThreadState.Equals(ThreadState.Stopped))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Does nothing while _validationResults is null, for example before any validation has run.
        /// </summary>
        private void RefreshDataGrid()
        {
            lock (_validationLock)
            {
                if (_validationResults == null)
                {
                    return;
                }

                // Rebuilt from the full result on every call, so turning a filter back on restores
                // the rows an earlier call removed.
                _displayedValidationResults = new ValidationResult(_validationResults);

                // The counts come from the full results, so they include rows that are hidden by
                // filters or ignored.
                _errorsToolStripButton.Text = _validationResults.NumErrors + " Errors";
                _warningsToolStripButton.Text = _validationResults.NumWarnings + " Warnings";
                _infoToolStripButton.Text = _validationResults.NumInformation + " Information";

                // Each filter is one in-place pass over the copy. Example with errors hidden:
                // [Error, Warning, Error, Info] at i=0 removes Error, at i=0 keeps Warning, at i=1
                // removes Error, at i=1 keeps Info, leaving [Warning, Info].
                if (!_errorsToolStripButton.Checked)
                {
                    // The index advances only when nothing is removed, so the item that slides
                    // into slot i is checked too.
                    for (int i = 0; i < _displayedValidationResults.ValidationStepResults.Count;)
                    {
                        if (_displayedValidationResults.ValidationStepResults[i].Class == ValidationStepResult.StepClass.Error)
                        {
                            _displayedValidationResults.ValidationStepResults.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
                if (!_warningsToolStripButton.Checked)
                {
                    for (int i = 0; i < _displayedValidationResults.ValidationStepResults.Count; )
                    {
                        if (_displayedValidationResults.ValidationStepResults[i].Class == ValidationStepResult.StepClass.Warning)
                        {
                            _displayedValidationResults.ValidationStepResults.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
                if (!_infoToolStripButton.Checked)
                {
                    for (int i = 0; i < _displayedValidationResults.ValidationStepResults.Count; )
                    {
                        if (_displayedValidationResults.ValidationStepResults[i].Class == ValidationStepResult.StepClass.Information)
                        {
                            _displayedValidationResults.ValidationStepResults.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }

                // Ignored warnings need removing only when warnings are shown. When they are
                // hidden, the loop above has already removed every warning.
                if (_warningsToolStripButton.Checked)
                {
                    for (int i = 0; i < _displayedValidationResults.ValidationStepResults.Count; )
                    {
                        if (_displayedValidationResults.ValidationStepResults[i].Class == ValidationStepResult.StepClass.Warning)
                        {
                            // Matches on the exact message text, which is the same key that the
                            // Ignore Warning item stores.
                            if (_parent.TransferDef.IgnoredValidationWarnings.ContainsKey(_displayedValidationResults.ValidationStepResults[i].Message))
                            {
                                _displayedValidationResults.ValidationStepResults.RemoveAt(i);
                                continue;
                            }
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// The base call disposes the child controls. components holds the context menu and the
        /// timer, which stops the timer's ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three severity buttons share one CheckStateChanged handler. RowCountColumn, at grid
        /// index 1, has no data property, and the timer fills it. The other columns bind by
        /// DataPropertyName to ValidationStepResult properties, except the link column, which shows
        /// fixed text. The timer starts enabled with a 1000 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationResults));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._errorsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._warningsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._infoToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._validateFormsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._autoValidateButton = new System.Windows.Forms.ToolStripButton();
            this._asyncValidateButton = new System.Windows.Forms.ToolStripButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.RowCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OpenInViewerColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._propertyColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._ignoreWarningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._showAllWarningsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forceValidateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.progressLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._errorsToolStripButton,
            this.toolStripSeparator1,
            this._warningsToolStripButton,
            this.toolStripSeparator2,
            this._infoToolStripButton,
            this._validateFormsButton,
            this.toolStripSeparator3,
            this._autoValidateButton,
            this._asyncValidateButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(874, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "_toolStrip";
            // 
            // _errorsToolStripButton
            // 
            this._errorsToolStripButton.Checked = true;
            this._errorsToolStripButton.CheckOnClick = true;
            this._errorsToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._errorsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_errorsToolStripButton.Image")));
            this._errorsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._errorsToolStripButton.Name = "_errorsToolStripButton";
            this._errorsToolStripButton.Size = new System.Drawing.Size(57, 22);
            this._errorsToolStripButton.Text = "Errors";
            this._errorsToolStripButton.CheckStateChanged += new System.EventHandler(this._infoToolStripButton_CheckStateChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _warningsToolStripButton
            // 
            this._warningsToolStripButton.Checked = true;
            this._warningsToolStripButton.CheckOnClick = true;
            this._warningsToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._warningsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_warningsToolStripButton.Image")));
            this._warningsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._warningsToolStripButton.Name = "_warningsToolStripButton";
            this._warningsToolStripButton.Size = new System.Drawing.Size(77, 22);
            this._warningsToolStripButton.Text = "Warnings";
            this._warningsToolStripButton.CheckStateChanged += new System.EventHandler(this._infoToolStripButton_CheckStateChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // _infoToolStripButton
            // 
            this._infoToolStripButton.Checked = true;
            this._infoToolStripButton.CheckOnClick = true;
            this._infoToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._infoToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_infoToolStripButton.Image")));
            this._infoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._infoToolStripButton.Name = "_infoToolStripButton";
            this._infoToolStripButton.Size = new System.Drawing.Size(90, 22);
            this._infoToolStripButton.Text = "Information";
            this._infoToolStripButton.CheckStateChanged += new System.EventHandler(this._infoToolStripButton_CheckStateChanged);
            // 
            // _validateFormsButton
            // 
            this._validateFormsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._validateFormsButton.Checked = true;
            this._validateFormsButton.CheckOnClick = true;
            this._validateFormsButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._validateFormsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._validateFormsButton.Image = ((System.Drawing.Image)(resources.GetObject("_validateFormsButton.Image")));
            this._validateFormsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._validateFormsButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this._validateFormsButton.Name = "_validateFormsButton";
            this._validateFormsButton.Size = new System.Drawing.Size(153, 22);
            this._validateFormsButton.Text = "Forms Validation (Enabled)";
            this._validateFormsButton.CheckStateChanged += new System.EventHandler(this._toggleValidationButton_CheckStateChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // _autoValidateButton
            // 
            this._autoValidateButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._autoValidateButton.Checked = true;
            this._autoValidateButton.CheckOnClick = true;
            this._autoValidateButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._autoValidateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._autoValidateButton.Image = ((System.Drawing.Image)(resources.GetObject("_autoValidateButton.Image")));
            this._autoValidateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._autoValidateButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this._autoValidateButton.Name = "_autoValidateButton";
            this._autoValidateButton.Size = new System.Drawing.Size(146, 22);
            this._autoValidateButton.Text = "Auto Validation (Enabled)";
            this._autoValidateButton.ToolTipText = "If Enabled, Studio will automatically re-validate your solution after changes are" +
    " made. Only disable Auto Validation if your .csn takes a very long time to valid" +
    "ate.";
            this._autoValidateButton.CheckStateChanged += new System.EventHandler(this._autoValidateButton_CheckStateChanged);
            // 
            // _asyncValidateButton
            // 
            this._asyncValidateButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._asyncValidateButton.CheckOnClick = true;
            this._asyncValidateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._asyncValidateButton.Image = ((System.Drawing.Image)(resources.GetObject("_asyncValidateButton.Image")));
            this._asyncValidateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._asyncValidateButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this._asyncValidateButton.Name = "_asyncValidateButton";
            this._asyncValidateButton.Size = new System.Drawing.Size(155, 22);
            this._asyncValidateButton.Text = "Async Validation (Disabled)";
            this._asyncValidateButton.ToolTipText = "If Enabled, validation will occur in the background so you can keep working while" +
    " validation finishes. In this mode, validation takes longer.";
            this._asyncValidateButton.CheckStateChanged += new System.EventHandler(this._asyncValidateButton_CheckStateChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ImageColumn,
            this.RowCountColumn,
            this.Message,
            this.OpenInViewerColumn,
            this.Source,
            this._propertyColumn1});
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(3, 25);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(871, 217);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // ImageColumn
            // 
            this.ImageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ImageColumn.DataPropertyName = "Image";
            this.ImageColumn.HeaderText = "";
            this.ImageColumn.Name = "ImageColumn";
            this.ImageColumn.ReadOnly = true;
            this.ImageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ImageColumn.Width = 25;
            // 
            // RowCountColumn
            // 
            this.RowCountColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.RowCountColumn.HeaderText = "";
            this.RowCountColumn.Name = "RowCountColumn";
            this.RowCountColumn.ReadOnly = true;
            this.RowCountColumn.Width = 19;
            // 
            // Message
            // 
            this.Message.DataPropertyName = "Message";
            this.Message.FillWeight = 107.0154F;
            this.Message.HeaderText = "Description";
            this.Message.Name = "Message";
            this.Message.ReadOnly = true;
            // 
            // OpenInViewerColumn
            // 
            this.OpenInViewerColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.OpenInViewerColumn.FillWeight = 8F;
            this.OpenInViewerColumn.HeaderText = "";
            this.OpenInViewerColumn.MinimumWidth = 35;
            this.OpenInViewerColumn.Name = "OpenInViewerColumn";
            this.OpenInViewerColumn.ReadOnly = true;
            this.OpenInViewerColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.OpenInViewerColumn.Text = "view";
            this.OpenInViewerColumn.UseColumnTextForLinkValue = true;
            this.OpenInViewerColumn.Width = 35;
            // 
            // Source
            // 
            this.Source.DataPropertyName = "ObjectDescription";
            this.Source.FillWeight = 53.50769F;
            this.Source.HeaderText = "Source";
            this.Source.Name = "Source";
            this.Source.ReadOnly = true;
            // 
            // _propertyColumn1
            // 
            this._propertyColumn1.DataPropertyName = "PropertyName";
            this._propertyColumn1.FillWeight = 53.50769F;
            this._propertyColumn1.HeaderText = "Property";
            this._propertyColumn1.Name = "_propertyColumn1";
            this._propertyColumn1.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ignoreWarningToolStripMenuItem,
            this._showAllWarningsToolStripMenuItem,
            this.forceValidateToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(174, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // _ignoreWarningToolStripMenuItem
            // 
            this._ignoreWarningToolStripMenuItem.Name = "_ignoreWarningToolStripMenuItem";
            this._ignoreWarningToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this._ignoreWarningToolStripMenuItem.Text = "Ignore Warning";
            this._ignoreWarningToolStripMenuItem.Click += new System.EventHandler(this._ignoreWarningToolStripMenuItem_Click);
            // 
            // _showAllWarningsToolStripMenuItem
            // 
            this._showAllWarningsToolStripMenuItem.Name = "_showAllWarningsToolStripMenuItem";
            this._showAllWarningsToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this._showAllWarningsToolStripMenuItem.Text = "Show All Warnings";
            this._showAllWarningsToolStripMenuItem.Click += new System.EventHandler(this._showAllWarningsToolStripMenuItem_Click);
            // 
            // forceValidateToolStripMenuItem
            // 
            this.forceValidateToolStripMenuItem.Image = global::GARRALIA.DataInterchangeUI.Properties.Resources.checkMark;
            this.forceValidateToolStripMenuItem.Name = "forceValidateToolStripMenuItem";
            this.forceValidateToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.forceValidateToolStripMenuItem.Text = "Validate";
            this.forceValidateToolStripMenuItem.Click += new System.EventHandler(this.forceValidateToolStripMenuItem_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 242);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(874, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // progressLabel
            // 
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(69, 17);
            this.progressLabel.Text = "Validating...";
            this.progressLabel.Visible = false;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 25);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 217);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // ValidationResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(874, 264);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.HideOnClose = true;
            this.Name = "ValidationResults";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.TabText = "Validation Results";
            this.Text = "Validation Results";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
