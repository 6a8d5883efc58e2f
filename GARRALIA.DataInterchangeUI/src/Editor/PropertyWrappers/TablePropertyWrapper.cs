/*
 * Presents one ITable as a list of named, editable properties for a property editor and routes
 * every read and write of those properties back to the table. The constructor subscribes
 * ProcessGetValue and ProcessSetValue and then calls AddProperties, which builds the list. Which
 * spatial, attachment and measure entries appear depends on the table's edit flags, type, storage
 * format and attachment setting when the list is built, so setters that change storage format or
 * the attachment setting rebuild the list and ask the editor container to refresh. Measure
 * settings live on per-role entries of the transfer definition rather than on the table: writes go
 * to every role holding the table, and reads come from the role named "Default". GetList supplies
 * the drop-down choices for attribute and crop-layer properties.
 */
using System;
using System.Collections.Generic;
using GARRALIA.GeoDb;
using static GARRALIA.Util.Configuration;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using OEM = GARRALIA.Util.Configuration.OEM;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    /// <summary>
    /// Property names are the keys shared by AddProperties, both event handlers and GetList. A name
    /// spelled differently in any one of them silently stops that property from reading, saving or
    /// listing choices.
    /// </summary>
    class TablePropertyWrapper : RuntimePropertyWrapper, IDropDownListProvider
    {

        /// <summary>
        /// Kept as a const because it is used both to create the entry in AddProperties and as a
        /// case label in ProcessGetValue, which needs a compile-time constant.
        /// </summary>
        const string RECORD_SIZE = "Record Size (bytes)";
        #region private member variables
        /// <summary>
        /// The wrapped table; every getter and setter reads or writes it directly, so edits take
        /// effect on the table immediately.
        /// </summary>
        internal readonly ITable _tbl;
        /// <summary>
        /// Container notified after structural edits: roles are refreshed after a type change, and
        /// the property list is refreshed after a rebuild.
        /// </summary>
        private IEditorContainer _editor;
        #endregion

        #region constructors
        internal TablePropertyWrapper(ITable tbl, IEditorContainer editor)
        {
            _tbl = tbl;
            _editor = editor;
            // Both handlers dispatch on the property name. A name with no case in them is neither
            // read nor saved.
            GetValue += new PropertyDefEventHandler(ProcessGetValue);
            SetValue += new PropertyDefEventHandler(ProcessSetValue);

            // Runs after _tbl is assigned because building the list reads the table's flags, type
            // and attachment settings.
            AddProperties();
        }
        #endregion

        #region private member funcitons
        /// <summary>
        /// Rebuilds the whole property list from the table's current state; ProcessSetValue calls
        /// it again when a setting that decides which entries exist is changed.
        /// </summary>
        private void AddProperties()
        {
            // Clearing first makes repeated rebuilds safe; without it each rebuild would append a
            // second copy of every entry.
            Properties.Clear();
            // the table name
            var tmp = new PropertyDef("Name", typeof(string), @"Transfer Configuration", "The name of the table.", _tbl.Name);
            // Read-only, and ProcessSetValue has no "Name" case, so the name cannot be changed
            // through this wrapper.
            tmp.Attributes = new System.Attribute[] {new System.ComponentModel.ReadOnlyAttribute(true)};
            Properties.Add(tmp);

            tmp = new PropertyDef(PropertyStrings.MIDALIA_NAME, typeof(string),
                @"Transfer Configuration", $"The name of the table in {OEM.ShortName}.", _tbl.CPName);
            Properties.Add(tmp);
            // The MIDALIA_NAME entry is made the default property; its value is read and written
            // through the fallback checks in both handlers rather than a case label.
            DefaultProperty = PropertyStrings.MIDALIA_NAME;

            // ExportData
            bool fIsXmlTransfer = _tbl.FlagIsSet(TableEditFlags.CanModifyMerge);
            // The value passed here depends on the CanModifyMerge flag: Export | Merge when it is
            // set, Export alone otherwise. Reads and writes go through _tbl.TransferConfiguration.
            tmp = new PropertyDef("Transfer Configuration", typeof(TransferMergeItem.TransferFlags),
                @"Transfer Configuration", "Whether to export / merge the table.",
                fIsXmlTransfer ? 
                TransferMergeItem.TransferFlags.Export | TransferMergeItem.TransferFlags.Merge : TransferMergeItem.TransferFlags.Export);
            Properties.Add(tmp);

            // MergeOrderIndex        
            Properties.Add(new PropertyDef("Merge Order Index", typeof (int),
                @"Transfer Configuration", "The order (low to high) in which this table should be merged relative to other tables.  Used to account for primary/foreign key dependancies", 0));

            // Spatial Type
            GeoDbTableType gt = _tbl.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry) ? GeoDbTableType.Unknown : _tbl.Type;
            // gt is Unknown when the type may be edited and the table's actual type otherwise.
            // Reads still come from _tbl.Type in ProcessGetValue.
            var atype = new PropertyDef("Table Type", typeof (GeoDbTableType), "Spatial", null, gt);
            // Without CanModifyTypeAndGeometry the type is shown read-only; with it, editing calls
            // the "Table Type" setter, which also refreshes roles.
            if (!_tbl.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
                atype.Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };
            Properties.Add(atype);

            // Either verticies (spatial) or x,y,z,m attributes (non-spatial)
            if(_tbl.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
            {
                // Shape or XYZM based upon spatial type?
                if (_tbl.Type != GeoDbTableType.Unknown || _tbl.FeatureStorageType != FeatureStorageType.None)
                {
                    // Reached only when geometry is editable and the table has either a type other
                    // than Unknown or a storage format other than None. For example, an Unknown
                    // table with storage None gets no storage entries at all.
                    tmp = new PropertyDef("Storage Format", typeof (FeatureStorageType), "Spatial",
                        "None: Indicates value has not been set.\nDiscrete: Available for points only. Indicates geometry is stored in separate numeric columns.\nBinary: Indicates geometry is stored in a byte[] field.\nNative: Indicates geometry stored using a supported geometry field type.", FeatureStorageType.None);
                    Properties.Add(tmp);

                    // The entries below follow the table's current storage format; the "Storage
                    // Format" setter rebuilds the list so they switch with it. None falls to
                    // default and adds nothing.
                    switch (_tbl.FeatureStorageType)
                    {
                        case FeatureStorageType.Binary:
                            // Binary storage exposes the binary encoding plus the single attribute
                            // holding the geometry bytes.
                            tmp = new PropertyDef("Binary Format", typeof(BinaryFeatureFormat)
                                , "Spatial", "", BinaryFeatureFormat.Internal);
                            Properties.Add(tmp);
                            // Choices come from GetList("Geometry Attribute"), and the setter
                            // turns the chosen name back into an attribute through
                            // _tbl.Attributes.
                            tmp = new PropertyDef("Geometry Attribute", typeof(IAttribute), "Spatial", "",
                                null, "", typeof(ObjectConverter));
                            Properties.Add(tmp);
                            break;
                        case FeatureStorageType.Discrete:
                            // Discrete storage always gets X and Y; Z and M are added only when
                            // the table type carries those bits.
                            tmp = new PropertyDef("X-Attribute", typeof (IAttribute), "Spatial", "", null, "", typeof (ObjectConverter));
                            Properties.Add(tmp);
                            tmp = new PropertyDef("Y-Attribute", typeof(IAttribute), "Spatial", "", null, "", typeof(ObjectConverter));
                            Properties.Add(tmp);
                            // The masked value equals HasZ only when every bit of HasZ is set in
                            // the type, so a 2-D type gets no Z entry.
                            if ((((ITableProperties)_tbl).Type & GeoDbTableType.HasZ) == GeoDbTableType.HasZ)
                            {
                                tmp = new PropertyDef("Z-Attribute", typeof(IAttribute), "Spatial", "", null, "", typeof(ObjectConverter));
                                Properties.Add(tmp);
                            }
                            if ((((ITableProperties)_tbl).Type & GeoDbTableType.HasM) == GeoDbTableType.HasM)
                            {
                                tmp = new PropertyDef("M-Attribute", typeof(IAttribute), "Spatial", "", null, "", typeof(ObjectConverter));
                                Properties.Add(tmp);
                            }
                            break;
                        case FeatureStorageType.Native:
                            // Native storage uses the same "Geometry Attribute" entry and setter
                            // as Binary, writing to ShapeAttribute.
                            tmp = new PropertyDef("Geometry Attribute", typeof(IAttribute), "Spatial", "", null, "", typeof(ObjectConverter));
                            Properties.Add(tmp);
                            break;
                        default:
                            break;
                    }
                }
            }


            // Built with no description or starting value; reads and writes go through
            // _tbl.SelectionType.
            tmp = new PropertyDef("Layer Selection Type", typeof(SelectionType), "Misc", "");
            Properties.Add(tmp);

            // Its choices are the crop-capable export tables that GetList("Crop By Layer Name")
            // collects.
            tmp = new PropertyDef("Crop By Layer Name", typeof(string), "Misc", "", null, "", typeof(ObjectConverter));
            Properties.Add(tmp);

            // Description
            tmp = new PropertyDef("Description", typeof(string), "Misc", "", _tbl.Description);
            // Read-only, with no setter case, so the description can only be shown here.
            tmp.Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };
            Properties.Add(tmp);

            // The value is IsAttachmentTable; toggling it in ProcessSetValue rebuilds the list so
            // the attachment group appears or disappears.
            tmp = new PropertyDef("Enable Advanced Attachment Config", typeof(bool),
                @"Misc",
                "Should be set to true if you want to either extract attachments to disk upon upload or download attachments in a separate project. For split attachment projects, 'Split Attachment Project' must also be enabled at the Solution level.", 
                _tbl.IsAttachmentTable);
            Properties.Add(tmp);

            // Five attachment entries exist only while the table is an attachment table; their
            // values live in _tbl.AttachmentConfig.
            if (_tbl.IsAttachmentTable)
            {
                tmp = new PropertyDef("Attachment File Name", typeof(string),
                    @"Advanced Attachment Configuration",
                    "The name of the attribute which stores the file name.", _tbl.AttachmentConfig.FileNameAttribute,
                    "", typeof(ObjectConverter));
                Properties.Add(tmp);
                tmp = new PropertyDef("File Extension", typeof(string),
                    @"Advanced Attachment Configuration",
                    "The name of the attribute which stores the file extension.",
                    _tbl.AttachmentConfig.FileExtensionAttribute, "", typeof(ObjectConverter));
                Properties.Add(tmp);
                tmp = new PropertyDef("File Path Attribute", typeof(string),
                    @"Advanced Attachment Configuration",
                    "The name of the attribute which will store the path to the file", _tbl.AttachmentConfig.FilePathAttribute,
                    "", typeof(ObjectConverter));
                Properties.Add(tmp);
                tmp = new PropertyDef("Blob Attribute", typeof(string),
                    @"Advanced Attachment Configuration",
                    "The name of the attribute which stores the BLOB", _tbl.AttachmentConfig.BlobAttribute, "",
                    typeof(ObjectConverter));
                Properties.Add(tmp);
                // Edited through FolderPathTypeEditor instead of a drop-down, so GetList has no
                // case for it and the folder is stored as a plain string.
                tmp = new PropertyDef("BLOB Extraction Folder", typeof (string),
                    @"Advanced Attachment Configuration",
                    "The file system path to a folder where attachments will be extracted on upload. Leave blank to disable extracting attachments to disk. Current user must have read/write permissions and directory must exist.",
                    "Click to Select",
                    typeof(FolderPathTypeEditor),
                    "");
                Properties.Add(tmp);
            }

            // Only one where clause
            Properties.Add(new PropertyDef("Where Clause", typeof (string), @"Misc", "A filter for the table.  The effective filter will be this filter plus all of the attribute where values, ANDed together.\nExample {where statement1} AND {where statement2}\r\nFor dynamic filters, use the syntax '%filterName%' (include the single quotes.)\r\nAll dynamic filters are strings, to get them as a number or date, use a database function to convert the value.",null));

            // ByteSize
            tmp = new PropertyDef(RECORD_SIZE, typeof (int), "Data");
            // Read-only, and its value is _tbl.BytesPerRecord, read fresh each time it is
            // requested.
            tmp.Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };
            Properties.Add(tmp);

            // Effective Where Clause
            tmp = new PropertyDef("Effective Where Clause", typeof(int), @"Misc", "The where clause that will be applied to this table.");
            // Read-only, and its value is computed on every read by
            // GenerateWhereStringWithPlaceholderValues, so nothing is stored for it.
            tmp.Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };
            Properties.Add(tmp);

            // Measured line types get five measure entries. The 3-D point and multipoint types
            // listed below get only units and mode. Every other type gets none.
            if (_tbl.Type == GeoDbTableType.Lines3dMeasured || _tbl.Type == GeoDbTableType.LinesMeasured)
            {
                Properties.Add(new PropertyDef("Auto measure line", typeof (bool), @"Measure",
                    "Whether or not a stationing measure should be automatically calculated for each vertex along the line.",
                    false));
                Properties.Add(new PropertyDef("Measure in 3-d", typeof (bool), @"Measure",
                    "Whether a stationing measure should be calculated in 2 (false) or 3 (true) dimensions.", false));
                Properties.Add(new PropertyDef("Measure units", typeof (MeasureUnit),
                    @"Measure", "The units the stored measure values are in", MeasureUnit.Feet));
                Properties.Add(new PropertyDef("Measure is", typeof (MeasureMode), @"Measure",
                    "Determines whether measure values are used to store stationing values, depth values or left at the user definded value.  Stationing is displayed as DDDDD+DD.DD", MeasureMode.UserDefined));
                Properties.Add(new PropertyDef("Measure Starts at Zero", typeof(bool),
                    @"Measure", "Determines whether the initial measure value when creating a new feature defaults to zero.", false));
            }
            else if (_tbl.Type == GeoDbTableType.Points3d || _tbl.Type == GeoDbTableType.Points3dMeasured ||
                _tbl.Type == GeoDbTableType.MultiPoints3d || _tbl.Type == GeoDbTableType.MultiPoints3dMeasured)
            {
                // Points have no auto-measure, 3-D or start-at-zero entries. Their mode uses
                // MeasureModePoints, which offers fewer choices than the line version.
                Properties.Add(new PropertyDef("Measure units", typeof(MeasureUnit),
                    @"Measure", "The units to calculate measure in", MeasureUnit.Feet));
                Properties.Add(new PropertyDef("Measure is", typeof(MeasureModePoints), @"Measure",
                    "Determines whether measure values are used to store depth values or left at the user definded value.", MeasureModePoints.UserDefined));
            }
        }

        /// <summary>
        /// Normalizes blank input to null, then writes the value to the table or roles according to
        /// the property name. Names without a case change nothing, apart from the MIDALIA_NAME
        /// check after the switch.
        /// </summary>
        private void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // A value that is not a string gives null here, so the comparisons fail and the value
            // is kept. " " is the blank choice GetList puts in lists, so picking it clears the
            // setting.
            var str = e.Value as string;
            if (str == "" || str == " " || str == "(none)")
                e.Value = null;

            switch (e.Property.Name)
            {
                case "Transfer Configuration":
                    _tbl.TransferConfiguration = (TransferMergeItem.TransferFlags) e.Value;
                    break;
                case "Merge Order Index":
                    _tbl.MergeOrder = (int) e.Value;
                    break;
                case "Table Type":
                    // Type changes are pushed to the roles first, and then this table's "Table
                    // Type" entry is selected again in the editor.
                    _tbl.Type = (GeoDbTableType) e.Value;
                    _editor.RefreshRoles();
                    _editor.FindAndSelect(_tbl, "Table Type");
                    break;
                    // Discrete Storage
                case "X-Attribute":
                    // The incoming value is an attribute name, which is looked up in
                    // _tbl.Attributes. For example, choosing " " becomes null and clears
                    // XAttribute.
                    _tbl.XAttribute = e.Value == null ? null : _tbl.Attributes[(string)e.Value];
                    break;
                case "Y-Attribute":
                    _tbl.YAttribute = e.Value == null ? null : _tbl.Attributes[(string)e.Value];
                    break;
                case "Z-Attribute":
                    _tbl.ZAttribute = e.Value == null ? null : _tbl.Attributes[(string)e.Value];
                    break;
                case "M-Attribute":
                    _tbl.MAttribute = e.Value == null ? null : _tbl.Attributes[(string)e.Value];
                    break;
                    // Binary or Native Storage
                case "Geometry Attribute":
                    _tbl.ShapeAttribute = e.Value == null ? null : _tbl.Attributes[(string)e.Value];
                    break;
                case "Storage Format":
                    // The new format is stored before the rebuild because AddProperties reads it
                    // to decide which entries to create; the refresh then shows the new set.
                    _tbl.FeatureStorageType = (FeatureStorageType) e.Value;
                    AddProperties();
                    _editor.RefreshProperties();
                    break;
                case "Binary Format":
                    _tbl.BinaryFeatureFormat = (BinaryFeatureFormat) e.Value;
                    break;
                case "Enable Advanced Attachment Config":
                    // Same pattern as Storage Format: store first, rebuild from the new value,
                    // then refresh.
                    _tbl.IsAttachmentTable = (bool) e.Value;
                    AddProperties();
                    _editor.RefreshProperties();
                    break;
                case "Attachment File Name":
                    // Attachment settings store the attribute name as a string, unlike the X/Y/Z/M
                    // and geometry settings, which store attribute objects.
                    _tbl.AttachmentConfig.FileNameAttribute = (string)e.Value;
                    break;
                case "File Extension":
                    _tbl.AttachmentConfig.FileExtensionAttribute = (string)e.Value;
                    break;
                case "Blob Attribute":
                    _tbl.AttachmentConfig.BlobAttribute = (string)e.Value;
                    break;                
                case "BLOB Extraction Folder":
                    _tbl.AttachmentConfig.RootFileSystemFolder = (string)e.Value;
                    break;
                case "File Path Attribute":
                    _tbl.AttachmentConfig.FilePathAttribute = (string)e.Value;
                    break;

                case "Layer Selection Type":
                    _tbl.SelectionType = (SelectionType)e.Value;
                    break;
                case "Crop By Layer Name":
                    _tbl.CropLayerName = (string)e.Value;
                    break;
                case "Where Clause":
                    _tbl.WhereClause = (string) e.Value;
                    break;
                case "Auto measure line":
                    // The value is written to every role that contains this table, so each role's
                    // measure settings are changed together. Reads use only the "Default" role.
                    foreach (var r in _tbl.Database.TransferDef.Roles)
                        if (r.Contains(_tbl))
                            r[_tbl].AutoCalcMeasure = (bool) e.Value;
                    break;
                case "Measure in 3-d":
                    foreach (var r in _tbl.Database.TransferDef.Roles)
                        if (r.Contains(_tbl))
                            r[_tbl].Measure3D = (bool) e.Value;
                    break;
                case "Measure units":
                    foreach (var r in _tbl.Database.TransferDef.Roles)
                        if (r.Contains(_tbl))
                            r[_tbl].MeasureUnits = (MeasureUnit) e.Value;
                    break;
                case "Measure Starts at Zero":
                    foreach (var r in _tbl.Database.TransferDef.Roles)
                        if (r.Contains(_tbl))
                            r[_tbl].MeasureStartsAtZero = (bool)e.Value;
                    break;
                case "Measure is":
                    // The mode maps to two flags: Stationing sets sta, Depth sets dep, and
                    // UserDefined leaves both false. Any other value also leaves both false.
                    bool dep = false, sta = false;
                    var mm = (MeasureMode) e.Value;
                    switch (mm)
                    {
                        case MeasureMode.Stationing:
                            sta = true;
                            dep = false;
                            break;
                        case MeasureMode.UserDefined:
                            sta = false;
                            dep = false;
                            break;
                        case MeasureMode.Depth:
                            sta = false;
                            dep = true;
                            break;
                    }

                    // Both flags are written together for each role holding the table, so a role
                    // never keeps an old flag alongside a new one.
                    foreach (var r in _tbl.Database.TransferDef.Roles)
                        if (r.Contains(_tbl))
                        {
                            r[_tbl].MeasureIsDepth = dep;
                            r[_tbl].MeasureIsStation = sta;
                        }
                    break;
            }
            // Throws away unless this.Name equals PropertyStrings.MIDALIA_NAME
            if (e.Property.Name == PropertyStrings.MIDALIA_NAME)
            {
                // Checked after the switch, so the stored name is the normalized value: blank, " "
                // or "(none)" input becomes null.
                _tbl.CPName = (string) e.Value;
            }
        }
        /// <summary>
        /// Answers each read from the table or the "Default" role at the moment of the request;
        /// nothing is cached here.
        /// </summary>
        private void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Name": e.Value = _tbl.Name;
                    break;
                case "Description": e.Value = _tbl.Description;
                    break;
                case "Transfer Configuration":  e.Value = _tbl.TransferConfiguration; break;
                case "Merge Order Index":       e.Value = _tbl.MergeOrder; break;
                case "Table Type":              e.Value = _tbl.Type; break;
                    // Discrete Storage Format
                case "X-Attribute":             e.Value = _tbl.XAttribute; break;
                case "Y-Attribute":             e.Value = _tbl.YAttribute; break;
                case "Z-Attribute":             e.Value = _tbl.ZAttribute; break;
                case "M-Attribute":             e.Value = _tbl.MAttribute; break;
                    // Binary or Native Storage Format
                case "Geometry Attribute":      e.Value = _tbl.ShapeAttribute; break;
                case "Storage Format":          e.Value = _tbl.FeatureStorageType; break;
                case "Binary Format":           e.Value = _tbl.BinaryFeatureFormat; break;
                case "Enable Advanced Attachment Config":  e.Value = _tbl.IsAttachmentTable; break;
                case "Attachment File Name":   e.Value = _tbl.AttachmentConfig.FileNameAttribute; break;
                case "File Extension":   e.Value = _tbl.AttachmentConfig.FileExtensionAttribute; break;
                case "Blob Attribute":   e.Value = _tbl.AttachmentConfig.BlobAttribute; break;                
                case "BLOB Extraction Folder":   e.Value = _tbl.AttachmentConfig.RootFileSystemFolder; break;
                case "File Path Attribute":   e.Value = _tbl.AttachmentConfig.FilePathAttribute; break;
                case "Layer Selection Type":   e.Value = _tbl.SelectionType; break;
                case "Crop By Layer Name":     e.Value = _tbl.CropLayerName; break;
                case "Where Clause":            e.Value = _tbl.WhereClause; break;
                // Record size is read through the shared constant so this case and the definition
                // in AddProperties cannot drift apart.
                case RECORD_SIZE:                 e.Value = _tbl.BytesPerRecord; break;
                case "Effective Where Clause":  e.Value = _tbl.GenerateWhereStringWithPlaceholderValues(); break;
                // Measure values come from the "Default" role only. They match the other roles as
                // long as edits go through ProcessSetValue, which writes to all of them.
                case "Auto measure line":       e.Value = _tbl.Database.TransferDef.GetRole("Default")[_tbl].AutoCalcMeasure; break;
                case "Measure in 3-d":          e.Value = _tbl.Database.TransferDef.GetRole("Default")[_tbl].Measure3D; break;
                case "Measure units":           e.Value = _tbl.Database.TransferDef.GetRole("Default")[_tbl].MeasureUnits; break;
                case "Measure Starts at Zero":  e.Value = _tbl.Database.TransferDef.GetRole("Default")[_tbl].MeasureStartsAtZero; break;
                case "Measure is":
                    // mstation, mdepth
                    bool sta = _tbl.Database.TransferDef.GetRole("Default")[_tbl].MeasureIsStation;
                    bool dep = _tbl.Database.TransferDef.GetRole("Default")[_tbl].MeasureIsDepth;
                    // Reverses the setter's mapping: station only gives Stationing and depth only
                    // gives Depth. Both false or both true gives UserDefined; for example, a role
                    // with both flags set shows UserDefined.
                    if (sta && !dep)
                        e.Value = MeasureMode.Stationing;
                    else if (!sta && dep)
                        e.Value = MeasureMode.Depth;
                    else
                        e.Value = MeasureMode.UserDefined;
                    break;
                default:
                    // The MIDALIA_NAME entry is served here. Any other unmatched name leaves
                    // e.Value as it arrived.
                    if (e.Property.Name == PropertyStrings.MIDALIA_NAME)
                        e.Value = _tbl.CPName;
                    break;
            }
        }
        /// <summary>
        /// True when an entry with that name exists, using the same case-insensitive search as
        /// FindPropertyByName.
        /// </summary>
        private bool ContainsProperty(string name)
        {
            return FindPropertyByName(name) != null;
        }
        // gets the PropertyDef with the specified name
        private PropertyDef FindPropertyByName(string name)
        {
            // Linear search with current-culture, case-insensitive comparison. The first match
            // wins, and null is returned when nothing matches.
            foreach (var def in Properties)
                if (def.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                    return def;
            return null;
        }
        #endregion

        /// <summary>
        /// Builds the drop-down choices: the current value first, then " " as the clearing choice,
        /// then the candidates. Null entries are removed before returning.
        /// </summary>
        public object[] GetList(string propertyName)
        {
            var rval = new List<object>();
            switch (propertyName)
            {
                case "X-Attribute":
                    rval.Add(_tbl.XAttribute);
                    rval.Add(" ");
                    // X/Y/Z/M candidates are the non-spatial transfer attributes of type double,
                    // followed by those of type decimal.
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(double)).ToArray());
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(decimal)).ToArray());
                    break;
                case "Y-Attribute":
                    rval.Add(_tbl.YAttribute);
                    rval.Add(" ");
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(double)).ToArray());
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(decimal)).ToArray());
                    break;
                case "Z-Attribute":
                    rval.Add(_tbl.ZAttribute);
                    rval.Add(" ");
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(double)).ToArray());
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(decimal)).ToArray());
                    break;
                case "M-Attribute":
                    rval.Add(_tbl.MAttribute);
                    rval.Add(" ");
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(double)).ToArray());
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(decimal)).ToArray());
                    break;
                case "Geometry Attribute":
                    rval.Add(_tbl.ShapeAttribute);
                    rval.Add(" ");
                    // Geometry candidates come from the table's ValidShapeAttributes rather than a
                    // type filter.
                    rval.AddRange(_tbl.ValidShapeAttributes);
                    break;
                case "Crop By Layer Name":
                    // The list starts with the blank choice and has no current-value entry. It
                    // then adds the UniqueInternalName of every export table in every export
                    // database whose type has all Crop bits set.
                    rval.Add(" ");
                    foreach (var export in _tbl.Database.TransferDef.ExportDatabases)
                    {
                        foreach (var datatable in export.ExportTables)
                        {
                            if ((datatable.Type & GeoDbTableType.Crop) == GeoDbTableType.Crop)
                            {
                                rval.Add(datatable.UniqueInternalName);
                            }
                        }
                    }
                    break;
                case "File Extension":
                    rval.Add(_tbl.AttachmentConfig.FileExtensionAttribute);
                    rval.Add(" ");
                    // File extension, file name and file path choices are the string-typed
                    // non-spatial attributes.
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(string)));
                    break;
                case "Blob Attribute":
                    rval.Add(_tbl.AttachmentConfig.BlobAttribute);
                    rval.Add(" ");
                    // Blob candidates are the non-spatial attributes of type byte[].
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof(byte[])));
                    break;
                case "Attachment File Name":
                    rval.Add(_tbl.AttachmentConfig.FileNameAttribute);
                    rval.Add(" ");
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof (string)));
                    break;
                case "File Path Attribute":
                    rval.Add(_tbl.AttachmentConfig.FilePathAttribute);
                    rval.Add(" ");
                    rval.AddRange(_tbl.NonSpatialTransferAttributes.FindByType(typeof (string)));
                    break;
            }
            // Remove deletes one null per pass, so the loop runs until none are left. For example,
            // an unset current value is dropped and the list starts at " ". Unknown property names
            // return an empty array.
            while (rval.Contains(null))
                rval.Remove(null);
            return rval.ToArray();
        }

        /// <summary>
        /// Returns false for every property name.
        /// </summary>
        public bool AllowTextEntry(string propertyName)
        {
            return false;
        }

        /// <summary>
        /// Virtual and returns false for every property and value here; derived classes can
        /// override it.
        /// </summary>
        public virtual bool MarkValue(string propertyName, object value)
        {
            return false;
        }
    }
}
