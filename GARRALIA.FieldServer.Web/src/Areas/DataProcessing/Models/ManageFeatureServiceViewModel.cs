namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using GARRALIA.FieldServer.MapViewer;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;
    
    /// <summary>
    /// Holds FeatureService Variables
    /// </summary>
    public class ManageFeatureServiceViewModel
    {
        /// <summary>
        /// Gets or sets a reference to the feature service
        /// </summary>
        public FeatureService service { get; set; }

        /// <summary>
        /// Gets or sets which form action being executed
        /// </summary>
        public string FormAction { get; set; }

        /// <summary>
        /// Gets or sets the selected workflow Guid
        /// </summary>
        [Display(Name = "Workflow")]
        public Guid? WorkflowID { get; set; }

        /// <summary>
        /// Gets or sets the list of Workflows 
        /// </summary>
        public IEnumerable<SelectListItem> workflows { get; set; }

        /// <summary>
        /// Initializes a new instance of the ManageFeatureServiceViewModel class.
        /// </summary>
        public ManageFeatureServiceViewModel()
        {
            // The parameterless constructor gives an empty service and no workflow choices.
            // WorkflowID stays null, which means no workflow is selected.
            this.service = new FeatureService();
            this.workflows = new List<SelectListItem>();
        }

        /// <summary>
        /// Initializes a new instance of the ManageFeatureServiceViewModel class.
        /// </summary>
        public ManageFeatureServiceViewModel(FeatureService s)
        {
            // The passed service is kept by reference. This constructor leaves workflows null, so
            // it must be assigned before the view lists it.
            this.service = s;
        }
    }
}
