/*
 * A dialog and a generator that build input forms for a set of tables. The dialog takes the tables
 * and a delegate that turns a forms library into a wrapper. The user picks or names a library and
 * ticks one or more screen formats; OK then resolves the library and its wrapper. It then runs
 * FormGenerator.GenerateForm once per table and ticked format. Each GenerateForm call adds a
 * uniquely named form to the library and fills one format of it with tabs and controls, one per
 * exported attribute, starting a new tab when the current one runs out of height. It then records
 * the form name on the table and persists the library.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using Point = System.Drawing.Point;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    /// <summary>
    /// Modal dialog whose OK handler does the generation work itself; callers read DialogResult,
    /// which stays Cancel unless generation finished for every table.
    /// </summary>
    class FormsGeneratorForm : Form 
    {
        /// <summary>
        /// Placeholder shown as the first combo box entry; its text is treated like an empty name,
        /// so it can never become a library name.
        /// </summary>
        private const String NEW_LIBRARY = "<new forms library>";

        /// <summary>
        /// Library collection taken from the first table's database; a newly named library is added
        /// to it before any form is generated.
        /// </summary>
        private FormsLibraryCollection _formsLibraries;
        private List<TableRole> _tablesToGenerate;
        /// <summary>
        /// Resolves the chosen library to the wrapper that forms are written through; a null result
        /// aborts the OK handler.
        /// </summary>
        private RetrieveWrapperEventHandler _retrieveFormsLibraryWrapper;

        private IContainer components = null;
        private TextBox _tableListTextBox;
        private Label label1;
        private ComboBox _formsLibraryComboBox;
        private Label label2;
        private CheckBox _qVgaPortraitcheckBox;
        private GroupBox groupBox1;
        private CheckBox _vgaLandscapeCheckBox;
        private CheckBox _vgaPortraitCheckBox;
        private CheckBox _qVgaLandscapeCheckBox;
        private Button _okButton;
        private Button _cancelButton;
        private CheckBox _tabletLandscapeCheckBox;
        private CheckBox _tabletPortraitCheckBox;

        public FormsGeneratorForm(List<TableRole> tablesToGenerate, RetrieveWrapperEventHandler  retrieveLibraryWrapperDelegate)
        {
            InitializeComponent();
            // Set before the argument checks so the result is Cancel on every path except a
            // completed OK.
            DialogResult = DialogResult.Cancel;

            // The library collection is taken from the first table's database, so all tables are
            // assumed to share it.
            if (tablesToGenerate == null || tablesToGenerate.Count == 0) throw new ArgumentNullException("Tables to generate must be non-null and have at least one table.");
            if (retrieveLibraryWrapperDelegate == null) throw new ArgumentNullException("Retrieve library delegate cannot be null.");

            _tablesToGenerate = tablesToGenerate;
            _retrieveFormsLibraryWrapper = retrieveLibraryWrapperDelegate;
            _formsLibraries = tablesToGenerate[0].Table.Database.TransferDef.FormsLibraries;

            // The placeholder sits at index 0, so real libraries start at index 1; the combo box
            // shows each library by its ToString text.
            _formsLibraryComboBox.Items.Add(NEW_LIBRARY);
            foreach (FormsLibrary library in _formsLibraries) _formsLibraryComboBox.Items.Add(library);
            // With exactly one existing library (the placeholder plus one) it is preselected;
            // otherwise the user must choose or type a name.
            if (_formsLibraryComboBox.Items.Count == 2) _formsLibraryComboBox.SelectedIndex = 1;
            _tableListTextBox.Text = "";
            foreach (TableRole role in tablesToGenerate)
            {
                _tableListTextBox.Text += role.FriendlyName + ", ";
            }
            // Trimming removes the trailing ", " left by the loop: tables A and B give "A, B".
            _tableListTextBox.Text = _tableListTextBox.Text.Trim().Trim(',');
        }

        /// <summary>
        /// DialogResult is already Cancel from the constructor, so closing here reports a cancel.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Resolves the library, obtains its wrapper, then generates every ticked format for every
        /// table before closing with OK. Exceptions from the generators are not caught here.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            FormsLibrary selectedLibrary;
            FormsLibraryWrapper libraryWrapper; 
			FormGenerator formGenerator;

            this.Cursor = Cursors.WaitCursor;

            // Anything typed that is not a listed library creates and registers a new library
            // under that name; the OK button stays disabled while the text is empty or is the
            // placeholder.
            if (!(_formsLibraryComboBox.SelectedItem is FormsLibrary))
            {
                // The typed combo text becomes the new library's name, for example "Field Forms"
                // from a user who typed it rather than picking an entry.
                selectedLibrary = FormsLibraryWrapper.CreateNewFormsLibrary(_formsLibraryComboBox.Text);
                // The new library enters the shared collection before the wrapper is requested, so
                // it remains there even if the delegate returns null.
                _formsLibraries.Add(selectedLibrary);
            }
            else
            {
                selectedLibrary = (FormsLibrary)_formsLibraryComboBox.SelectedItem;
            }
            // Called once per OK click; the same wrapper is used for all tables and formats.
            libraryWrapper = _retrieveFormsLibraryWrapper(selectedLibrary);
            // Returns with the wait cursor still set and the dialog open; a new library added
            // above stays in the collection.
            if (libraryWrapper == null) return;

            // Every chosen format is generated for every table, so each GenerateForm call creates
            // its own uniquely named form.
            foreach (TableRole table in _tablesToGenerate)
            {
                // One generator per table, reused for all of that table's ticked formats in the
                // fixed order below; each call persists the library separately.
                formGenerator = new FormGenerator(table, libraryWrapper);

                if (_qVgaLandscapeCheckBox.Checked) formGenerator.GenerateForm(FenraVio.FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE);
                if (_qVgaPortraitcheckBox.Checked) formGenerator.GenerateForm(FenraVio.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT);
                if( _tabletLandscapeCheckBox.Checked) formGenerator.GenerateForm(FenraVio.FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE);
                if( _tabletPortraitCheckBox.Checked) formGenerator.GenerateForm(FenraVio.FORMAT_TYPE.FORMAT_TABLET_PORTRAIT);
                if( _vgaLandscapeCheckBox.Checked) formGenerator.GenerateForm(FenraVio.FORMAT_TYPE.FORMAT_VGA_LANDSCAPE);
                if( _vgaPortraitCheckBox.Checked) formGenerator.GenerateForm(FenraVio.FORMAT_TYPE.FORMAT_VGA_PORTRAIT);
            }

            // Reached only after every table has been processed.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Shared handler for all six format check boxes and the combo box text. Placeholder
        /// selected with all formats ticked gives disabled; "Roads" typed with only VGA portrait
        /// ticked gives enabled.
        /// </summary>
        private void _update_ok_Enabled(object sender, EventArgs e)
        {
            // OK is enabled only when a library name is given that is not the placeholder and at
            // least one format is checked.
            _okButton.Enabled = _formsLibraryComboBox.Text != "" && 
                                _formsLibraryComboBox.Text != NEW_LIBRARY &&
                                (_qVgaLandscapeCheckBox.Checked || _qVgaPortraitcheckBox.Checked || _vgaLandscapeCheckBox.Checked || _vgaPortraitCheckBox.Checked ||
                                _tabletLandscapeCheckBox.Checked || _tabletPortraitCheckBox.Checked);
        }

        /// <summary>
        /// Forwards combo edits and selections so that the OK state follows both typing and picking
        /// from the list.
        /// </summary>
        private void _formsLibraryComboBox_TextChanged(object sender, EventArgs e)
        {
            _update_ok_Enabled(sender, e);
        }

        /// <summary>
        /// Releases designer-created components before the base form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. OK starts disabled and QVGA portrait starts ticked; that box is
        /// ticked before its CheckedChanged handler is attached, so no event fires during setup.
        /// With no control box, the dialog is closed through its buttons or the Escape key via
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableListTextBox = new TextBox();
            this.label1 = new Label();
            this._formsLibraryComboBox = new ComboBox();
            this.label2 = new Label();
            this._qVgaPortraitcheckBox = new CheckBox();
            this.groupBox1 = new GroupBox();
            this._tabletLandscapeCheckBox = new CheckBox();
            this._vgaLandscapeCheckBox = new CheckBox();
            this._vgaPortraitCheckBox = new CheckBox();
            this._tabletPortraitCheckBox = new CheckBox();
            this._qVgaLandscapeCheckBox = new CheckBox();
            this._okButton = new Button();
            this._cancelButton = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableListTextBox
            // 
            this._tableListTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._tableListTextBox.Location = new Point(179, 6);
            this._tableListTextBox.Name = "_tableListTextBox";
            this._tableListTextBox.ReadOnly = true;
            this._tableListTextBox.Size = new Size(256, 20);
            this._tableListTextBox.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(105, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Generating forms for:";
            // 
            // _formsLibraryComboBox
            // 
            this._formsLibraryComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._formsLibraryComboBox.FormattingEnabled = true;
            this._formsLibraryComboBox.Location = new Point(179, 31);
            this._formsLibraryComboBox.Name = "_formsLibraryComboBox";
            this._formsLibraryComboBox.Size = new Size(256, 21);
            this._formsLibraryComboBox.TabIndex = 2;
            this._formsLibraryComboBox.TextChanged += new EventHandler(this._formsLibraryComboBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 34);
            this.label2.Name = "label2";
            this.label2.Size = new Size(128, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Insert new forms in library:";
            // 
            // _qVgaPortraitcheckBox
            // 
            this._qVgaPortraitcheckBox.AutoSize = true;
            this._qVgaPortraitcheckBox.Checked = true;
            this._qVgaPortraitcheckBox.CheckState = CheckState.Checked;
            this._qVgaPortraitcheckBox.Location = new Point(6, 18);
            this._qVgaPortraitcheckBox.Name = "_qVgaPortraitcheckBox";
            this._qVgaPortraitcheckBox.Size = new Size(98, 17);
            this._qVgaPortraitcheckBox.TabIndex = 4;
            this._qVgaPortraitcheckBox.Text = "QVGA - Portrait";
            this._qVgaPortraitcheckBox.UseVisualStyleBackColor = true;
            this._qVgaPortraitcheckBox.CheckedChanged += new EventHandler(this._update_ok_Enabled);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this._tabletLandscapeCheckBox);
            this.groupBox1.Controls.Add(this._vgaLandscapeCheckBox);
            this.groupBox1.Controls.Add(this._vgaPortraitCheckBox);
            this.groupBox1.Controls.Add(this._tabletPortraitCheckBox);
            this.groupBox1.Controls.Add(this._qVgaLandscapeCheckBox);
            this.groupBox1.Controls.Add(this._qVgaPortraitcheckBox);
            this.groupBox1.Location = new Point(179, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(256, 90);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Formats to generate:";
            // 
            // _tabletLandscapeCheckBox
            // 
            this._tabletLandscapeCheckBox.AutoSize = true;
            this._tabletLandscapeCheckBox.Location = new Point(118, 42);
            this._tabletLandscapeCheckBox.Name = "_tabletLandscapeCheckBox";
            this._tabletLandscapeCheckBox.Size = new Size(118, 17);
            this._tabletLandscapeCheckBox.TabIndex = 9;
            this._tabletLandscapeCheckBox.Text = "Tablet - Landscape";
            this._tabletLandscapeCheckBox.UseVisualStyleBackColor = true;
            this._tabletLandscapeCheckBox.CheckedChanged += new EventHandler(this._update_ok_Enabled);
            // 
            // _vgaLandscapeCheckBox
            // 
            this._vgaLandscapeCheckBox.AutoSize = true;
            this._vgaLandscapeCheckBox.Location = new Point(118, 64);
            this._vgaLandscapeCheckBox.Name = "_vgaLandscapeCheckBox";
            this._vgaLandscapeCheckBox.Size = new Size(110, 17);
            this._vgaLandscapeCheckBox.TabIndex = 7;
            this._vgaLandscapeCheckBox.Text = "VGA - Landscape";
            this._vgaLandscapeCheckBox.UseVisualStyleBackColor = true;
            this._vgaLandscapeCheckBox.CheckedChanged += new EventHandler(this._update_ok_Enabled);
            // 
            // _vgaPortraitCheckBox
            // 
            this._vgaPortraitCheckBox.AutoSize = true;
            this._vgaPortraitCheckBox.Location = new Point(6, 64);
            this._vgaPortraitCheckBox.Name = "_vgaPortraitCheckBox";
            this._vgaPortraitCheckBox.Size = new Size(90, 17);
            this._vgaPortraitCheckBox.TabIndex = 6;
            this._vgaPortraitCheckBox.Text = "VGA - Portrait";
            this._vgaPortraitCheckBox.UseVisualStyleBackColor = true;
            this._vgaPortraitCheckBox.CheckedChanged += new EventHandler(this._update_ok_Enabled);
            // 
            // _tabletPortraitCheckBox
            // 
            this._tabletPortraitCheckBox.AutoSize = true;
            this._tabletPortraitCheckBox.Location = new Point(6, 42);
            this._tabletPortraitCheckBox.Name = "_tabletPortraitCheckBox";
            this._tabletPortraitCheckBox.Size = new Size(98, 17);
            this._tabletPortraitCheckBox.TabIndex = 8;
            this._tabletPortraitCheckBox.Text = "Tablet - Portrait";
            this._tabletPortraitCheckBox.UseVisualStyleBackColor = true;
            this._tabletPortraitCheckBox.CheckedChanged += new EventHandler(this._update_ok_Enabled);
            // 
            // _qVgaLandscapeCheckBox
            // 
            this._qVgaLandscapeCheckBox.AutoSize = true;
            this._qVgaLandscapeCheckBox.Location = new Point(118, 18);
            this._qVgaLandscapeCheckBox.Name = "_qVgaLandscapeCheckBox";
            this._qVgaLandscapeCheckBox.Size = new Size(118, 17);
            this._qVgaLandscapeCheckBox.TabIndex = 5;
            this._qVgaLandscapeCheckBox.Text = "QVGA - Landscape";
            this._qVgaLandscapeCheckBox.UseVisualStyleBackColor = true;
            this._qVgaLandscapeCheckBox.CheckedChanged += new EventHandler(this._update_ok_Enabled);
            // 
            // _okButton
            // 
            this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._okButton.Enabled = false;
            this._okButton.Location = new Point(269, 162);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new Size(80, 22);
            this._okButton.TabIndex = 6;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(355, 162);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(80, 22);
            this._cancelButton.TabIndex = 7;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new EventHandler(this._cancelButton_Click);
            // 
            // FormsGeneratorForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(448, 196);
            this.ControlBox = false;
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._formsLibraryComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._tableListTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "FormsGeneratorForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Forms Generator";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Writes one generated form into a forms library for one table, one format per GenerateForm
    /// call.
    /// </summary>
    class FormGenerator
    {
        /// <summary>
        /// Supplies the friendly name used for form names, the exported attributes, the read-only
        /// flag and the table's form list.
        /// </summary>
        private readonly TableRole _tableRole;
        /// <summary>
        /// Library wrapper that receives the format, the form, its tabs and controls, and is
        /// persisted at the end of each generation.
        /// </summary>
        private readonly FormsLibraryWrapper _outputLibrary;

        public FormGenerator(TableRole table, FormsLibraryWrapper outputLibrary)
        {
            // Both arguments are dereferenced in every GenerateForm call, so they are rejected
            // here.
            if (table == null) throw new ArgumentNullException("Table cannot be null.");
            if (outputLibrary == null) throw new ArgumentNullException("Output library cannot be null.");

            _tableRole = table;
            _outputLibrary = outputLibrary;
        }
        /// <summary>
        /// Ensures the library has the format, then creates a form under a free name and fetches
        /// that form's format. Tab "1" is then filled with controls for each attribute that passes
        /// the filters. Each control's type and height reservation depend on its relationship or
        /// data type; a new numbered tab starts when the reserved rows would pass the client
        /// height. Finally the name is linked to the table and the library is saved.
        /// </summary>
        public void GenerateForm(FenraVio.FORMAT_TYPE format)
        {
            // Suffix counter for name clashes; starts at 1, so the first clash yields the friendly
            // name followed by "1".
            Int32 formIndex = 1;
            String formName = _tableRole.FriendlyName;
            
            // ensure a unique form has the name of the used table
            if(!_outputLibrary.UsedFormats.Contains(format)) _outputLibrary.AddFormat(format);
            // Appends an increasing counter until the name is unused: with "Roads" and "Roads1"
            // already present, the new form becomes "Roads2". The counter starts at 1 and only
            // grows within this call.
            while (_outputLibrary.Forms.Where(f => f.FormName == formName).Count() > 0)
            {
                formName = _tableRole.FriendlyName + (formIndex++);
            }
            // Adds the form under the free name found above; the lookup below relies on this exact
            // name.
            _outputLibrary.AddForm(formName);

            // Looks up the form just added by formName, so a suffixed new form is the one filled
            // here. Null from FirstOrDefault is not checked before GetFormFormat.
            FormWrapper form = _outputLibrary.Forms.Where(f => f.FormName == formName).FirstOrDefault();
            FormFormatWrapper formatWrapper = form.GetFormFormat(format);
            // A form without this format returns here, before any tab is added, before the table's
            // form list is updated and before Persist is called.
            if (formatWrapper == null) return;
            
            // The first tab is created unconditionally, so even a table with no qualifying
            // attributes gets one empty tab.
            TabWrapper currentTab = formatWrapper.AddTab();
            // Each new tab and control has data updates suspended before its properties are set;
            // each page-break branch repeats this on the tab it creates.
            currentTab.SuspendDataUpdate = true;

            Int32 tabIndex = 1;
            // Post-increment labels this tab "1" and leaves tabIndex at 2 for the next page.
            currentTab.Label = (tabIndex++).ToString();
            
            // Only exported attributes are considered, in the order the table provides them; each
            // qualifying one appends controls below the previous one on the current tab.
            foreach (IAttribute attrib in _tableRole.Table.ExportAttributes)
            {
                // only create forms for non-hidden CP attributes
                if (attrib.CPName.StartsWith("$")) continue;
                // An empty or missing alias passes this test; only an alias starting with "$"
                // hides the attribute.
                if (!String.IsNullOrEmpty(attrib.Alias) && attrib.Alias.StartsWith("$")) continue;

                // currently ignore spatial attributes
                // currently ignore extension attributes - these are treated as system-only attributes
                // any attributes managed by system are ignored
                if (attrib.SpatialAttributeType != SpatialAttributeType.None || attrib.IsExtensionAttribute) continue;

                // related attributes are handled as summaries or comboboxes

                if (attrib.RelationshipInfo.Count > 0) // Any attribute with a relationship will be shown as a comobo box unless it's a summary
                {
                    // Each relationship entry adds its own control, so an attribute with two
                    // entries gets two controls with the same label. Entry types other than
                    // Generic and Constraint add nothing.
                    foreach (RelationshipInfo info in attrib.RelationshipInfo)
                    {
                        switch (info.Type)
                        {
                            case RelationshipInfoType.Generic:
                                // A page is full when the next control top plus one default row
                                // would exceed the client height; the new tab is numbered by
                                // tabIndex, giving labels "1", "2", "3" in order.
                                if (currentTab.NextControlTop + currentTab.DefaultRowHeight > currentTab.ClientHeight)
                                {
                                    currentTab = formatWrapper.AddTab();
                                    currentTab.SuspendDataUpdate = true;
                                    currentTab.Label = (tabIndex++).ToString();
                                }
                                // A summary control showing records of the related table; it
                                // reserves one default row.
                                ControlWrapper summary = currentTab.AddControl(FenraVio.INPUT_CONTROL_TYPE.INPUT_SUMMARY);
                                summary.SuspendDataUpdate = true;
                                ISummaryControlWrapper wrapper = (ISummaryControlWrapper)summary;
                                // Same-database tables are written as "[*.Table]", others as
                                // "[Db.Table]"; the combo projection below uses the same form
                                // without brackets.
                                wrapper.RelatedTable = info.SameDatabase ? "[*." + info.RelatedAttribute.Table.CPName + "]" : "[" + info.RelatedAttribute.Table.Database.CPName + "." + info.RelatedAttribute.Table.CPName + "]";
                                // Both display attributes are set to the related key attribute
                                // itself, so the summary shows the linking value.
                                wrapper.RelatedAttribute = info.RelatedAttribute.CPName;
                                wrapper.DisplayAttribute1 = info.RelatedAttribute.CPName;
                                wrapper.DisplayAttribute2 = info.RelatedAttribute.CPName;

                                // Width takes the full client width of the current tab before
                                // snapping, as for every other control type.
                                summary.Width = currentTab.ClientWidth;
                                summary.SnapToGrid();
                                // The label prefers the alias, else a guess from the name:
                                // "road_name" gives "Road Name:".
                                summary.Label = (String.IsNullOrEmpty(attrib.Alias) ? GuessReadableLabel(attrib.CPName) : attrib.Alias) + ":";
                                summary.TableAttribute = attrib.CPName;
                                break;
                            case RelationshipInfoType.Constraint:
                                ControlWrapper control;
                                // Either a read-only attribute or a table role with read-only data
                                // turns the constrained value into a plain dynamic text display
                                // instead of a pick list.
                                if (attrib.IsReadOnly || _tableRole.ReadOnlyData)
                                {
                                    if (currentTab.NextControlTop + currentTab.DefaultRowHeight > currentTab.ClientHeight)
                                    {
                                        currentTab = formatWrapper.AddTab();
                                        currentTab.SuspendDataUpdate = true;
                                        currentTab.Label = (tabIndex++).ToString();
                                    }
                                    // One default row was checked for this text control, matching
                                    // the other read-only branch.
                                    control = currentTab.AddControl(FenraVio.INPUT_CONTROL_TYPE.INPUT_TEXT);
                                    control.SuspendDataUpdate = true;
                                    ((ITextControlWrapper)control).DataSource = FenraVio.INPUT_CONTROL_DATA_SOURCE.DATA_SOURCE_DYNAMIC;
                                }
                                else
                                {
                                    // An editable combo box is given two rows of headroom before
                                    // it needs a new page, while a read-only text box needs one
                                    // row.
                                    if (currentTab.NextControlTop + 2* currentTab.DefaultRowHeight > currentTab.ClientHeight)
                                    {
                                        currentTab = formatWrapper.AddTab();
                                        currentTab.SuspendDataUpdate = true;
                                        currentTab.Label = (tabIndex++).ToString();
                                    }
                                    control = currentTab.AddControl(FenraVio.INPUT_CONTROL_TYPE.INPUT_COMBOBOX);
                                    control.SuspendDataUpdate = true;
                                    IComboBoxControlWrapper combo = (IComboBoxControlWrapper)control;
                                    // The cast assumes every Constraint entry is a
                                    // ConstraintRelationshipInfo; any other type throws
                                    // InvalidCastException here.
                                    ConstraintRelationshipInfo constraint = (ConstraintRelationshipInfo)info;
                                    // The list is filled by running the constraint's query rather
                                    // than from fixed entries.
                                    combo.ListDataSource = LIST_CONTROL_DATA_SOURCE_WRAPPER.Queried;
                                    combo.SqlQuery = constraint.Query;
                                    combo.QueryProjection = constraint.SameDatabase ? "*." + constraint.RelatedAttribute.Table.CPName : constraint.RelatedAttribute.Table.Database.CPName + "." + constraint.RelatedAttribute.Table.CPName;
                                    // The user sees values of the related table's display
                                    // attribute, while the related key attribute's value is what
                                    // gets stored.
                                    combo.DisplayAttribute = constraint.RelatedTableDisplayAttribute.CPName;
                                    combo.StoreAttribute = constraint.RelatedAttribute.CPName;
                                }
                                // Reached by both Constraint branches, so text and combo controls
                                // are sized and labelled the same way.
                                control.Width = currentTab.ClientWidth;
                                control.SnapToGrid();
                                control.Label = (String.IsNullOrEmpty(attrib.Alias) ? GuessReadableLabel(attrib.CPName) : attrib.Alias) + ":";
                                control.TableAttribute = attrib.CPName;
                        break;
                        }
                    }
                }
                else // non-related attribute
                {
                    ControlWrapper control;
                    // Attachments are checked before read-only flags, so a read-only attachment
                    // still gets an attachment control.
                    if (attrib.MidaLiaDataType == GeoDbAttributeType.ATTACHMENT)
                    {
                        // An attachment control needs six rows of space, so a tab with fewer than
                        // six free rows is ended and a new numbered tab started.
                        if (currentTab.NextControlTop + 6 * currentTab.DefaultRowHeight > currentTab.ClientHeight)
                        {
                            currentTab = formatWrapper.AddTab();
                            currentTab.SuspendDataUpdate = true;
                            currentTab.Label = (tabIndex++).ToString();
                        }
                        // Unlike the text branch, suspension for attachment and edit controls
                        // happens at the shared step below, before any property is set.
                        control = currentTab.AddControl(FenraVio.INPUT_CONTROL_TYPE.INPUT_ATTACHMENT);
                    }
                    else if (attrib.IsReadOnly || _tableRole.ReadOnlyData || attrib.MetadataAttributeMapping != MetadataAttribute.None)
                    {
                        if (currentTab.NextControlTop + currentTab.DefaultRowHeight > currentTab.ClientHeight)
                        {
                            currentTab = formatWrapper.AddTab();
                            currentTab.SuspendDataUpdate = true;
                            currentTab.Label = (tabIndex++).ToString();
                        }
                        control = currentTab.AddControl(FenraVio.INPUT_CONTROL_TYPE.INPUT_TEXT);
                        control.SuspendDataUpdate = true;
                        ((ITextControlWrapper)control).DataSource = FenraVio.INPUT_CONTROL_DATA_SOURCE.DATA_SOURCE_DYNAMIC;
                    }
                    else
                    {
                        // An editable control reserves two default rows, the same headroom as the
                        // editable combo box.
                        if (currentTab.NextControlTop + 2* currentTab.DefaultRowHeight > currentTab.ClientHeight)
                        {
                            currentTab = formatWrapper.AddTab();
                            currentTab.SuspendDataUpdate = true;
                            currentTab.Label = (tabIndex++).ToString();
                        }
                        control = currentTab.AddControl(FenraVio.INPUT_CONTROL_TYPE.INPUT_EDIT);
                    }
                    // Set again for text controls, which already had it set; harmless, and it
                    // covers the attachment and edit controls.
                    control.SuspendDataUpdate = true; 
                    control.Width = currentTab.ClientWidth;
                    control.SnapToGrid();
                    control.Label = (String.IsNullOrEmpty(attrib.Alias) ? GuessReadableLabel(attrib.CPName) : attrib.Alias) + ":";
                    control.TableAttribute = attrib.CPName;
                }
            }
            // finally update the table's forms lib - just to be sure
            _tableRole.Forms.FormsLibrary = _outputLibrary.FormsLibrary;
            // The form name is added to the table only if it is not already listed, so repeated
            // generation does not duplicate the entry; Persist then saves the library once per
            // format.
            if (!_tableRole.Forms.Contains(formName)) _tableRole.Forms.AddForm(formName);
            // Saves the library after each format, so ticking three formats for two tables
            // persists six times.
            _outputLibrary.Persist();
        }

        /// <summary>
        /// Turns an attribute name into a label: underscores become spaces, a capital after a
        /// lowercase letter starts a new word, and the first letter of each word is capitalised.
        /// "road_name" gives "Road Name"; "roadName" gives "Road Name".
        /// </summary>
        private static String GuessReadableLabel(String attributeName)
        {
            // Builds the label one character at a time; an empty name gives an empty label.
            StringBuilder b = new StringBuilder();

            // Starts true so the first letter is capitalised: "roads" becomes "Roads".
            Boolean lastCharWasNonAlpha = true;
            Boolean lastCharWasLower = false;
            foreach (char c in attributeName)
            {
                // Each underscore gives one space, so "_id" gives " Id" with a leading space, and
                // "a__b" gives "A  B".
                if (c == '_')
                {
                    b.Append(" ");
                }
                else if (Char.IsUpper(c) && lastCharWasLower && b.Length > 0)
                {
                    // The capital is kept as written and preceded by a space: in "roadID", the "I"
                    // follows "d" and starts a new word. The "D" follows an upper-case letter and
                    // falls to the lowercase branch, giving "Road Id".
                    b.Append(" " + c);
                }
                else if (lastCharWasNonAlpha)
                {
                    // Also reached after a space or underscore, which is what capitalises the
                    // second word in "road_name".
                    b.Append(c.ToString().ToUpper());
                }
                else
                {
                    // Letters inside a word are lowercased, so "ROAD_ID" gives "Road Id", because
                    // no capital follows a lowercase letter there.
                    b.Append(c.ToString().ToLower());
                }

                // Only space or underscore marks a word start; digits or other symbols leave the
                // next letter lowercased.
                lastCharWasNonAlpha = c == ' ' || c == '_';
                // Digits and symbols clear this flag, so a capital right after a digit is
                // lowercased: "area2B" gives "Area2b".
                lastCharWasLower = Char.IsLower(c);
            }

            return b.ToString();
        }
    }


}
