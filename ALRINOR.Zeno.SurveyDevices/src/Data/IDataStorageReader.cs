/*
 * Declares two record scans, one filtered by a type argument and one unfiltered, each returning a
 * success flag.
 */
using System;

namespace ALRINOR.Zeno.Data
{
    internal interface IDataStorageReader<T, R>
    {
        bool FindFirst(T Type, out R DataRecord);

        bool FindNext(out R DataRecord);

        bool ReadFirst(out R DataRecord);

        bool ReadNext(out R DataRecord);
    }
}
