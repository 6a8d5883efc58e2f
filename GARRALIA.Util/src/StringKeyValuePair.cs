using System;
using System.Runtime.Serialization;

namespace GARRALIA.Util
{
    /// <summary>
    /// A settable string pair that the data-contract serializer carries (service filters, drop-down
    /// values, user info). Pairs with equal Key and Value are equal.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StringKeyValuePair
    {
        public StringKeyValuePair()
        {
        }

        public StringKeyValuePair(string key, string value)
        {
            Key = key;
            Value = value;
        }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as StringKeyValuePair;
            return other != null && other.Key == Key && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return (Key ?? "").GetHashCode() ^ (Value ?? "").GetHashCode();
        }

        public static explicit operator StringKeyValuePair(System.Collections.Generic.KeyValuePair<string, string> pair)
        {
            return new StringKeyValuePair(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// A named area of interest.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StringEnvelopeKeyValuePair
    {
        public StringEnvelopeKeyValuePair()
        {
        }

        public StringEnvelopeKeyValuePair(string key, Envelope value)
        {
            Key = key;
            Value = value;
        }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public Envelope Value { get; set; }
    }
}
