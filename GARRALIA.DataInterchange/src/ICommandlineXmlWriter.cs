/*
 * Writes a transfer to an XML output file and reports progress through two events. filterValues
 * has the same string-to-string shape as the placeholder map taken by
 * ITableProperties.GenerateWhereString.
 */
using System.Collections;
using System.Collections.Generic;
using MSSql = System.Data.SqlClient;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    public interface ICommandlineXmlWriter
    {
        void Write(TransferSet preSelectedKeys, IDictionary<string, string> filterValues, TransferDefExportType exportType, string outputFileName, bool forceDiscrete);
        event GARRALIA.Util.OperationStatusUpdatedHandler WriteStatusUpdated;
        event GARRALIA.Util.OperationFinishedHandler WriteFinished;
    }
}
