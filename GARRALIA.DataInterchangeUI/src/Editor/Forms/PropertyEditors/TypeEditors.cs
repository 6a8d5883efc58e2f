/*
 * Modal editors used by the property grid. PairGridDialog is a grid with one or two columns, and
 * its Pairs property reads the filled rows back as key/value pairs. StaticDropDownValueEditor and
 * SetValuesEditor fill that grid from a FenraVio collection and, when the dialog closes with OK,
 * replace the collection's contents with Pairs. RequiredFieldsTypeEditor and SummaryTypeEditor act
 * on the object being edited (context.Instance) and return a short text that the grid shows as the
 * new value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    /// <summary>
    /// The plain dialogs behind the "..." buttons of the property grid: lists of pairs, SQL text,
    /// the forms of a summary control and the required/uploaded attribute lists.
    /// </summary>
    internal class PairGridDialog : Form
    {
        /// <summary>
        /// Public so subclasses and SummaryTypeEditor can add rows. Allowing added rows gives the
        /// grid a trailing new row, which Pairs skips.
        /// </summary>
        public readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public PairGridDialog(string title, string firstColumn, string secondColumn)
        {
            Text = title;
            ClientSize = new Size(420, 320);
            StartPosition = FormStartPosition.CenterParent;
            // Pairs reads cells by index, with 0 as the key and 1 as the value, so the column
            // names matter only for display.
            Grid.Columns.Add("First", firstColumn);
            // A null second title gives a one-column grid, and the value of each pair is then
            // null.
            if (secondColumn != null)
                Grid.Columns.Add("Second", secondColumn);
            Controls.Add(Grid);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The filled rows as (first, second) pairs; rows with an empty first cell are skipped.</summary>
        public List<KeyValuePair<string, string>> Pairs
        {
            get
            {
                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                foreach (DataGridViewRow row in Grid.Rows)
                {
                    // Convert.ToString turns a null cell into an empty string, so rows with a
                    // blank first cell are skipped as well as the new row.
                    if (row.IsNewRow || string.IsNullOrEmpty(Convert.ToString(row.Cells[0].Value)))
                        continue;
                    // In a two-column grid a blank second cell yields an empty string rather than
                    // null. For example, the row ("Yes", blank) becomes ("Yes", "").
                    pairs.Add(new KeyValuePair<string, string>(Convert.ToString(row.Cells[0].Value), Grid.Columns.Count > 1 ? Convert.ToString(row.Cells[1].Value) : null));
                }
                return pairs;
            }
        }
    }

    /// <summary>Edits the displayed/stored value pairs of a list control.</summary>
    internal class StaticDropDownValueEditor : PairGridDialog
    {
        public StaticDropDownValueEditor(FenraVio.IValues values, string nullValue)
            : base("Values", "Displayed Value", "Stored Value")
        {
            // Each row shows a displayed value and its stored value at the same index.
            for (short i = 0; i < values.Count; i++)
                Grid.Rows.Add(values[i], values.get_StoredValue(i));
            // The handler runs on every close, but it changes the values only when the closing
            // DialogResult is OK.
            FormClosing += delegate
            {
                if (DialogResult != DialogResult.OK)
                    return;
                // The whole list is replaced, so rows deleted in the grid are removed and the new
                // row order is kept.
                values.DeleteAll();
                foreach (KeyValuePair<string, string> pair in Pairs)
                {
                    values.Add(pair.Key);
                    // Count - 1 is the entry just added. An empty stored value is replaced by
                    // nullValue, so the row ("Yes", "") is stored with nullValue.
                    values.set_StoredValue((short)(values.Count - 1), string.IsNullOrEmpty(pair.Value) ? nullValue : pair.Value);
                }
            };
        }
    }

    /// <summary>Edits the attribute/value assignments of a set-values control.</summary>
    internal class SetValuesEditor : PairGridDialog
    {
        public SetValuesEditor(ISetValuesTypeEditorPropertyWrapper wrapper)
            : base("Set Values", "Attribute", "Value")
        {
            FenraVio.SetValues setValues = wrapper.SetValuesControl.SetValues;
            for (int i = 0; i < setValues.Count; i++)
                Grid.Rows.Add(setValues[i].Attribute, setValues[i].Value);
            FormClosing += delegate
            {
                if (DialogResult != DialogResult.OK)
                    return;
                // Rebuilt from scratch as above. An empty value cell is stored as an empty string.
                setValues.DeleteAll();
                foreach (KeyValuePair<string, string> pair in Pairs)
                {
                    FenraVio.SetValue setValue = setValues.Add();
                    setValue.Attribute = pair.Key;
                    setValue.Value = pair.Value;
                }
            };
        }
    }

    /// <summary>
    /// The required (or uploaded) attributes of a control: shows how many are set and lets the
    /// user clear them.
    /// </summary>
    internal class RequiredFieldsTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // When the edited object is not an IRequiredFields, the grid's value is returned
            // unchanged and nothing is shown.
            IRequiredFields fields = context.Instance as IRequiredFields;
            if (fields == null)
                return value;
            FenraVio.ValidationAttributes attributes = fields.ValidationAttributes;
            // The question is asked only when there are attributes, because the && skips it at
            // zero.
            if (attributes.Count > 0 &&
                MessageBox.Show(attributes.Count + " attribute(s) are set.  Clear them?", FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
                attributes.DeleteAll();
            // Shows the count after any clearing. For example, "3 attribute(s)" becomes "0
            // attribute(s)" after Yes.
            return attributes.Count + " attribute(s)";
        }
    }

    /// <summary>The attributes uploaded to an external application (same list as the required fields).</summary>
    internal class UploadAttributesTypeEditor : RequiredFieldsTypeEditor
    {
    }

    /// <summary>Assigns library forms to a summary control.</summary>
    internal class SummaryTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ISummaryControlWrapper wrapper = context.Instance as ISummaryControlWrapper;
            if (wrapper == null)
                return value;
            FenraVio.Forms forms = wrapper._summaryControl.Forms;
            // A one-column grid, so only the keys of Pairs are used.
            using (PairGridDialog dlg = new PairGridDialog("Summary Forms", "Form", null))
            {
                for (short i = 0; i < forms.Count; i++)
                    dlg.Grid.Rows.Add(forms[i]);
                // On OK the forms are replaced by the filled rows in grid order; Cancel keeps them
                // as they were.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    forms.DeleteAll();
                    foreach (KeyValuePair<string, string> pair in dlg.Pairs)
                        forms.Add(pair.Key);
                }
            }
            // The grid shows this placeholder rather than the form names.
            return forms.Count > 0 ? "(forms)" : "(none)";
        }
    }
}
