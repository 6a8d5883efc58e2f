/*
 * Base dialog for editing a live FenraVio string list through checkboxes. A subclass passes its
 * wrapper, a title, the list itself, and the names that may be added. The constructor merges the
 * candidates with any fixed items. EditValue lists the current entries as checked, followed by the
 * remaining candidates as unchecked. On OK it empties the list and re-adds the checked names in
 * the order shown. The list is changed in place, so the value handed back to the grid is the one
 * it passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    /// <summary>
    /// Edits a FenraVio string list (e.g. the forms of an indexing control) in a dialog: the assigned
    /// names on one side, the candidates that may still be added on the other.
    /// </summary>
    internal abstract class StringListTypeEditor<T> : UITypeEditor where T : class
    {
        private readonly string _title;
        /// <summary>
        /// The collection that is edited directly; it is not a copy.
        /// </summary>
        private readonly FenraVio.Forms _list;
        private readonly IEnumerable<string> _candidates;

        /// <summary>
        /// Available to subclasses; it is set only by the constructor.
        /// </summary>
        protected T Wrapper { get; private set; }

        protected StringListTypeEditor(T wrapper, string title, FenraVio.Forms list, IEnumerable<string> candidates, string[] fixedItems)
        {
            Wrapper = wrapper;
            _title = title;
            _list = list;
            // A null candidate list counts as empty. Fixed items are appended after the
            // candidates, and duplicates are left for EditValue to drop.
            List<string> all = new List<string>(candidates ?? new string[0]);
            if (fixedItems != null)
                all.AddRange(fixedItems);
            _candidates = all;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (Form dlg = new Form { Text = _title, Width = 420, Height = 320, StartPosition = FormStartPosition.CenterParent })
            {
                CheckedListBox box = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                // Current entries come first and are checked, keeping their order in the list.
                for (short i = 0; i < _list.Count; i++)
                    box.Items.Add(_list[i], true);
                // The Contains test shows a name only once, whether it already came from the list
                // or from an earlier candidate. It uses string equality, so names differing only
                // in case both appear.
                foreach (string name in _candidates)
                    if (!box.Items.Contains(name))
                        box.Items.Add(name, false);
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                // With right-to-left flow, Cancel, added first, sits at the far right and OK sits
                // to its left.
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                dlg.Controls.Add(box);
                dlg.Controls.Add(buttons);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                // Cancel or closing the dialog leaves the list untouched.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The list is rebuilt from the checked items in box order. Unchecked former
                    // entries are dropped, and newly checked candidates end up after the kept
                    // entries.
                    _list.DeleteAll();
                    foreach (object name in box.CheckedItems)
                        _list.Add((string)name);
                }
            }
            // The edit has already been applied to the list, so the grid receives its own value
            // back.
            return value;
        }
    }
}
