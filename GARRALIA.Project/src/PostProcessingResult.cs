/*
 * Records the outcome of a post-processing run: a success flag, message, log, five vertex
 * counters, a status, and an optional nested MergeResult. The static factories build failed or
 * cancelled results with every counter at zero. Save and Load turn the object into an XML element
 * and back; the merge result is written and read as a child element through its own Save and Load.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;

namespace GARRALIA.Project
{
    /// <summary>
    /// Contains the results of a post-processing operation
    /// </summary>
    [DataContract]        
    public class PostProcessingResult
    {        
        public const string XML_ELEMENT_NAME = "PostProcessingResult";

        #region Properties

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Log { get; set; }

        /// <summary>
        /// The counters are unsigned, so Load rejects negative text when it converts them with
        /// Convert.ToUInt32.
        /// </summary>
        [DataMember]
        public uint NumVertexNotNeeded { get; set; }
        
        [DataMember]
        public uint NumVertexNotProcessed { get; set; }
       
        [DataMember]
        public uint NumVertexOutOfTolerance { get; set; }

        [DataMember]
        public uint NumVertexProcessed { get; set; }

        [DataMember]
        public uint NumVertexDeleted { get; set; }

        /// <summary>
        /// May be null. Save writes it only when it is set, and Load creates it only when a
        /// MergeResult element is present.
        /// </summary>
        [DisplayName("Merge Result")]
        [DataMember]
        public MergeResult MergeResult { get; set; }

        [DataMember]
        [DisplayName("Post-Processing Status")]
        public PostProcessingStatus PostProcessingStatus { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Standard Constructor
        /// </summary>
        public PostProcessingResult(bool success, uint numVertexNotNeeded, uint numVertexNotProcessed, uint numVertexOutOfTolerance, uint numVertexProcessed, uint numVertexDeleted, string message, string log, PostProcessingStatus status)
        {                                                    
            this.Success = success;
            this.NumVertexNotNeeded = numVertexNotNeeded;
            this.NumVertexNotProcessed = numVertexNotProcessed;
            this.NumVertexOutOfTolerance = numVertexOutOfTolerance;
            this.NumVertexProcessed = numVertexProcessed;
            this.NumVertexDeleted = numVertexDeleted;
            this.Message = message;
            this.Log = log;
            this.PostProcessingStatus = status;
        }

        /// <summary>
        /// Public parameterless constructor for serialization
        /// </summary>
        public PostProcessingResult()
        {
            // Objects built this way start as Unprocessed, not as the enum's default value.
            this.PostProcessingStatus = PostProcessingStatus.Unprocessed;
        }

        #endregion

        #region Generate Some Basic Results
        /// <summary>
        /// Returns a cancel result object with the cancel message citing by the post-processing engine.
        /// Any post-processing results that have been logged are saved in the post-processing result object.
        /// </summary>
        public static PostProcessingResult CancelResult(string cancelMessage)
        {
            return PostProcessingResult.CancelResult(cancelMessage, null);
        }

        /// <summary>
        /// Returns a cancel result object with the cancel message cited by the post-processing engine.
        /// Any post-processing results that have been logged are saved in the post-processing result object.
        /// </summary>
        public static PostProcessingResult CancelResult(string cancelMessage, string log)
        {
            // A cancelled result has Success false, all counters zero and status Unprocessed. The
            // log passed in, which may be null, is kept.
            return new PostProcessingResult(false, 0, 0, 0, 0, 0, cancelMessage, log, PostProcessingStatus.Unprocessed);
        }

        /// <summary>
        /// Returns an error result object with the error message cited by the post-processing engine. 
        /// Any post-processing results that have been logged are saved in the post-processing result object.
        /// </summary>
        public static PostProcessingResult ErrorResult(string errorMessage, string log, PostProcessingStatus status)
        {
            // Unlike CancelResult, the caller picks the status, so an error can be reported at
            // whatever stage it happened.
            return new PostProcessingResult(false, 0, 0, 0, 0, 0, errorMessage, log, status);
        }
        #endregion

        #region ToString()

        public override string ToString()
        {
            // Returns Message as it is, so the result is null when no message was set.
            return Message;
        }
        #endregion

        #region IPersisable Members dealing with all 
        
        public virtual XmlElement Save(XmlDocument document)
        {
            var node = document.CreateElement(XML_ELEMENT_NAME);
            // bool.ToString writes True or False, which Convert.ToBoolean in Load reads back.
            node.SetAttribute("Success", Success.ToString());
            node.SetAttribute("Message", Message);
            
            node.SetAttribute("NumVertexNotNeeded", NumVertexNotNeeded.ToString());
            node.SetAttribute("NumVertexNotProcessed", NumVertexNotProcessed.ToString());
            node.SetAttribute("NumVertexOutOfTolerance", NumVertexOutOfTolerance.ToString());
            node.SetAttribute("NumVertexProcessed", NumVertexProcessed.ToString());
            node.SetAttribute("NumVertexDeleted", NumVertexDeleted.ToString());
            // The status is written by enum name, and Load parses it back by that name.
            node.SetAttribute("PostProcessingStatus", PostProcessingStatus.ToString());

            var logElement = document.CreateElement("Log");
            logElement.InnerText = Log;
            node.AppendChild(logElement);

            // Calls the nested result's own Save, which produces an element named MergeResult that
            // Load below recognises.
            if (MergeResult != null)
            {
                node.AppendChild(MergeResult.Save(document));
            }

            return node;
        }

        public virtual void Load(XmlElement savedData)
        {
            // Attributes are matched by name. A missing attribute leaves that property unchanged,
            // and unknown names are ignored.
            foreach (XmlAttribute attr in savedData.Attributes)
            {
                switch (attr.Name)
                {
                    case "Success":
                        Success = Convert.ToBoolean(attr.Value);
                        break;
                    case "Message":
                        Message = attr.Value;
                        break;
                    case "NumVertexNotNeeded":
                        // Convert.ToUInt32 throws on text that is not a number or is out of range,
                        // and the exception leaves Load.
                        NumVertexNotNeeded = Convert.ToUInt32(attr.Value);
                        break;
                    case "NumVertexNotProcessed":
                        NumVertexNotProcessed = Convert.ToUInt32(attr.Value);
                        break;
                    case "NumVertexOutOfTolerance":
                        NumVertexOutOfTolerance = Convert.ToUInt32(attr.Value);
                        break;
                    case "NumVertexProcessed":
                        NumVertexProcessed = Convert.ToUInt32(attr.Value);
                        break;
                    case "NumVertexDeleted":
                        NumVertexDeleted = Convert.ToUInt32(attr.Value);
                        break;
                    case "PostProcessingStatus":
                        var status = attr.Value;
                        // Enum.Parse matches names case-sensitively by default. A name it cannot
                        // parse gives Unknown instead of an exception, so older or mistyped files
                        // still load.
                        try
                        {
                            this.PostProcessingStatus = (PostProcessingStatus)Enum.Parse(typeof(PostProcessingStatus), status);
                        }
                        catch
                        {
                            this.PostProcessingStatus = PostProcessingStatus.Unknown;
                        }
                        break;
                }
            }

            foreach (XmlNode node in savedData.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Log":
                        Log = node.InnerText;
                        break;
                    case "MergeResult":
                        // Only an element can be passed to MergeResult.Load. Any other node with
                        // this name is skipped.
                        if (node is System.Xml.XmlElement)
                        {
                            MergeResult = new MergeResult();
                            MergeResult.Load((System.Xml.XmlElement)node);
                        }
                        break;
                }
            }
        }

        #endregion
    }
}
