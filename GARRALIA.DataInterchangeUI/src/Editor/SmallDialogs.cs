/*
 * Small WinForms dialogs built in code. A shared helper adds the OK/Cancel strip, and each prompt
 * dialog exposes its entry through a read-only property for the caller to read once ShowDialog
 * returns OK. CopyDatabaseSettings does its own work: its OK button does not close the form but
 * runs TransferDef.CopyDatabaseSettings through UIRunFunction, shows the returned log, and then
 * closes with OK. DataPreview is a docked view that rebuilds its grid in RefreshContents from the
 * editor's current TransferDef, looking the database and table up by name each time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// The plain dialogs of the editor: a prompt, a list to pick from, a connection string entry and
    /// the copy of one database's settings onto another.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>Adds OK and Cancel at the bottom right of the form.</summary>
        public static Button AddOkCancel(Form form)
        {
            // Right-to-left flow places Cancel, added first, at the far right.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            form.Controls.Add(buttons);
            // Enter clicks OK and Escape clicks Cancel.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = false;
            // The OK button is returned so a caller can change how it behaves, as
            // CopyDatabaseSettings does.
            return ok;
        }
    }

    /// <summary>Asks for one line of text; SelectedText holds the answer.</summary>
    public class TextEntryForm : FormInheritableUtils
    {
        private readonly TextBox _textBox = new TextBox { Left = 10, Top = 40, Width = 360 };

        public TextEntryForm(string prompt, string defaultText)
        {
            Text = MESSAGE_BOX_TITLE;
            ClientSize = new Size(380, 110);
            _textBox.Text = defaultText;
            Controls.Add(new Label { Text = prompt, Left = 10, Top = 10, Width = 360 });
            Controls.Add(_textBox);
            DialogLayout.AddOkCancel(this);
        }

        /// <summary>
        /// Holds whatever was typed even after Cancel, so callers check the DialogResult first.
        /// </summary>
        public string SelectedText { get { return _textBox.Text; } }
    }

    /// <summary>Lets the user pick one of the values; SelectedItem holds the choice.</summary>
    public class DropDownListPopup : FormInheritableUtils
    {
        private readonly ListBox _listBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public DropDownListPopup(string title, List<string> values, string currentValue, bool sorted)
        {
            Text = title;
            ClientSize = new Size(320, 300);
            // Sorted is set before the items are added, so they are inserted in order.
            _listBox.Sorted = sorted;
            if (values != null)
                foreach (string value in values)
                    _listBox.Items.Add(value);
            // A null current value, or one that is not in the list, leaves nothing selected.
            _listBox.SelectedItem = currentValue;
            // Double-clicking empty space selects nothing, so the guard keeps the dialog open.
            // Otherwise the dialog closes with OK, as the button would.
            _listBox.DoubleClick += delegate { if (_listBox.SelectedItem != null) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(_listBox);
            DialogLayout.AddOkCancel(this);
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string SelectedItem { get { return (string)_listBox.SelectedItem; } }
    }

    /// <summary>Asks for the connection string (or connection file) of a database to add.</summary>
    public class AddConnection : FormInheritableUtils
    {
        private readonly TextBox _connectionTextBox = new TextBox { Left = 10, Top = 40, Width = 340 };

        public AddConnection()
        {
            Text = "Add Database Connection";
            ClientSize = new Size(400, 110);
            Button browse = new Button { Text = "...", Left = 355, Top = 39, Width = 35 };
            // A chosen file path replaces the typed text. Cancelling the file dialog leaves the
            // text as it was.
            browse.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog { Title = "Please select a connection file." })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        _connectionTextBox.Text = dlg.FileName;
            };
            Controls.Add(new Label { Text = "Connection string or connection file:", Left = 10, Top = 12, Width = 380 });
            Controls.Add(_connectionTextBox);
            Controls.Add(browse);
            DialogLayout.AddOkCancel(this);
        }

        /// <summary>
        /// Returned exactly as typed, which may be a connection string or a file path. Telling them
        /// apart is up to the caller.
        /// </summary>
        public string ConnectionString { get { return _connectionTextBox.Text; } }
    }

    /// <summary>
    /// Copies the settings of the chosen database (tables, crop layers, roles, drawing order) onto
    /// another database of the solution, replacing the schema prefix; the log is shown afterwards.
    /// </summary>
    public class CopyDatabaseSettings : FormInheritableUtils
    {
        private readonly TransferDef _transferDef;
        private readonly Database _fromDatabase;
        private readonly ComboBox _toComboBox = new ComboBox { Left = 120, Top = 40, Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _fromSchemaTextBox = new TextBox { Left = 120, Top = 70, Width = 250 };
        private readonly TextBox _toSchemaTextBox = new TextBox { Left = 120, Top = 100, Width = 250 };

        public CopyDatabaseSettings(TransferDef transferDef, Database fromDatabase)
        {
            _transferDef = transferDef;
            _fromDatabase = fromDatabase;
            Text = "Copy Database Settings";
            ClientSize = new Size(380, 170);
            // The reference comparison keeps the source database out of the target list.
            foreach (Database db in transferDef.Databases)
                if (db != fromDatabase)
                    _toComboBox.Items.Add(db.Name);
            // With no other database the combo stays empty, and OK then does nothing.
            if (_toComboBox.Items.Count > 0)
                _toComboBox.SelectedIndex = 0;
            Controls.AddRange(new Control[] {
                new Label { Text = "From: " + fromDatabase.Name, Left = 10, Top = 12, Width = 360 },
                new Label { Text = "To database:", Left = 10, Top = 43, Width = 105 }, _toComboBox,
                new Label { Text = "From schema:", Left = 10, Top = 73, Width = 105 }, _fromSchemaTextBox,
                new Label { Text = "To schema:", Left = 10, Top = 103, Width = 105 }, _toSchemaTextBox });
            Button ok = DialogLayout.AddOkCancel(this);
            // None stops the OK button from closing the form before the copy runs. The form closes
            // only after the log has been shown.
            ok.DialogResult = DialogResult.None;
            ok.Click += delegate
            {
                if (_toComboBox.SelectedItem == null)
                    return;
                UIRunFunction(delegate
                {
                    // Both databases are passed by name, and the schema texts are passed exactly
                    // as typed, even when empty.
                    string log = _transferDef.CopyDatabaseSettings(_fromDatabase.Name, _fromSchemaTextBox.Text, (string)_toComboBox.SelectedItem, _toSchemaTextBox.Text);
                    TextDisplayForm.ShowDialog("Copy Database Settings", log);
                    DialogResult = DialogResult.OK;
                    Close();
                });
            };
        }
    }

    /// <summary>
    /// Shows a table of the solution: its columns with type, length, key and export/merge settings.
    /// </summary>
    public class DataPreview : DockContentInheritableUtils
    {
        private readonly IEditorContainer _editor;
        private readonly string _databaseName;
        private readonly string _tableName;
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };

        internal DataPreview(IEditorContainer editor, string databaseName, string tableName)
        {
            _editor = editor;
            _databaseName = databaseName;
            _tableName = tableName;
            // Sets both the window caption and the dock tab caption.
            Text = TabText = "Preview - " + tableName;
            Controls.Add(_grid);
            _grid.Columns.Add("Name", "Name");
            _grid.Columns.Add("Type", "Type");
            _grid.Columns.Add("Length", "Length");
            _grid.Columns.Add("Key", "Key");
            _grid.Columns.Add("Transfer", "Transfer");
            // Fills the grid at once, so a new preview is not empty before its first refresh.
            RefreshContents();
        }

        public override void RefreshContents()
        {
            _grid.Rows.Clear();
            // If the database has been removed or renamed, the grid stays cleared.
            if (!_editor.TransferDef.Databases.Contains(_databaseName))
                return;
            // All tables are scanned, and every table with a matching name adds its rows.
            foreach (ITable table in _editor.TransferDef.Databases[_databaseName].Tables)
            {
                if (table.Name != _tableName)
                    continue;
                // Each attribute becomes one row, in the column order added in the constructor.
                foreach (IAttribute attr in ((ITableProperties)table).Attributes)
                    _grid.Rows.Add(attr.Name, attr.MidaLiaDataType, attr.Length, attr.KeyType, attr.TransferConfiguration);
            }
        }
    }
}
