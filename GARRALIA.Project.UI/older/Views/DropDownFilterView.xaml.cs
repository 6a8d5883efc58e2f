/*
 * Code-behind for the dropdown filter view, exposing the base view model cast to
 * DropDownFilterViewModel as a typed property.
 */
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views {
	public partial class DropDownFilterView : View, IView<DropDownFilterViewModel> {
		public DropDownFilterView() {
			this.InitializeComponent();
		}

		public DropDownFilterViewModel ViewModel {
			get { return (DropDownFilterViewModel) base.ViewModel; }
			set { base.ViewModel = value; }
		}
	}
}
