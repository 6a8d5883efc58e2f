namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using GARRALIA.FieldServer.StateMachine;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;
    using System;
    
    /// <summary>
    /// Holds ManageFeature variables
    /// </summary>
    public class ManageFeatureStateViewModel
    {
        /// <summary>
        /// None of these properties is initialised, so FeatureState and AllowedTransitions are null
        /// until assigned.
        /// </summary>
        public FeatureState FeatureState { get; set; }

        /// <summary>
        /// Gets or sets the list of allowed state transitions
        /// </summary>
        public IEnumerable<SelectListItem> AllowedTransitions { get; set; }

        /// <summary>
        /// Gets or sets the allowed transitions state
        /// </summary>
        [Display(Name = "Action")]
        public string ChangeState { get; set; }

        public string ChangeStateInfo { get; set; }

        /// <summary>
        /// Defaults to false, so a state change covers only this feature unless it is set.
        /// </summary>
        public bool IncludeBundledFeatures { get; set; }
    }
}
