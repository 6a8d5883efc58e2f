/*
 * Maps each filter template type to its view model and each view model to the view that displays
 * it, so the generic factories can build a control from a model alone. Registration runs once per
 * process: a lock plus a flag make repeated or concurrent calls return without registering again.
 * The selection criteria view model gets only a view mapping, with no template mapped to it.
 */
using GARRALIA.Project.Selection;
using GARRALIA.Project.UI.Models;
using GARRALIA.Project.UI.Views;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Util.Ioc;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Project.UI
{
    [FactoryRegistrationClass("RegisterTypes")]
    public static class FactoryRegistration
    {
        private static readonly object _lock = new object();
        private static bool _hasRun = false;
        public static void RegisterTypes()
        {
            // Lock and prevent multiple calls
            lock (_lock)
            {
                if (_hasRun) return;
                // The flag is set before any registration runs, so if one of them throws, later
                // calls still return early and do not retry.
                _hasRun = true;
                
                // View model registrations
                ViewModelFactory.RegisterViewModelForModel<AoiFilterTemplate, AoiSelectionViewModel>();
                ViewModelFactory.RegisterViewModelForModel<DateTimeFilterTemplate, DateTimeFilterViewModel>();
                ViewModelFactory.RegisterViewModelForModel<StaticDropdownFilterTemplate, DropDownFilterViewModel>();
                ViewModelFactory.RegisterViewModelForModel<RegExFilterTemplate, RegexFilterViewModel>();
                ViewModelFactory.RegisterViewModelForModel<TextBoxFilterModel, TextboxFilterViewModel>();

                ViewFactory.RegisterViewForViewModel<AoiFilterView, AoiSelectionViewModel>();
                ViewFactory.RegisterViewForViewModel<DateTimeFilterView, DateTimeFilterViewModel>();
                ViewFactory.RegisterViewForViewModel<DropDownFilterView, DropDownFilterViewModel>();
                ViewFactory.RegisterViewForViewModel<RegExFilterView, RegexFilterViewModel>();
                ViewFactory.RegisterViewForViewModel<TextBoxFilterView, TextboxFilterViewModel>();
                ViewFactory.RegisterViewForViewModel<SelectionCriteriaView, SelectionCriteriaViewModel>();
            }
        }

    }
}
