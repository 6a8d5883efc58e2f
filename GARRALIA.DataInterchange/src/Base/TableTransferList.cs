/*
 * Collects the distinct key values of one table's records to transfer, identified by a key
 * attribute of that table. Each added value is first converted to the key attribute's DataType, so
 * every key held is of one type and can be compared with the others; nulls, DBNull and repeats are
 * dropped. Callers read the keys in sorted order through KeysToTransfer or by enumeration, and
 * TransferSet merges lists for the same table through AddKeyValueRange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
    public class TableTransferList : IEnumerable<Object>
    {

        public enum NKeyBehavior
        {
            All,
            None
        }

        public readonly ITable Table;
        public readonly IAttribute KeyAttribute;
        public readonly NKeyBehavior NullKeyBehavior;
        /// <summary>
        /// Used as an ordered set: the keys are the key values, the values are always null, and the
        /// default comparer requires the stored keys to be comparable with each other.
        /// </summary>
        SortedList<object, object> _keys = new SortedList<object, object>();

        public TableTransferList(ITable table, IAttribute keyAttribute, IEnumerable<object> keys)
        {
            if (table == null)
            {
                throw new ArgumentNullException("TableTransferList:: Table and KeyAttribute cannot be null.");
            }
            // The key attribute must belong to this same table instance (a reference comparison).
            if (table != keyAttribute.Table)
            {
                throw new ArgumentException("Key attribute is not a member of the table.");
            }

            this.Table = table;
            this.KeyAttribute = keyAttribute;
            if (this.KeyAttribute == null) NullKeyBehavior = (Table.SelectionType == SelectionType.None) ? NKeyBehavior.None : NKeyBehavior.All;

            // Theoretically all of these are indexable and thus are valid in this function.
            switch (keyAttribute.MidaLiaDataType)
            {
                // Only these key data types are accepted; any other type throws before a single
                // key is added.
                case GeoDbAttributeType.Invalid:
                case GeoDbAttributeType.Int16:
                case GeoDbAttributeType.Int32:
                case GeoDbAttributeType.Int64:
                case GeoDbAttributeType.Float:
                case GeoDbAttributeType.Double:
                case GeoDbAttributeType.String:
                case GeoDbAttributeType.UniqueID:
                    break;
                default:
                    throw new InvalidOperationException("Unsupported export key type: " + keyAttribute.DataType.ToString());
            }
            // A null sequence gives an empty list.
            if (keys != null)
            {
                foreach (object o in keys)
                {
                    AddKeyValue(o);
                }
            }
        }

        /// <summary>
        /// Returns a fresh array in sorted key order; changing it does not affect the list.
        /// </summary>
        public object[] KeysToTransfer
        {
            get
            {
                List<object> retList = new List<object>();
                retList.AddRange(_keys.Keys);
                return retList.ToArray();
            }
        }

        #region ValueManipulation

        public int Count
        {
            get
            {
                return _keys.Count;
            }
        }

        public bool ContainsKey(object key)
        {
            return _keys.ContainsKey(key);
        }

        /// <summary>
        /// Adds one key after converting it to the key attribute's DataType. For example, with an
        /// Int32 key a long 7 is turned into the string "7" and passed to ConvertType with that
        /// type, while a string goes to ConvertType directly. A conversion failure becomes an
        /// InvalidCastException that names the table.
        /// </summary>
        public void AddKeyValue(object value)
        {
            if (value == null || value.GetType() == typeof(DBNull))
            {
                return;
            }
            if (value.GetType() != this.KeyAttribute.DataType)
            {
                if (value is string)
                {
                    try
                    {
                        value = GARRALIAConvert.ConvertType((string)value, this.KeyAttribute.DataType);
                    }
                    catch (Exception e)
                    {
                        throw new InvalidCastException("Table: " + this.Table.Name + "\r\n" + "Cannot add key " + value + " because it is a different data type than the key attribute.", e);
                    }
                }
                else
                {
                    try
                    {
                        value = GARRALIAConvert.ConvertType(value.ToString(), this.KeyAttribute.DataType);
                        // A null conversion result also counts as failure; this throw is caught by
                        // the bare catch below and rethrown with the same message.
                        if (value == null)
                        {
                            throw new InvalidCastException("Table: " + this.Table.Name + "\r\n" + "Cannot add key " + value + " because it is a different data type than the key attribute.");
                        }
                    }
                    catch
                    {
                        throw new InvalidCastException("Table: " + this.Table.Name + "\r\n" + "Cannot add key " + value + " because it is a different data type than the key attribute.");
                    }
                }
            }
            // Repeats are detected after conversion, so two inputs that convert to the same key
            // leave one entry.
            if (_keys.ContainsKey(value))
            {
                return;
            }
            _keys.Add(value, null);
        }

        /// <summary>
        /// Adds the values in order; the first one that fails conversion throws, and the keys added
        /// before it stay.
        /// </summary>
        public void AddKeyValueRange(object[] values)
        {
            foreach (object o in values)
            {
                AddKeyValue(o);
            }
        }

        public void Clear()
        {
            _keys.Clear();
        }

        #endregion

        #region IEnumerable<object> Members

        /// <summary>
        /// Yields keys in sorted order; changing the list during enumeration invalidates the
        /// enumerator.
        /// </summary>
        public IEnumerator<object> GetEnumerator()
        {
            return _keys.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _keys.Keys.GetEnumerator();
        }

        #endregion
    }
}
