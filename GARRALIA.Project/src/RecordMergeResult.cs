/*
 * Describes what happened when a single record was merged: which database, table and primary key
 * it concerns, the merge type, a message and a search string. The chained constructors fill in
 * Unknown and a null message when these are left out. Save and Load write and read these values as
 * attributes of a Record element. ToString gives the one-line summary that MergeResult appends to
 * its log.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Xml;

namespace GARRALIA.Project
{
    /// <summary>
    /// Holds information about any merge action taken to result of a single record merge attempt
    /// within a larger chunk merge operation
    /// </summary>
    [DataContract] 
    public class RecordMergeResult
    {
        /// <summary>
        /// MergeResult.Load matches child elements against this name when it rebuilds its record
        /// list.
        /// </summary>
        public const string XML_ELEMENT_NAME = "Record";

        #region Constructors
        public RecordMergeResult()
        {
        }

        /// <summary>
        /// Sets the merge type to Unknown, which MergeResult.NumRecordsMerged does not count as
        /// merged.
        /// </summary>
        public RecordMergeResult(string database, string table, string primaryKeyAttribute, string primaryKeyValue, object transferDefRow)
            : this(database, table, primaryKeyAttribute, primaryKeyValue, transferDefRow, RecordMergeType.Unknown)
        {
        }

        public RecordMergeResult(string database, string table, string primaryKeyAttribute, string primaryKeyValue, object transferDefRow, RecordMergeType mergeType)
            : this(database, table, primaryKeyAttribute, primaryKeyValue, transferDefRow, mergeType, null)
        {
        }

        public RecordMergeResult(string database, string table, string primaryKeyAttribute, string primaryKeyValue, object transferDefRow, RecordMergeType mergeType, string message)
        {
            this.Database = database;
            this.Table = table;
            this.PrimaryKeyAttribute = primaryKeyAttribute;
            this.PrimaryKeyValue = primaryKeyValue;
            this.TransferDefRow = transferDefRow;

            this.MergeType = mergeType;
            this.Message = message;
        }
        #endregion

        #region Properties
        [DataMember]
        public string Database { get; set; }

        [DataMember]
        public string Table { get; set; }

        [DataMember]
        public string PrimaryKeyAttribute { get; set; }

        [DataMember]
        public string PrimaryKeyValue { get; set; }

        /// <summary>
        /// A plain field with no DataMember, and Save leaves it out. It is therefore not kept by
        /// data contract serialization, XML persistence or MergeResult.CopyTo.
        /// </summary>
        public object TransferDefRow;

        [DataMember]
        public RecordMergeType MergeType { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string SearchString { get; set; }
        #endregion
        
        #region Persistence          
        
        /// <summary>
        /// Every property except TransferDefRow is written as an attribute of one Record element.
        /// The element has no children.
        /// </summary>
        public virtual XmlElement Save(XmlDocument document)
        {
            var node = document.CreateElement(XML_ELEMENT_NAME);
            node.SetAttribute("Database", Database);
            node.SetAttribute("Table", Table);
            node.SetAttribute("PrimaryKeyAttribute", PrimaryKeyAttribute);
            node.SetAttribute("PrimaryKeyValue", PrimaryKeyValue);
            node.SetAttribute("MergeType", MergeType.ToString());
            node.SetAttribute("Message", Message);
            node.SetAttribute("SearchString", SearchString);

            return node;
        }

        public virtual void Load(XmlElement savedData)
        {
            foreach (XmlAttribute attr in savedData.Attributes)
            {
                switch (attr.Name)
                {
                    case "Database":
                        Database = attr.Value;
                        break;

                    case "Table":
                        Table = attr.Value;
                        break;

                    case "PrimaryKeyAttribute":
                        PrimaryKeyAttribute = attr.Value;
                        break;

                    case "PrimaryKeyValue":
                        PrimaryKeyValue = attr.Value;
                        break;

                    case "MergeType":
                        // Enum.Parse throws on a name it does not know. There is no fallback here,
                        // so one bad record makes the whole MergeResult.Load fail.
                        MergeType = (RecordMergeType)Enum.Parse(typeof(RecordMergeType), attr.Value);
                        break;

                    case "Message":
                        Message = attr.Value;
                        break;

                    case "SearchString":
                        SearchString = attr.Value;
                        break;
                }
            }
        }
        #endregion

        #region ToString override
        public override string ToString()
        {
            // An Error type gives "Error - " plus the message. Any other type gives "Success - "
            // plus the message, or just "Success" when the message is null or empty. For example,
            // Error with "Key missing" gives a Result of Error - Key missing.
            string statusMessage = this.MergeType == RecordMergeType.Error ? "Error - " + Message :
                (!String.IsNullOrEmpty(Message) ? "Success - " + Message : "Success");
            return String.Format("Database: {0}, Table: {1}, Action: {2}, Search Query: '{3}', Result: {4}" , this.Database, this.Table, this.MergeType.ToString(), this.SearchString, statusMessage);
        }
        #endregion
    }
}
