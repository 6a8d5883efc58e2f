/*
 * Represents one record being transferred: attribute values keyed by IAttribute in a SortedList,
 * plus an optional geometry Feature and a callback for reporting a new primary key. Values are
 * held in the attribute's native DataType. AddMidaLiaValue and AddMidaLiaString convert through
 * the attribute before delegating to AddNativeValue, and GetMidaLiaValue and GetMidaLiaString
 * convert back when read. The owning table comes from the first attribute added unless
 * SetUpdateDelegate sets it, and that table's type decides whether Feature supplies a geometry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
    public class TransferDefRow : IEnumerable<IAttribute>, ICloneable
    {
        #region MemberVariables
        /// <summary>
        /// Sorted with the default comparer, so IAttribute implementations must be comparable. A
        /// null value stands for both null and DBNull.
        /// </summary>
        private SortedList<IAttribute, object> _data;
        private Feature _feature;
        /// <summary>
        /// Within this class it is only copied by Clone.
        /// </summary>
        public bool FieldCreated;

        private UpdatePrimaryKeyDelegate _updatePrimaryKeyDelegate;
        private ITable _table;
        /// <summary>
        /// Record identifier that UpdatePrimaryKey hands back to the delegate.
        /// </summary>
        internal Guid _recordID;
        #endregion

        #region Public Properties

        public TransferDefRow()
        {
            _data = new SortedList<IAttribute, object>();
        }

        /// <summary>
        /// Indexes the sorted attribute order, not the order in which attributes were added.
        /// </summary>
        public IAttribute this[int index]
        {
            get
            {
                return _data.Keys[index];
            }
        }

        /// <summary>
        /// Stores a value in the attribute's DataType. Any failure, including an attribute already
        /// in the row, is rethrown as a generic Exception with the cause as its inner exception.
        /// </summary>
        public void AddNativeValue(IAttribute attribute, object value)
        {
            try
            {
                if (_data.ContainsKey(attribute))
                {
                    throw new ArgumentException("Attribute already in row.");
                }
                // The first attribute added fixes the row's table; attributes added later do not
                // change it.
                if (_table == null)
                {
                    _table = attribute.Table;
                }
                if (value == null || value is DBNull)
                {
                    _data.Add(attribute, null);
                    return;
                }
				// A value that is not assignable to DataType is round-tripped through its string
				// form. For example, for an Int32 attribute a long 5 becomes "5" and is parsed by
				// ConvertFromMidaLiaXmlString; if the result still does not fit, the method
				// throws.
				if (!attribute.DataType.IsAssignableFrom(value.GetType()))
				{
					value = attribute.ConvertFromMidaLiaXmlString(value.ToString());
					if (!(attribute.DataType.IsAssignableFrom(value.GetType())))
					{
						throw new Exception("Error adding data to a TransferDefRow...could not convert value " + value + " to native data type " + attribute.DataType);
					}
				}
				_data.Add(attribute, value);
            }
            catch (Exception ex)
            {
                throw new Exception("Error adding data to a TransferDefRow.", ex);
            }
        }

		/// <summary>
		/// Replaces every byte[] attribute's value with a one-byte array holding 0xFF. The same
		/// array instance is shared by all those attributes.
		/// </summary>
		public void FlattenBlobs()
		{
			byte[] emptyBlob = new byte[1] { 0xFF };
			// The attributes are copied to a list first, because setting a SortedList value while
			// enumerating it invalidates the enumerator.
			List<IAttribute> blobAttributes = this.Where(iattr => iattr.DataType == typeof(byte[])).ToList();
			foreach (IAttribute attr in blobAttributes)
				this._data[attr] = emptyBlob;
		}

        /// <summary>
        /// Converts with ConvertToNativeType and then applies the same duplicate and type checks as
        /// AddNativeValue.
        /// </summary>
        public void AddMidaLiaValue(IAttribute attribute, object midaliaValue)
        {
            AddNativeValue(attribute, attribute.ConvertToNativeType(midaliaValue));
        }

        public void AddMidaLiaString(IAttribute attribute, string value)
        {
            AddNativeValue(attribute, attribute.ConvertFromMidaLiaXmlString(value));
        }

        public void Remove(IAttribute attribute)
        {
            _data.Remove(attribute);
        }

        public int Count
        {
            get
            {
                return _data.Count;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an attribute not in the row, and returns null for a
        /// stored null.
        /// </summary>
        public object GetNativeValue(IAttribute attribute)
        {
            return _data[attribute];
        }

        /// <summary>
        /// Format and cast errors are logged and returned as null, which looks the same as a stored
        /// null. Other exceptions, including a missing attribute, propagate to the caller.
        /// </summary>
        public object GetMidaLiaValue(IAttribute attribute)
        {
            try
            {
                return attribute.ConvertToMidaLiaType(_data[attribute]);
            }
            // System.FormatException is an invalid format
            catch (FormatException ex)
            {
                Logger.LogError("Error applying type conversion.  Input string was in an incorrect format." + ex);
                return null;
            }
            // System.InvalidCastException is an invalid cast
            catch(InvalidCastException ex2)
            {
                Logger.LogError("Error applying type conversion.  Invalid cast." + ex2);
                return null;
            }
            
        }

        public string GetMidaLiaString(IAttribute attribute)
        {
            return attribute.ConvertToMidaLiaXmlString(_data[attribute]);
        }

        /// <summary>
        /// Created lazily on first read for a table whose type is not None; returns null when there
        /// is no table or the type is None.
        /// </summary>
        public Feature Feature
        {
            get
            {
                if (_table == null)
                {
                    return null;
                }
                if (_table.Type == GeoDbTableType.None)
                {
                    return null;
                }
                if (_feature == null)
                {
                    _feature = new Feature(_table.Type);
                }
                return _feature;
            }
            set
            {
                if (_table == null)
                {
                    _feature = value;
                    return;
                }
                // For a geometry table, null is replaced with an empty Feature, so the getter does
                // not return null there. With no table yet, the value is stored as given.
                if (value == null && _table.Type != GeoDbTableType.None)
                {
                    value = new Feature(_table.Type);
                }
                _feature = value;
            }
        }

        public bool Contains(IAttribute attribute)
        {
            return _data.ContainsKey(attribute);
        }

        /// <summary>
        /// Linear scan comparing attribute Name with an invariant-culture, case-insensitive match.
        /// </summary>
        public bool Contains(string attributeName)
        {
            foreach (IAttribute attribute in _data.Keys)
            {
                if (attribute.Name.Equals(attributeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region SetUpdateDelegate
        /// <summary>
        /// Also replaces _table, overriding the one taken from the first attribute added. Clone
        /// uses it to carry all three values over.
        /// </summary>
        public void SetUpdateDelegate(UpdatePrimaryKeyDelegate updateOIDDelegate, ITable table, Guid recordID)
        {
            _updatePrimaryKeyDelegate = updateOIDDelegate;
            _table = table;
            _recordID = recordID;
        }

        /// <summary>
        /// Does nothing until SetUpdateDelegate has been called. It passes the record ID and the
        /// new key, converted to the MidaLia type.
        /// </summary>
        public void UpdatePrimaryKey(object newValue)
        {
            if (_updatePrimaryKeyDelegate == null)
            {
                return;
            }
            _updatePrimaryKeyDelegate(_recordID, _table.KeyAttribute.ConvertToMidaLiaType(newValue));
        }
        #endregion

        #region Overridden Members

        /// <summary>
        /// Attributes whose value is null are left out of the text.
        /// </summary>
        public override string ToString()
        {
            string ret = "TransferDefRow:\r\n";
            foreach (KeyValuePair<IAttribute, object> kvp in _data)
            {
                if (kvp.Value != null)
                {
                    ret += "Attribute: " + kvp.Key.Name + " Value: " + kvp.Value.ToString() + "\r\n";
                }
            }

            return ret;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Values that implement ICloneable, such as arrays, are cloned through Clone; all others
        /// are shared with the copy. Reading this.Feature can create a Feature on the original as a
        /// side effect.
        /// </summary>
        public object Clone()
        {
            TransferDefRow ret = new TransferDefRow();
            ret.SetUpdateDelegate(this._updatePrimaryKeyDelegate, this._table, this._recordID);
            foreach (KeyValuePair<IAttribute, object> kvp in _data)
            {
                if (kvp.Value is ICloneable)
                {
                    ret._data.Add(kvp.Key, ((ICloneable)(kvp.Value)).Clone());
                }
                else
                {
                    ret._data.Add(kvp.Key, kvp.Value);
                }
            }
            if (this.Feature != null)
            {
                // The copy receives its own Feature built from the original's, not a shared
                // reference.
                ret.Feature = new Feature(this.Feature);
            }
            ret.FieldCreated = this.FieldCreated;
            return ret;
        }

        #endregion

        #region IEnumerable<IAttribute> Members

        /// <summary>
        /// Public non-generic enumerator over the attributes in sorted order; the explicit generic
        /// version below lets LINQ calls such as the one in FlattenBlobs see IAttribute items.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _data.Keys.GetEnumerator();
        }

        IEnumerator<IAttribute> IEnumerable<IAttribute>.GetEnumerator()
        {
            return _data.Keys.GetEnumerator();
        }

        #endregion
    }
}
