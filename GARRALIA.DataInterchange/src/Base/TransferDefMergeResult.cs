/*
 * Collects merge results for a project and copies failed records into a StaticTransferDef that can
 * be read back as XML. The named constructor creates that error data and starts the log. The
 * parameterless constructor leaves it null, so failures are not copied and ErrorDataXml returns
 * null. AddFailedRecord adds a row to an error table holding the record's shared attribute values
 * plus the failure message.
 */
using System.IO;
using GARRALIA.GeoDb;
using GARRALIA.Project;

namespace GARRALIA.DataInterchange.Base
{
    public class TransferDefMergeResult : MergeResult
    {
        StaticTransferDef _errorData;

        public TransferDefMergeResult(string projectName, System.Guid projectId)
            : this()
        {
            ProjectId = projectId;
            Log += string.Format("Merging Project '{0}'\r\n", projectName);
            _errorData = new StaticTransferDef(projectName);
        }

        public TransferDefMergeResult()
        { }

        /// <summary>
        /// Only failures whose row is a TransferDefRow are copied into the error data, when there is
        /// error data. Every result still goes to the base class.
        /// </summary>
        public override void AddRecordMergeResult(RecordMergeResult item)
        {
            if (_errorData != null && item.MergeType == RecordMergeType.Error && item.TransferDefRow is TransferDefRow)
            {
                AddFailedRecord((TransferDefRow)item.TransferDefRow, item.Message);
            }

            base.AddRecordMergeResult(item);
        }

        /// <summary>
        /// Serializes the error data again on every read.
        /// </summary>
        public override string ErrorDataXml
        {
            get
            {
                if (_errorData == null)
                {
                    return null;
                }

                XMLWriter writer = new XMLWriter(_errorData);

                TextWriter tw = new Utf8StringWriter();

                writer.Write(
                    null, 
                    tw, 
                    null, 
                    null, 
                    TransferDefExportType.Standard, 
                    true);

                tw.Flush();

                return tw.ToString();
            }
        }

        public StaticTransferDef ErrorData
        {
            get { return _errorData; }
        }

        public void AddToLog(string message)
        {
            Log = Log + message + "\r\n";
        }

        /// <summary>
        /// The line break is appended to the format before formatting, so any braces in the format
        /// must be valid placeholders.
        /// </summary>
        public void AddToLog(string format, params object[] values)
        {
            Log += string.Format(format + "\r\n", values);
        }

        protected void AddFailedRecord(TransferDefRow record, string failureMessage)
        {
            if (record.Count == 0)
            {
                return;
            }

            ITable table = null;
            int j = 0;

            // Uses the first attribute that has a Table. With three attributes where only the
            // second has one, the loop stops with j at 2; if none has a table, nothing is
            // recorded.
            do
            {
                table = record[j++].Table;
            } while (table == null && j < record.Count);

            if (table == null)
            {
                return;
            }

            // The error database is created on first use under the source database's name.
            if (!_errorData.Databases.Contains(table.Database.Name))
            {
                _errorData.AddDatabase(table.Database.Name);
                _errorData.Databases[table.Database.Name].CPName = table.Database.CPName;
            }
            StaticDatabase db = (StaticDatabase)_errorData.Databases[table.Database.Name];

            Database.StaticTable errorTable = db.FindOrCloneErrorTable(table);

            TransferDefRow row = new TransferDefRow();

            foreach (IAttribute attr in record)
            {
                if (errorTable.Attributes.Contains(attr.Name))
                {
                    object value = record.GetNativeValue(attr);

                    if (value != null && value is byte[])
                    {
                        value = null; // Blobs aren't supported right now
                    }

                    row.AddNativeValue(errorTable.Attributes[attr.Name], value);
                }

            }

            // Every error row carries the message in $_MERGE_ERROR, an attribute the error table
            // must have because it is read through the indexer.
            row.AddNativeValue(errorTable.Attributes["$_MERGE_ERROR"], failureMessage);
            
            if (record.Feature != null)
            {
                row.Feature = new Feature(record.Feature);
            }

            // This will really help find the error records later
            row._recordID = record._recordID;

           errorTable.AddRow(row);
        }
    }
}
