/*
 * Converts object graphs to and from XML by reflection. Serialize walks every instance field, base
 * classes first, and writes simple values as element text and nested objects as child elements
 * whose Type, Count and Assembly attributes name the runtime type. Collections become Item
 * children, numbered Item0, Item1 and so on for arrays. Deserialize reads that layout back: the
 * attributes drive LoadAssembly, LoadType and CreateObject, DeserializeObject recurses into each
 * new object, and BinderEx.ChangeType turns text into field types. Writer must be set before
 * Serialize and Reader before Deserialize, and most failures are swallowed, so a bad element is
 * skipped or the result is null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ALRINOR.Zeno.Utilities
{
    class XmlFormatter : IDisposable
    {
        /// <summary>
        /// Used by DeserializeObject to convert element text to field types, and items to array
        /// element or Add parameter types.
        /// </summary>
        BinderEx m_Binder = new BinderEx();
        XmlWriter m_xmlWriter = null;
        XmlReader m_xmlReader = null;
        /// <summary>
        /// Cache of loaded assemblies, keyed by the FullName of an AssemblyName that carries only
        /// the simple name. Two versions of one assembly therefore share a single entry, and the
        /// first one loaded is returned from then on.
        /// </summary>
        SortedList<string, Assembly> m_slstAssembly = new SortedList<string, Assembly>();

        /// <summary>
        /// Binder whose ChangeType does the text-to-value conversion for the deserializer.
        /// BindToMethod also works and picks a method whose parameters all of the arguments convert
        /// to; the other overrides throw when called.
        /// </summary>
        public class BinderEx : Binder
        {

            //Not implemented
            public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
            {
                throw new Exception("Binder::BindToField not implemented");
            }

            public override void ReorderArgumentArray(ref object[] args, object state)
            {
                throw new Exception("Binder::ReorderArgumentArray not implemented");
            }

            public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
            {
                throw new Exception("Binder::SelectMethod not implemented");
            }

            public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
            {
                throw new Exception("Binder::SelectMethod not implemented");
            }

            /// <summary>
            /// Returns the first candidate whose parameter count equals args.Length and for which
            /// every argument converts through ChangeType to a non-null value, or null if none
            /// fits. args is left as given and state is always null. Example: args {"5"} against
            /// M(Guid) then M(int): "5" to Guid gives null and ends that try, while "5" to int
            /// gives 5, so M(int) is returned. A conversion that throws, such as an unknown enum
            /// name, propagates to the caller.
            /// </summary>
            public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
            {
                state = null;

                if (match == null)
                    throw new ArgumentNullException();

                for (int j = 0; j < match.Length; ++j)
                {
                    int match_count = 0;
                    ParameterInfo[] parameters = match[j].GetParameters();

                    if (args.Length == parameters.Length)
                    {
                        for (int i = 0; i < args.Length; ++i)
                        {
                            // A null result ends this candidate early, and match_count then stays
                            // below args.Length.
                            if (ChangeType(args[i], parameters[i].ParameterType, culture) == null)
                                break;

                            ++match_count;
                        }

                        if (match_count == args.Length)
                            return match[j];
                    }
                }

                return null;
            }

            /// <summary>
            /// Finds a braced GUID like the one SerializeValue writes. The pattern is not anchored,
            /// so it also matches a GUID inside a longer string.
            /// </summary>
            static Regex s_RegExGuid = new Regex(@"\{[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}\}");

            /// <summary>
            /// Tries conversions in a fixed order and returns null when none applies. val must not
            /// be null, since its type is read first. A value already of toType returns as is, and
            /// any value goes to string by ToString. IntPtr goes through long, so "42" becomes
            /// IntPtr 42. Primitives, DateTime and decimal use the invariant culture, so "1.5"
            /// reads as 1.5 under any current culture.
            /// </summary>
            public override object ChangeType(object val, Type toType, CultureInfo culture)
            {
                Type fromType = val.GetType();
                if (fromType == toType)
                {
                    return val;
                }

                if (toType == typeof(System.String))
                {
                    return val.ToString();
                }

                if (toType == typeof(System.IntPtr))
                {
                    return new IntPtr((long)Convert.ChangeType(val, typeof(long), null));
                }
                //if data type is a struct with the first field is a guid
                //and the input is a string of guid value
                if ((fromType == typeof(String)) && s_RegExGuid.Match(val.ToString()).Success)
                {
                    // Reached for any toType once the source string contains a braced GUID, ahead
                    // of the enum and primitive cases.
                    return new Guid(val.ToString());
                }

                // Enum types are detected by their direct base type. Enum.Parse with ignoreCase
                // accepts a member name in any letter case or a numeric string, and throws on
                // anything else.
                if (toType.BaseType == typeof(Enum))
                {
                    return Enum.Parse(toType, val.ToString(), true);
                }

                if (toType.IsPrimitive || toType == typeof(DateTime) || toType == typeof(decimal))
                {
                    return Convert.ChangeType(val, toType, CultureInfo.InvariantCulture);
                }
                return null;
            }
        }

        static Regex s_RegExAssemblyInfo = new Regex(@"(Version=\d+.\d+.\d+.\d+)|(Culture=\w+)|(PublicKeyToken=\w+)|([a-zA-Z.0-9]+)");

        /// <summary>
        /// Makes a writer that indents with one tab per nesting level, for the output of Serialize.
        /// </summary>
        public static XmlWriter CreateWriter(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.Indent = true;
            settings.IndentChars = "\t";
            return XmlTextWriter.Create(stream, settings);
        }

        /// <summary>
        /// Makes a reader suited to Deserialize. Whitespace nodes are dropped so the indentation
        /// written by CreateWriter never appears as extra nodes in the read loop. With no
        /// XmlResolver, external resources named by the document are not fetched.
        /// </summary>
        public static XmlReader CreateReader(Stream stream)
        {
            XmlTextReader ret = new XmlTextReader(stream);

            ret.WhitespaceHandling = WhitespaceHandling.None;
            ret.XmlResolver = null;
            return ret;
        }

        /// <summary>
        /// Target of Serialize. It must be set here or through the constructor before Serialize is
        /// called, and Dispose disposes it.
        /// </summary>
        public XmlWriter Writer
        {
            get
            {
                return m_xmlWriter;
            }
            set
            {
                m_xmlWriter = value;
            }
        }

        /// <summary>
        /// Source of Deserialize. A tagged Deserialize call swaps it for a subtree reader and
        /// restores it afterwards. Dispose disposes it.
        /// </summary>
        public XmlReader Reader
        {
            get
            {
                return m_xmlReader;
            }
            set
            {
                m_xmlReader = value;
            }
        }

        public XmlFormatter()
        {

        }

        public XmlFormatter(XmlReader reader)
        {
            m_xmlReader = reader;
        }
        public XmlFormatter(XmlWriter writer)
        {
            m_xmlWriter = writer;
        }

        ~XmlFormatter()
        {
        }


        /// <summary>
        /// Builds an instance from a Type/Count/Assembly attribute triple. Non-array types need a
        /// public parameterless constructor. Arrays are built through their int constructor with
        /// Count as the length, so Count "3" on Int32[] yields new int[3], and a missing Count
        /// converts to 0. Any failure, from an unknown type to a bad count, gives null, and
        /// DeserializeObject answers that by marking the element to be passed over.
        /// </summary>
        private object CreateObject(string strType, string strCount, string strAssembly)
        {
            object obj = null;

            if (string.IsNullOrEmpty(strType) || string.IsNullOrEmpty(strAssembly))
            {
                return null;
            }
            try
            {
                Type t = LoadType(strType, strAssembly);
                if (t != null)
                {
                    if (!t.IsArray)
                    {
                        obj = Activator.CreateInstance(t);
                    }
                    else
                    {
                        obj = t.GetConstructor(new Type[] { typeof(int) }).Invoke(new object[] { Convert.ToInt32(strCount) });
                    }
                }
            }
            catch (Exception)
            {

            }

            return obj;
        }

        /// <summary>
        /// Looks the type up in the named assembly first and falls back to Type.GetType. If the
        /// assembly itself can't be loaded, the result is null without trying that fallback, and
        /// exceptions also yield null.
        /// </summary>
        private Type LoadType(string strType, string strAssembly)
        {
            Type t = null;

            if (string.IsNullOrEmpty(strType) || string.IsNullOrEmpty(strAssembly))
            {
                return null;
            }

            try
            {
                Assembly asm = LoadAssembly(strAssembly);
                if (asm == null)
                {
                    return null;
                }

                t = asm.GetType(strType);

                if (t == null)
                {
                    t = Type.GetType(strType);
                }
            }
            catch (Exception)
            {

            }

            return t;
        }

        /// <summary>
        /// Resolves an assembly display name in two tries: first by the simple name alone, then, if
        /// that fails, with the Version, Culture and PublicKeyToken parsed from the string. Only
        /// successes are cached, so a name that can't be loaded is tried again on every call. An
        /// exception during parsing, such as a malformed version, leaves the result null.
        /// </summary>
        private Assembly LoadAssembly(string strAssemblyInfo)
        {
            Assembly asm = null;

            if (string.IsNullOrEmpty(strAssemblyInfo))
            {
                return null;
            }

            try
            {
                AssemblyName asmName = new AssemblyName();
                MatchCollection mc = s_RegExAssemblyInfo.Matches(strAssemblyInfo);

                if (mc.Count <= 0)
                {
                    return null;
                }

                // The first token is taken as the simple name, and the cache key is built from it
                // alone.
                asmName.Name = mc[0].Value;
                String key = asmName.FullName;

                m_slstAssembly.TryGetValue(key, out asm);

                if (asm == null)
                {
                    //first see whether we can find the assembly
                    //in the same folder as current one.
                    try
                    {
                        asm = Assembly.Load(asmName);
                    }
                    catch
                    {
                    }
                    //if we cannot find the one under the same folder, #
                    //then load by the full name.
                    if (asm == null)
                    {
                        for (int i = 1; i < mc.Count; ++i)
                        {
                            Match mtch = mc[i];
                            string s = mtch.Value;
                            string attribValue = s.Substring(s.IndexOf('=') + 1);
                            if (s.LastIndexOf("Version") >= 0)
                            {
                                asmName.Version = new Version(attribValue);
                            }
                            else if (s.LastIndexOf("Culture") >= 0)
                            {
                                if (attribValue == "neutral")
                                {
                                    asmName.CultureInfo = new CultureInfo(127);
                                }
                                else
                                {
                                    asmName.CultureInfo = new CultureInfo(attribValue);
                                }
                            }
                            else if (s.LastIndexOf("PublicKeyToken") >= 0 && attribValue != "null")
                            {
                                // A token such as "0123456789abcdef" is read as eight hex pairs,
                                // giving the bytes 0x01, 0x23 and so on up to 0xef. A shorter
                                // token throws inside Substring, and the outer catch turns that
                                // into a null result.
                                byte[] PublicKeyTokenBytes = new byte[8];

                                for (int j = 0; j < 8; ++j)
                                {
                                    PublicKeyTokenBytes[j] = Convert.ToByte(attribValue.Substring(j * 2, 2), 16);
                                }
                                asmName.SetPublicKeyToken(PublicKeyTokenBytes);
                            }
                        }
                        try
                        {
                            asm = Assembly.Load(asmName);
                        }
                        catch
                        {
                        }
                    }

                    if (asm != null)
                    {
                        // This Add runs only after TryGetValue found no entry for key.
                        m_slstAssembly.Add(key, asm);
                    }
                }
            }
            catch (Exception)
            {

            }

            return asm;
        }

        /// <summary>
        /// Writes one simple value as element text. A null value writes nothing, so on reading the
        /// field keeps whatever value the new object had. Guids are wrapped in braces so BinderEx
        /// recognises them. Everything else goes through Convert.ChangeType with the invariant
        /// culture, so a double 1.5 is written as "1.5" under any culture and an enum as its member
        /// name. A value that isn't IConvertible makes that call throw.
        /// </summary>
        private void SerializeValue(string strName, object obj)
        {
            if (obj == null)
            {
                return;
            }

            Type t = obj.GetType();

            if (t == typeof(Guid))
            {
                m_xmlWriter.WriteElementString(
                                        strName,
                                        "{" + obj.ToString() + "}");
            }
            else
            {
                m_xmlWriter.WriteElementString(
                                        strName,
                                        Convert.ChangeType(obj, typeof(string), CultureInfo.InvariantCulture).ToString());
            }
        }

        /// <summary>
        /// Adds Type, Count (arrays only) and Assembly attributes to the element just opened. The
        /// Type text prefers the names in an XmlTypeAttribute over the CLR name and namespace, and
        /// writes a nested type as Namespace.Outer+Inner. The matching loop in DeserializeObject
        /// builds the same string for each of its objTypes, so the two must change together.
        /// Example: class Inner nested in Outer in namespace N, with no attributes, gives
        /// "N.Outer+Inner".
        /// </summary>
        private void SerializeTypeInfo(object obj)
        {
            Type t = obj.GetType();
            string strTypeName;
            string[] Namespaces = new string[2];
            string[] TypeNames = new string[2];
            object[] attribs = t.GetCustomAttributes(typeof(XmlTypeAttribute), false);

            if (attribs != null && attribs.Length == 1)
            {
                TypeNames[1] = ((XmlTypeAttribute)attribs[0]).TypeName;
                Namespaces[1] = ((XmlTypeAttribute)attribs[0]).Namespace;
            }

            if (string.IsNullOrEmpty(TypeNames[1]))
            {
                TypeNames[1] = t.Name;
            }
            if (string.IsNullOrEmpty(Namespaces[1]))
            {
                Namespaces[1] = t.Namespace;
            }

            if (t.IsNestedPrivate || t.IsNestedPublic)
            {
                attribs = t.DeclaringType.GetCustomAttributes(typeof(XmlTypeAttribute), false);

                if (attribs != null && attribs.Length == 1)
                {
                    TypeNames[0] = ((XmlTypeAttribute)attribs[0]).TypeName;
                    Namespaces[0] = ((XmlTypeAttribute)attribs[0]).Namespace;
                }

                if (string.IsNullOrEmpty(TypeNames[0]))
                {
                    TypeNames[0] = t.DeclaringType.Name;
                }
                if (string.IsNullOrEmpty(Namespaces[0]))
                {
                    Namespaces[0] = t.Namespace;
                }

                strTypeName = string.Format("{0}.{1}+{2}", Namespaces[0], TypeNames[0], TypeNames[1]);
            }
            else
            {
                strTypeName = string.Format("{0}.{1}", Namespaces[1], TypeNames[1]);
            }

            m_xmlWriter.WriteStartAttribute("Type");
            m_xmlWriter.WriteValue(strTypeName);

            if (t.IsArray)
            {
                m_xmlWriter.WriteStartAttribute("Count");
                // For an array, ICollection.Count is its length, which CreateObject later uses to
                // size the new array.
                m_xmlWriter.WriteValue(((ICollection)obj).Count);
            }

            m_xmlWriter.WriteStartAttribute("Assembly");

            m_xmlWriter.WriteValue(t.Assembly.FullName);

            m_xmlWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Writes each non-null element of a collection as a child element. Array elements are
        /// tagged Item0, Item1 and so on, and DeserializeObject parses the number after "Item" back
        /// as the array index. Other collections use a plain "Item" tag and are refilled by Add in
        /// read order. Primitives, Guids and strings become text; anything else becomes a nested
        /// object carrying its own type attributes.
        /// </summary>
        private void SerializeObjectList(object objL)
        {
            int j = 0;
            bool isArray = objL.GetType().IsArray;
            foreach (object obj in (IEnumerable)objL)
            {
                if (obj != null)
                {
                    Type t = obj.GetType();
                    string tag = isArray ? string.Format("Item{0}", (j++)) : "Item";

                    if (t.IsPrimitive || t == typeof(System.Guid) || t == typeof(string))
                    {
                        SerializeValue(tag, obj);
                    }
                    else
                    {
                        SerializeObject(tag, obj);
                    }
                }
            }
        }

        /// <summary>
        /// Collects each class's own instance fields, public and private, into lstFieldInfo. The
        /// recursion runs before the Add, so the list goes from the topmost base class down to t0.
        /// Every field appears once, under the class that declares it, and the walk stops before
        /// object.
        /// </summary>
        private void GetFieldInfo(Type t0, List<FieldInfo[]> lstFieldInfo)
        {
            Type t1 = t0.BaseType;
            if (t1 != null && t1 != typeof(object) && t1.IsClass)
            {
                GetFieldInfo(t1, lstFieldInfo);
            }

            FieldInfo[] fiT1 = t0.GetFields(
                    BindingFlags.DeclaredOnly |
                    BindingFlags.SetField |
                    BindingFlags.Instance |
                    BindingFlags.NonPublic |
                    BindingFlags.Public);

            lstFieldInfo.Add(fiT1);
        }

        /// <summary>
        /// Writes obj as one element named strObjectTag, or named after its type when that is null;
        /// obj must not be null. A non-primitive object gets type attributes. A collection is then
        /// written as items alone and its fields are not visited. Otherwise every field from
        /// GetFieldInfo is written in base-to-derived order, under its XmlElement name or its own
        /// name. Fields marked XmlIgnore or NonSerialized are left out, and so are delegate fields.
        /// </summary>
        private void SerializeObject(string strObjectTag, object obj)
        {
            Type t = obj.GetType();

            m_xmlWriter.WriteStartElement(((strObjectTag == null) ? t.Name : strObjectTag));
            //if the object is not a primitive type, start serialization
            if (!t.IsPrimitive)
            {
                //Generate a temporary element to store the type information
                SerializeTypeInfo(obj);

                if (obj is IEnumerable)
                {
                    SerializeObjectList(obj);
                    m_xmlWriter.WriteEndElement();
                    return;
                }
            }

            //Enumerate all the Fields of the base types as well
            List<FieldInfo[]> lstFieldInfo = new List<FieldInfo[]>();
            GetFieldInfo(obj.GetType(), lstFieldInfo);

            foreach (FieldInfo[] fi in lstFieldInfo)
            {
                foreach (FieldInfo fieldInfo in fi)
                {
                    //Get the field type.
                    Type subfield = fieldInfo.FieldType;
                    //Delegate event is not supported.
                    if (subfield.BaseType != typeof(MulticastDelegate))
                    {
                        if (subfield.IsPrimitive ||
                            subfield.IsValueType ||
                            subfield.IsClass ||
                            subfield.IsInterface
                            )
                        {
                            String tag = null;
                            object[] attribs = fieldInfo.GetCustomAttributes(false);
                            if (attribs != null)
                            {
                                bool fDiscard = false;

                                for (int i = 0; !fDiscard && i < attribs.Length; i++)
                                {
                                    object objAttribute = attribs[i];
                                    if (objAttribute is XmlElementAttribute)
                                    {
                                        tag = ((XmlElementAttribute)objAttribute).ElementName;
                                    }
                                    else if (objAttribute is XmlIgnoreAttribute
                                        || objAttribute is NonSerializedAttribute)
                                    {
                                        fDiscard = true;
                                    }
                                }

                                if (fDiscard)
                                {
                                    continue;
                                }
                            }

                            object objValue = fieldInfo.GetValue(obj);

                            if (string.IsNullOrEmpty(tag))
                            {
                                tag = fieldInfo.Name;
                            }

                            // Complex fields are classes, interfaces and structs outside System
                            // namespaces, except strings and enums, and they become nested
                            // elements. Everything else, including DateTime, Guid and enums, falls
                            // to SerializeValue as text; for example double Lat = 1.5 becomes
                            // <Lat>1.5</Lat>.
                            if (subfield != typeof(string) && !subfield.IsEnum &&
                                (subfield.IsClass || subfield.IsInterface ||
                                (subfield.IsValueType && !subfield.IsPrimitive &&
                                subfield.Namespace != null &&
                                !subfield.Namespace.StartsWith("System"))))
                            {
                                // A collection field gets its own element with type attributes and
                                // items, just as SerializeObject writes a collection at the top
                                // level.
                                if (objValue is IEnumerable)
                                {
                                    m_xmlWriter.WriteStartElement(tag);
                                    SerializeTypeInfo(objValue);
                                    SerializeObjectList(objValue);
                                    m_xmlWriter.WriteEndElement();
                                    continue;
                                }

                                // A null complex field drops through to SerializeValue, which
                                // writes nothing. A Guid held in an object or interface field is
                                // written as braced text instead of as an object.
                                if (objValue != null &&
                                    subfield != typeof(string) &&
                                    objValue.GetType() != typeof(System.Guid))
                                {
                                    SerializeObject(tag, objValue);
                                    continue;
                                }
                            }
                            SerializeValue(tag, objValue);
                        }
                    }
                }
            }
            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Reads elements until the end tag of strObjectTag, fills obj from them and returns obj.
        /// With obj null, it returns the first object it builds from a typed element instead. Plain
        /// elements are matched to fields by name and their text is assigned. A typed element
        /// builds a new object and recurses with that element's name as strObjectTag. The result is
        /// stored in the field, or added to obj when obj is a collection. If the reader runs out
        /// first, the last object built, or null, is returned.
        /// </summary>
        private object DeserializeObject(string strObjectTag, Type[] objTypes, object obj)
        {
            Dictionary<string, FieldInfo> fields = null;

            if (obj != null)
            {
                fields = new Dictionary<string, FieldInfo>();

                List<FieldInfo[]> lstFieldInfo = new List<FieldInfo[]>();
                GetFieldInfo(obj.GetType(), lstFieldInfo);

                foreach (FieldInfo[] fi in lstFieldInfo)
                {
                    foreach (FieldInfo fieldInfo in fi)
                    {
                        //Get the field type.
                        Type subfield = fieldInfo.FieldType;
                        //Delegate event is not supported.
                        if (subfield.BaseType != typeof(MulticastDelegate))
                        {
                            if (subfield.IsPrimitive ||
                                subfield.IsValueType ||
                                subfield.IsClass ||
                                subfield.IsInterface
                                )
                            {
                                string tag = fieldInfo.Name;

                                object[] attribs = fieldInfo.GetCustomAttributes(false);

                                if (attribs != null)
                                {
                                    bool skip = false;

                                    for (int i = 0; !skip && i < attribs.Length; i++)
                                    {
                                        object objAttribute = attribs[i];
                                        if (objAttribute is XmlElementAttribute)
                                        {
                                            if (!string.IsNullOrEmpty(((XmlElementAttribute)objAttribute).ElementName))
                                            {
                                                tag = ((XmlElementAttribute)objAttribute).ElementName;
                                            }
                                        }
                                        else if (objAttribute is XmlIgnoreAttribute
                                            || objAttribute is NonSerializedAttribute)
                                        {
                                            skip = true;
                                        }
                                    }

                                    if (skip)
                                    {
                                        continue;
                                    }
                                }

                                // A duplicate tag, for example a base and a derived field sharing
                                // a name, makes Add throw out of this call before any element is
                                // read.
                                fields.Add(tag, fieldInfo);
                            }
                        }
                    }
                }
            }

            object objDes = null;
            // objectLvl counts open nested elements that share strObjectTag's name, so only the
            // object's own end tag returns. strObjectRef and objectLvlRef hold an unmatched
            // element name and how deeply it is nested inside itself.
            int objectLvl = 0, objectLvlRef = 0;
            string strObjectRef = null;

            while (m_xmlReader.Read())
            {
                switch (m_xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        try
                        {
                            string strElement = m_xmlReader.Name;

                            //If the predefined reference object marker exists and the elemenet matches,
                            //simply increase the reference level and continue.
                            if (strObjectRef != null)
                            {
                                if (strElement == strObjectRef)
                                {
                                    ++objectLvlRef;
                                    continue;
                                }
                            }

                            // Example: inside <Item>, a child <Item> raises objectLvl to 1 and its
                            // end tag lowers it back to 0, so only the next </Item> ends this
                            // object.
                            if (strObjectTag != null && strElement == strObjectTag)
                            {
                                ++objectLvl;
                            }

                            FieldInfo fi = null;
                            if (fields != null)
                            {
                                fields.TryGetValue(strElement, out fi);
                            }

                            // An element with no matching field is only marked and yields no
                            // value, unless obj is null or a collection. A collection takes any
                            // child, since its items carry no field names.
                            if (fi == null
                                && obj != null
                                && !(obj is ICollection)
                               )
                            {
                                //Let the Xml reader to go through all the sub tags until we find the right tag.
                                //Since most tags will never match the member variables' name. We use objectLvlRef
                                //to avoid callling Dictionary::TryGetValue too many times, which will be a performance
                                //overhead for large XML file.
                                objectLvlRef = 0;
                                strObjectRef = strElement;
                                continue;
                            }
                            // A self-closing element produces no EndElement node and carries no
                            // value, so it is passed over and the field keeps its existing value.
                            if (m_xmlReader.IsEmptyElement)
                            {
                                continue;
                            }

                            //The default value is string.
                            //We assume the object is contained in one of the nodes of child, but we don't know the info now.

                            object objL1 = null;

                            // An element without attributes is a simple value, and the next node
                            // should be its text, which becomes a string for conversion below.
                            // Reading that node here means the loop's next Read lands on the
                            // closing tag.
                            if (!m_xmlReader.HasAttributes)
                            {
                                m_xmlReader.Read();
                                if (m_xmlReader.NodeType == XmlNodeType.Text)
                                {
                                    objL1 = m_xmlReader.Value;
                                }
                            }
                            else
                            {
                                string objectType = null, assembly = null, count = null;

                                for (int i = 0; i < m_xmlReader.AttributeCount; ++i)
                                {
                                    m_xmlReader.MoveToAttribute(i);

                                    switch (m_xmlReader.Name)
                                    {
                                        case "Type":
                                            objectType = m_xmlReader.Value;
                                            break;
                                        case "Count":
                                            count = m_xmlReader.Value;
                                            break;
                                        case "Assembly":
                                            assembly = m_xmlReader.Value;
                                            break;
                                    }
                                }
                                // MoveToElement puts the reader back on the start tag, so the
                                // recursive call's first Read steps into this element's children.
                                m_xmlReader.MoveToElement();
                                //Tested with doubled template, string class name become Regex outputed.
                                //So we look up the specified subtypes in this place rather than at LoadType.
                                if (objTypes != null)
                                {
                                    // Each candidate's name is built exactly as SerializeTypeInfo
                                    // builds it. On a match, the CLR full name and assembly
                                    // replace the attribute values, so a type renamed by
                                    // XmlTypeAttribute can still be loaded.
                                    if (!string.IsNullOrEmpty(objectType))
                                    {
                                        foreach (Type subType in objTypes)
                                        {
                                            string[] Namespaces = new string[2];
                                            string[] TypeNames = new string[2];
                                            object[] attribs = subType.GetCustomAttributes(typeof(XmlTypeAttribute), false);

                                            if (attribs != null && attribs.Length == 1)
                                            {
                                                TypeNames[1] = ((XmlTypeAttribute)attribs[0]).TypeName;
                                                Namespaces[1] = ((XmlTypeAttribute)attribs[0]).Namespace;
                                            }
                                            if (string.IsNullOrEmpty(TypeNames[1]))
                                            {
                                                TypeNames[1] = subType.Name;
                                            }
                                            if (string.IsNullOrEmpty(Namespaces[1]))
                                            {
                                                Namespaces[1] = subType.Namespace;
                                            }

                                            string strTypeName;
                                            if (subType.IsNestedPrivate || subType.IsNestedPublic)
                                            {
                                                attribs = subType.DeclaringType.GetCustomAttributes(typeof(XmlTypeAttribute), false);

                                                if (attribs != null && attribs.Length == 1)
                                                {
                                                    TypeNames[0] = ((XmlTypeAttribute)attribs[0]).TypeName;
                                                    Namespaces[0] = ((XmlTypeAttribute)attribs[0]).Namespace;
                                                }

                                                if (string.IsNullOrEmpty(TypeNames[0]))
                                                {
                                                    TypeNames[0] = subType.DeclaringType.Name;
                                                }
                                                if (string.IsNullOrEmpty(Namespaces[0]))
                                                {
                                                    Namespaces[0] = subType.Namespace;
                                                }

                                                strTypeName = string.Format("{0}.{1}+{2}",
                                                    Namespaces[0], TypeNames[0], TypeNames[1]);
                                            }
                                            else
                                            {
                                                strTypeName = string.Format("{0}.{1}", Namespaces[1], TypeNames[1]);
                                            }
                                            if (objectType == strTypeName)
                                            {
                                                objectType = subType.FullName;
                                                assembly = subType.Assembly.FullName;
                                                break;
                                            }
                                        }
                                    }
                                }

                                objDes = CreateObject(objectType, count, assembly);

                                if (objDes != null)
                                {
                                    // The recursion consumes this element through its end tag and
                                    // returns the filled object.
                                    objL1 = DeserializeObject(strElement, objTypes, objDes);

                                    //The reference object of the parent becomes the current object
                                    if (obj == null)
                                    {
                                        return objL1;
                                    }
                                }
                                else
                                {
                                    // A typed element whose object can't be built is marked the
                                    // same way as an unknown field.
                                    objectLvlRef = 0;
                                    strObjectRef = strElement;
                                }
                            }

                            // Assignment failures are swallowed by the catch below, which leaves
                            // the field or collection as it was.
                            if (obj != null && objL1 != null)
                            {
                                try
                                {
                                    if (obj is ICollection)
                                    {
                                        Type t = obj.GetType();
                                        MethodInfo mi;
                                        // An item built as a DictionaryEntry is split into key and
                                        // value for a two-argument Add.
                                        if (objL1.GetType() == typeof(DictionaryEntry))
                                        {
                                            mi = t.GetMethod("Add");
                                            mi.Invoke(obj, new object[] {
                                                                            ((DictionaryEntry)objL1).Key,
                                                                            ((DictionaryEntry)objL1).Value
                                                                        }
                                                    );
                                        }
                                        else
                                        {
                                            object[] parms;
                                            if (t.IsArray)
                                            {
                                                // The element type name is the array's full name
                                                // minus its trailing "[]", so "System.Double[]"
                                                // gives "System.Double". The index is the number
                                                // after "Item" in the tag, so <Item2> fills slot 2
                                                // through the array's Set(int, T) method.
                                                string strElType = t.FullName;
                                                strElType = strElType.Substring(0, strElType.Length - 2);
                                                Type elType = LoadType(strElType, t.Assembly.FullName);

                                                mi = t.GetMethod("Set", new Type[] { typeof(Int32), elType });

                                                //Need conversion
                                                object v;
                                                v = m_Binder.ChangeType(objL1, elType, null);
                                                int inx = Convert.ToInt32(strElement.Substring(("Item").Length));

                                                // When ChangeType has no conversion, the item is
                                                // passed as read, and Invoke then either accepts it
                                                // or throws into the catch below.
                                                parms = ((v == null) ? new object[] { inx, objL1 } : new object[] { inx, v });
                                            }
                                            else
                                            {
                                                // Lists use Add from their own runtime type. Other
                                                // collections use ICollection<T>.Add with T taken
                                                // from the item's runtime type. Example: for a
                                                // List<int>, the text "7" is converted to Add's int
                                                // parameter as 7.
                                                if (obj is IList)
                                                {
                                                    t = ((IList)obj).GetType();
                                                }
                                                else
                                                {
                                                    t = typeof(System.Collections.Generic.ICollection<>).MakeGenericType(new Type[] { objL1.GetType() });
                                                }

                                                mi = t.GetMethod("Add");
                                                Type operandType = mi.GetParameters()[0].ParameterType;
                                                //Need conversion
                                                object v;
                                                v = m_Binder.ChangeType(objL1, operandType, null);
                                                parms = ((v == null) ? new object[] { objL1 } : new object[] { v });
                                            }

                                            mi.Invoke(obj, parms);
                                        }
                                    }
                                    //not necessary for arrays
                                    else if (objL1 is IConvertible)
                                    {
                                        // Text for a Guid field is parsed directly, and the Guid
                                        // constructor accepts the braced form that SerializeValue
                                        // writes.
                                        if (fi.FieldType == typeof(System.Guid))
                                        {
                                            fi.SetValue(obj, new Guid(objL1.ToString()));
                                        }
                                        else
                                        {
                                            // Other fields take ChangeType's result; when that is
                                            // null, SetValue receives null.
                                            fi.SetValue(obj, m_Binder.ChangeType(objL1, fi.FieldType, null));
                                        }
                                    }
                                    else
                                    {
                                        // Objects built by the recursive call are stored as they
                                        // are.
                                        fi.SetValue(obj, objL1);
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A failure while handling an element skips it, and the read loop goes
                            // on with the next node.
                            continue;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        // End tags of the marked name count objectLvlRef back down, and at zero
                        // the mark is cleared.
                        if (strObjectRef != null && strObjectRef == m_xmlReader.Name)
                        {
                            if (objectLvlRef > 0)
                            {
                                --objectLvlRef;
                            }
                            else if (objectLvlRef == 0)
                            {
                                strObjectRef = null;
                            }
                        }
                        else if (strObjectTag != null && strObjectTag == m_xmlReader.Name)
                        {
                            if (objectLvl > 0)
                            {
                                --objectLvl;
                            }
                            else if (objectLvl == 0)
                            {
                                // The end tag of this object's own element, with no same-named
                                // element still open, finishes the call.
                                return obj;
                            }
                        }
                        break;
                }
            }
            return objDes;
        }

        /// <summary>
        /// Writes obj as the root element named strObjectTag, or named after its type when that is
        /// null, and flushes so the XML reaches the writer's output. Writer must be set and obj
        /// must be non-null.
        /// </summary>
        public void Serialize(string strObjectTag, object obj)
        {
            SerializeObject(strObjectTag, obj);
            m_xmlWriter.Flush();
        }

        /// <summary>
        /// Reads one object back. With a tag, the reader first advances to the next element of that
        /// name and reading is limited to that element's subtree; without a tag, reading starts
        /// where the reader stands. objTypes lets types renamed by XmlTypeAttribute be found. Any
        /// exception gives null, and a swapped reader is always put back.
        /// </summary>
        public object Deserialize(string strObjectTag, Type[] objTypes)
        {
            object obj = null;

            XmlReader sreader = null;
            try
            {
                if (strObjectTag != null)
                {
                    sreader = m_xmlReader;
                    m_xmlReader.ReadToFollowing(strObjectTag);
                    m_xmlReader = m_xmlReader.ReadSubtree();
                }

                // With obj null, DeserializeObject returns the first object it builds, which for
                // Serialize's output is the root element.
                obj = DeserializeObject(null, objTypes, null);
            }
            catch (Exception)
            {

            }
            finally
            {
                if (sreader != null)
                {
                    m_xmlReader = sreader;
                }
            }
            return obj;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes both the writer and the reader this formatter holds, including ones the caller
        /// passed in through the constructors or properties.
        /// </summary>
        public void Dispose()
        {
            if (m_xmlWriter != null)
            {
                m_xmlWriter.Dispose();
            }
            if (m_xmlReader != null)
            {
                m_xmlReader.Dispose();
            }
        }

        #endregion
    }
}
