/*
 * Describes one user-facing parameter as a DataContract: a name, display text, description,
 * required flag, a data type that starts as Text, optional drop-down choices and a default value.
 * CompareTo orders parameters by a culture-sensitive comparison of a concatenated string, and
 * DataType, DropDownValues and DefaultValue take no part in it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GARRALIA.Util
{
    [DataContract]
    public class CustomParameter
    {
        public CustomParameter()
        {
            DataType = DataType.Text;
        }

        [DataMember]
        public string ParameterName { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsRequired { get; set; }

        [DataMember]
        public DataType DataType { get; set; }

        [DataMember]
        public System.Collections.Generic.IEnumerable<StringKeyValuePair> DropDownValues { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Built from four fields with nulls treated as empty, and IsRequired written as "True" or
        /// "False". For example, name "A", display "B", no description and not required gives
        /// "ABFalse".
        /// </summary>
        private string ComparableString
        {
            get { return string.Format("{0}{1}{2}{3}", ParameterName, DisplayName, Description, IsRequired); }
        }

        /// <summary>
        /// Any argument that is not a CustomParameter, including null, throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is CustomParameter)
                return System.StringComparer.CurrentCulture.Compare(ComparableString, ((CustomParameter) obj).ComparableString);

            throw new System.ArgumentException("Object is not a CustomParameter.", "obj");
        }
    }
}
