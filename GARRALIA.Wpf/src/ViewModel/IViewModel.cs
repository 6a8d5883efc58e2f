/*
 * Layered view model interfaces. Every view model is disposable, a typed one exposes its model,
 * and IViewModelModel gives the untyped access ViewModelFactory uses. Navigable view models add
 * shown and closed events, next and previous commands and breadcrumb text, and the workflow
 * variant adds a hook for returning from the next step.
 */
using System;
using System.ComponentModel;

namespace GARRALIA.Wpf.ViewModel
{
    public interface IViewManagerViewModel : IViewModel, INotifyPropertyChanged
    {
        event EventHandler Shown;
        void OnShown();
        event EventHandler Closed;
        void OnClosed();
        void Next();
        void Previous();
        string BreadCrumbTitle { get; }
        string BreadCrumbSummary { get; set; }
        bool NextEnabled { get; set; }
        bool PreviousEnabled { get; set; }
        System.Windows.Input.ICommand NextCommand { get; }
        System.Windows.Input.ICommand PreviousCommand { get; }
    }

    public interface IViewModel : IDisposable
    {

    }

    public interface IViewModel<ModelType> : IViewModel, INotifyPropertyChanged
    {
        ModelType Model { get; set; }
    }
    
    public interface IViewModelModel
    {
        object Model { get; set; }

    }

    public interface IWorkflowViewManagerViewModel<ModelType> : IViewManagerViewModel, IViewModel<ModelType>
    {
        void ReturnedToFromNext();
    }
}
