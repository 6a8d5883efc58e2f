/*
 * Presents one logical form of a forms library in the editor's property grid, where the form
 * exists as one DynamicInputForm per format at the same position, _index, in each format's
 * DynamicInputForms list. Reads come from the first such variant, and writes go to every variant,
 * followed by Persist on the library wrapper and a DataChanged notification. The grid reaches
 * these properties through the GetValue and SetValue handlers wired in the constructor, which
 * switch on the property-name constants. Validation finds the tables that reference the form by
 * name through the transfer definition, and it remembers which tables were already checked until
 * ClearValidationTableList is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using DataInterchange = GARRALIA.DataInterchange;
using DataInterchangeUI = GARRALIA.DataInterchangeUI;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    internal class FormWrapper : RuntimePropertyWrapper, IInsertFormComponentTarget, ITreeViewUpdater, IValidate
    {
        /// <summary>
        /// Owning library wrapper; it supplies the per-format form lists, persistence, the editor's
        /// transfer definition and form removal.
        /// </summary>
        public readonly FormsLibraryWrapper FormsLibraryWrapper;
        /// <summary>
        /// Position of this form inside every format's DynamicInputForms list; the same index
        /// selects each format's variant.
        /// </summary>
        public readonly short _index;

        #region "constructors"

        public FormWrapper(FormsLibraryWrapper libWrapper, short index)
        {
            this.FormsLibraryWrapper = libWrapper;
            this._index = index;
            
            // The grid's reads and writes of every PropertyDef below arrive through these two
            // handlers, keyed by the property name.
            this.GetValue += new PropertyDefEventHandler(ProcessGetValue);
            this.SetValue += new PropertyDefEventHandler(ProcessSetValue);
            this.DefaultProperty = NAME;

            PropertyDef def = new PropertyDef(NAME, typeof(String), "Display", "The name of the form", FormName);
            this.Properties.Add(def);

            def = new PropertyDef(ENABLE_NEW, typeof(Boolean), "Display", "Show and enable the \"New\" button on the form", false);
            this.Properties.Add(def);

            def = new PropertyDef(ENABLE_GPS_STATUS_BAR, typeof(Boolean), "Display", "Show and enable the \"GNSS Status\" toolbar on the form", false);
            this.Properties.Add(def);
            
            this.Properties.Add(new PropertyDef(ENABLE_RFID_READER_MODE, typeof(Boolean), "Behavior", "Enables RFID Reader mode", false));

            this.Properties.Add(new PropertyDef(ENABLE_BARCODE_READER_MODE, typeof(Boolean), "Behavior", "Enables Barcode Reader mode", false));

            // Add returns the new entry's index, which is used to attach a ReadOnlyAttribute so
            // the grid cannot edit the assigned tables; ProcessSetValue has no case for this name.
            int assignedTablesIndex = this.Properties.Add(new PropertyDef(ASSIGNED_TABLES, typeof(string[]), "Misc",
                "The names of tables this form is assigned to.", null));
            this.Properties[assignedTablesIndex].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };

            def = new PropertyDef(MIN_MEMORY, typeof(UInt64), "Misc", "The minimum amount of available memory required to open this formFormat", 1048576ul);
            this.Properties.Add(def);
            this.DefaultProperty = MIN_MEMORY;

            // Edited through UnboundTypeEditor; the grid only shows the summary string produced in
            // ProcessGetValue.
            def = new PropertyDef(UNBOUNDS, typeof(string), "Misc", "Temporary attribute definitions", "(none)", typeof(UnboundTypeEditor), "");
            this.Properties.Add(def);
        }

        #endregion

        #region "event handlers"

        /// <summary>
        /// Applies a grid edit to the matching property, whose setter already writes every variant.
        /// Names with no case here, such as ASSIGNED_TABLES and UNBOUNDS, change nothing but still
        /// reach the Persist and DataChanged calls below. For NAME, a duplicate name throws from
        /// the FormName setter before those calls run.
        /// </summary>
        private void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case NAME:
                    this.FormName = (string)e.Value;
                    break;
                case ENABLE_NEW:
                    this.EnableNew = (Boolean)e.Value;
                    break;
                case ENABLE_GPS_STATUS_BAR:
                    this.EnableGPSStatusBar = (Boolean)e.Value;
                    break;
                case ENABLE_RFID_READER_MODE:
                    this.EnableRFIDReaderMode = (Boolean)e.Value;
                    break;
                case ENABLE_BARCODE_READER_MODE:
                    this.EnableBarcodeReaderMode = (Boolean)e.Value;
                    break;
                case MIN_MEMORY:
                    this.MinRequiredMemory = (UInt64)e.Value;
                    break;
            }

            this.FormsLibraryWrapper.Persist();

            if (this.DataChanged != null)
            {
                this.DataChanged();
            }
        }

        /// <summary>
        /// Supplies the grid's value for each property, read from the first variant through the
        /// properties below.
        /// </summary>
        private void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case NAME:
                    e.Value = this.FormName;
                    break;
                case ENABLE_NEW:
                    e.Value = (this.EnableNew);
                    break;
                case ENABLE_GPS_STATUS_BAR:
                    e.Value = (this.EnableGPSStatusBar);
                    break;
                case ENABLE_RFID_READER_MODE:
                    e.Value = (this.EnableRFIDReaderMode);
                    break;
                case ENABLE_BARCODE_READER_MODE:
                    e.Value = (this.EnableBarcodeReaderMode);
                    break;
                case ASSIGNED_TABLES:
                    // Tables are recomputed from the transfer definition on each read. No tables
                    // yields null rather than an empty array; otherwise each table appears by its
                    // QualifiedCPName.
                    var tables = this.TablesImAssignedTo();
                    if (tables.Count == 0)
                    {
                        e.Value = null;
                        return;
                    }
                    var names = new List<string>();
                    foreach (var t in tables)
                    {
                        names.Add(t.QualifiedCPName);
                    }
                    e.Value = names.ToArray();
                    break;
                case MIN_MEMORY:
                    e.Value = this.MinRequiredMemory;
                    break;
                case UNBOUNDS:
                    // Only a summary is shown: "(attributes)" when the first variant has any
                    // unbound entries, otherwise "(none)".
                    e.Value = (this.Unbounds.Count > 0) ? "(attributes)" : "(none)";
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Builds a fresh list on each access by taking the form at _index from each format,
        /// skipping any format whose list is too short. Example: with three formats holding 4, 4
        /// and 2 forms and _index 3, the result holds two variants.
        /// </summary>
        public List<FenraVio.DynamicInputForm> Forms
        {
            get
            {
                var ret = new List<FenraVio.DynamicInputForm>();
                for (short fmt = 0; fmt < this.FormsLibraryWrapper._formats.Count; fmt++)
                {
                    var f = this.FormsLibraryWrapper._formats[fmt];
                    if (this._index < f.DynamicInputForms.Count)
                    {
                        ret.Add(this.FormsLibraryWrapper._formats[fmt].DynamicInputForms[this._index]);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Wraps every variant in a new FormFormatWrapper; the wrappers are created anew on each
        /// access.
        /// </summary>
        public List<FormFormatWrapper> FormFormats
        {
            get
            {
                var ret = new List<FormFormatWrapper>();
                foreach (var f in this.Forms)
                {
                    ret.Add(new FormFormatWrapper(this, f));
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns a wrapper for the first variant whose owning collection's format type equals
        /// format, or null when no variant has that type.
        /// </summary>
        public FormFormatWrapper GetFormFormat(FenraVio.FORMAT_TYPE format)
        {
            foreach (var f in this.Forms)
            {
                if (f.DynamicInputForms.Format.Type == format)
                {
                    return new FormFormatWrapper(this, f);
                }
            }
            return null;
        }

        /// <summary>
        /// The getter reads the first variant's label and yields null when no format holds a form
        /// at _index.
        /// </summary>
        public string FormName
        {
            get
            {
                return this.Forms.Select(f => f.Label).FirstOrDefault();
            }
            set
            {
                // The uniqueness check runs before any label changes, so a rejected name leaves
                // every variant untouched and skips persistence.
                if (this.FormsLibraryWrapper.FormsLibrary.Contains(value))
                {
                    throw new ApplicationException("Form names must be unique.");
                }
                foreach (var f in this.Forms)
                {
                    f.Label = value;
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }
        /// <summary>
        /// Like the other flag properties below, the getter returns false when there are no
        /// variants, and the setter writes all variants before persisting once.
        /// </summary>
        public Boolean EnableNew
        {
            get
            {
                return this.Forms.Select(f => f.EnableNew).FirstOrDefault();
            }
            set
            {
                foreach (var f in this.Forms)
                {
                    f.EnableNew = value;
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }
        public Boolean EnableGPSStatusBar
        {
            get
            {
                return this.Forms.Select(f => f.EnableGPSStatusBar).FirstOrDefault();
            }
            set
            {
                foreach (var f in this.Forms)
                {
                    f.EnableGPSStatusBar = value;
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }

        public Boolean EnableRFIDReaderMode
        {
            get
            {
                return this.Forms.Select(f => f.EnableRFIDReaderMode).FirstOrDefault();
            }
            set
            {
                foreach (var f in this.Forms)
                {
                    f.EnableRFIDReaderMode = value;
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }

        public Boolean EnableBarcodeReaderMode
        {
            get
            {
                // The grid's barcode reader flag maps to each variant's EnableBCRMode.
                return this.Forms.Select(f => f.EnableBCRMode).FirstOrDefault();
            }
            set
            {
                foreach (var f in this.Forms)
                {
                    f.EnableBCRMode = value;
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }

        /// <summary>
        /// The getter returns the first variant's own Unbounds object.
        /// </summary>
        public FenraVio.Unbounds Unbounds
        {
            get
            {
                return this.Forms.Select(f => f.Unbounds).FirstOrDefault();
            }
            set
            {
                foreach (var f in this.Forms)
                {
                    // A variant is skipped when its Unbounds is the very object passed in, so
                    // assigning the getter's result back only copies it into the other variants.
                    if (f.Unbounds != value)
                    {
                        value.CopyTo(f.Unbounds);
                    }
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }

        public UInt64 MinRequiredMemory
        {
            get
            {
                // Returns 0 when there are no variants.
                return this.Forms.Select(f => f.MinRequiredMemory).FirstOrDefault();
            }
            set
            {
                foreach (var f in this.Forms)
                {
                    f.MinRequiredMemory = value;
                }
                this.FormsLibraryWrapper.Persist();
                if (this.DataChanged != null)
                {
                    this.DataChanged();
                }
            }
        }

        /// <summary>
        /// Accepts form formats, tabs and controls, judged by the type of the first element only;
        /// null or empty input is rejected.
        /// </summary>
        public bool CanInsert(List<object> objs)
        {
            if (objs == null || objs.Count == 0)
            {
                return false;
            }
            if ((objs[0] is FormFormatWrapper) || (objs[0] is TabWrapper) || (objs[0] is ControlWrapper))
            {
                return true;
            }
            return false;
        }

        public bool Insert(List<object> objs, QueryFormatCallbackHandler queryFormatCallback, Point offset)
        {
            return false;
        }

        #region "Data changed events"
        public event DataChangedEventHandler DataChanged;

        public event ChildAddedRemovedEventHandler ChildAdded;
        public event ChildAddedRemovedEventHandler ChildRemoved;
        #endregion

        //don't refire sub-control validations
        readonly SortedList<DataInterchange.ITable, object> _tablesValidatedAgainst = new SortedList<DataInterchange.ITable, object>();
        /// <summary>
        /// Empties the record of tables already validated against, which Validate(IEnumerable) uses
        /// to skip repeated work; without this call, later validation passes against the same
        /// tables return empty results.
        /// </summary>
        public void ClearValidationTableList()
        {
            this._tablesValidatedAgainst.Clear();
        }
        /// <summary>
        /// Validates against the tables that currently reference this form and adds a warning on
        /// the NAME property when there are none. In that case the result holds only the warning,
        /// because no table is new.
        /// </summary>
        public ValidationResult Validate()
        {
            var tables = TablesImAssignedTo(); 
            var result = Validate(tables);
            if (tables.Count == 0)
            {
                result.AddWarning("Warning, form '" + this.FormName + "' is not assigned to any tables.", NAME, this);
            }
            return result;
        }
        /// <summary>
        /// Proceeds only if at least one of assignedTables has not been seen since the last clear,
        /// and it records each new table. When it proceeds, every variant is validated against the
        /// full assignedTables, not only the new ones, and each result is added as a child.
        /// </summary>
        public ValidationResult Validate(IEnumerable<DataInterchange.ITable> assignedTables)
        {
            var result = new ValidationResult();

            var ourTables = new List<DataInterchange.ITable>();
            foreach (var t in assignedTables)
            {
                if (!this._tablesValidatedAgainst.ContainsKey(t))
                {
                    ourTables.Add(t);
                    this._tablesValidatedAgainst.Add(t, null);
                }
            }
            if (ourTables.Count == 0)
            {
                return result;
            }
            foreach (var f in this.Forms)
            {
                result.AddChild(new FormFormatWrapper(this, f).Validate(assignedTables));
            }
            return result;
        }

        /// <summary>
        /// Walks every entry of every role in the transfer definition and keeps the tables whose
        /// form set belongs to this library and contains this form's name. It returns an empty list
        /// when the transfer definition is null, and a table reached through several entries is
        /// added once for each.
        /// </summary>
        public List<DataInterchange.ITable> TablesImAssignedTo()
        {
            var ret = new List<DataInterchange.ITable>();
            if (this.FormsLibraryWrapper.Editor.TransferDef == null)
            {
                return ret;
            }
            foreach (var r in this.FormsLibraryWrapper.Editor.TransferDef.Roles)
            {
                foreach (var d in r)
                {
                    foreach (var t in d)
                    {
                        if (t.Forms.FormsLibrary == this.FormsLibraryWrapper.FormsLibrary)
                        {
                            if (t.Forms.Contains(this.FormName))
                            {
                                ret.Add(t.Table);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Removal is delegated to the library wrapper by index.
        /// </summary>
        public void Remove()
        {
            this.FormsLibraryWrapper.RemoveForm(this._index);
        }

        /// <summary>
        /// These strings name the PropertyDefs and are the keys the handlers switch on; MIN_MEMORY
        /// and UNBOUNDS are private to this class.
        /// </summary>
        public const String NAME = "Name";
        public const String ENABLE_NEW = "Show \"New\" Button";
        public const String ENABLE_GPS_STATUS_BAR = "Show \"GNSS Status\" Toolbar";
        public const String ENABLE_RFID_READER_MODE = "Enable RFID Reader Mode";
        public const String ENABLE_BARCODE_READER_MODE = "Enable Barcode Reader Mode";
        public const String ASSIGNED_TABLES = "Assigned Tables";
        const String MIN_MEMORY = "Min Required Memory (kb)";
        const String UNBOUNDS = "Temporary Attributes";
    }
}
