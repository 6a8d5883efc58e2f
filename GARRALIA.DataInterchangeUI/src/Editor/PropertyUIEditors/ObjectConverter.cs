/*
 * Fills property-grid dropdowns from the object being edited when that object implements
 * IDropDownListProvider. Standard values come from the provider's GetList for the property's name.
 * Text entry is allowed only where the provider permits it, and values the provider marks are
 * shown with a prefix that ConvertFrom strips again. When several objects are selected, the first
 * one is asked.
 */
using System;
using System.ComponentModel;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
	public class ObjectConverter : TypeConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return (context.Instance is IDropDownListProvider);
		}
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// When the instance is not a provider, the collection is built from null.
			if (GetStandardValuesSupported(context))
				return new StandardValuesCollection(((IDropDownListProvider)context.Instance).GetList(context.PropertyDescriptor.Name));
			else
				return new StandardValuesCollection(null);
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (context.Instance is IDropDownListProvider && sourceType == typeof(string) && ((IDropDownListProvider)context.Instance).AllowTextEntry(context.PropertyDescriptor.Name))
				return true;
			// With several objects selected, Instance is an array; ConvertFrom takes text for it.
			if (context.Instance is object[] && ((object[])context.Instance).Length > 0 && ((object[])context.Instance)[0] is IDropDownListProvider && sourceType == typeof(string))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (context.Instance is IDropDownListProvider && destinationType == typeof(string) && ((IDropDownListProvider)context.Instance).AllowTextEntry(context.PropertyDescriptor.Name))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// A marked value is displayed as the character with code 10003, then a space, then the
			// text.
			if (context != null && context.Instance != null && context.Instance is IDropDownListProvider && value is string && ((IDropDownListProvider)context.Instance).MarkValue(context.PropertyDescriptor.Name, value))
         {
            return new string((char)10003,1) + " " + (string)value;
         }
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (context.Instance is IDropDownListProvider)
			{

				if (value is string && ((IDropDownListProvider)context.Instance).AllowTextEntry(context.PropertyDescriptor.Name))
				{
					// Trim removes the mark character and spaces from both ends, which undoes
					// ConvertTo's prefix.
					return ((string)value).Trim(new char[] { (char)10003, ' ' });
				}
				if (value is System.Nullable) return null;
				// Input from a provider that is not text, or that arrives where text entry is
				// refused, passes through unchanged.
				return value;
			}
			else if (context.Instance is object[] && ((object[])context.Instance).Length > 0 && ((object[])context.Instance)[0] is IDropDownListProvider)
			{

				if (value is string && ((IDropDownListProvider)((object[])context.Instance)[0]).AllowTextEntry(context.PropertyDescriptor.Name))
				{
					return ((string)value).Trim(new char[] { (char)10003, ' ' });
				}
				if (value is System.Nullable) return null;
				return value;
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return base.GetStandardValuesExclusive(context);
		}
	}
}
