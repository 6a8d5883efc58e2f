/*
 * Pairs a table transfer list with a DBase object as two public fields.
 */
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    public class ExportTableArgs
    {
        public TableTransferList TransferList;
        public DBase Database;
        public ExportTableArgs(TableTransferList ttl, DBase dbase)
        {
            TransferList = ttl;
            Database = dbase;
        }
    }
}
