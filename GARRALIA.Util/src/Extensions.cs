using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Web.Script.Serialization;

namespace GARRALIA.Util
{
    /// <summary>
    /// Extension methods for the GARRALIA library.
    /// </summary>
    /// <example>
    /// <code>
    /// SomeClass sc = new SomeClass();
    /// sc.SomeProperty1 = "some value";
    /// sc.SomeProperty2 = 500;
    /// 
    /// SomeOtherClass soc = new SomeOtherClass();
    /// 
    /// soc = sc.CopyPropertiesTo(soc);
    /// 
    /// // now the properties SomeProperty1 and SomeProperty2 
    /// // of the soc will contain the values of the properties from sc
    /// 
    /// Debug.Assert(soc.SomeProperty1.Equals(sc.SomeProperty1));
    /// Debug.Assert(soc.SomeProperty2.Equals(sc.SomeProperty2));
    /// 
    /// </code>
    /// </example>
    public static class Extensions
    {
        #region Pass through exceptions

        /// <summary>
        /// Preserves the stack trace of an existing exception. Can be used to 'rethrow' origin of the exceptions when an exception has reached the top of the stack also it consumes a try catch.
        /// </summary>
        /// <param name="e">The exception on which to call the method.</param>        
        public static void PreserveStackTrace(this Exception e)
        {
            // Saving the exception's state through GetObjectData and letting ObjectManager apply
            // it back onto the same object keeps the current stack trace, so a later throw of this
            // exception does not replace it.
            var ctx = new StreamingContext(StreamingContextStates.CrossAppDomain);
            var mgr = new ObjectManager(null, ctx);
            var si = new SerializationInfo(e.GetType(), new FormatterConverter());

            e.GetObjectData(si, ctx);
            mgr.RegisterObject(e, 1, si); // registration prepares it for serialization
            // The fixup step is what writes the saved state back into the exception; registering
            // alone does nothing to it.
            mgr.DoFixups(); // ObjectManager calls SerializationInfo.SetType
        }

        #endregion
        #region Copy properties of an object to another

        private static readonly object matchingPropertiesLock = new object();
        
        ///<summary>
        /// The cache of previously loaded property matches. 
        ///</summary>
        ///<remarks>
        /// The key is the Souce/Target type names, the value is the list of matching proeprties. 
        /// As reflection is slow - this will cache the properties. 
        /// </remarks>
        private static readonly Dictionary<string, List<PropertyMatch>> matchingPropertiesCache = new Dictionary<string, List<PropertyMatch>>();

        /// <summary>
        /// Copy public properties and fields from an object to another of the same type.
        /// </summary>        
        /// <param name="ths">The object to copy the values from.</param>
        /// <param name="target">The object to copy the values to.</param>       
        public static void MemberwiseCopy<T>(this T ths, T target)
        {
            // Only properties that can be both read and written and take no index are copied,
            // because indexed properties need arguments that cannot be supplied here.
            foreach (PropertyInfo pi in typeof(T).GetProperties())
            {
                if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Count() <= 0)
                    pi.SetValue(target, pi.GetValue(ths, null), null);
            }

            // Public fields are copied as they are, so reference-typed fields end up shared
            // between both objects rather than duplicated. Constant fields cannot be written, like
            // read-only properties, so they are skipped.
            foreach (FieldInfo fi in typeof(T).GetFields())
            {
                if (!fi.IsLiteral)
                    fi.SetValue(target, fi.GetValue(ths));
            }
        }

        public class PropertyMatch
        {
            #region properties

            internal PropertyInfo SourceParameter { get; set; }
            internal PropertyInfo TargetParameter { get; set; }

            #endregion
        };

        ///<summary>
        /// Gets all matching properties between the source type and the target type
        ///</summary>
        /// <remarks>
        /// This method first checks a cache to see if the properties have already been matched between the souce and target types, if so it returns the cached proeprties - otherwise it loads the proeprties
        /// via reflection then stores them in the cache. 
        /// </remarks>
        /// <param name="source">The soure type</param>
        /// <param name="target">The target type</param>
        /// <returns>A list of matching proeprties</returns>
        public static List<PropertyMatch> GetMatchingProperties(Type source, Type target)
        {
            // The key uses the assembly-qualified type names, so types that share a short name in
            // different namespaces or assemblies get their own cache entries.
            var sTypeName = source.AssemblyQualifiedName + "-" + target.AssemblyQualifiedName;
            var sourceProperties = source.GetProperties();
            var targetProperties = target.GetProperties();

            var matchingProperties = new List<PropertyMatch>();

            // The cache is a plain Dictionary, so every read and write must stay inside this lock.
            lock (matchingPropertiesLock)
            {
                if (!matchingPropertiesCache.ContainsKey(sTypeName))
                {
                    // A property matches only when the names are equal, the source can be read,
                    // the target can be written, the target type accepts the source type and
                    // neither is indexed. For example, a long source never matches an int target.
                    matchingPropertiesCache[sTypeName] = (
                        from sp in sourceProperties
                        from tp in targetProperties
                        where sp.Name == tp.Name
                           && sp.CanRead
                           && tp.CanWrite
                           && tp.PropertyType.IsAssignableFrom(sp.PropertyType)
                           && sp.GetIndexParameters().Length == 0
                           && tp.GetIndexParameters().Length == 0
                        select new PropertyMatch { SourceParameter = sp, TargetParameter = tp }
                    ).ToList();
                }

                matchingProperties = matchingPropertiesCache[sTypeName];
            }

            return matchingProperties;
        }

        /// <summary>
        /// Copy properties from an object to another.
        /// </summary>        
        /// <param name="source">The object to copy the properties from.</param>
        /// <param name="target">The object to copy the properties to.</param>       
        /// <returns>The object containing the copied properties.</returns>
        public static object CopyPropertiesTo(this object source, object target)
        {
            // Both objects must be given; no partial copy takes place on null.
            if (source == null || target == null)
            {
                throw new ArgumentNullException();
            }

            var matchingProperties =
                GetMatchingProperties(source.GetType(), target.GetType());

            foreach (var p in matchingProperties)
            {
                var sourceValue = p.SourceParameter.GetValue(source, null);
                p.TargetParameter.SetValue(target, sourceValue, null);
            }

            return target;
        }

        static ConcurrentDictionary<Type, object> typeDefaults = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// Gets the default value for a type
        /// </summary>
        /// <param name="type">The type to get the defaults from, if the type is a reference type this method will return null</param>
        /// <returns>The default value for the type</returns>
        public static object GetDefaultValue(this Type type)
        {
            // Reference types always give null without touching the cache.
            if (!type.IsValueType)
                return null;

            // Value-type defaults are built once per type and cached; Activator gives the zeroed
            // value, such as 0 for int or false for bool.
            return typeDefaults.GetOrAdd(type, t => Activator.CreateInstance(t));
        }

        /// <summary>
        /// Gets whether an object is the default value or null.
        /// The default value is defined as follows: null for reference types, any object instantiated
        /// with the parameterless constructor if the object is a value type.
        /// </summary>
        /// <param name="obj">The object for which to get the value.</param>
        /// <returns>true if the default value.</returns>
        public static bool IsDefaultValue(this object obj)
        {
            if (obj == null)
            {
                return true;
            }

            var type = obj.GetType();
            var defaultVal = GetDefaultValue(type);

            // Value types are compared through Equals against the boxed default, so a struct whose
            // Equals is overridden decides for itself what counts as default.
            return obj.Equals(defaultVal);
        }

        /// <summary>
        /// Copies the proprties from one object to another with the option of only copyign across non-default values.
        /// The default value is defined as follows: null for reference types, any object instantiated
        /// with the parameterless constructor if the object is a value type.
        /// </summary>
        /// <param name="source">The object to copy the properties from.</param>
        /// <param name="target">The object to copy the properties to.</param>
        /// <param name="overwrite">if 'true' the existing properties are overwritten in the target object, otherwise the proeprty in the target object will not be set if the value in the target object is not the DefaultValue of the property.</param>
        /// <returns>The object containing the copied properties.</returns>
        public static object CopyPropertiesTo(this object source, object target, bool overwrite)
        {
            if (source == null || target == null)
            {
                throw new ArgumentNullException();
            }

            var matchingProperties = GetMatchingProperties(source.GetType(), target.GetType());

            foreach (var p in matchingProperties)
            {
                var sourceValue = p.SourceParameter.GetValue(source, null);
                var targetValue = p.TargetParameter.GetValue(target, null);

                // Null and the type's default both count as default, so a target holding 0 or
                // false is always overwritten even when overwrite is false.
                var isTargetDefault = targetValue.IsDefaultValue();

                // With overwrite false, only target properties still holding their default receive
                // the source value.
                if (isTargetDefault || (!isTargetDefault && overwrite == true))
                {
                    p.TargetParameter.SetValue(target, sourceValue, null);
                }
            }

            return target;
        }

        ///<summary>
        /// Creates a new object of type T and copies the properties from the source
        ///</summary>        
        ///<param name="source">The source object</param>
        ///<typeparam name="T">The type of object to create</typeparam>
        ///<returns>A new object of type 'T'</returns>
        public static T CopyProperties<T>(this object source) where T : new()
        {
            var t = new T();
            source.CopyPropertiesTo(t);
            return t;
        }

        #endregion
        #region Strings

        /// <summary>
        /// The UTF-16 bytes of the password, two per character.
        /// </summary>
        public static byte[] ToUnsecureByteArray(this SecureString securePassword)
        {
            if (securePassword == null)
                return null;

            IntPtr unmanagedMemoryPointerHandlerToMangedMemory = IntPtr.Zero;
            var bytes = new Byte[securePassword.Length * 2];
            try
            {
                unmanagedMemoryPointerHandlerToMangedMemory = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                System.Runtime.InteropServices.Marshal.Copy(unmanagedMemoryPointerHandlerToMangedMemory, bytes, 0, bytes.Length);
            }
            finally
            {
                // Runs even when the copy throws, so the unmanaged plain-text buffer is always
                // zeroed and freed; ZeroFree accepts the zero pointer when allocation never
                // happened.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(unmanagedMemoryPointerHandlerToMangedMemory);
            }

            return bytes;
        }

        public static string ToUnsecureString(this SecureString securePassword)
        {
            if (securePassword == null)
                return null;
            IntPtr unmanagedMemoryPointerHandlerToMangedMemory = IntPtr.Zero;
            try
            {
                unmanagedMemoryPointerHandlerToMangedMemory = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                // The returned string is an ordinary managed string and cannot be wiped
                // afterwards.
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(unmanagedMemoryPointerHandlerToMangedMemory);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(unmanagedMemoryPointerHandlerToMangedMemory);
            }
        }

        ///<summary>
        /// Clears the bytes in an array to zero
        ///</summary>        
        ///<param name="byteArrayToClear">The array to clear</param>
        public static void Clear(this byte[] byteArrayToClear)
        {
            for (int i = 0; i < byteArrayToClear.Length; i++)
            {
                byteArrayToClear[i] = 0;
            }
        }


        public static SecureString ToSecureString(this string password)
        {
            if (password == null)
                return null;

            // Needs a project built with unsafe code allowed; pinning the string lets SecureString
            // read its characters directly.
            unsafe
            {
                fixed (char* sp = password)
                {
                    SecureString ss = new SecureString(sp, password.Length);
                    // Read-only, so callers cannot append to or change the secure copy.
                    ss.MakeReadOnly();
                    return ss;
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of any of the given characters with a new character.
        /// </summary>
        public static string ReplaceAny(this string s, string charsToReplace, char newChar)
        {
            return ReplaceAny(s, charsToReplace.ToCharArray(), newChar);
        }

        public static string ReplaceAny(this string s, char[] charsToReplace, char newChar)
        {
            var result = s;
            foreach (var c in charsToReplace)
            {
                // Each character is replaced in turn over the whole string, so a newChar that is
                // also in the list is replaced again by later passes.
                result = result.Replace(c, newChar);
            }
            return result;
        }

        /// <summary>
        /// Removes every occurrence of any of the given characters.
        /// </summary>
        public static string RemoveAny(this string s, string charsToRemove)
        {
            return RemoveAny(s, charsToRemove.ToCharArray());
        }

        public static string RemoveAny(this string s, char[] charsToRemove)
        {
            var result = "";
            foreach (var c in s)
            {
                if (!charsToRemove.Contains(c))
                {
                    // Builds the result by repeated concatenation, so cost grows with the square
                    // of the length for long strings.
                    result += c;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces every occurrence of oldValue, matched ignoring case, with newValue.
        /// </summary>
        public static string ReplaceInsensitive(this string s, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(oldValue))
                throw new ArgumentException("String cannot be of zero length.", "oldValue");
            var result = new System.Text.StringBuilder();
            int start = 0, index;
            while ((index = s.IndexOf(oldValue, start, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                result.Append(s, start, index - start).Append(newValue);
                start = index + oldValue.Length;
            }
            return result.Append(s, start, s.Length - start).ToString();
        }

        /// <summary>
        /// Gets whether a string contains another string using the given comparison.
        /// </summary>
        public static bool Contains(this string s, string str, StringComparison comparison)
        {
            // A null on either side gives false instead of throwing.
            if (s == null || str == null)
            {
                return false;
            }

            var index = s.IndexOf(str, comparison);
            if (index >= 0)
            {
                return true;
            }
            return false;
        }

        #endregion
        #region Dates

        private static readonly long TICKS_PER_WEEK = new TimeSpan(7, 0, 0, 0).Ticks;

        /// <summary>
        /// Gets the number of whole weeks since DateTime.MinValue.
        /// </summary>
        public static long WeekOfTime(this DateTime dt)
        {
            // Whole weeks counted from 0001-01-01, which was a Monday, so week boundaries fall on
            // Mondays.
            return dt.Ticks / TICKS_PER_WEEK;
        }

        /// <summary>
        /// Gets the date at the start of the given week number.
        /// </summary>
        public static DateTime GetDateTimeFromWeekNumber(long weekNumber)
        {
            // Inverse of WeekOfTime: the week number times the ticks in seven days, giving
            // midnight at the start of that week.
            return new DateTime(TICKS_PER_WEEK * weekNumber);
        }

        #endregion
        #region Collections

        /// <summary>
        /// Creates a new sorted list holding the values of both lists, adding the values of keys found in both.
        /// </summary>
        public static SortedList<TKey, int> Merge<TKey>(this SortedList<TKey, int> list, SortedList<TKey, int> valuesToMerge)
        {
            // Keeps the first list's comparer so keys are ordered and matched the same way;
            // neither input list is changed.
            var merged = new SortedList<TKey, int>(list.Comparer);
            foreach (var pair in list)
            {
                merged.Add(pair.Key, pair.Value);
            }

            foreach (var pair in valuesToMerge)
            {
                if (merged.ContainsKey(pair.Key))
                {
                    // Values of keys found in both lists are added, for example 3 and 4 give 7;
                    // int overflow wraps unchecked.
                    merged[pair.Key] = merged[pair.Key] + pair.Value;
                }
                else
                {
                    merged.Add(pair.Key, pair.Value);
                }
            }

            return merged;
        }

        /// <summary>
        /// Returns the elements with distinct keys, keeping the first element for each key.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> elements, Func<TSource, TKey> keySelector)
        {
            // Because this is an iterator, the null check and all key tracking only run once the
            // result is enumerated, and each enumeration starts afresh.
            if (elements == null)
            {
                yield break;
            }

            var seenKeys = new HashSet<TKey>();
            foreach (var element in elements)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        public static ConcurrentDictionary<TKey, TValue> toConcurrent<TKey, TValue>(this Dictionary<TKey, TValue> dict)
        {
            return new ConcurrentDictionary<TKey, TValue>(dict);
        }

        public static HashSet<T> toHashSet<T>(this IEnumerable<T> list)
        {
            return new HashSet<T>(list);
        }

        #endregion
        #region Guids

        public static string UpperWithCurlies(this Guid guid)
        {
            // Format "B" gives hex digits with hyphens inside curly braces.
            return guid.ToString("B").ToUpper();
        }

        public static string LowerWithCurlies(this Guid guid)
        {
            return guid.ToString("B");
        }

        public static string UpperWithCurlies(this Guid? guid)
        {
            if (guid.HasValue)
            {
                return guid.Value.ToString("B").ToUpper();
            }
            return null;
        }

        public static string LowerWithCurlies(this Guid? guid)
        {
            if (guid.HasValue)
            {
                return guid.Value.ToString("B");
            }
            return null;
        }

        /// <summary>
        /// Format "D" gives hyphenated hex digits without braces.
        /// </summary>
        public static string UpperSansCurlies(this Guid guid)
        {
            return guid.ToString("D").ToUpper();
        }

        public static string LowerSansCurlies(this Guid guid)
        {
            return guid.ToString("D");
        }

        public static string UpperSansCurlies(this Guid? guid)
        {
            if (guid.HasValue)
            {
                return guid.Value.ToString("D").ToUpper();
            }
            return null;
        }

        public static string LowerSansCurlies(this Guid? guid)
        {
            if (guid.HasValue)
            {
                return guid.Value.ToString("D");
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Adds a key/value pair to a list of string pairs (FieldServer service: filters, URL check results).
        /// </summary>
        public static void Add(this ICollection<StringKeyValuePair> list, string key, string value)
        {
            list.Add(new StringKeyValuePair(key, value));
        }
    }
}
