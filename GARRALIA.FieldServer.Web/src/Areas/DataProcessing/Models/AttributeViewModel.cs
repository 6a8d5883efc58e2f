namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;

    /// <summary>
    /// Holds Feature Attribute variables
    /// </summary>
    public class AttributeViewModel
    {
        /// <summary>
        /// Initializes a new instance of the AttributeViewModel class
        /// </summary>
        public AttributeViewModel()
        {
            // The dropdown starts empty, so attributes without a domain still render. The flags
            // default to false, which means hidden and read-only until set.
            this.DomainDropDownValues = new List<SelectListItem>();
        }
      
        /// <summary>
        /// Gets or sets the attribute's field name
        /// </summary>
        public string AttributeName { get; set; }

        /// <summary>
        /// Gets or sets the attribute's field alias
        /// </summary>
        public string AttributeAlias { get; set; }

        /// <summary>
        /// Gets or sets the attribute's value
        /// </summary>
        public string AttributeValue { get; set; }

        /// <summary>
        /// Gets or sets the attribute's type/dataType
        /// </summary>
        public string AttributeType { get; set; }

        /// <summary>
        /// Gets or sets the attribute's known domain vals for the dropdowns
        /// </summary>
        public IEnumerable<SelectListItem> DomainDropDownValues { get; set; }

        /// <summary>
        /// Gets or sets the visible quality
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the editable quality
        /// </summary>
        public bool Editable { get; set; }

        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets the display order of the attributes
        /// </summary>
        public double Order { get; set; }

        /// <summary>
        /// This object is passed as-is and is null unless set.
        /// </summary>
        public object HtmlAttributes { get; set; }
    }
}
