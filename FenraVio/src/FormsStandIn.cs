// Stand-in for the native FenraVio forms engine (Formats 36DDCA47-… and the formats, forms, tabs and
// controls it holds), which is not installed on these machines: `new Formats()` creates this managed
// library instead of activating the COM class. It keeps in memory what the forms designer sets and
// writes/reads it as a tab-separated text file with the "Library Name:", "\tForm:\t<label>" and
// "\tEnd Format" lines that FormsLibrary reads; every other setting is a name=value field. Controls
// are plain ones (text label or the common control settings). Members no caller uses throw
// NotSupportedException.
namespace FenraVio
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>A format, form, tab or control: its settings by name, and its child collections.</summary>
    public abstract class FormsStandInItem
    {
        /// <summary>
        /// Keeps a tree of formats, forms, tabs and controls in memory and saves it as indented
        /// text. Each item stores its settings as invariant-culture strings in a name-to-value
        /// dictionary and owns child lists in the order its constructor adds them. Each list makes
        /// its own item kind and records itself as the new item's Owner. FormatsStandIn is the root
        /// list: Write walks the tree depth first with one tab of indent per level, ReadFile
        /// rebuilds the tree from indent depth, and Dirty compares the current text with the text
        /// last read or written. CopyTo copies settings and children between items of the same
        /// kind, matching lists by position.
        /// </summary>
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>
        /// Child collections in constructor order. CopyInto pairs source and destination lists by
        /// this position, so both items must be of the same kind.
        /// </summary>
        internal readonly List<FormsStandInList> Lists = new List<FormsStandInList>();
        /// <summary>
        /// The list that created this item. FormsStandInList.Add sets it, and Index, Write and the
        /// parent getters of the subclasses read it.
        /// </summary>
        internal FormsStandInList Owner;

        /// <summary>
        /// A missing setting gives default(T): null for strings, 0, false, or enum value 0. Enums
        /// are parsed from the name Convert.ToString wrote in Set; other types convert with the
        /// invariant culture, so a stored True becomes true and a stored 40 becomes (short)40.
        /// </summary>
        internal T Get<T>(string name)
        {
            string s;
            if (!Values.TryGetValue(name, out s))
                return default(T);
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), s) : (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stores the value's invariant-culture text, overwriting any earlier value. A null value
        /// is stored as an empty string, so Get&lt;string&gt; then gives an empty string, not null.
        /// </summary>
        internal void Set(string name, object value)
        {
            Values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Position in the owner's list, found by linear search. An item removed with Delete keeps
        /// its Owner and gets -1.
        /// </summary>
        public short Index { get { return (short)Owner.Items.IndexOf(this); } }

        /// <summary>Copies the settings and the children into dest, replacing its children.</summary>
        internal void CopyInto(FormsStandInItem dest)
        {
            // Settings are merged: source keys overwrite, and keys only the destination has are
            // kept.
            foreach (KeyValuePair<string, string> v in Values)
                dest.Values[v.Key] = v.Value;
            // Each destination child list is emptied and refilled with new items from its own Add,
            // each copied recursively, so the copy shares no item objects with the source. For
            // example, copying a form with two tabs onto one with three leaves two.
            for (int i = 0; i < Lists.Count; i++)
            {
                dest.Lists[i].Items.Clear();
                foreach (FormsStandInItem child in Lists[i].Items)
                    child.CopyInto(dest.Lists[i].Add());
            }
        }

        /// <summary>
        /// Writes one line per item: depth tabs, the list tag and a colon, a bare label for forms,
        /// then each setting as name=value. Values are percent-escaped, so tabs, newlines and '='
        /// cannot split fields. Children follow at depth + 1; for example, a form labelled Main at
        /// depth 1 writes one tab, then Form:, Main and Label=Main as tab-separated fields, and
        /// each of its tabs starts with two tabs.
        /// </summary>
        internal void Write(StringBuilder sb, int depth)
        {
            string tag = Owner.Tag;
            sb.Append('\t', depth).Append(tag).Append(':');
            // The bare label is written unescaped and only for forms. ReadFile skips that field
            // and takes the label from Label=.
            if (tag == "Form")
                sb.Append('\t').Append(Get<string>("Label"));
            foreach (KeyValuePair<string, string> v in Values)
                sb.Append('\t').Append(v.Key).Append('=').Append(Uri.EscapeDataString(v.Value));
            sb.Append('\n');
            foreach (FormsStandInList list in Lists)
                foreach (FormsStandInItem child in list.Items)
                    child.Write(sb, depth + 1);
            // A format's closing line comes after all its children. ReadFile skips it, since
            // indent depth alone rebuilds the tree.
            if (tag == "Format")
                sb.Append("\tEnd Format\n");
        }
    }

    /// <summary>An ordered collection of formats, forms, tabs or controls.</summary>
    public abstract class FormsStandInList
    {
        internal readonly List<FormsStandInItem> Items = new List<FormsStandInItem>();
        /// <summary>
        /// The line tag for this list's items. ReadFile also uses it to pick which child list of
        /// the parent a line belongs to, so the lists of one item need distinct tags.
        /// </summary>
        internal readonly string Tag;
        /// <summary>
        /// Makes the item kind this list holds, so Add and ReadFile never name the concrete type.
        /// </summary>
        private readonly Func<FormsStandInItem> _create;
        /// <summary>
        /// The item that owns this list, or null for the root FormatsStandIn, which no item owns.
        /// </summary>
        internal FormsStandInItem Parent;

        internal FormsStandInList(string tag, Func<FormsStandInItem> create)
        {
            Tag = tag;
            _create = create;
        }

        /// <summary>
        /// Owner is set before the item is returned, and Index, Write and the parent getters of the
        /// new item rely on it.
        /// </summary>
        internal FormsStandInItem Add()
        {
            FormsStandInItem item = _create();
            item.Owner = this;
            Items.Add(item);
            return item;
        }

        /// <summary>
        /// The cast to short wraps above 32767 items.
        /// </summary>
        public short Count { get { return (short)Items.Count; } }

        /// <summary>
        /// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from List.RemoveAt.
        /// </summary>
        public void Delete(short sIndex) { Items.RemoveAt(sIndex); }

        /// <summary>Moves the item one place towards the front.</summary>
        public void MoveForward(short sIndex) { Swap(sIndex, sIndex - 1); }

        /// <summary>Moves the item one place towards the end.</summary>
        public void MoveBack(short sIndex) { Swap(sIndex, sIndex + 1); }

        /// <summary>
        /// MoveForward needs an index of at least 1 and MoveBack one of at most Count - 2, or the
        /// list indexer throws. For example, items A, B, C with MoveForward(2) swap positions 2 and
        /// 1 to give A, C, B.
        /// </summary>
        private void Swap(int a, int b)
        {
            FormsStandInItem item = Items[a];
            Items[a] = Items[b];
            Items[b] = item;
        }
    }

    /// <summary>The forms library: its formats, saved to and read from the file named.</summary>
    public class FormatsStandIn : FormsStandInList, Formats
    {
        /// <summary>
        /// The text as last written, read or marked clean. It stays null until then, so a new
        /// library reports Dirty.
        /// </summary>
        private string _saved;

        /// <summary>
        /// `new Formats()` reaches this constructor through the CoClass attribute on the Formats
        /// interface.
        /// </summary>
        public FormatsStandIn() : base("Format", () => new FormatStandIn()) { }

        public string LibraryName { get; set; }

        public bool ReadAll { get; set; }

        /// <summary>
        /// Hides the base's short Count with an int one.
        /// </summary>
        public new int Count { get { return Items.Count; } }

        /// <summary>
        /// bReadSkipped is accepted and ignored, and an index out of range throws from the list.
        /// </summary>
        public Format this[int lIndex, bool bReadSkipped = false] { get { return (Format)Items[lIndex]; } }

        /// <summary>
        /// The format type is stored by enum name under Type, which FormatStandIn.Type and Name
        /// read back.
        /// </summary>
        public Format Add(FORMAT_TYPE FORMAT_TYPE)
        {
            FormatStandIn format = (FormatStandIn)Add();
            format.Set("Type", FORMAT_TYPE);
            return format;
        }

        /// <summary>True while the library differs from what was last read or written.</summary>
        public bool Dirty
        {
            // Rebuilds the whole text on every read, so the cost grows with the library.
            get { return Text() != _saved; }
            // Setting true clears _saved, and since Text() never returns null the library then
            // stays dirty until a read, a write or Dirty = false. Setting false takes the current
            // text as saved.
            set { _saved = value ? null : Text(); }
        }

        /// <summary>
        /// The first line holds the library name. A null name leaves only the label and a tab.
        /// </summary>
        private string Text()
        {
            StringBuilder sb = new StringBuilder("Library Name:\t").Append(LibraryName).Append('\n');
            foreach (FormsStandInItem format in Items)
                format.Write(sb, 0);
            return sb.ToString();
        }

        /// <summary>
        /// The text is kept in _saved before the write, so Dirty reads false right after.
        /// File.WriteAllText replaces any existing file.
        /// </summary>
        public void WriteFile(string bstrPath)
        {
            _saved = Text();
            File.WriteAllText(bstrPath, _saved);
        }

        /// <summary>
        /// parents[d] holds the last item read at indent depth d, so each line joins the list with
        /// its tag under parents[depth - 1]. A line may indent at most one level past the item
        /// before it, or the lookup throws.
        /// </summary>
        public void ReadFile(string bstrPath)
        {
            // The old formats are dropped before parsing, so a read that throws leaves only what
            // was parsed up to that point.
            Items.Clear();
            List<FormsStandInItem> parents = new List<FormsStandInItem>();
            foreach (string line in File.ReadAllText(bstrPath).Split('\n'))
            {
                string[] fields = line.TrimStart('\t').Split('\t');
                // Depth is the count of leading tabs; for example, two for a Tab line under a
                // form.
                int depth = line.Length - line.TrimStart('\t').Length;
                // TrimEnd removes the colon after the tag.
                string tag = fields[0].TrimEnd(':');
                if (tag == "Library Name")
                {
                    LibraryName = fields[1];
                    continue;
                }
                // Blank lines, including the empty piece after the final newline, and End Format
                // lines create no item.
                if (tag == "" || tag == "End Format")
                    continue;
                // Single throws unless exactly one child list of the parent has this tag. For
                // example, a Control line at depth 2 goes to its form's Control list, while one at
                // depth 3 goes to the Control list of the tab above it.
                FormsStandInList list = depth == 0 ? this : parents[depth - 1].Lists.Single(l => l.Tag == tag);
                FormsStandInItem item = list.Add();
                // Form lines start at field 2 to skip the bare label. Fields without '=' or
                // starting with '=' are ignored, and a repeated name keeps its last value.
                for (int i = tag == "Form" ? 2 : 1; i < fields.Length; i++)
                {
                    int eq = fields[i].IndexOf('=');
                    if (eq > 0)
                        item.Values[fields[i].Substring(0, eq)] = Uri.UnescapeDataString(fields[i].Substring(eq + 1));
                }
                // Forgets the deeper levels, then pushes this item as the parent for depth + 1.
                // For example, after Format, Form, Tab and Control at depths 0 to 3, a Control at
                // depth 2 leaves Format, Form, Control.
                parents.RemoveRange(depth, parents.Count - depth);
                parents.Add(item);
            }
            // The saved text is rebuilt from what was parsed, so Dirty is false after a read even
            // if the file's layout differed.
            _saved = Text();
        }

        public void DeleteAll() { throw new NotSupportedException(); }
        public void WriteRegistry(string bstrLibraryPath) { throw new NotSupportedException(); }
    }

    internal class FormatStandIn : FormsStandInItem, Format
    {
        private readonly DynamicInputFormsStandIn _forms;

        /// <summary>
        /// The form list is a format's only child list, so Lists holds exactly one entry.
        /// </summary>
        public FormatStandIn()
        {
            _forms = new DynamicInputFormsStandIn { Parent = this };
            Lists.Add(_forms);
        }

        /// <summary>
        /// Read from Values. A format not made by FormatsStandIn.Add has no Type and gives enum
        /// value 0.
        /// </summary>
        public FORMAT_TYPE Type { get { return Get<FORMAT_TYPE>("Type"); } }

        public DynamicInputForms DynamicInputForms { get { return _forms; } }

        /// <summary>
        /// A fixed 2, neither stored nor read from the file.
        /// </summary>
        public int DefaultNumColumns { get { return 2; } }

        /// <summary>"QVGA Portrait" for FORMAT_QVGA_PORTRAIT.</summary>
        public string Name
        {
            // Drops the FORMAT_ prefix and turns underscores into spaces, then title-cases only
            // the words TABLET, PORTRAIT and LANDSCAPE; other words keep their capitals. A type
            // text shorter than the prefix makes Substring throw.
            get { return Type.ToString().Substring("FORMAT_".Length).Replace('_', ' ').Replace("TABLET", "Tablet").Replace("PORTRAIT", "Portrait").Replace("LANDSCAPE", "Landscape"); }
        }

        /// <summary>
        /// Owner is the FormatsStandIn whose Add made this format.
        /// </summary>
        public Formats Formats { get { return (Formats)Owner; } }

        public void Init(FORMAT_TYPE FORMAT_TYPE, ushort wRevision) { throw new NotSupportedException(); }
        public void WriteFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void ReadFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void SkipToEndOfFormat(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void ReadFormat(CSVFile __MIDL__IFormat0000, short sLevel) { throw new NotSupportedException(); }
    }

    internal class DynamicInputFormsStandIn : FormsStandInList, DynamicInputForms
    {
        /// <summary>
        /// Form items get the tag Form, which Write pairs with the bare label field.
        /// </summary>
        public DynamicInputFormsStandIn() : base("Form", () => new DynamicInputFormStandIn()) { }

        /// <summary>
        /// Hides the base Add to return the interface type DynamicInputForm.
        /// </summary>
        public new DynamicInputForm Add() { return (DynamicInputForm)base.Add(); }

        /// <summary>
        /// Same as MoveForward: swaps the form with the one before it, so sIndex must be at least
        /// 1.
        /// </summary>
        public void MoveUp(short sIndex) { MoveForward(sIndex); }

        /// <summary>
        /// bReadSkipped is ignored.
        /// </summary>
        public DynamicInputForm this[short sIndex, bool bReadSkipped = false] { get { return (DynamicInputForm)Items[sIndex]; } }

        /// <summary>
        /// The owning format, set when FormatStandIn built this list.
        /// </summary>
        public Format Format { get { return (Format)Parent; } }
    }

    internal class DynamicInputFormStandIn : FormsStandInItem, DynamicInputForm, ICustomForm
    {
        private readonly FormTabsStandIn _tabs;
        private readonly InputControlsStandIn _controls;

        public DynamicInputFormStandIn()
        {
            // Tabs come before form-level controls in Lists, which sets the order Write emits them
            // in and the pairing CopyInto uses.
            _tabs = new FormTabsStandIn { Parent = this };
            _controls = new InputControlsStandIn { Parent = this };
            Lists.Add(_tabs);
            Lists.Add(_controls);
        }

        /// <summary>
        /// Each property reads and writes a named entry in Values, so it is saved, read and copied
        /// with no extra code. An unset bool reads false.
        /// </summary>
        public string Label { get { return Get<string>("Label"); } set { Set("Label", value); } }
        public INPUT_FORM_TYPE Type { get { return Get<INPUT_FORM_TYPE>("Type"); } set { Set("Type", value); } }
        public ulong MinRequiredMemory { get { return Get<ulong>("MinRequiredMemory"); } set { Set("MinRequiredMemory", value); } }
        public bool EnableNew { get { return Get<bool>("EnableNew"); } set { Set("EnableNew", value); } }
        public bool EnableRFIDReaderMode { get { return Get<bool>("EnableRFIDReaderMode"); } set { Set("EnableRFIDReaderMode", value); } }
        public bool EnableGPSStatusBar { get { return Get<bool>("EnableGPSStatusBar"); } set { Set("EnableGPSStatusBar", value); } }
        public bool EnableBCRMode { get { return Get<bool>("EnableBCRMode"); } set { Set("EnableBCRMode", value); } }

        /// <summary>
        /// Owner is the list that created this form.
        /// </summary>
        public DynamicInputForms DynamicInputForms { get { return (DynamicInputForms)Owner; } }
        public FormTabs FormTabs { get { return _tabs; } }
        public InputControls InputControls { get { return _controls; } }

        /// <summary>A destination that already has a label (a form added under a new name) keeps it.</summary>
        public void CopyTo(DynamicInputForm pdynmaicinputformDestination)
        {
            // A new destination has no Label entry, so Get returns null and the source label is
            // copied. A destination whose label was set, even to null (stored as an empty string),
            // keeps it.
            string label = pdynmaicinputformDestination.Label;
            // The cast throws InvalidCastException for a destination that is not a
            // FormsStandInItem, and CopyInto expects the same child lists in the same order.
            CopyInto((FormsStandInItem)pdynmaicinputformDestination);
            if (label != null)
                pdynmaicinputformDestination.Label = label;
        }

        public Unbounds Unbounds { get { throw new NotSupportedException(); } }
    }

    internal class FormTabsStandIn : FormsStandInList, FormTabs
    {
        /// <summary>
        /// Tab items get the tag Tab.
        /// </summary>
        public FormTabsStandIn() : base("Tab", () => new TabStandIn()) { }

        public new Tab Add() { return (Tab)base.Add(); }

        public Tab this[short sIndex] { get { return (Tab)Items[sIndex]; } }

        public void ReadFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void WriteFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void DeleteAll() { throw new NotSupportedException(); }
        public void CopyTo(FormTabs pformtabsDestination) { throw new NotSupportedException(); }
    }

    internal class TabStandIn : FormsStandInItem, Tab
    {
        private readonly InputControlsStandIn _controls;

        public TabStandIn()
        {
            // A tab owns one Control list, separate from its form's own Control list.
            _controls = new InputControlsStandIn { Parent = this };
            Lists.Add(_controls);
        }

        public string Label { get { return Get<string>("Label"); } set { Set("Label", value); } }
        public InputControls InputControls { get { return _controls; } }
        public LOGICAL_CONTROL_TYPE LogicalControlType { get { return Get<LOGICAL_CONTROL_TYPE>("LogicalControlType"); } set { Set("LogicalControlType", value); } }
        public string LogicalQuery { get { return Get<string>("LogicalQuery"); } set { Set("LogicalQuery", value); } }
        public bool OptionalTab { get { return Get<bool>("OptionalTab"); } set { Set("OptionalTab", value); } }
        /// <summary>
        /// Always false; not stored.
        /// </summary>
        public bool OptionalTabDisabled { get { return false; } }

        /// <summary>
        /// Copies the settings and controls into the destination tab. A destination that is not a
        /// FormsStandInItem throws InvalidCastException.
        /// </summary>
        public void CopyTo(Tab pitabDestination) { CopyInto((FormsStandInItem)pitabDestination); }

        public void WriteFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void ReadFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
    }

    internal class InputControlsStandIn : FormsStandInList, InputControls
    {
        /// <summary>
        /// Control items get the tag Control at whatever depth their tab or form places them.
        /// </summary>
        public InputControlsStandIn() : base("Control", () => new InputControlStandIn()) { }

        /// <summary>
        /// The control type is set only here, since InputControlStandIn.Type has no setter.
        /// </summary>
        public IInputControl Add(INPUT_CONTROL_TYPE INPUT_CONTROL_TYPE)
        {
            FormsStandInItem control = Add();
            control.Set("Type", INPUT_CONTROL_TYPE);
            return (IInputControl)control;
        }

        public IInputControl this[short sIndex] { get { return (IInputControl)Items[sIndex]; } }

        public void ReadFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void WriteFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void DeleteAll() { throw new NotSupportedException(); }
        public void CopyTo(InputControls pinputcontrolsDestination) { throw new NotSupportedException(); }
    }

    /// <summary>A control: one row of the form grid high at least (20 less the 5 margin).</summary>
    internal class InputControlStandIn : FormsStandInItem, ITextControl
    {
        public INPUT_CONTROL_TYPE Type { get { return Get<INPUT_CONTROL_TYPE>("Type"); } }
        public string Label { get { return Get<string>("Label"); } set { Set("Label", value); } }
        public short Left { get { return Get<short>("Left"); } set { Set("Left", value); } }
        public short Top { get { return Get<short>("Top"); } set { Set("Top", value); } }
        public short Width { get { return Get<short>("Width"); } set { Set("Width", value); } }
        public short Height { get { return Get<short>("Height"); } set { Set("Height", value); } }
        /// <summary>
        /// None of these three sizes is stored or saved with the control.
        /// </summary>
        public short MinHeight { get { return 15; } }
        public short MinWidth { get { return 15; } }
        public short IncHeight { get { return 20; } }
        public LOGICAL_CONTROL_TYPE LogicalControlType { get { return Get<LOGICAL_CONTROL_TYPE>("LogicalControlType"); } set { Set("LogicalControlType", value); } }
        public string LogicalQuery { get { return Get<string>("LogicalQuery"); } set { Set("LogicalQuery", value); } }
        public bool OptionalControl { get { return Get<bool>("OptionalControl"); } set { Set("OptionalControl", value); } }
        public bool SaveDisabledControl { get { return Get<bool>("SaveDisabledControl"); } set { Set("SaveDisabledControl", value); } }
        public bool DisplayRuntimeAliasLabel { get { return Get<bool>("DisplayRuntimeAliasLabel"); } set { Set("DisplayRuntimeAliasLabel", value); } }

        /// <summary>
        /// The text-control settings are kept for every control type, since all controls share this
        /// class.
        /// </summary>
        public INPUT_CONTROL_DATA_SOURCE DataSource { get { return Get<INPUT_CONTROL_DATA_SOURCE>("DataSource"); } set { Set("DataSource", value); } }
        public string Units { get { return Get<string>("Units"); } set { Set("Units", value); } }
        public bool NoWrap { get { return Get<bool>("NoWrap"); } set { Set("NoWrap", value); } }
        public ushort Spaces { get { return Get<ushort>("Spaces"); } set { Set("Spaces", value); } }
        public DISPLAY_FORMAT DisplayFormat { get { return Get<DISPLAY_FORMAT>("DisplayFormat"); } set { Set("DisplayFormat", value); } }

        /// <summary>
        /// A control has no child lists, so only its settings move to the destination.
        /// </summary>
        public void CopyTo(IInputControl piinputcontrolDestination) { CopyInto((FormsStandInItem)piinputcontrolDestination); }

        /// <summary>
        /// An explicit implementation: reading returns the position in the owning list, while
        /// setting throws, so order changes go through the list's MoveForward and MoveBack.
        /// </summary>
        short IInputControl.Index { get { return Index; } set { throw new NotSupportedException(); } }

        public void WriteFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
        public void ReadFile(CSVFile picsvfile, short sLevel) { throw new NotSupportedException(); }
    }
}
