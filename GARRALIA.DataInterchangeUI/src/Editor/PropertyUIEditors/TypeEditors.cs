/*
 * Three modal property-grid editors, each of which opens a dialog and hands back the value to
 * store. Two reuse PairGridDialog. The drop-down editor fills the dialog's grid from a sequence of
 * StringKeyValuePair and returns the dialog's Pairs. The query editor loads a SummaryQueryList
 * and, on OK, rewrites that same list in place. The SQL editor builds a bare form around a
 * multi-line text box and returns its text. On Cancel, each editor gives back what it received, so
 * the grid records no change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    /// <summary>Edits the key/value pairs of a filter template's drop-down list.</summary>
    internal class StaticDropDownFilterTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (PairGridDialog dlg = new PairGridDialog("Dropdown Values", "Displayed Value", "Stored Value"))
            {
                // Any value that is not a pair sequence, null included, simply starts the grid
                // empty. OK still returns dlg.Pairs, so the value is replaced.
                if (value is IEnumerable<StringKeyValuePair>)
                    foreach (StringKeyValuePair pair in (IEnumerable<StringKeyValuePair>)value)
                        dlg.Grid.Rows.Add(pair.Key, pair.Value);
                // Returning the untouched value on Cancel is what tells the grid nothing changed.
                return dlg.ShowDialog() == DialogResult.OK ? dlg.Pairs : value;
            }
        }
    }

    /// <summary>Edits the named custom queries of the advanced summary.</summary>
    internal class SummaryQueriesTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            SummaryQueryList queries = value as SummaryQueryList;
            // Null or any other type is handed back at once, without opening the dialog.
            if (queries == null)
                return value;
            using (PairGridDialog dlg = new PairGridDialog("Summary Queries", "Name", "Query"))
            {
                foreach (KeyValuePair<string, string> pair in queries)
                    dlg.Grid.Rows.Add(pair.Key, pair.Value);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The list is cleared and refilled rather than replaced, so every holder of
                    // this SummaryQueryList sees the edited queries.
                    queries.Clear();
                    foreach (KeyValuePair<string, string> pair in dlg.Pairs)
                        queries[pair.Key] = pair.Value;
                }
            }
            // The same instance comes back after both OK and Cancel. Only its contents differ.
            return queries;
        }
    }

    /// <summary>Edits an attribute's merge SQL as multi-line text.</summary>
    internal class MergeSqlTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (Form dlg = new Form { Text = "Merge SQL", ClientSize = new Size(480, 260), StartPosition = FormStartPosition.CenterParent })
            {
                // The "as string" cast turns a null or non-string value into an empty box rather
                // than an exception.
                TextBox text = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, AcceptsReturn = true, Text = value as string };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                // The panel flows right to left, so Cancel, added first, sits at the far right
                // with OK to its left.
                buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
                buttons.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK });
                // The Fill text box goes in before the bottom-docked panel so the panel claims its
                // strip first and the box does not run under the buttons.
                dlg.Controls.Add(text);
                dlg.Controls.Add(buttons);
                // No AcceptButton is set because AcceptsReturn makes Enter insert a line break.
                // Only a click on OK commits.
                return dlg.ShowDialog() == DialogResult.OK ? text.Text : value;
            }
        }
    }
}
