/*
 * Provides a modal Windows Forms dialog for building a database connection string. The user picks
 * an architecture, then one of its providers, and edits name and value pairs in a grid. Choosing
 * an architecture fills the provider list. Choosing a provider rebuilds the shared BindingList of
 * PropertyPair rows through UpdateGridView, and the grid is bound to that list, so cell edits and
 * picker results land in it. ConnectionString assembles the list through
 * Database.ConnectionStringFromComponents, and both Test Connection and OK pass that string, with
 * the two selections, to IConnectionStringInfo.TestDatabaseConnection. Password values are masked
 * for display and restored for editing through the cell Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;
using System.Drawing;

namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// Callers read the results through the public properties, which read the controls and the row
    /// list at the moment they are called rather than a stored copy.
    /// </summary>
    public class ConnectionStringEditor : FormInheritableUtils
    {
        /// <summary>
        /// Supplies architectures, the providers for each, the property list for each architecture
        /// and provider pair, and the connection test; it is set once in the constructor.
        /// </summary>
        private readonly IConnectionStringInfo _connectionStringInfo;
        /// <summary>
        /// The grid's data source and the only store of edited values; ConnectionString is rebuilt
        /// from it on every read.
        /// </summary>
        private readonly BindingList<PropertyPair> _connectionProperties = new BindingList<PropertyPair>();
        private System.ComponentModel.IContainer components;
        private ComboBox _architectureComboBox;
        private Label label1;
        private Button _okButton;
        private Label label2;
        private ComboBox _providerComboBox;
        private Button _cancelButton;
        private Label label4;
        private TextBox _databaseNameTextBox;
        private DataGridView _connectionStringPropertiesGridView;
        private Button _testConnectionStringButton;
        private DataGridViewTextBoxColumn _connectionStringPropertyColumn;
        private DataGridViewTextBoxColumn _valueColumn;

        /// <summary>
        /// InitializeComponent must run first, because it creates the controls configured here and
        /// attaches the SelectedIndexChanged handlers that react to later selections.
        /// </summary>
        public ConnectionStringEditor(IConnectionStringInfo connectionStringInfo)
        {
            InitializeComponent();
            _connectionStringInfo = connectionStringInfo;
            _architectureComboBox.DataSource = connectionStringInfo.Architectures;
            // The two designer columns bind through the DataPropertyName values Property and
            // Value; auto-generation would add columns for PropertyPair's other public properties,
            // such as FormattedString and KVP.
            _connectionStringPropertiesGridView.AutoGenerateColumns = false;
            _connectionStringPropertiesGridView.DataSource = _connectionProperties;
            // Cancel stays the result unless the OK handler sets OK after a successful connection
            // test, so closing the window any other way counts as cancelled.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Used to edit an existing connection; the rows built below come from the architecture and
        /// provider strings passed in, not from what the combo boxes end up holding.
        /// </summary>
        public ConnectionStringEditor(IConnectionStringInfo connectionStringInfo, string architecture, string provider, string dbName, string connectionString)
            : this(connectionStringInfo)
        {
            // Setting SelectedItem on the architecture box raises SelectedIndexChanged, which
            // fills the provider list; the provider can only be selected after that.
            _architectureComboBox.SelectedItem = architecture;
            _architectureComboBox.Enabled = false;
            _providerComboBox.SelectedItem = provider;
            _providerComboBox.Enabled = false;
            _databaseNameTextBox.Text = dbName;
            _databaseNameTextBox.ReadOnly = true;
            // Selecting the provider above already filled the grid through UpdateGridView; it is
            // cleared and rebuilt from the parsed connection string so that stored values take the
            // place of defaults.
            _connectionProperties.Clear();
            // Only names that are also among the provider's properties reach the grid, so any
            // other name in the string is dropped and later left out of ConnectionString. Example:
            // "DATA SOURCE=x;FOO=1" with the provider property "Data Source" gives the single row
            // DATA SOURCE=x.
            var properties = Database.ConnectionStringToComponents(connectionString);
            foreach (ConnectionProperty kp in connectionStringInfo.GetConnectionStringProperties(architecture, provider))
            {
                PropertyPair pair;
                // Lookups use the upper-cased property name, so the keys returned by
                // ConnectionStringToComponents are expected in upper case. A property missing from
                // the string gets a null value, not its default.
                if (properties.ContainsKey(kp.Name.ToUpper()))
                {
                    pair = new PropertyPair(kp.Name.ToUpper(), properties[kp.Name.ToUpper()]);
                }
                else
                {
                    pair = new PropertyPair(kp.Name.ToUpper(), null);
                }
                // Linking the ConnectionProperty gives these rows the same pickers and password
                // masking as rows built by UpdateGridView.
                pair.ConnectionProperty = kp;
                _connectionProperties.Add(pair);
            }
        }

        /// <summary>
        /// A linear scan with culture-aware, case-insensitive comparison, so "DATA SOURCE" and
        /// "Data Source" count as the same row.
        /// </summary>
        private bool ContainsProperty(string propertyName)
        {
            foreach (PropertyPair pair in _connectionProperties)
                if (pair.Property.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            return false;
        }

        private bool ContainsProperty(ConnectionProperty property)
        {
            return ContainsProperty(property.Name);
        }

        /// <summary>
        /// Returns the first case-insensitive match, or null when no row has that name.
        /// </summary>
        private PropertyPair FindProperty(string propertyName)
        {
            foreach (PropertyPair pair in _connectionProperties)
                if (pair.Property.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase))
                    return pair;
            return null;
        }

        private void UpdateGridView()
        {
            // Entries with a null or empty value are dropped first, so a value the user already
            // typed survives the change, and the loop below refills only the missing names. Index
            // i advances only when nothing was removed, since RemoveAt shifts the next entry into
            // slot i.
            int i = 0;
            while (i < _connectionProperties.Count)
            {
                if (string.IsNullOrEmpty(_connectionProperties[i].Value))
                {
                    _connectionProperties.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            // Names are matched ignoring case, so an entry kept above under an upper-cased name is
            // not added a second time.
            foreach (ConnectionProperty property in _connectionStringInfo.GetConnectionStringProperties((string)this._architectureComboBox.SelectedItem, (string)this._providerComboBox.SelectedItem))
            {
                // Example: a kept row PASSWORD with the value "x" stops the provider's "Password"
                // from being added, while a Password row that was emptied was removed above and is
                // added again with its default.
                if (!ContainsProperty(property))
                {
                    _connectionProperties.Add(new PropertyPair(property));
                }
            }

            foreach (DataGridViewRow row in _connectionStringPropertiesGridView.Rows)
            {
                PropertyPair underlyingPair = (PropertyPair)row.DataBoundItem;
            }
        }

        private void _architectureComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _providerComboBox.Items.Clear();
            // The provider list is always emptied first, so with no architecture selected it stays
            // empty.
            if (_architectureComboBox.SelectedItem == null) return;
            // Clearing the items leaves no provider selected, so the grid is not rebuilt for the
            // new architecture until a provider is picked.
            _providerComboBox.Items.AddRange(_connectionStringInfo.GetProviders((string)_architectureComboBox.SelectedItem));
        }

        private void _providerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid is rebuilt only when both selections exist, because the property list is
            // looked up by architecture and provider together.
            if ((_providerComboBox.SelectedItem == null) || (_architectureComboBox.SelectedItem == null))
                return;
            // Clearing first means UpdateGridView has nothing to keep, so a provider change always
            // starts from the provider's own properties and defaults.
            _connectionProperties.Clear();
            UpdateGridView();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked, so a name made of spaces passes. The name is not part of
            // the connection string and is returned separately through DatabaseName.
            if (string.IsNullOrEmpty(_databaseNameTextBox.Text))
            {
                MessageBox.Show("Invalid database name.");
                return;
            }
            bool success;
            string errorMessage;
            // OK is refused unless the connection opens, so a result the caller reads has passed
            // TestDatabaseConnection at least once.
            TestConnectionString(out success, out errorMessage);
            if (!success)
            {
                MessageBox.Show("Could not open connection.\n" + errorMessage);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string Architecture => (string)_architectureComboBox.SelectedItem;

        public string Provider => (string)_providerComboBox.SelectedItem;

        /// <summary>
        /// The rows are copied into a list sorted case-insensitively, so names reach
        /// ConnectionStringFromComponents in sorted order, not grid order, and rows whose value is
        /// null are passed on as well.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // When two entries differ only in case, the later one wins: the earlier key is
                // removed before the new value is added.
                var csProperties = new SortedList<string, string>(StringComparer.CurrentCultureIgnoreCase);
                foreach (PropertyPair pair in _connectionProperties)
                {
                    if (csProperties.ContainsKey(pair.Property))
                    {
                        csProperties.Remove(pair.Property);
                    }
                    // Example: rows SERVER=a and then Server=b leave the single entry Server=b.
                    csProperties.Add(pair.Property, pair.Value);
                }
                return Database.ConnectionStringFromComponents(csProperties);
            }
        }

        public string DatabaseName => _databaseNameTextBox.Text;

        /// <summary>
        /// Binding completes again whenever the bound list changes, so rows added later by
        /// UpdateGridView also get their name cell locked.
        /// </summary>
        private void _connectionStringPropertiesGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in _connectionStringPropertiesGridView.Rows)
            {
                // Rows bound to a PropertyPair get a read-only name cell, so only values can be
                // edited.
                if (row.DataBoundItem is PropertyPair && (PropertyPair)row.DataBoundItem != null)
                    row.Cells[0].ReadOnly = true;
            }
        }

        private void _connectionStringPropertiesGridView_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
        }

        private void _connectionStringPropertiesGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1.
            if (e.RowIndex < 0)
                return;
            // A click in the value column opens a file, folder or list picker based on the row's
            // ConnectionProperty. Rows without one, such as the new-row placeholder, are skipped.
            if (e.ColumnIndex == _valueColumn.Index)
            {
                DataGridViewRow row = _connectionStringPropertiesGridView.Rows[e.RowIndex];
                DataGridViewCell cell = row.Cells[e.ColumnIndex];
                PropertyPair prop = (PropertyPair)row.DataBoundItem;
                if (prop == null || prop.ConnectionProperty == null)
                    return;
                if (prop.ConnectionProperty.IsFileName)
                {
                    // The chosen path is written to the cell, and the bound grid carries it into
                    // the row's PropertyPair.
                    OpenFileDialog dlg = new OpenFileDialog();

                    // Runs of doubled backslashes are collapsed to single ones, but a leading UNC
                    // prefix is kept. Example: "\\\\srv\\share\\a.db" first becomes
                    // "\srv\share\a.db" and then gets one backslash back in front, giving
                    // "\\srv\share\a.db".
                    string initialFileName = (string)cell.Value ?? "";
                    bool startsWithDoubleSlash = initialFileName.StartsWith(@"\\");
                    // Replace is repeated until no pair is left, because a single pass turns three
                    // backslashes into two.
                    while (initialFileName.Contains(@"\\"))
                        initialFileName = initialFileName.Replace(@"\\", @"\");
                    if (startsWithDoubleSlash && !initialFileName.StartsWith(@"\\"))
                        initialFileName = @"\" + initialFileName;

                    dlg.FileName = initialFileName;
                    if (dlg.ShowDialog() == DialogResult.OK)
                        cell.Value = dlg.FileName;
                }
                else if (prop.ConnectionProperty.IsDirectory)
                {
                    FolderBrowserDialog dlg = new FolderBrowserDialog();
                    // The cell value can be null for a property that has no value yet.
                    dlg.SelectedPath = (string)cell.Value;
                    if (dlg.ShowDialog() == DialogResult.OK)
                        cell.Value = dlg.SelectedPath;
                }
                else if (prop.ConnectionProperty.IsEnumerable)
                {
                    try
                    {
                        // The whole current connection string is passed in, so the list of choices
                        // can depend on values already entered; building that list can fail with
                        // CouldNotOpenConnectionException.
                        List<string> values = prop.ConnectionProperty.GetEnumerableValues(this.ConnectionString);
                        // The last argument and the current value are passed to the popup as
                        // given; only a result of OK changes the cell.
                        DropDownListPopup dlg = new DropDownListPopup("Please select " + prop.ConnectionProperty.Name, values, prop.Value, true);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            cell.Value = dlg.SelectedItem;
                        }
                    }
                    catch (CouldNotOpenConnectionException ex)
                    {
                        MessageBox.Show("Could not open connection:\n" + ex.Message, "Connection Failed");
                    }
                }
            }
        }

        private void _testConnectionStringButton_Click(object sender, EventArgs e)
        {
            // Runs the same test as OK, but only reports the outcome and leaves DialogResult
            // unchanged.
            UIRunFunction(() =>
            {
                bool success;
                string errorMessage;
                TestConnectionString(out success, out errorMessage);
                if (success)
                    MessageBox.Show("Connection succeeded.", "Connection Succeeded");
                else
                    MessageBox.Show("Connection failed.\n" + errorMessage, "Connection Failed");
            });
        }

        /// <summary>
        /// Reads the current selections and a freshly built ConnectionString; the outcome comes
        /// back only through the two out parameters.
        /// </summary>
        private void TestConnectionString(out bool success, out string errorMessage)
        {
            _connectionStringInfo.TestDatabaseConnection(ConnectionString, (string)_architectureComboBox.SelectedItem,
                (string)_providerComboBox.SelectedItem, out success, out errorMessage);
        }

        private void _connectionStringPropertiesGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column 1 is the value column in the order set in InitializeComponent.
            if (e.ColumnIndex != 1)
                return;
            PropertyPair pair = _connectionStringPropertiesGridView.Rows[e.RowIndex].DataBoundItem as PropertyPair;
            if (pair == null || pair.ConnectionProperty == null)
                return;
            if (pair.ConnectionProperty.IsPassword && e.Value != null)
            {
                // The real value is kept in the cell Tag, because e.Value is replaced with one dot
                // per character and the editing control needs the unmasked text back.
                _connectionStringPropertiesGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = e.Value;
                // Example: the value "abc" is shown as three dots, so the length of the password
                // stays visible.
                e.Value = new string('●', e.Value.ToString().Length);
            }
        }

        private void _connectionStringPropertiesGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // This event carries no row index, so the current row identifies the property being
            // edited.
            PropertyPair pair = _connectionStringPropertiesGridView.CurrentRow.DataBoundItem as PropertyPair;
            if (pair == null || pair.ConnectionProperty == null)
                return;
            ((TextBox)e.Control).UseSystemPasswordChar = pair.ConnectionProperty.IsPassword;
            if (pair.ConnectionProperty.IsPassword && _connectionStringPropertiesGridView.CurrentCell.Tag != null)
            {
                // The editing control would otherwise start from the masked dots; the stored Tag
                // puts the real password back into the edit box.
                e.Control.Text = _connectionStringPropertiesGridView.CurrentCell.Tag.ToString();
            }
        }

        #region Designer
        /// <summary>
        /// Disposes the components the designer tracks, then lets the base form dispose itself and
        /// its controls.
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
        /// Builds the layout and attaches every event handler. The property column is added first
        /// and the value column second; DataBindingComplete relies on this through Cells[0], and
        /// CellFormatting through index 1.
        /// </summary>
        private void InitializeComponent()
        {
            this._architectureComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this._providerComboBox = new System.Windows.Forms.ComboBox();
            this._cancelButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this._databaseNameTextBox = new System.Windows.Forms.TextBox();
            this._connectionStringPropertiesGridView = new System.Windows.Forms.DataGridView();
            this._connectionStringPropertyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._valueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._testConnectionStringButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._connectionStringPropertiesGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _architectureComboBox
            // 
            this._architectureComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._architectureComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._architectureComboBox.FormattingEnabled = true;
            this._architectureComboBox.Location = new System.Drawing.Point(105, 33);
            this._architectureComboBox.Name = "_architectureComboBox";
            this._architectureComboBox.Size = new System.Drawing.Size(431, 21);
            this._architectureComboBox.TabIndex = 0;
            this._architectureComboBox.SelectedIndexChanged += new System.EventHandler(this._architectureComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Architecture:";
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(380, 373);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Provider:";
            // 
            // _providerComboBox
            // 
            this._providerComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._providerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._providerComboBox.FormattingEnabled = true;
            this._providerComboBox.Location = new System.Drawing.Point(105, 60);
            this._providerComboBox.Name = "_providerComboBox";
            this._providerComboBox.Size = new System.Drawing.Size(431, 21);
            this._providerComboBox.TabIndex = 3;
            this._providerComboBox.SelectedIndexChanged += new System.EventHandler(this._providerComboBox_SelectedIndexChanged);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(461, 373);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 9;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Database Name:";
            // 
            // _databaseNameTextBox
            // 
            this._databaseNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._databaseNameTextBox.Location = new System.Drawing.Point(105, 7);
            this._databaseNameTextBox.Name = "_databaseNameTextBox";
            this._databaseNameTextBox.Size = new System.Drawing.Size(431, 20);
            this._databaseNameTextBox.TabIndex = 10;
            // 
            // _connectionStringPropertiesGridView
            // 
            this._connectionStringPropertiesGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._connectionStringPropertiesGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._connectionStringPropertiesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._connectionStringPropertiesGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._connectionStringPropertyColumn,
            this._valueColumn});
            this._connectionStringPropertiesGridView.Location = new System.Drawing.Point(12, 87);
            // The rows are the provider's connection properties; none is added by hand (Mono's grid fails adding the new-row record).
            this._connectionStringPropertiesGridView.AllowUserToAddRows = false;
            this._connectionStringPropertiesGridView.Name = "_connectionStringPropertiesGridView";
            this._connectionStringPropertiesGridView.Size = new System.Drawing.Size(524, 280);
            this._connectionStringPropertiesGridView.TabIndex = 12;
            this._connectionStringPropertiesGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._connectionStringPropertiesGridView_CellFormatting);
            this._connectionStringPropertiesGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._connectionStringPropertiesGridView_CellClick);
            this._connectionStringPropertiesGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._connectionStringPropertiesGridView_EditingControlShowing);
            this._connectionStringPropertiesGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this._connectionStringPropertiesGridView_DataBindingComplete);
            this._connectionStringPropertiesGridView.NewRowNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this._connectionStringPropertiesGridView_NewRowNeeded);
            // 
            // _connectionStringPropertyColumn
            // 
            this._connectionStringPropertyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._connectionStringPropertyColumn.DataPropertyName = "Property";
            this._connectionStringPropertyColumn.HeaderText = "Property";
            this._connectionStringPropertyColumn.Name = "_connectionStringPropertyColumn";
            this._connectionStringPropertyColumn.Width = 71;
            // 
            // _valueColumn
            // 
            this._valueColumn.DataPropertyName = "Value";
            this._valueColumn.HeaderText = "Value";
            this._valueColumn.Name = "_valueColumn";
            this._valueColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // _testConnectionStringButton
            // 
            this._testConnectionStringButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._testConnectionStringButton.Location = new System.Drawing.Point(12, 373);
            this._testConnectionStringButton.Name = "_testConnectionStringButton";
            this._testConnectionStringButton.Size = new System.Drawing.Size(102, 23);
            this._testConnectionStringButton.TabIndex = 13;
            this._testConnectionStringButton.Text = "Test Connection";
            this._testConnectionStringButton.UseVisualStyleBackColor = true;
            this._testConnectionStringButton.Click += new System.EventHandler(this._testConnectionStringButton_Click);
            // 
            // ConnectionStringEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 408);
            this.Controls.Add(this._testConnectionStringButton);
            this.Controls.Add(this._connectionStringPropertiesGridView);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._databaseNameTextBox);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._providerComboBox);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._architectureComboBox);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(564, 314);
            this.Name = "ConnectionStringEditor";
            this.ShowInTaskbar = false;
            this.Text = "Connection String Builder";
            ((System.ComponentModel.ISupportInitialize)(this._connectionStringPropertiesGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Row model for the grid. Property and Value are public properties, so the columns bind to
        /// them. ConnectionProperty is a field, so binding ignores it; it stays null for pairs
        /// built only from a name and a value.
        /// </summary>
        private class PropertyPair
        {
            private string _property;
            private string _value;
            public ConnectionProperty ConnectionProperty;

            public string Property
            {
                get { return _property; }
                set { _property = value; }
            }

            public string Value
            {
                get { return _value; }
                set { _value = value; }
            }

            /// <summary>
            /// Copies the name and value as given and leaves ConnectionProperty null.
            /// </summary>
            public PropertyPair(KeyValuePair<string, string> pair)
            {
                Property = pair.Key;
                Value = pair.Value;
            }

            public PropertyPair(string property, string value)
            {
                Property = property;
                Value = value;
            }

            /// <summary>
            /// A parameterless constructor lets the BindingList create new items through AddNew.
            /// </summary>
            public PropertyPair()
            {
            }

            /// <summary>
            /// The value is taken from the ConnectionProperty, and its DefaultValue is used only
            /// when that value is null or empty.
            /// </summary>
            public PropertyPair(ConnectionProperty property)
            {
                // Example: an empty Value with the DefaultValue "30" gives Value "30", while a
                // Value of "10" stays "10".
                ConnectionProperty = property;
                Property = property.Name;
                Value = property.Value;
                if (string.IsNullOrEmpty(property.Value) && !string.IsNullOrEmpty(property.DefaultValue))
                {
                    Value = property.DefaultValue;
                }
            }

            public string FormattedString
            {
                get
                {
                    // Gives null unless both name and value are non-empty; otherwise the result
                    // has the form "Name=Value;".
                    if (!string.IsNullOrEmpty(Property) && !string.IsNullOrEmpty(Value))
                        return Property + "=" + Value + ";";
                    return null;
                }
            }

            /// <summary>
            /// Builds a new pair on each read, so changing the result does not change the row.
            /// </summary>
            public KeyValuePair<string, string> KVP
            {
                get { return new KeyValuePair<string, string>(Property, Value); }
            }
        }
    }
}
