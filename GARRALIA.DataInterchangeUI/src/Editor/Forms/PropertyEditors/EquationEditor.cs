/*
 * Modal dialog for editing an equation string. It opens with the source's equation and attribute
 * names. The user can insert operators, functions and attributes at the caret, and the final text
 * is read back through Equation. The result stays Cancel unless the OK button is used, so closing
 * the window any other way counts as cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    public partial class EquationEditor : Form
    {
        public EquationEditor(IEquationTypeEditorItem source)
        {
            InitializeComponent();

            this.DialogResult = DialogResult.Cancel;

            this._equationTextBox.Text = source.Equation;
            foreach (string att in source.CurrentAttributes)
            {
                this._insertAttributeListBox.Items.Add(att);
            }
        }

        #region Event Handlers

        private void _insertText(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmItem = (ToolStripMenuItem)sender;
            InsertTextAtCurrentPosition(tsmItem.Text);
        }

        private void _insertAttributeListBox_DoubleClick(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, and the null guard below then ignores
            // the double-click.
            InsertTextAtCurrentPosition((string)this._insertAttributeListBox.SelectedItem);
        }

        private void InsertTextAtCurrentPosition(string text)
        {
            if (text == null)
            {
                return;
            }

            // Replaces the whole text and moves the caret past the inserted text; a selection is
            // not overwritten. Example: "A+B" with the caret at 2 and "SQRT" inserted gives
            // "A+SQRTB" with the caret at 6.
            int pos = this._equationTextBox.SelectionStart;
            this._equationTextBox.Text = this._equationTextBox.Text.Insert(pos, text);
            this._equationTextBox.SelectionStart = pos + text.Length;
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Public Methods
        public string Equation { get { return this._equationTextBox.Text; } }

        #endregion
    }
}
