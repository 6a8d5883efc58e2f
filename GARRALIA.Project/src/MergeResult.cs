/*
 * Gathers the outcome of merging one chunk as a list of per-record results, plus a log, a message,
 * error data and a project id. Success and both counts are not stored; they are worked out from
 * the record list each time they are read. Save writes the object to an XML element and Load reads
 * it back. CopyTo chains the two, so only what Save writes reaches the target.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml;

namespace GARRALIA.Project
{
    /// <summary>
    /// Encapsulates the results of merging a chunk
    /// </summary>
    [Serializable]
    [DataContract]
    public class MergeResult
    {
        public const string XML_ELEMENT_NAME = "MergeResult";

        #region Properties

        [DataMember]
        public List<RecordMergeResult> RowMergeResults { get; set; }

        #endregion

        #region Constructor
        public MergeResult()
            : base()
        {
            // Starts with an empty list, so NumRecords and NumRecordsMerged are zero until results
            // are added.
            RowMergeResults = new List<RecordMergeResult>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Appends the result and also adds its ToString text to Log, so Log grows in the same
        /// order that records are added.
        /// </summary>
        public virtual void AddRecordMergeResult(RecordMergeResult result)
        {
            RowMergeResults.Add(result);
            Log += result.ToString();
        }
        #endregion

        #region UI Bindings

        public virtual bool Success
        {
            get
            {
                // An empty chunk counts as success, and so does a chunk with at least one merged
                // record. For example, 0 records gives true, 3 records all Error gives false, and
                // 3 records with one of them neither Error nor Unknown gives true.
                return NumRecords == 0 || NumRecordsMerged > 0;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        [DataMember]
        public virtual string ErrorDataXml { get; set; }

        [DisplayName("# of Records")]
        public virtual int NumRecords
        {
            get
            {
                // Counts every record in the list, whatever its merge type.
                return RowMergeResults.Count;
            }

            set
            {
                throw new InvalidOperationException();
            }
        }

        [DisplayName("# of Records Merged")]
        public virtual int NumRecordsMerged
        {
            get
            {
                var count = 0;
                foreach (var r in RowMergeResults)
                {
                    // A record counts as merged unless its type is Error or Unknown.
                    if (r.MergeType != RecordMergeType.Error &&
                        r.MergeType != RecordMergeType.Unknown)
                    {
                        count++;
                    }
                }

                return count;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        [DataMember]
        public virtual string Log { get; set; }

        [DataMember]
        public virtual string Message { get; set; }

        [DataMember]
        public virtual Guid ProjectId { get; set; }
		#endregion

        #region IPersistable
        
        public virtual XmlElement Save(XmlDocument document)
        {
            var node = document.CreateElement(XML_ELEMENT_NAME);
            // Success and the two counts are written as derived values. Load skips them, because
            // they are rebuilt from the record elements.
            node.SetAttribute("Success", Success.ToString());
            node.SetAttribute("NumRecords", NumRecords.ToString());
            node.SetAttribute("NumRecordsMerged", NumRecordsMerged.ToString());
            node.SetAttribute("Message", Message);
            node.SetAttribute("ProjectId", ProjectId.ToString());
            
            var logElement = document.CreateElement("Log");
            logElement.InnerText = Log;
            node.AppendChild(logElement);

            var ed = document.CreateElement("ErrorDataXml");
            ed.InnerText = ErrorDataXml;
            node.AppendChild(ed);           

            // Record results go inside a RecordMergeResults wrapper element, one child element per
            // record.
            if (RowMergeResults != null)
            {
                var records = document.CreateElement("RecordMergeResults");
                node.AppendChild(records);

                foreach (var rowMergeResult in RowMergeResults)
                {
                    records.AppendChild(rowMergeResult.Save(document));
                }
            }

            return node;
        }

        public virtual void Load(XmlElement savedData)
        {
            foreach (XmlAttribute attr in savedData.Attributes)
            {
                switch (attr.Name)
                {
                    case "Success":
                        break;

                    case "NumRecords":
                        break;

                    case "NumRecordsMerged":
                        break;

                    case "Message":
                        Message = attr.Value;
                        break;

                    case "ProjectId":
                        // new Guid throws if the attribute text is not a valid GUID.
                        ProjectId = new Guid(attr.Value);;
                        break;
                }
            }

            // Child elements are matched by name. Unknown names are ignored, and a missing element
            // leaves that property as it was.
            foreach (XmlNode node in savedData.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Log":
                        Log = node.InnerText;
                        break;

                    case "ErrorDataXml":
                        ErrorDataXml = node.InnerText;
                        break;

                    case "RecordMergeResults":
                        // clear any existing merge results, since we will load
                        // any previously known merge results upon any Load() call
                        RowMergeResults.Clear();

                        foreach (XmlElement xmlRecordResult in node.ChildNodes)
                        {
                            switch (xmlRecordResult.Name)
                            {
                                // Only child elements named Record are turned into results. The
                                // rest are skipped.
                                case RecordMergeResult.XML_ELEMENT_NAME:
                                    var record = new RecordMergeResult();
                                    record.Load(xmlRecordResult);
                                    AddRecordMergeResult(record);
                                    break;
                            }
                        }
                        break;
                }    
            }
        }

        /// <summary>
        /// Copies by saving into a scratch XmlDocument and loading the element into the target. Any
        /// field that Save does not write, such as a record's TransferDefRow, is not carried over.
        /// </summary>
        public void CopyTo(MergeResult target)
        {
            var tempDoc = new XmlDocument();
            target.Load(this.Save(tempDoc));
        }
        
        #endregion
    }
}
