using System;
using System.Data;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Provides sequential access to a table's data, similar to the System.Data.IDataReader.
    /// </summary>
    /// <remarks>
    /// Calling the Dispose() method of this interface will dispose of any active datareader and the database connection being used.
    /// </remarks>
    public interface IDataReader : IDisposable
    {
        /// <summary>
        /// A property to access the table that this datareader is retrieving data for.
        /// </summary>
        ITable Table { get; }
        /// <summary>
        /// A property to access the current row data.
        /// </summary>
        TransferDefRow Row { get; }
        /// <summary>
        /// Advances the DataReader to the next row.  Returns true if successful, false otherwise.
        /// </summary>
        bool Next();
        /// <summary>
        /// Resets the DataReader to its start position (before the first record).
        /// </summary>
        void Reset();
        /// <summary>
        /// Provides the number of rows this reader will attempt to retrieve.
        /// </summary>
        int NumRows { get; }
    }
}
