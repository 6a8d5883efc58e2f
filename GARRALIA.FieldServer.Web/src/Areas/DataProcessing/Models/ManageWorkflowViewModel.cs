#region

using System.Collections.Generic;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Util;

#endregion

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    /// <summary>
    /// Groups a workflow's transition specs by kind so the manage page can render each kind in its
    /// own section.
    /// </summary>
    public class ManageWorkflowViewModel
    {
        public Workflow Workflow { get; set; }
        
        public List<AttributeCriteriaTransitionSpec> AttributeCriteriaTransitionSpecs { get; set; }
        public List<PostProcessingStatusAutomaticTransitionSpec> PostProcessingTransitionSpecs { get; set; }
        public List<ManualTransitionSpec> ManualTransitionSpecs { get; set; }
        public List<NCSPodsLoaderTransitionSpec> PODSLoadTransitions { get; set; }
        public List<EmailAutomaticTransitionSpec> EmailSpecs { get; set; }
        public List<GeoProcessingTransitionSpec> GeoProcessingSpecs { get; set; }
        public List<CSharpCustomTransitionSpec> CSharpSpecs { get; set; }
        
        public string WorkflowXMLString { get; set; }
        
        /// <summary>
        /// The url to be used when submitting this page.  When creating a new workflow,
        /// form action is to Create.  When editing it may simply be the same url.
        /// </summary>
        public string FormAction { get; set; }

        /// <summary>
        /// A List<KeyValuePairByRef<State, bool>> where State is the state object in the
        /// Workflow object and bool is whether it is currently in use by the workflow.
        /// For use in dropdown initial states and final states.
        /// </summary>
        public List<KeyValuePairByRef<State, bool>> States { get; set; }


        /// <summary>
        /// The parameterless constructor starts from an empty Workflow so model binding and the
        /// create page get the same empty lists as an edit would.
        /// </summary>
        public ManageWorkflowViewModel()
            : this(new Workflow())
        { }

        public ManageWorkflowViewModel(Workflow w)
        {
            this.Workflow = w;

            // States starts empty and is not derived from the workflow here; the caller fills it
            // with each state and whether the workflow uses it.
            States = new List<KeyValuePairByRef<State, bool>>();

            // Each list holds only the specs of that exact kind, so a spec of any other kind is
            // not shown in these sections.
            AttributeCriteriaTransitionSpecs = w.SpecializedTransitionSpecs<AttributeCriteriaTransitionSpec>();
            PostProcessingTransitionSpecs = w.SpecializedTransitionSpecs<PostProcessingStatusAutomaticTransitionSpec>();
            ManualTransitionSpecs = w.SpecializedTransitionSpecs<ManualTransitionSpec>();
            EmailSpecs = w.SpecializedTransitionSpecs<EmailAutomaticTransitionSpec>();
            PODSLoadTransitions = w.SpecializedTransitionSpecs<NCSPodsLoaderTransitionSpec>();
            GeoProcessingSpecs = w.SpecializedTransitionSpecs<GeoProcessingTransitionSpec>();
            CSharpSpecs = w.SpecializedTransitionSpecs<CSharpCustomTransitionSpec>();
        }
    }
}
