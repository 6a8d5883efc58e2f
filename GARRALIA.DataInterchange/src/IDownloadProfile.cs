/*
 * A named download profile tied to a transfer definition. QueryList maps each database to its
 * tables' query text builders. AddDatabaseToProfile returns the table map for the database it
 * adds.
 */
using System.Collections.Generic;
using System.Text;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    public interface IDownloadProfile
    {
        string ProfileName { get; set; }

        TransferDef TransferDef { get; }

        Dictionary<Database, Dictionary<ITable, StringBuilder>> QueryList { get; }

        Dictionary<ITable, StringBuilder> AddDatabaseToProfile(Database database);
    }
}
