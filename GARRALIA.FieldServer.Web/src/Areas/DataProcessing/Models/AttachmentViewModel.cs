namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    /// <summary>
    /// Holds attachment variables
    /// </summary>
    public class AttachmentViewModel
    {
        /// <summary>
        /// Gets or sets absolute url of the file
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// Gets or sets the upload description
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Gets or sets the name of the upload
        /// </summary>
        public string filename { get; set; }

        /// <summary>
        /// Gets or sets the file's extension
        /// </summary>          
        public string extension { get; set; }

        /// <summary>
        /// Gets or sets the feature's object id, also called feature index, not to be confused with the attachment's objectid which is different.  attachmentObjID= features.fileids.fileid
        /// </summary>
        public string oid { get; set; }
    }
}
