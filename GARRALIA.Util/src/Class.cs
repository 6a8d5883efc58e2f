/*
 * Offers reflection helpers. AlterProperty applies a text assignment such as Size.Width = 5 or
 * ["key"] = "x" to an object, parsing one property or index step at a time and recursing into the
 * value it reads. The GetPropertiesAndMembersAsStrings overloads render public fields and readable
 * properties as indented text, descending into values whose type name starts with GARRALIA. and
 * into each element of an enumerable. A serializable exception type is also declared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace GARRALIA.Util
{
    public static class Class
    {
        static char[] indexCharacters = new char[] { '[', ']' };
        static char[] controlCharacters = new char[] { '[', ']', '=', '.' };

        /// <summary>
        /// Only plain assignments are accepted, and each call consumes one leading name or
        /// bracketed index, so "Size.Width = 5" first reads Size, then recurses on the remainder
        /// "Width = 5", which sets Width.
        /// </summary>
        public static void AlterProperty(object target, string alteration)
        {
            alteration = alteration.Trim();

            if (!alteration.Contains("="))
                throw new ArgumentException("This method only supports setting properties.");

            // Default name for a bracketed step, since C# indexers appear through reflection as a
            // property named Item by default.
            string what = "Item";
            Type classType = target.GetType();
            
            //determine target object
            PropertyInfo setGetProperty = null;
            object[] index = null;

           
            // A leading bracket means an indexer step; anything else is a property name ending at
            // the first '[', ']', '=' or '.'.
            if (alteration[0] != '[')
            {
                //Get parameters/info about 'what' part of the method call

                what = alteration.Remove(alteration.IndexOfAny(controlCharacters)).Trim();
                // Because '=' is known to be present, IndexOfAny always finds a control character
                // here, so Remove and Substring stay in range.
                alteration = alteration.Substring(alteration.IndexOfAny(controlCharacters)).Trim().TrimStart('.');

                if (alteration.Length == 0)
                    throw new ArgumentException("Alter property: parsing error.  No alteration after retrieving property name");

            }
            else
            {
                //parse inside of index brackets

                string strIndex = alteration.Substring(1,alteration.IndexOf(']')-1);
                try{
                    // A quoted index such as "a" becomes a string key and an unquoted one such as
                    // 3 becomes an int; an empty [] fails on strIndex[0] and is reported through
                    // the wrapping exception below.
                    if (strIndex[0] == '"' && strIndex[strIndex.Length - 1] == '"')
                        index = new object[]{strIndex.Substring(1,strIndex.Length-2)};

                    else if(!strIndex.Contains("\""))
                        index = new object[]{Convert.ToInt32(strIndex)};

                    else
                        throw new ArgumentException("Unsupported default propertyName type.");

                }catch (Exception e)
                {
                    throw new Exception("Could not alter property on " + target.ToString() + ", property: " + (what==""?"this":what) + ". Set getValue could not be converted to native type.",e);
                }

                // Text after the closing bracket, minus a leading dot, is what remains for the
                // next property step or the assignment.
                alteration = alteration.Substring(alteration.IndexOf(']') + 1).TrimStart('.');

            }

            //get proper set/get method
            foreach (PropertyInfo currProp in classType.GetProperties())
            {
                if (currProp.Name == what)
                {
                    // Overloaded indexers share the name Item, so with an index the first
                    // parameter type must match the parsed key's type (string or Int32); without
                    // one, the first property of that name wins.
                    if (index == null || currProp.GetIndexParameters()[0].ParameterType == index[0].GetType())
                    {
                        setGetProperty = currProp;
                        break;
                    }

                }
            }
            if (setGetProperty == null)
                throw new ArgumentException("Could not alter property on " + target.ToString() + ". Property " + (what==""?"this":what) + " not found.");

            //determine the type of alteration
            string setState = alteration.Remove(alteration.IndexOf('=')).Trim();
            
            // Empty text before '=' means this step is the final target; otherwise a further
            // property path remains and the current value is descended into.
            if (setState.Length == 0)
            {
                //set property
                string setStr = alteration.Substring(alteration.IndexOf('=')).Trim(" =".ToCharArray());
                object setValue;
                try
                {
                    // Only string, int and double properties can be set. Strings must be quoted,
                    // and trimming removes the surrounding spaces and quotes, so "x" yields x.
                    if (setGetProperty.PropertyType == typeof(string) && setStr[0] == '"' && setStr[setStr.Length - 1] == '"')
                        setValue = setStr.Trim(" \"".ToCharArray());
                    else if (setGetProperty.PropertyType == typeof(int))
                        setValue = Convert.ToInt32(setStr);
                    else if (setGetProperty.PropertyType == typeof(double))
                        setValue = Convert.ToDouble(setStr);
                    else
                        throw new ArgumentException("Unsupported property type.");
                }
                catch (Exception e)
                {
                    throw new Exception("Could not alter property on " + target.ToString() + ", property: " + (what==""?"this":what) + ". Set getValue could not be converted to native type.",e);
                }

                // index is null for named properties and holds the parsed key for indexers.
                setGetProperty.SetValue(target, setValue, index);

            }
            else
            {
                //get subobject and refer manipulation down to next level
                object subProp = setGetProperty.GetValue(target,index);

                AlterProperty(subProp,alteration);

            }
        }



        /// <summary>
        /// Gets the properties and members as strings.
        /// </summary>
        /// <param name="obj">The obj to analyze.</param>
        public static string GetPropertiesAndMembersAsStrings(this object obj)
        {
            // A null offset concatenates as an empty string, so top-level lines carry no
            // indentation.
            return GetPropertiesAndMembersAsStrings(obj, null);
        }

        /// <summary>
        /// Gets the properties and members as strings.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="offset">The offset.</param>
        public static string GetPropertiesAndMembersAsStrings(object obj, string offset)
        {
            if (obj == null)
            {
                return offset + "Null";
            }

            // Enumerables are rendered element by element instead of field by field.
            if (obj is System.Collections.IEnumerable)
            {
                return GetPropertiesAndMembersAsStrings((System.Collections.IEnumerable)obj, offset);
            }

            Type objType = obj.GetType();
            
            if(objType.IsEnum)
                return offset + objType.ToString();

            string strObj = offset + objType.ToString() + ":\n";
            // Without binding flags, GetFields and GetProperties return public instance and static
            // members only.
            foreach (FieldInfo info in objType.GetFields())
            {
                Object value = info.GetValue(obj);
                if (value == null)
                {
                    strObj += offset + info.Name + ": null\n";
                    continue;
                }
                // Only values whose type lives in the GARRALIA namespace are expanded recursively.
                // All other values use ToString.
                if (value.GetType().ToString().StartsWith("GARRALIA."))
                    strObj += offset + info.Name + ": \n" + GetPropertiesAndMembersAsStrings(value, "\t")+"\n";
                else
                    strObj += offset + info.Name + ": " + value.ToString() + "\n";
            }

            foreach (PropertyInfo info in objType.GetProperties())
            {
                if (info.CanRead)
                {
                    Object value = info.GetValue(obj, null);
                    if (value == null)
                    {
                        strObj += offset + info.Name + ": null\n";
                        continue;
                    }
                    if (value.GetType().ToString().StartsWith("GARRALIA."))
                        strObj += offset + info.Name + ": \n" + GetPropertiesAndMembersAsStrings(value, offset + "\t")+"\n";
                    else
                        strObj += offset + info.Name + ": " + value.ToString() + "\n";
                }
            }
            return strObj;
        }

        public static string GetPropertiesAndMembersAsStrings(System.Collections.IEnumerable obj)
        {
            return GetPropertiesAndMembersAsStrings(obj, null);
        }

        public static string GetPropertiesAndMembersAsStrings(System.Collections.IEnumerable obj, string offset)
        {
            if (obj == null)
            {
                return "Null";
            }
            string str = "";
            foreach (Object inObj in obj)
            {
                // Each element is dumped with no offset and followed by a blank line; the final
                // Trim drops the trailing separator.
                str += GetPropertiesAndMembersAsStrings(inObj) + "\n\n";
            }

            return str.Trim();
        }
    }


    /// <summary>
    /// Serializable exception following the standard four-constructor pattern; the protected
    /// constructor restores state during deserialization.
    /// </summary>
    [Serializable]
    public class NotInitializedException : Exception
    {
        
        public NotInitializedException() { }
        public NotInitializedException(string message) : base(message) { }
        public NotInitializedException(string message, Exception inner) : base(message, inner) { }
        protected NotInitializedException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
