/*
 * Collection contract for a table's attributes. Lookups work by display name, by CP name, by data
 * type or by column index. Find and FindByType return a new sub-collection, while FindFirst and
 * the indexers return a single attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    public interface IAttributeCollection : ICollection<IAttribute>, IEnumerable<IAttribute>
    {
        void Remove(string Name);
        IAttribute this[string Name] { get; }
        /// <summary>
        /// Positional access into the collection; GetByColumnIndex looks up by the attribute's
        /// column index, which can differ from this position.
        /// </summary>
        IAttribute this[int Index] { get; }
        bool Contains(string AttributeName);
        bool ContainsCP(string CPAttributeName);
        IAttributeCollection Find(string CPName);
        IAttribute FindFirst(string cpName);
        string[] Names();
        string[] CPNames();
        IAttribute[] ToArray();
        IAttributeCollection FindByType(Type type);
        IAttributeCollection FindByTypes(Type[] types);
        bool ContainsColumnIndex(int index);
        /// <summary>
        /// Highest column index in the collection, useful as a bound before calling
        /// GetByColumnIndex.
        /// </summary>
        int MaxIndex { get; }
        IAttribute GetByColumnIndex(int index);
    }
}
