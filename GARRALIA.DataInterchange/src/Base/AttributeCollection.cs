using System;
using System.Collections.Generic;
using System.Collections;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// Holds a collection of attributes.
    /// </summary>
    /// <remarks>
    /// Since there may be complex transforms between the values of one database and another
    /// the values of attributes from one table will not have any bearing on another table.
    /// </remarks>
    public class AttributeCollection : IAttributeCollection
    {
        /// <summary>
        /// Keyed by each attribute's Index, so enumeration and this[int] follow column index order,
        /// not the order of adding.
        /// </summary>
        private SortedList<int, IAttribute> _internalCollection = new SortedList<int,IAttribute>();
        /// <summary>
        /// Indexer by string names. The first attribute with the specified name will be returned.
        /// </summary>
        /// <remarks>
        /// The attribute collection may not be a reference to the original defined attributes
        /// listed in a Transfer Definition. It may be a cropped version of the orignial attributes.
        /// </remarks>
        /// <param name="name">String name.</param>
        /// <returns>The found attribute.</returns>
        public IAttribute this[string name]
        {
            get
            {
                foreach (IAttribute attribute in this)
                {
                    if (attribute.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return attribute;
                    }
                }
                // An unknown name throws, unlike FindFirst, which returns null.
                throw new KeyNotFoundException();
            }
        }
        /// <summary>
        /// True if the specified attribute exists in the current collection.
        /// </summary>
        /// <param name="name">The name of the attribute to check.</param>
        /// <returns>True if the attribute was found.</returns>
        public bool Contains(string name)
        {
            foreach (IAttribute attribute in this)
            {
                if (attribute.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True if the specified attribute exists in the current collection.
        /// </summary>
        /// <param name="name">The CP name of the attribute to check.</param>
        /// <returns>True if the attribute was found.</returns>
        public bool ContainsCP(string name)
        {
            foreach (IAttribute attribute in this)
            {
                if (attribute.CPName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Return a new attribute collection with only those attributes matching the CP name provided.
        /// </summary>
        /// <remarks>
        /// The find returns a new collection containing the matched items. 
        /// Changes to the new collection have no affect on the original
        /// one. The newly created collection still points to the original 
        /// attributes.
        /// </remarks>
        /// <param name="cpName"></param>
        /// <returns>The new collection containing the found attributes</returns>
        public IAttributeCollection Find(string cpName)
        {
            IAttributeCollection newList = new AttributeCollection();
            foreach (IAttribute attribute in this)
            {
                if (attribute.CPName.Equals(cpName, StringComparison.InvariantCultureIgnoreCase))
                {
                    newList.Add(attribute);
                }
            }
            return newList;
        }
        /// <summary>
        /// Returns null when nothing matches, so callers must check for null.
        /// </summary>
        public IAttribute FindFirst(string cpName)
        {
            foreach (IAttribute attribute in this)
            {
                if (attribute.CPName.Equals(cpName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return attribute;
                }
            }
            return null;
        }
        /// <summary>
        /// Return an attribute collection of only the attributes matching the req
        /// uested type.
        /// </summary>
        /// <param name="type">Type to look for.</param>
        /// <returns>The new attribute collection.</returns>
        public IAttributeCollection FindByType(Type type)
        {
            IAttributeCollection newList = new AttributeCollection();
            foreach (IAttribute attribute in this)
            {
                if (attribute.DataType == type)
                {
                    newList.Add(attribute);
                }
            }
            return newList;
        }
        /// <summary>
        /// The attributes whose type is any of the given types.
        /// </summary>
        public IAttributeCollection FindByTypes(Type[] types)
        {
            IAttributeCollection newList = new AttributeCollection();
            foreach (IAttribute attribute in this)
            {
                if (Array.IndexOf(types, attribute.DataType) >= 0)
                {
                    newList.Add(attribute);
                }
            }
            return newList;
        }
        /// <summary>
        /// Array of string names in the correct order.
        /// </summary>
        public string[] Names()
        {
            // The collection is already sorted by Index, so this re-sort gives the same order as
            // enumeration.
            SortedList<int, IAttribute> byIndex = new SortedList<int, IAttribute>();
            foreach (IAttribute item in this)
            {
                byIndex.Add(item.Index, item);
            }
            string[] retVal = new string[Count];
            for (int i = 0; i < byIndex.Count; i++)
            {
                retVal[i] = byIndex.Values[i].Name;
            }
            return retVal;
        }
        /// <summary>
        /// Array of CP names.
        /// </summary>
        public string[] CPNames()
        {
            List<string> cpName = new List<string>();
            // Repeated CP names are kept once, in the order first seen. Contains is case-sensitive
            // here, unlike ContainsCP.
            for (int i = 0; i < Count; i++)
            {
                if (!cpName.Contains(this[i].CPName))
                {
                    cpName.Add(this[i].CPName);
                }
            }
            return cpName.ToArray();
        }
        /// <summary>
        /// Remove the specified attribute.
        /// </summary>
        /// <param name="attributeName">The name of the attribute to remove.</param>
        public void Remove(string attributeName)
        {
            // An unknown name throws KeyNotFoundException from the indexer rather than returning
            // false.
            Remove(this[attributeName]);
        }
        /// <summary>
        /// Attribute at the specified position in the collection.
        /// </summary>
        public IAttribute this[int Index]
        {
            get
            {
                return _internalCollection.Values[Index];
            }
        }
        /// <summary>
        /// Returns an array of the attributes in the collection.
        /// </summary>
        /// <returns>An array of attributes in the correct order.</returns>
        public IAttribute[] ToArray()
        {
            List<IAttribute> list = new List<IAttribute>();
            list.AddRange(_internalCollection.Values);
            return list.ToArray();
        }

        #region ICollection<IGeoDbAttribute> Members
        /// <summary>
        /// Add an attribute. We will only ever store one instance of an attribute, although
        /// we maintain the pretense that there are two instances, the identity we create in 
        /// this routine maintains that there is really only one instance of any attribute.
        /// </summary>
        /// <param name="item"></param>
        public void Add(IAttribute item)
        {
            // Two attributes may share a name but never a column index.
            if (ContainsColumnIndex(item.Index))
            {
                throw new ArgumentException("Attribute indicies must be unique.");
            }
            _internalCollection.Add(item.Index, item);
        }
        public void Clear()
        {
            _internalCollection.Clear();
        }
        public bool Contains(IAttribute item)
        {
            return _internalCollection.Values.Contains(item);
        }
        public void CopyTo(IAttribute[] array, int arrayIndex)
        {
            _internalCollection.Values.CopyTo(array, arrayIndex);
        }
        public int Count
        {
            get { return _internalCollection.Count; }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }
        public bool Remove(IAttribute item)
        {
            int i = _internalCollection.IndexOfValue(item);
            if (i < 0)
            {
                return false;
            }
            _internalCollection.RemoveAt(i);
            return true;
        }

        #endregion

        #region IEnumerable<IGeoDbAttribute> Members
        public IEnumerator<IAttribute> GetEnumerator()
        {
            return _internalCollection.Values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _internalCollection.Values.GetEnumerator();
        }
        #endregion

        #region IAttributeCollection Members

        public bool ContainsColumnIndex(int index)
        {
            return _internalCollection.ContainsKey(index);
        }

        public IAttribute GetByColumnIndex(int index)
        {
            // Throws KeyNotFoundException when no attribute has this column index.
            return _internalCollection[index];
        }

        public int MaxIndex
        {
            // Highest column index, for example 9 for 3, 7 and 9. An empty collection throws.
            get { return _internalCollection.Keys[_internalCollection.Count-1]; }
        }

        #endregion
    }
}
