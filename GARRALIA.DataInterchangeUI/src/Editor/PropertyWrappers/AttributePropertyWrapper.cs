/*
 * Presents one or more database attributes in a property editor as a single set of named
 * properties, where a change is applied to every selected attribute and a read shows a shared
 * value. The constructor stores the selection, hooks ProcessGetValue and ProcessSetValue to the
 * base class's GetValue and SetValue events, and then builds the property list with AddProperties.
 * Which properties appear, and which are read-only, depends on whether one or several attributes
 * are selected and on whether their types, type conversions and tables agree. Setting Type
 * Conversion or Metadata Type rebuilds the list and asks the editor to refresh, because those
 * values change the other properties. GetList supplies the drop-down choices that the editor
 * offers for three of the properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using System.ComponentModel;
using GARRALIA.GeoDb;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using System.Drawing.Design;
using GARRALIA.Util;
using Attribute = System.Attribute;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    /// <summary>
    /// Wraps a selection of IAttribute objects for editing. With one attribute, _attr holds it and
    /// the single-attribute branches read it directly. With several, _attr stays null and values
    /// are merged or fanned out across _attrs.
    /// </summary>
    internal class AttributePropertyWrapper : RuntimePropertyWrapper, IDropDownListProvider
    {
        /// <summary>
        /// The attribute being edited when exactly one was passed in; null for a multi-selection.
        /// Many branches test this field to decide between direct access and merging values across
        /// _attrs.
        /// </summary>
        protected internal IAttribute _attr;
        /// <summary>
        /// Every selected attribute, in the order given. It stays null if the constructor got an
        /// empty array, because the constructor returns before assigning it.
        /// </summary>
        internal IAttribute[] _attrs;
        /// <summary>
        /// Editor that is told to refresh after AddProperties rebuilds the list on a Type
        /// Conversion or Metadata Type change.
        /// </summary>
        protected IEditorContainer _editor;

        public AttributePropertyWrapper(IAttribute[] attrs, IEditorContainer editor)
        {
            // An empty array leaves the wrapper with no attributes, no event handlers and no
            // properties. Every later member indexes _attrs[0], so it relies on this early exit
            // happening only when nothing else is called.
            if (attrs.Length == 0)
                return;

            _attrs = attrs;
            if (attrs.Length == 1)
                _attr = _attrs[0];

            _editor = editor;

            // The handlers are attached before AddProperties so that the base class can route
            // reads and writes of the new properties to them as soon as the list exists.
            GetValue += new PropertyDefEventHandler(ProcessGetValue);
            SetValue += new PropertyDefEventHandler(ProcessSetValue);
            AddProperties();
        }

        /// <summary>
        /// Clears and rebuilds the full property list from the current state of the selected
        /// attributes. It runs at construction and again from ProcessSetValue, so every read-only
        /// flag and optional property is recomputed from scratch on each call.
        /// </summary>
        protected virtual void AddProperties()
        {
            // Clearing first lets repeated calls replace the list instead of appending duplicate
            // definitions.
            Properties.Clear();

            // The Name property is always read-only. Its value comes from ProcessGetValue, which
            // merges the attributes' Name values.
            var prop = new PropertyDef(
                "Name",
                typeof(string),
                "Misc",
                "The name of the attribute.",
                _attrs[0].CPName);

            prop.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };

            Properties.Add(prop);

            prop = new PropertyDef(
                PropertyStrings.MIDALIA_NAME,
                typeof(string),
                "Misc",
                "The name of the database in " + Configuration.OEM.ShortName,
                _attrs[0].CPName);

            // The loop stops at the first attribute that has a metadata mapping other than
            // Undefined or a Shape spatial type, and sets the matching flag. So one such attribute
            // in the selection makes the MidaLia name read-only for the whole selection.
            bool allReservedNames = false, allPacSpatialAttributes = false;
            foreach (IAttribute at in _attrs)
            {
                if (at.MetadataAttributeMapping != GARRALIA.GeoDb.MetadataAttribute.Undefined)
                {
                    allReservedNames = true;
                    break;
                }
                if (at.SpatialAttributeType == SpatialAttributeType.Shape)
                {
                    allPacSpatialAttributes = true;
                    break;
                }
            }
            prop.Attributes = new Attribute[] { new ReadOnlyAttribute(allReservedNames || allPacSpatialAttributes) };

            Properties.Add(prop);

            // Makes the MidaLia name the property the editor selects first.
            DefaultProperty = PropertyStrings.MIDALIA_NAME;

            prop = new PropertyDef("Alias", typeof(string), "Misc", "The display name in " + Configuration.OEM.ShortName);
            Properties.Add(prop);
            // The Export | Merge default is supplied only when a single attribute is edited. A
            // multi-selection gets no default for this property.
            if (_attr != null)
                prop = new PropertyDef("Transfer Configuration", typeof(TransferMergeItem.TransferFlags), "Misc", "Whether to export / merge the database.", TransferMergeItem.TransferFlags.Export | TransferMergeItem.TransferFlags.Merge);
            else
                prop = new PropertyDef("Transfer Configuration", typeof(TransferMergeItem.TransferFlags), "Misc", "Whether to export / merge the database.");
            Properties.Add(prop);

            // Data-type properties appear only when every selected attribute shares one MidaLia
            // type. A single Data Type, Auto Number or conversion choice would not make sense
            // across mixed types.
            if (_allSameType)
            {
                // Data Type is shown for information only, taken from the first attribute, which
                // is valid because all types match in this branch.
                prop = new PropertyDef("Data Type", typeof(Type), "Data Type", "", _attrs[0].DataType);
                prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                Properties.Add(prop);
                prop = new PropertyDef("Auto Number", typeof(bool), "Data Type", "", false);
                // The flag is false, so Auto Number is editable, only when the shared type is
                // DateTime or WideString. For every other shared type the property is read-only.
                prop.Attributes = new Attribute[] { new ReadOnlyAttribute(
                    _attrs[0].MidaLiaDataType != GeoDbAttributeType.DateTime &&
                    _attrs[0].MidaLiaDataType != GeoDbAttributeType.WideString)};

                Properties.Add(prop);
                // The conversions offered for this property come from GetList, which reads the
                // first attribute's ValidTypeConversions.
                prop = new PropertyDef("Type Conversion", typeof(AttributeTypeConversion), "Data Type",
                    "Indicates what type conversions should be applied to the data",
                    AttributeTypeConversion.None,
                    "",
                    typeof(ObjectConverter));
                Properties.Add(prop);
                // The four Boolean properties appear only when every attribute uses the ToBoolean
                // conversion. Changing Type Conversion rebuilds the list, so the four properties
                // appear or disappear right after that change.
                if (_allSameTypeConversion && _attrs[0].TypeConversion == AttributeTypeConversion.ToBoolean)
                {
                    // "Y" and "N" are the default values declared for these properties. The values
                    // actually shown come from each attribute in ProcessGetValue.
                    prop = new PropertyDef("Default True Value", typeof(string), "Data Type", "Indicates the value that represents 'true' for inserted/updated records", "Y");
                    Properties.Add(prop);
                    prop = new PropertyDef("Default False Value", typeof(string), "Data Type", "Indicates the value that represents 'false' for inserted/updated records", "N");
                    Properties.Add(prop);
                    // The string collection editor is named by its assembly-qualified type name,
                    // so the list is edited as a collection of strings.
                    prop = new PropertyDef(
                        "Possible True Values", typeof(List<string>), "Data Type",
                        "Indicates the values that are considered to equate to 'true' when exporting to " + Configuration.OEM.ShortName + ".",
                        CDIAttribute.DefaultBooleanTypeConversionPossibleTrueValues,
                        "System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
                        typeof(UITypeEditor));
                    Properties.Add(prop);
                    prop = new PropertyDef(
                        "Possible False Values", typeof(List<string>), "Data Type",
                        "Indicates the values that are considered to equate to 'false' when exporting to " + Configuration.OEM.ShortName + ".",
                        CDIAttribute.DefaultBooleanTypeConversionPossibleFalseValues,
                        "System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
                        typeof(UITypeEditor));
                    Properties.Add(prop);
                }
            }

            prop = new PropertyDef("Key Type", typeof(GeoDbKeyType), "Misc", "", GeoDbKeyType.None);
            Properties.Add(prop);


            prop = new PropertyDef("Length", typeof(int), "Data Type", "The length in bytes");
            // Length is editable only when all types match and the first attribute says its length
            // can be set. Because the types match, the first attribute stands for the whole
            // selection.
            if (!_allSameType || _attrs[0].CanSetLength == false)
                prop.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            Properties.Add(prop);
            prop = new PropertyDef("Decimal Length", typeof(int), "Data Type", "The number of digits to the right of the decimal");
            // Decimal Length follows the same rule as Length, using CanSetDecimalLength.
            if (!_allSameType || !_attrs[0].CanSetDecimalLength)
                prop.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            Properties.Add(prop);

            prop = new PropertyDef("Default Value", typeof(string), "Misc", "The default value for the field.");
            // Default Value follows the same rule, using CanSetDefaultValue.
            if (!_allSameType || !_attrs[0].CanSetDefaultValue)
                prop.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };

            Properties.Add(prop);

            // The filter text is stored in each attribute's WhereVal by ProcessSetValue.
            prop = new PropertyDef("SQL Filter", typeof(string), "Misc", "A filter to apply to this attribute.  Ex: \"=2\" or \"IN (2,3,4)\"" + "\r\n" +
                "For dynamic filters, use the syntax '%filterName%' (include the single quotes.)" + "\r\n" +
                "All dynamic filters are strings, to get them as a number or date, use a database function to convert the value.");
            Properties.Add(prop);

            // Merge SQL is offered only for a single attribute whose database has every bit of
            // SupportsMergeSql set. The mask compare requires all of its
            // bits, not just any one.
            if (_attr != null && 
                (_attr.Table.Database.Capabilities & GARRALIA.DataInterchange.Base.DatabaseCapabilities.SupportsMergeSql) == 
                    GARRALIA.DataInterchange.Base.DatabaseCapabilities.SupportsMergeSql)
            {
                prop = new PropertyDef("Merge SQL", typeof(string), "Misc", "Special case merge SQL to apply." + "\n" +
                "This can be a function or query." + "\n" +
                "To access value coming from field, use the database-specific parameter prefix, along with the case-sensitive \"Merge Parameter Name\"." + "\n" +
                "Prefixes are:" + "\n" +
                "Oracle:  :parameter" + "\n" +
                "SQL Server:  @parameter" + "\n" +
                "Access / OleDB:  ?parameter" + "\n" + "\n" +
                "Example:" + "\n" +
                "NVL(:ID, SELECT MAX(ID) + 1 FROM TABLE)" + "\n" +
                "\":ID\" is the merge parameter name.", null, typeof(MergeSqlTypeEditor), "");
                Properties.Add(prop);
            }
            // File Extension exists only for a single attribute holding binary data. Its value is
            // another attribute of the same table, chosen through GetList.
            if (_attr != null && _attrs[0].DataType == typeof(byte[]))
            {
                prop = new PropertyDef("File Extension", typeof(IAttribute), "Data Type", "The field storing the extension of the data in this field.", null, "", typeof(ObjectConverter));
                Properties.Add(prop);
            }
            // Metadata Type is always added. Its choices come from GetList, which narrows them to
            // mappings that every selected attribute's table can support.
            prop = new PropertyDef("Metadata Type", typeof(GARRALIA.GeoDb.MetadataAttribute), "Misc", "The metadata field to map this field to.", GARRALIA.GeoDb.MetadataAttribute.Undefined, "", typeof(ObjectConverter));
            Properties.Add(prop);
        }

        /// <summary>
        /// True when no two selected attributes share a table. The dictionary serves as a set of
        /// tables already seen. For attributes from tables A, B, A the getter returns false on the
        /// third attribute.
        /// </summary>
        bool _allDifferentTables
        {
            get
            {
                var tables = new Dictionary<ITable, object>();
                foreach (IAttribute at in _attrs)
                {
                    if (tables.ContainsKey(at.Table))
                        return false;
                    tables.Add(at.Table, null);
                }
                return true;
            }
        }

        /// <summary>
        /// True when every attribute's MidaLia type matches the first. With one attribute the loop
        /// does not run and the result is true.
        /// </summary>
        bool _allSameType
        {
            get
            {
                var midaLiaType = _attrs[0].MidaLiaDataType;
                for (int index = 1; index < _attrs.Length; index++)
                {
                    if (_attrs[index].MidaLiaDataType != midaLiaType)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True when every attribute's metadata mapping equals the first one's. A single attribute
        /// always gives true, because the loop starts at index 1.
        /// </summary>
        bool _allSameMetadataType
        {
            get
            {
                var metadataType = _attrs[0].MetadataAttributeMapping;
                for (int index = 1; index < _attrs.Length; index++)
                {
                    if (_attrs[index].MetadataAttributeMapping != metadataType)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Smallest Length in the selection. The loop also compares the first attribute with
        /// itself, which changes nothing. For lengths 10, 4 and 8 the result is 4.
        /// </summary>
        int _minLength
        {
            get
            {
                int min = _attrs[0].Length;
                foreach (IAttribute at in _attrs)
                {
                    if (at.Length < min)
                        min = at.Length;
                }
                return min;
            }
        }

        /// <summary>
        /// True when every attribute's type conversion equals the first one's. AddProperties uses
        /// it to decide whether the Boolean conversion properties are shown.
        /// </summary>
        bool _allSameTypeConversion
        {
            get
            {
                AttributeTypeConversion conversion = _attrs[0].TypeConversion;
                for (int index = 1; index < _attrs.Length; index++)
                {
                    if (_attrs[index].TypeConversion != conversion)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Applies an edited value to the selected attributes. For most properties the same value
        /// is written to every attribute in _attrs. File Extension is the exception: it writes only
        /// to _attr.
        /// </summary>
        void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // An empty string, a single space and the "(none)" entry that GetList offers for File
            // Extension are all turned into null before dispatch, so a cleared or none value is
            // stored as null.
            if (e.Value is string)
            {
                if ((string)e.Value == "" || (string)e.Value == " " || (string)e.Value == "(none)")
                    e.Value = null;
            }
            switch (e.Property.Name)
            {
                case "Alias":
                    foreach (IAttribute attr in _attrs)
                        attr.Alias = (string)e.Value;
                    break;
                case "Transfer Configuration":
                    foreach (IAttribute attr in _attrs)
                        attr.TransferConfiguration = (TransferMergeItem.TransferFlags)e.Value;
                    break;
                case "Type Conversion":
                    AttributeTypeConversion attributeType;
                    // The value may arrive either as the enum's name or as the enum value itself,
                    // so both forms are handled. A string is parsed with Enum.Parse.
                    if (e.Value is string)
                        attributeType = (AttributeTypeConversion)Enum.Parse(typeof(AttributeTypeConversion), (string)e.Value);
                    else
                        attributeType = (AttributeTypeConversion)e.Value;
                    foreach (IAttribute attr in _attrs)
                        attr.TypeConversion = attributeType;
                    // The list must be rebuilt because switching to or from ToBoolean adds or
                    // removes the four Boolean properties. RefreshProperties then makes the editor
                    // show the new list.
                    AddProperties();
                    _editor.RefreshProperties();
                    break;
                case "Default False Value":
                    foreach (IAttribute attr in _attrs)
                        attr.BooleanTypeConversionDefaultFalseValue = (string)e.Value;
                    break;
                case "Possible False Values":
                    foreach (IAttribute attr in _attrs)
                        attr.BooleanTypeConversionPossibleFalseValues = (List<string>)e.Value;
                    break;
                case "Default True Value":
                    foreach (IAttribute attr in _attrs)
                        attr.BooleanTypeConversionDefaultTrueValue = (string)e.Value;
                    break;
                case "Possible True Values":
                    foreach (IAttribute attr in _attrs)
                        attr.BooleanTypeConversionPossibleTrueValues = (List<string>)e.Value;
                    break;
                case "Key Type":
                    foreach (IAttribute attr in _attrs)
                        attr.KeyType = (GeoDbKeyType)e.Value;
                    break;
                case "Auto Number":
                    foreach (IAttribute attr in _attrs)
                        attr.IsAutoIncrement = (bool)e.Value;
                    break;
                case "Length":
                    foreach (IAttribute attr in _attrs)
                        attr.Length = (int)e.Value;
                    break;
                case "Decimal Length":
                    foreach (IAttribute attr in _attrs)
                        attr.DecimalLength = (int)e.Value;
                    break;
                case "Default Value":
                    foreach (IAttribute attr in _attrs)
                        attr.DefaultValue = (string)e.Value;
                    break;
                case "SQL Filter":
                    foreach (IAttribute attr in _attrs)
                        attr.WhereVal = (string)e.Value;
                    break;
                case "Merge SQL":
                    foreach (IAttribute attr in _attrs)
                        attr.MergeSql = (string)e.Value;
                    break;
                case "File Extension":
                    // A null value, which includes the "(none)" choice, clears the link. Any other
                    // value is treated as a name and looked up in the indexer of this attribute's
                    // table's Attributes.
                    if(e.Value == null)
                        _attr.AttachmentExtensionAttribute = null;
                    else
                        _attr.AttachmentExtensionAttribute = _attr.Table.Attributes[(string)e.Value];
                    break;
                // GetList supplies metadata choices as strings, so the value is parsed back to the
                // enum. The rebuild is needed because a mapping other than Undefined makes the
                // MidaLia name read-only.
                case "Metadata Type":
                    foreach (IAttribute attr in _attrs)
                        attr.MetadataAttributeMapping = (MetadataAttribute)Enum.Parse(typeof(MetadataAttribute), (string)e.Value);
                    AddProperties();
                    _editor.RefreshProperties();
                    break;
                default:
                    // The MidaLia name property's label comes from PropertyStrings rather than a
                    // literal, so it cannot be a switch case and is matched here.
                    if (e.Property.Name == PropertyStrings.MIDALIA_NAME)
                    {
                        foreach (IAttribute attr in _attrs)
                            attr.CPName = (string)e.Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Supplies the value shown for a property. For a single attribute it returns that
        /// attribute's value directly. For several it returns the first attribute's value if all
        /// agree, and null if they differ, so a mixed selection shows an empty field.
        /// </summary>
        void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            // One flag serves every case. It starts false, and a case sets it true as soon as it
            // finds an attribute whose value differs from the first.
            bool multiple = false;
            switch (e.Property.Name)
            {
                case "Name":
                    if (_attr != null)
                    {
                        e.Value = _attr.Name;
                        break;
                    }
                    var name = _attrs[0].Name;
                    // The loop starts at the first attribute, which trivially matches itself. Name
                    // is compared with the instance Equals method, so it is called on each
                    // attribute's own Name.
                    foreach (IAttribute at in _attrs)
                    {
                        if (!at.Name.Equals(name))
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = name;
                    break;
                case "Alias":
                    if (_attr != null)
                    {
                        e.Value = _attr.Alias;
                        break;
                    }
                    var alias = _attrs[0].Alias;
                    foreach (IAttribute at in _attrs)
                    {
                        // The static String.Equals is used here, so two null aliases count as
                        // equal and a null alias does not throw.
                        if (!String.Equals(at.Alias, alias))
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = alias;
                    break;
                case "Transfer Configuration":
                    if (_attr != null)
                    {
                        e.Value = _attr.TransferConfiguration;
                        break;
                    }
                    var transfer = _attrs[0].TransferConfiguration;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.TransferConfiguration != transfer)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = transfer;
                    break;
                case "Data Type":
                    if (_attr != null)
                    {
                        e.Value = _attr.DataType;
                        break;
                    }
                    var geoType = _attrs[0].DataType;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.DataType != geoType)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = geoType;
                    break;
                case "Type Conversion":
                    if (_attr != null)
                    {
                        e.Value = _attr.TypeConversion;
                        break;
                    }
                    var tconv = _attrs[0].TypeConversion;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.TypeConversion != tconv)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = tconv;
                    break;
                case "Default False Value":
                    if (_attr != null)
                    {
                        e.Value = _attr.BooleanTypeConversionDefaultFalseValue;
                        break;
                    }
                    var fval = _attrs[0].BooleanTypeConversionDefaultFalseValue;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.BooleanTypeConversionDefaultFalseValue != fval)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = fval;
                    break;
                case "Possible False Values":
                    if (_attr != null)
                    {
                        e.Value = _attr.BooleanTypeConversionPossibleFalseValues;
                        break;
                    }
                    var fvals = _attrs[0].BooleanTypeConversionPossibleFalseValues;
                    foreach (IAttribute at in _attrs)
                    {
                        // The lists are compared with Tools.StringCSLsAreEqual rather than by
                        // reference. Separately built lists with the same entries can therefore
                        // still count as one shared value.
                        if (!Tools.StringCSLsAreEqual(at.BooleanTypeConversionPossibleFalseValues, fvals))
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = fvals;
                    break;
                case "Default True Value":
                    if (_attr != null)
                    {
                        e.Value = _attr.BooleanTypeConversionDefaultTrueValue;
                        break;
                    }
                    var tval = _attrs[0].BooleanTypeConversionDefaultTrueValue;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.BooleanTypeConversionDefaultTrueValue != tval)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = tval;
                    break;
                case "Possible True Values":
                    if (_attr != null)
                    {
                        e.Value = _attr.BooleanTypeConversionPossibleTrueValues;
                        break;
                    }
                    var tvals = _attrs[0].BooleanTypeConversionPossibleTrueValues;
                    foreach (IAttribute at in _attrs)
                    {
                        if (!Tools.StringCSLsAreEqual(at.BooleanTypeConversionPossibleTrueValues, tvals))
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = tvals;
                    break;
                case "Key Type":
                    if (_attr != null)
                    {
                        e.Value = _attr.KeyType;
                        break;
                    }
                    var keyType = _attrs[0].KeyType;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.KeyType != keyType)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = keyType;
                    break;
                case "Auto Number":
                    if (_attr != null)
                    {
                        e.Value = _attr.IsAutoIncrement;
                        break;
                    }
                    var autonum = _attrs[0].IsAutoIncrement;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.IsAutoIncrement != autonum)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = autonum;
                    break;
                case "Length":
                    if (_attr != null)
                    {
                        e.Value = _attr.Length;
                        break;
                    }
                    var length = _attrs[0].Length;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.Length != length)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = length;
                    break;
                case "Decimal Length":
                    if (_attr != null)
                    {
                        e.Value = _attr.DecimalLength;
                        break;
                    }
                    var decLength = _attrs[0].DecimalLength;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.DecimalLength != decLength)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = decLength;
                    break;
                case "Default Value":
                    if (_attr != null)
                    {
                        e.Value = _attr.DefaultValue;
                        break;
                    }
                    var defaultVal = _attrs[0].DefaultValue;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.DefaultValue != defaultVal)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = defaultVal;
                    break;
                case "SQL Filter":
                    if (_attr != null)
                    {
                        e.Value = _attr.WhereVal;
                        break;
                    }
                    var sqlFilter = _attrs[0].WhereVal;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.WhereVal != sqlFilter)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = sqlFilter;
                    break;
                case "Merge SQL":
                    if (_attr != null)
                    {
                        e.Value = _attr.MergeSql;
                        break;
                    }
                    var mergeSql = _attrs[0].MergeSql;
                    foreach (IAttribute at in _attrs)
                    {
                        if (at.MergeSql != mergeSql)
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = mergeSql;
                    break;
                case "Merge Parameter Name":
                    // Returns a value only for a single attribute. For a multi-selection e.Value
                    // is left unchanged.
                    if (_attr != null)
                        e.Value = _attr.ParameterName;
                    break;
                case "File Extension":
                    // Reads _attr with no null test. AddProperties adds File Extension only when
                    // _attr is set.
                    e.Value = _attr.AttachmentExtensionAttribute;
                    break;
                case "Metadata Type":
                    if (_attr != null)
                    {
                        e.Value = _attr.MetadataAttributeMapping;
                        break;
                    }
                    // The multi-selection case reuses the _allSameMetadataType helper instead of
                    // an inline loop.
                    if (_allSameMetadataType)
                        e.Value = _attrs[0].MetadataAttributeMapping;
                    else
                        e.Value = null;
                    break;
                // Property names with no case and not equal to the MidaLia name leave e.Value
                // unchanged.
                default:
                    if (e.Property.Name != PropertyStrings.MIDALIA_NAME)
                        break;
                    if (_attr != null)
                    {
                        e.Value = _attr.CPName;
                        break;
                    }
                    var cpname = _attrs[0].CPName;
                    foreach (IAttribute at in _attrs)
                    {
                        // The MidaLia name is merged like Name. The first attribute's CPName is
                        // returned only if every attribute's CPName equals it.
                        if (!at.CPName.Equals(cpname))
                        {
                            multiple = true;
                            break;
                        }
                    }
                    if (multiple)
                        e.Value = null;
                    else
                        e.Value = cpname;
                    break;
            }
        }

        #region IDropDownListProvider Members

        /// <summary>
        /// Returns the drop-down entries for Type Conversion, File Extension or Metadata Type, and
        /// null for any other property. A listed property can still get an empty array when its
        /// conditions are not met.
        /// </summary>
        public object[] GetList(string propertyName)
        {
            List<object> list = new List<object>();
            switch (propertyName)
            {
                case "Type Conversion":
                    // Mixed types produce an empty list, since the first attribute's valid
                    // conversions would not apply to the others.
                    if (_allSameType)
                    {
                        foreach (AttributeTypeConversion t in _attrs[0].ValidTypeConversions)
                        {
                            list.Add(t);
                        }
                    }
                    break;
                case "File Extension":
                    // "(none)" comes first so the link can be cleared. ProcessSetValue turns that
                    // entry into null.
                    list.Add("(none)");
                    foreach (IAttribute attr in _attr.Table.ExportAttributes)
                    {
                        // Candidates are the table's export attributes of type WideString that are
                        // not already extension attributes. They are added as IAttribute objects.
                        if (attr.MidaLiaDataType == GeoDbAttributeType.WideString && !attr.IsExtensionAttribute)
                            list.Add(attr);
                    }
                    break;
                case "Metadata Type":
                    // Choices are worked out only when the attributes come from different tables
                    // and share one type. Otherwise Undefined is the only entry.
                    if (_allDifferentTables && _allSameType)
                    {
                        // Candidates start from what the first attribute's table offers for its
                        // type and length.
                        MetadataAttribute[] valid = _attrs[0].Table.AvailableMetadataAttributeTypes(_attrs[0].MidaLiaDataType, _attrs[0].Length);
                        for (int index = 0; index < valid.Length; index++)
                        {
                            var ma = valid[index];
                            bool allCanSupport = true;
                            for (int attrIndex = 1; attrIndex < _attrs.Length; attrIndex++)
                            {
                                // A candidate survives for another attribute if that attribute
                                // already maps to it, or if that attribute's own table offers it
                                // for its type and length. Example: the first table offers X and
                                // Y, and a second attribute mapped to Undefined sits in a table
                                // that offers only X. Then X is kept and Y is dropped.
                                if (_attrs[attrIndex].MetadataAttributeMapping != ma)
                                {
                                    List<MetadataAttribute> tableValids = new List<MetadataAttribute>();
                                    tableValids.AddRange(_attrs[attrIndex].Table.AvailableMetadataAttributeTypes(_attrs[attrIndex].MidaLiaDataType, _attrs[attrIndex].Length));
                                    if (!tableValids.Contains(ma))
                                        allCanSupport = false;
                                }
                            }
                            if (allCanSupport)
                                list.Add(ma.ToString());
                        }
                    }
                    else
                    {
                        list.Add(MetadataAttribute.Undefined.ToString());
                    }
                    break;
                default:
                    return null;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returning false for every property limits each drop-down to the entries from GetList,
        /// with no typed values.
        /// </summary>
        public bool AllowTextEntry(string propertyName)
        {
            return false;
        }

        #endregion

        #region IDropDownListProvider Members


        /// <summary>
        /// Virtual so that a derived wrapper can mark entries. Here no value is ever marked.
        /// </summary>
        public virtual bool MarkValue(string propertyName, object value)
        {
            return false;
        }

        #endregion
    }
}
