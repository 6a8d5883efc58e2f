/*
 * Code-behind for the regex filter view. Its typed ViewModel is an explicit interface member,
 * reachable only through IView<RegexFilterViewModel>.
 */
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views {
	public partial class RegExFilterView : View,  IView<RegexFilterViewModel> {
		public RegExFilterView() {
			this.InitializeComponent();
		}

		RegexFilterViewModel IView<RegexFilterViewModel>.ViewModel {
			get { return (RegexFilterViewModel) base.ViewModel; }
			set { base.ViewModel = value; }
		}
	}
}
