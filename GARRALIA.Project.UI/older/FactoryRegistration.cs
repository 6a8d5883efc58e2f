/*
 * Registers, once per process, which view model class serves each filter model and which view
 * displays each view model. It pairs the five filter model types with their filter view models and
 * six views, including the selection criteria view. A lock plus a static flag make repeated or
 * concurrent calls return without registering again.
 */
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;
using GARRALIA.Project.UI.Models;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Project.UI.Views;
using GARRALIA.Util.Ioc;
using GARRALIA.Wpf.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI {
	[FactoryRegistrationClass("RegisterTypes")]
	public static class FactoryRegistration {
		private static object _lock = new object();
		private static bool _hasRun = false;

		public static void RegisterTypes() {
			// The flag is checked and set inside the lock, so two threads calling at once cannot
			// both register.
			lock ( _lock ) {
				if ( _hasRun ) {
					return;
				}

				_hasRun = true;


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
