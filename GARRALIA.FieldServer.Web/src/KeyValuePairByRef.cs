namespace GARRALIA.FieldServer.Web
{
    /// <summary>
    /// A key/value pair as a class with settable members, so lists of pairs can be edited in a view
    /// and bound back by the model binder (KeyValuePair&lt;,&gt; is a read-only struct).
    /// </summary>
    public class KeyValuePairByRef<TKey, TValue>
    {
        public KeyValuePairByRef() { }

        public KeyValuePairByRef(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
