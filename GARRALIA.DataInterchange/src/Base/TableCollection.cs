/*
 * Holds a database's tables in a list and adds lookups by table name or by CP name, all compared
 * case-insensitively under the invariant culture. Lookups scan in list order and stop at the first
 * match. The indexer throws when nothing matches, FindFirst returns null, and Find returns a new,
 * possibly empty collection. Changes made through ITableCollectionInternal go straight to the
 * underlying list.
 */
using System;
using System.Collections.Generic;
using GARRALIA.GeoDb;
using static GARRALIA.DataInterchange.Base.Database;

namespace GARRALIA.DataInterchange.Base
{
    public class TableCollection : List<ITable>, ITableCollectionInternal, ITableCollection
    {
        public ITable this[string name]
        {
            get
            {
                foreach (ITable table in this)
                {
                    if (table.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        return table;
                }
                // When no name matches, this throws KeyNotFoundException, so callers unsure of a
                // name should test Contains first.
                throw new KeyNotFoundException();
            }
        }

        public bool Contains(string name)
        {
            foreach (ITable table in this)
            {
                if (table.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        public bool ContainsCP(string name)
        {
            foreach (ITable table in this)
            {
                if (table.CPName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        public ITableCollection Find(string cpName)
        {
            // The matching table objects are gathered into a fresh collection and this one is left
            // unchanged. They are added through the internal interface because the variable is
            // typed as ITableCollection.
            ITableCollection returnCollection = new TableCollection();
            foreach (ITable table in this)
            {
                if (table.CPName.Equals(cpName, StringComparison.InvariantCultureIgnoreCase))
                    ((ITableCollectionInternal)returnCollection).Add(table);
            }
            return returnCollection;
        }

        public ITable FindFirst(string cpName)
        {
            foreach (ITable table in this)
            {
                if (table.CPName.Equals(cpName, StringComparison.InvariantCultureIgnoreCase))
                    return table;
            }
            return null;
        }

        public string[] Names()
        {
            string[] returnList = new string[Count];
            for (int i = 0; i < Count; ++i)
                returnList[i] = this[i].Name;
            return returnList;
        }

        public string[] CPNames()
        {
            List<string> returnList = new List<string>();
            for (int i = 0; i < Count; ++i)
            {
                // List.Contains compares exactly, so "Roads" and "ROADS" both appear here even
                // though the other lookups treat them as equal.
                if (!returnList.Contains(this[i].CPName))
                    returnList.Add(this[i].CPName);
            }
            return returnList.ToArray();
        }


        public int NumTablesToTransfer
        {
            get
            {
                int i = 0;
                foreach (ITable table in this)
                {
                    // Only tables with Export set are counted, so an empty collection gives 0.
                    if (table.Export)
                        ++i;
                }
                return i;
            }
        }


        #region ITableCollectionInternal Members

        void ITableCollectionInternal.Add(ITable table)
        {
            Add(table);
        }

        void ITableCollectionInternal.Remove(string tableName)
        {
            // This goes through the name indexer, so an unknown name throws KeyNotFoundException
            // and only the first matching table is removed.
            Remove(this[tableName]);
        }

        void ITableCollectionInternal.Clear()
        {
            Clear();
        }

        #endregion
    }
}
