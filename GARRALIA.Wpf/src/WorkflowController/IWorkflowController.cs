/*
 * Decides which step's view model comes next, given the current model.
 */
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Wpf.WorkflowController
{
    public interface IWorkflowController<ModelType>
    {
        IWorkflowViewManagerViewModel<ModelType> GetNextViewModel(ModelType model);
    }
}
