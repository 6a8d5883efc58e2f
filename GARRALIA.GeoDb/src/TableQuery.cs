/*
 * Wraps a CDBTableQuery pointer. It reports whether the query is valid or out of date, how many
 * results it holds, and for each result a table entry number and a distance. EntryNum maps a
 * result number to an entry number, and ResultNum maps an entry number back to a result number.
 * Dispose releases the pointer through _ReleaseAPIObject only once.
 */
namespace GARRALIA.GeoDb
{
    using System;
    using System.Runtime.InteropServices;

    public partial class TableQuery : IDisposable
    {
        unsafe internal CDBTableQuery* _query;

        unsafe public bool Valid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _Valid(_query);
            }
        }

        unsafe public bool OutOfDate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _OutOfDate(_query);
            }
        }

        unsafe public int NumResults
        {
            get
            {
                return _NumResults(_query);
            }
        }

        internal DbTable _table;
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ValidResult(int result)
        {
            // Each accessor passes the query pointer as it is, without a null test, so calling one
            // after Dispose hands null to the underlying call.
            return _ValidResult(_query, result);
        }

        unsafe public int EntryNum(int result)
        {
            return _EntryNum(_query, result);
        }

        unsafe public int ResultNum(int entry)
        {
            return _ResultNum(_query, entry);
        }

        unsafe public double Distance(int lQueryIndex)
        {
            return _Distance(_query, lQueryIndex);
        }

        unsafe protected virtual void Dispose(bool disposing)
        {
            // Because the pointer is cleared after _ReleaseAPIObject, a repeated Dispose skips the
            // release.
            if (_query != null)
            {
                _ReleaseAPIObject(_query);
                _query = null;
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize(this);
        }
    }
}
