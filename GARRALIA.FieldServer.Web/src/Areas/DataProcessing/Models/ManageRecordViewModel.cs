namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.SOAP;
    
    /// <summary>
    /// Holds Feature Attribute variables
    /// </summary>
    public class ManageRecordViewModel
    {
        /// <summary>
        /// Initializes a new instance of the ManageRecordViewModel class
        /// </summary>
        public ManageRecordViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ManageRecordViewModel class, given the specified parameters.
        /// </summary>
        /// <param name="staticKey">Feature service static key</param>
        /// <param name="oid">Feature service's feature object id (index) </param>
        public ManageRecordViewModel(string staticKey, string oid)
        {
            // Only this constructor creates FeatureAttributes. The parameterless one leaves it
            // null.
            this.StaticKey = staticKey;
            this.ObjectId = oid;
            this.FeatureAttributes = new List<AttributeViewModel>();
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
        /// Gets or sets static key of related feature service, if org feature is related to another feature
        /// </summary>
        public string RelatedStaticKey { get; set; }

        /// <summary>
        /// Gets or sets OID of related feature, if org feature is related to another feature
        /// </summary>
        public string RelatedObjectId { get; set; }

        /// <summary>
        /// Gets or sets a reference to a list of the feature's attributes
        /// </summary>
        public List<AttributeViewModel> FeatureAttributes { set; get; }

        /// <summary>
        /// Gets or sets permission level user has on the feature
        /// </summary>
        public string PermissionLevel { get; set; }

        /// <summary>
        /// This and TableInfo come from the ESRI SOAP types, and both stay null unless set.
        /// </summary>
        public MapTableSubtypeInfo MapTableSubtypeInfo { get; set; }

        public DataObjectTable TableInfo { get; set; }

        /// <summary>
        /// This is the text shown for a null choice in dropdowns. It is not given a default here.
        /// </summary>
        public string NullDropdownText { get; set; }

        /// <summary>
        /// A non-null value carries an error message for the view.
        /// </summary>
        public string Error { get; set; }
    }
}
