using System.Windows;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views {
	public partial class AoiFilterView : View, IView<AoiSelectionViewModel> {
		public AoiFilterView() {
			this.InitializeComponent();
		}

		public AoiSelectionViewModel ViewModel {
			get { return (AoiSelectionViewModel) base.ViewModel; }
			set { base.ViewModel = value; }
		}

		/// <summary>
		/// The preset area is applied again once the view loads; Model must already be set by then.
		/// </summary>
		private void View_Loaded( object sender, RoutedEventArgs e ) {
			//make sure we preset the selectedaoi for filter that don't require explicit scoping
			if ( ViewModel.Model.IsPresetAoi ) {
				ViewModel.SelectedAoi = ViewModel.Model.InitialAoi;
			}
		}
	}
}
