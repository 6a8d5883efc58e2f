namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds ManageAttachments Variables
    /// </summary>
    public class ManageAttachmentsViewModel
    {

        /// <summary>
        /// Initializes a new instance of the ManageAttachmentsViewModel class
        /// </summary>
        public ManageAttachmentsViewModel()
        {
            // This constructor only creates the empty list. StaticKey and ObjectId stay null, and
            // HideAttachments is false by default.
            Attachments = new List<AttachmentViewModel>();
        }

        /// <summary>
        /// Initializes a new instance of the ManageAttachmentsViewModel class, given the specified parameters.
        /// </summary>
        /// <param name="staticKey">Feature service static key</param>
        /// <param name="oid">Feature service's feature object id (index) </param>
        public ManageAttachmentsViewModel(string staticKey, string oid)
        {
            // The oid argument is stored as ObjectId, which is the feature's id and not an
            // attachment id.
            this.StaticKey = staticKey;
            this.ObjectId = oid;
            Attachments = new List<AttachmentViewModel>();
            HideAttachments = false;
        }

        /// <summary>
        /// Gets or sets static key of feature service
        /// </summary>
        public string StaticKey { get; set; }

        /// <summary>
        /// Gets or sets OID of feature
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// Gets or sets hide attachments
        /// </summary>
        public bool HideAttachments { get; set; }

        /// <summary>
        /// Gets or sets the list of feature attachments
        /// </summary>
        public List<AttachmentViewModel> Attachments { get; set; }


        /// <summary>
        /// This is not set by either constructor, so it stays Guid.Empty until assigned.
        /// </summary>
        public Guid RelatedCPGuid { get; set; }
    }
}
