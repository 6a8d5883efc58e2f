/*
 * Groups TableTransferLists, one per table, in a SortedList keyed by ITable, so table
 * implementations must be comparable. Adding a list for a table that is already present merges its
 * keys into the stored list instead of keeping a second list, provided both use the same key
 * attribute. Lookup by table returns null when the table is absent; indexing and enumeration
 * follow the table sort order; TotalNumRecords adds up the key counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARRALIA.GeoDb;
using GARRALIA.Project;

namespace GARRALIA.DataInterchange.Base
{
    public class TransferSet : IEnumerable<TableTransferList>
    {
        SortedList<ITable, TableTransferList> _tableList = new SortedList<ITable, TableTransferList>();

        public TransferSet()
        {

        }

        /// <summary>
        /// Returns null rather than throwing for a table that is not in the set.
        /// </summary>
        public TableTransferList this[ITable table]
        {
            get
            {
                if (_tableList.ContainsKey(table))
                {
                    return _tableList[table];
                }
                return null;
            }
        }

        /// <summary>
        /// Position in sorted table order; an index out of range throws.
        /// </summary>
        public TableTransferList this[int index]
        {
            get
            {
                return _tableList.Values[index];
            }
        }

        public void Add(TableTransferList param)
        {
            if (param == null)
            {
                return;
            }
            // A second list for the same table must use the same key attribute instance, otherwise
            // Add throws.
            if (_tableList.ContainsKey(param.Table) && _tableList[param.Table].KeyAttribute != param.KeyAttribute)
            {
                throw new InvalidOperationException("TransferSet: Cannot add param list, table is already in list with different key attribute.");
            }

            if (_tableList.ContainsKey(param.Table))
            {
                // Merge: duplicates are dropped, so existing keys {1,2} plus {2,3} give {1,2,3}.
                _tableList[param.Table].AddKeyValueRange(param.KeysToTransfer);
            }
            else
            {
                // Stores the caller's own instance, so later merges for this table change that
                // object.
                _tableList.Add(param.Table, param);
            }
        }

        /// <summary>
        /// A null array is ignored, and null entries are skipped by Add.
        /// </summary>
        public void AddRange(TableTransferList[] paramList)
        {
            if (paramList == null)
            {
                return;
            }
            foreach (TableTransferList abs in paramList)
            {
                this.Add(abs);
            }

        }

        public bool Contains(ITable table)
        {
            return _tableList.ContainsKey(table);
        }

        /// <summary>
        /// Returns a new array; the set itself is not exposed through it.
        /// </summary>
        public TableTransferList[] TableTransferLists
        {
            get
            {
                List<TableTransferList> retList = new List<TableTransferList>();
                retList.AddRange(_tableList.Values);
                return retList.ToArray();
            }
        }

        /// <summary>
        /// Adds up the key counts; for example, tables with 2, 0 and 5 keys give 7.
        /// </summary>
        public int TotalNumRecords
        {
            get
            {
                int ret = 0;
                foreach (TableTransferList ttl in _tableList.Values)
                {
                    ret += ttl.Count;
                }
                return ret;
            }
        }

        #region IEnumerable<TableTransferList> Members

        public IEnumerator<TableTransferList> GetEnumerator()
        {
            return _tableList.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _tableList.Values.GetEnumerator();
        }

        #endregion
    }
}
