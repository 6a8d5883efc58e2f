/*
 * Implements a property bag for the PropertyGrid. PropertyDef records describe each property by
 * name, type name, category, description, default, and editor and converter names.
 * RuntimePropertyWrapper implements ICustomTypeDescriptor, so the grid asks it for properties, and
 * GetProperties wraps each PropertyDef in a PropertyDefDescriptor whose attributes are built from
 * those fields. The descriptors hold no values. Getting or setting raises the wrapper's GetValue
 * or SetValue event with a PropertyDefEventArgs, and the subscriber reads or stores the real
 * value. Descriptors are rebuilt on every GetProperties call, so a change to Properties appears
 * once the grid asks again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    /// <summary>
    /// One property shown in the PropertyGrid by a RuntimePropertyWrapper: name, type, category,
    /// description, default value, editor, type converter and extra attributes.
    /// </summary>
    internal class PropertyDef
    {
        public PropertyDef(string name, string type) : this(name, type, null, null, null) { }
        /// <summary>
        /// Stores the assembly-qualified name, not the Type. A null Type throws here.
        /// </summary>
        public PropertyDef(string name, Type type) : this(name, type.AssemblyQualifiedName, null, null, null) { }
        public PropertyDef(string name, string type, string category) : this(name, type, category, null, null) { }
        public PropertyDef(string name, Type type, string category) : this(name, type.AssemblyQualifiedName, category, null, null) { }
        public PropertyDef(string name, string type, string category, string description) : this(name, type, category, description, null) { }
        public PropertyDef(string name, Type type, string category, string description) : this(name, type.AssemblyQualifiedName, category, description, null) { }
        public PropertyDef(string name, Type type, string category, string description, object defaultValue) : this(name, type.AssemblyQualifiedName, category, description, defaultValue) { }
        /// <summary>
        /// Every constructor ends in this one. Editor and converter names stay null unless one of
        /// the longer overloads sets them.
        /// </summary>
        public PropertyDef(string name, string type, string category, string description, object defaultValue)
        {
            Name = name;
            TypeName = type;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }
        public PropertyDef(string name, Type type, string category, string description, object defaultValue, string editor, string typeConverter)
            : this(name, type, category, description, defaultValue)
        {
            EditorTypeName = editor;
            ConverterTypeName = typeConverter;
        }
        /// <summary>
        /// The ?. operator turns a null editor or converter Type into a null name, which
        /// GetProperties then skips.
        /// </summary>
        public PropertyDef(string name, Type type, string category, string description, object defaultValue, Type editor, Type typeConverter)
            : this(name, type, category, description, defaultValue, editor?.AssemblyQualifiedName, typeConverter?.AssemblyQualifiedName) { }
        public PropertyDef(string name, Type type, string category, string description, object defaultValue, string editor, Type typeConverter)
            : this(name, type, category, description, defaultValue, editor, typeConverter?.AssemblyQualifiedName) { }
        public PropertyDef(string name, Type type, string category, string description, object defaultValue, Type editor, string typeConverter)
            : this(name, type, category, description, defaultValue, editor?.AssemblyQualifiedName, typeConverter) { }

        public string Name { get; set; }
        public string TypeName { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public object DefaultValue { get; set; }
        public string EditorTypeName { get; set; }
        public string ConverterTypeName { get; set; }
        /// <summary>
        /// Appended after the generated attributes. For example, ReadOnlyAttribute.Yes here makes
        /// the descriptor's IsReadOnly true.
        /// </summary>
        public Attribute[] Attributes { get; set; }
    }

    /// <summary>The PropertyDefs of a wrapper; Add returns the index of the new one.</summary>
    internal class PropertyDefCollection : System.Collections.ObjectModel.Collection<PropertyDef>
    {
        /// <summary>
        /// Hides Collection.Add only for callers typed as PropertyDefCollection, returning the new
        /// index. The third Add on an empty collection returns 2.
        /// </summary>
        public new int Add(PropertyDef item)
        {
            base.Add(item);
            return Count - 1;
        }
    }

    /// <summary>
    /// A property bag for the PropertyGrid: the grid sees the PropertyDefs in Properties, and reads and
    /// writes their values through the GetValue/SetValue events.
    /// </summary>
    internal class RuntimePropertyWrapper : ICustomTypeDescriptor
    {
        private readonly PropertyDefCollection _properties = new PropertyDefCollection();

        public PropertyDefCollection Properties { get { return _properties; } }

        /// <summary>The property selected first in the grid.</summary>
        public string DefaultProperty { get; set; }

        /// <summary>Raised when the set of properties changed and the grid must be redrawn.</summary>
        public event RefreshPropertyViewEventHandler RefreshPropertyView;

        /// <summary>
        /// Does nothing when nobody has subscribed.
        /// </summary>
        protected void RaiseRefreshPropertyView()
        {
            RefreshPropertyView?.Invoke();
        }

        public event PropertyDefEventHandler GetValue;
        public event PropertyDefEventHandler SetValue;

        protected virtual void OnGetValue(PropertyDefEventArgs e)
        {
            GetValue?.Invoke(this, e);
        }

        protected virtual void OnSetValue(PropertyDefEventArgs e)
        {
            SetValue?.Invoke(this, e);
        }

        private class PropertyDefDescriptor : PropertyDescriptor
        {
            private readonly RuntimePropertyWrapper _bag;
            private readonly PropertyDef _item;

            public PropertyDefDescriptor(PropertyDef item, RuntimePropertyWrapper bag, string name, Attribute[] attrs)
                : base(name, attrs)
            {
                _bag = bag;
                _item = item;
            }

            /// <summary>
            /// Reports the PropertyDef type, although the component the grid passes in is the
            /// wrapper.
            /// </summary>
            public override Type ComponentType { get { return _item.GetType(); } }
            /// <summary>
            /// Matches the attributes given at construction, which include any the PropertyDef
            /// supplied itself.
            /// </summary>
            public override bool IsReadOnly { get { return Attributes.Matches(ReadOnlyAttribute.Yes); } }
            /// <summary>
            /// Type.GetType(string) returns null when the stored name cannot be resolved.
            /// </summary>
            public override Type PropertyType { get { return Type.GetType(_item.TypeName); } }

            public override bool CanResetValue(object component)
            {
                // Reset is offered only when there is a non-null default and the current value
                // differs. A flag defaulting to true but currently false can be reset.
                return _item.DefaultValue != null && !_item.DefaultValue.Equals(GetValue(component));
            }

            public override object GetValue(object component)
            {
                // Value starts as null and stays null if no handler recognises the property name.
                PropertyDefEventArgs e = new PropertyDefEventArgs(_item, null);
                _bag.OnGetValue(e);
                return e.Value;
            }

            public override void ResetValue(object component)
            {
                // Reset goes through the SetValue event, so the handler decides what resetting
                // means.
                SetValue(component, _item.DefaultValue);
            }

            public override void SetValue(object component, object value)
            {
                _bag.OnSetValue(new PropertyDefEventArgs(_item, value));
            }

            public override bool ShouldSerializeValue(object component)
            {
                object val = GetValue(component);
                // With a null default, any non-null value counts as changed, so a connection
                // string of "x" gives true. Otherwise the value is compared to the default with
                // Equals.
                return _item.DefaultValue == null ? val != null : !_item.DefaultValue.Equals(val);
            }
        }

        #region ICustomTypeDescriptor
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        /// <summary>
        /// The wrapper is the component the grid later passes to GetValue and SetValue.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // Takes the first PropertyDef whose name equals DefaultProperty and returns null when
            // none does. All descriptors are built just to index one of them.
            foreach (PropertyDef def in _properties)
                if (def.Name == DefaultProperty)
                    return ((ICustomTypeDescriptor)this).GetProperties()[def.Name];
            return null;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // An empty attribute array, so every property is included.
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// Yields one descriptor per PropertyDef, in collection order. The attributes argument is
        /// not consulted.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (PropertyDef property in _properties)
            {
                List<Attribute> attrs = new List<Attribute>();
                if (property.Category != null)
                    attrs.Add(new CategoryAttribute(property.Category));
                if (property.Description != null)
                    attrs.Add(new DescriptionAttribute(property.Description));
                // Named by string with base UITypeEditor, so the grid loads the editor by name
                // when the property is edited.
                if (!string.IsNullOrEmpty(property.EditorTypeName))
                    attrs.Add(new EditorAttribute(property.EditorTypeName, typeof(UITypeEditor)));
                if (!string.IsNullOrEmpty(property.ConverterTypeName))
                    attrs.Add(new TypeConverterAttribute(property.ConverterTypeName));
                if (property.Attributes != null)
                    attrs.AddRange(property.Attributes);
                // The descriptor name is PropertyDef.Name, which is the key GetDefaultProperty
                // indexes by.
                props.Add(new PropertyDefDescriptor(property, this, property.Name, attrs.ToArray()));
            }
            return new PropertyDescriptorCollection(props.ToArray());
        }
        #endregion
    }
}
