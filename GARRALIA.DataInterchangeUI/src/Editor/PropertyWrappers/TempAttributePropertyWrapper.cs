/*
 * Exposes one TempAttribute to a property-grid style editor as a fixed list of named PropertyDefs
 * that AddProperties builds and that OnGetValue and OnSetValue read and write. The attribute goes
 * to the base class as a one-element array, so _attrs[0] and the typed _attr view refer to the
 * same object. Only reads of "Data Type" and writes to "Name" and "Data Type" are handled here;
 * any other property name falls through to the base class. Choosing a new data type also resets
 * length, decimal length and auto-increment to preset values for that type.
 */
using System;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.GeoDb;
using static GARRALIA.Util.Configuration;
using OEM = GARRALIA.Util.Configuration.OEM;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    /// <summary>
    /// provides a read/write wrapper for an tempattribute[] to make it behave like an object with
    /// properties
    /// </summary>
    internal class TempAttributePropertyWrapper : AttributePropertyWrapper
    {
        //initialize our list of properties that will be returned from this object as PropertyDefs
        public TempAttributePropertyWrapper(TempAttribute attr, IEditorContainer editor)
            : base(new IAttribute[] { attr },editor)
        {
        }
        /// <summary>
        /// Hides the base member with a typed view; the as cast yields null when the wrapped
        /// attribute is not a TempAttribute, which the null check before "File Extension" guards
        /// against.
        /// </summary>
        protected new TempAttribute _attr
        {
            get { return base._attr as TempAttribute; }
        }

        protected override void AddProperties()
        {
            // Clearing first makes the list rebuild rather than collect duplicate definitions when
            // AddProperties runs more than once.
            Properties.Clear();

            //NOT_NAMESPACE_PROXIED
            PropertyDef property = new PropertyDef("Name", typeof(string),
                "Misc", "The name of the attribute.", _attrs[0].CPName);


            Properties.Add(property);

            property = new PropertyDef(PropertyStrings.MIDALIA_NAME, typeof(string),
                "Misc", "The name of the database in " + OEM.ShortName + ".", _attrs[0].CPName);

            // This name becomes read-only once the attribute is mapped to a metadata field or has
            // a spatial type; for example, Unmapped with SpatialAttributeType.None leaves it
            // editable.
            property.Attributes = new System.Attribute[]
            {
                new System.ComponentModel.ReadOnlyAttribute(
                (_attr.MetadataAttributeMapping != MetadataAttribute.Unmapped)
                || (_attr.SpatialAttributeType !=  SpatialAttributeType.None))
            };
            Properties.Add(property);

            DefaultProperty = PropertyStrings.MIDALIA_NAME;

            property = new PropertyDef("Alias", typeof(string),
             "Misc", "The display name in " + OEM.ShortName + ".", null);
            Properties.Add(property);

            //until such a time as this 'partial' class implementation can be more coalesced/partialed 
            //don't forget to synch up the changes here with what is done in DataInterchange/AttributePropertyWrapper.cs
            property = new PropertyDef("Data Type", typeof(GeoDbAttributeType),
                "Data Type", "", _attrs[0].DataType);

            Properties.Add(property);


            property = new PropertyDef("Auto Number", typeof(bool),
                "Data Type", "", false);

            // Auto Number stays read-only unless MidaLiaDataType is SeOid or Guid, because both
            // inequalities must hold to make it read-only; OnSetValue turns IsAutoIncrement on
            // only for SeOid.
            property.Attributes = new System.Attribute[]
            {
                new System.ComponentModel.ReadOnlyAttribute(
                    (_attrs[0].MidaLiaDataType != GeoDbAttributeType.SeOid) 
                    && (_attrs[0].MidaLiaDataType != GeoDbAttributeType.Guid))
            };

            Properties.Add(property);

            // Length and Decimal Length are not handled in OnGetValue here, so their values come
            // from base.OnGetValue.
            property = new PropertyDef("Length", typeof(int),
                        "Data Type", "The length in bytes");
            Properties.Add(property);

            property = new PropertyDef("Decimal Length", typeof(int),
                "Data Type", "The number of digits to the right of the decimal");
            Properties.Add(property);

            property = new PropertyDef("Default Value", typeof(string),
                "Misc", "The default value for the field.");
            Properties.Add(property);

            // File Extension is offered only for binary attributes, whose DataType is byte[];
            // OnSetValue assigns that type for Blob, and the property appears the next time the
            // list is built.
            if(_attr != null)
                if ((_attrs[0].DataType == typeof(byte[])))
                {
                    // Its value is another attribute of the table, not a plain string, so it uses
                    // ObjectConverter for display.
                    property = new PropertyDef("File Extension", typeof(IAttribute),
                                               "Data Type", "The field storing the extension of the data in this field."
                                               ,null,"",typeof(ObjectConverter));
                    Properties.Add(property);
                }

            property = new PropertyDef("Metadata Type", typeof(MetadataAttribute),
                "Misc", "The metadata field to map this field to.",
                //NOT_NAMESPACE_PROXIED
                MetadataAttribute.Unmapped,"",typeof(ObjectConverter));
            Properties.Add(property);
        }

        /// <summary>
        /// Reads of "Data Type" report MidaLiaDataType instead of the DataType value given as the
        /// initial value in AddProperties; every other name is answered by the base class.
        /// </summary>
        protected override void OnGetValue(PropertyDefEventArgs e)
        {
            //property to be returned
            switch (e.Property.Name)
            {
                //NOT_NAMESPACE_PROXIED
                case "Data Type":
                    e.Value = _attr.MidaLiaDataType;
                    break;
                default:
                    base.OnGetValue(e);
                    break;
            }
        }

        protected override void OnSetValue(PropertyDefEventArgs e)
        {
            //property set to be updated

            //NOT_NAMESPACE_PROXIED
            switch (e.Property.Name)
            {
                // Name
                case "Name":
                    // Leaves the attribute untouched and skips the editor refresh when the name
                    // has not changed.
                    if (_attr.Name == (e.Value as string))
                        break;

                    // Name, CPName and Alias all receive the same string, and a non-string value
                    // becomes null through the as cast. RefreshDatabases then runs so other editor
                    // views can pick up the new name.
                    _attr.Name = e.Value as string;
                    _attr.CPName = e.Value as string;
                    _attr.Alias = e.Value as string;
                    _editor.RefreshDatabases();
                    break;

                // Data Type
                case "Data Type":
                    // The unboxing cast throws InvalidCastException if the value is not a
                    // GeoDbAttributeType. Choosing the current type changes nothing.
                    if ((GeoDbAttributeType) e.Value == _attr.MidaLiaDataType)
                        break;

                    // These are reset before the switch, so types that set no decimal length end
                    // with 0 and only SeOid switches auto-increment back on. A value with no case
                    // below still gets this reset but keeps its old DataType and Length.
                    _attr.DecimalLength = 0;
                    _attr.IsAutoIncrement = false;
                    switch ((GeoDbAttributeType) e.Value)
                    {
                        // Blob is stored as byte[] with an unbounded length of int.MaxValue, which
                        // later enables the File Extension property.
                        case GeoDbAttributeType.Blob:
                            _attr.DataType = typeof(byte[]);
                            _attr.Length = int.MaxValue;
                            break;
                        // SeOid and Guid both map to a 16-byte Guid; SeOid alone also sets
                        // auto-increment.
                        case GeoDbAttributeType.SeOid:
                            _attr.DataType = typeof(Guid);
                            _attr.IsAutoIncrement = true;
                            _attr.Length = 16;
                            break;
                        case GeoDbAttributeType.AttCharacter:
                            _attr.DataType = typeof(string);
                            _attr.Length = 50;
                            break;
                        // Timestamps are held as an 8-byte long, not as DateTime.
                        case GeoDbAttributeType.AttTimestamp:
                            _attr.DataType = typeof(long);
                            _attr.Length = 8;
                            break;
                        // Date and DateTime share the same 8-byte DateTime mapping.
                        case GeoDbAttributeType.AttDate:
                        case GeoDbAttributeType.AttDateTime:
                            _attr.DataType = typeof(DateTime);
                            _attr.Length = 8;
                            break;
                        // Double defaults to 2 decimal digits, Decimal to 3 and Real to 2. Every
                        // other numeric type keeps the 0 set above.
                        case GeoDbAttributeType.AttDouble:
                            _attr.DataType = typeof(double);
                            _attr.Length = 8;
                            _attr.DecimalLength = 2;
                            break;
                        case GeoDbAttributeType.Guid:
                            _attr.DataType = typeof(Guid);
                            _attr.Length = 16;
                            break;
                        case GeoDbAttributeType.AttInteger32:
                            _attr.DataType = typeof(int);
                            _attr.Length = 4;
                            break;
                        case GeoDbAttributeType.AttInteger16:
                            _attr.DataType = typeof(short);
                            _attr.Length = 2;
                            break;
                        case GeoDbAttributeType.AttInteger64:
                            _attr.DataType = typeof(long);
                            _attr.Length = 8;
                            break;
                        case GeoDbAttributeType.AttInteger8:
                            _attr.DataType = typeof(byte);
                            _attr.Length = 1;
                            break;
                        case GeoDbAttributeType.AttBool:
                            _attr.DataType = typeof(bool);
                            _attr.Length = 1;
                            break;
                        // Long character fields take the same int.MaxValue length as Blob, while
                        // AttCharacter starts at 50.
                        case GeoDbAttributeType.AttCharacterLong:
                            _attr.DataType = typeof(string);
                            _attr.Length = int.MaxValue;
                            break;
                        case GeoDbAttributeType.AttDecimal:
                            _attr.DataType = typeof(decimal);
                            _attr.Length = 8;
                            _attr.DecimalLength = 3;
                            break;
                        case GeoDbAttributeType.AttReal:
                            _attr.DataType = typeof(float);
                            _attr.Length = 4;
                            _attr.DecimalLength = 2;
                            break;
                    }
                    break;
                default:
                    base.OnSetValue(e);
                    break;
            }
        }
    }
}
