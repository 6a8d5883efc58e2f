/*
 * Navigation contract the view models use: Next pushes a view model, Previous closes if on top,
 * IsFirstView gates going back.
 */
using System;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Wpf.View
{
    public interface IViewManager
    {
        void PushViewModel(IViewManagerViewModel viewModel);
        bool CloseIfOnTop(IViewManagerViewModel viewModel);
        bool IsFirstView(IViewManagerViewModel viewModel);
        bool ContainsViewType(Type viewmodel);
    }
}
