/*
 * Base for one step of a workflow whose model is cloneable. It keeps a clone of the model as first
 * given, and Next saves the step's data, refreshes the breadcrumb, asks the workflow controller
 * for the next step's view model and pushes it. ReturnedToFromNext replaces the model with a fresh
 * clone of that snapshot, discarding edits made since.
 */
using System.Windows.Threading;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.WorkflowController;

namespace GARRALIA.Wpf.ViewModel
{
    public abstract class WorkflowViewManagerViewModel<ModelType> : ViewManagerViewModel, IWorkflowViewManagerViewModel<ModelType> where ModelType : System.ICloneable
    {
        private readonly ModelType OriginalModel;
        protected readonly IWorkflowController<ModelType> _workflowController;

        public ModelType Model { get; set; }

        protected WorkflowViewManagerViewModel(IViewManager viewManager, IWorkflowController<ModelType> workflowController, ModelType model) : base(viewManager)
        {
            _workflowController = workflowController;
            Model = model;
            OriginalModel = (ModelType)Model.Clone();
            // Previous is disabled when the view manager reports this view model as the first
            // view.
            UpdateCanGoBack();
        }

        #region Actions

        public virtual void ReturnedToFromNext()
        {
            Model = (ModelType)OriginalModel.Clone();
        }

        public override void Next()
        {
            if (!NextEnabled) return;

            SaveModelData();
            UpdateBreadCrumbSummary();

            IWorkflowViewManagerViewModel<ModelType> nextViewModel = _workflowController.GetNextViewModel(Model);
            _viewManager.PushViewModel(nextViewModel);
        }

        #endregion

        #region Utility

        protected void UpdateCanGoBack()
        {
            PreviousEnabled = !_viewManager.IsFirstView(this);
        }

        protected abstract void UpdateBreadCrumbSummary();

        protected abstract void SaveModelData();

        #endregion
    }
}
