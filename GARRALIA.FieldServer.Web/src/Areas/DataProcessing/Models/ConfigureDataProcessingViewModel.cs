namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using GARRALIA.FieldServer.MapViewer;
    using GARRALIA.FieldServer.StateMachine;
    using System.Collections.Generic;
    
    /// <summary>
    /// Holds Configuration Variables
    /// </summary>
    public class ConfigureDataProcessingViewModel
    {
        /// <summary>
        /// Gets or sets list of stateMachine states
        /// </summary>
        public ICollection<State> States { get; set; }

        /// <summary>
        /// Gets or sets list of site feature services
        /// </summary>
        public ICollection<FeatureService> FeatureServices { get; set; }

        /// <summary>
        /// Gets or sets list of workflows
        /// </summary>
        public ICollection<Workflow> WorkFlows { get; set; }

        /// <summary>
        /// Gets or sets list of static keys with their workflow guids
        /// </summary>
        public Dictionary<string, string> staticKeysWithWorkflows { get; set; }

        /// <summary>
        /// Init's a new ConfigureDataProcessingViewModel
        /// </summary>
        public ConfigureDataProcessingViewModel()
        {
            // All collections start empty so that views can enumerate them without null checks.
            // The dictionary maps each static key to the string form of a workflow guid.
            this.States = new HashSet<State>();
            this.FeatureServices = new HashSet<FeatureService>();
            this.WorkFlows = new HashSet<Workflow>();
            this.staticKeysWithWorkflows = new Dictionary<string, string>();
        }
    }
}
