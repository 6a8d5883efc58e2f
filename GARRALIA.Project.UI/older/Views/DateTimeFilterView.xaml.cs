/*
 * Code-behind for the date-time filter view, exposing the base view model cast to
 * DateTimeFilterViewModel as a typed property.
 */
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views {
	public partial class DateTimeFilterView : View, IView<DateTimeFilterViewModel> {
		public DateTimeFilterView() {
			this.InitializeComponent();
		}

		public DateTimeFilterViewModel ViewModel {
			get { return (DateTimeFilterViewModel) base.ViewModel; }
			set { base.ViewModel = value; }
		}
	}
}
