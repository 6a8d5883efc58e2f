/*
 * Code-behind for the textbox filter view. Its typed ViewModel is an explicit interface member,
 * reachable only through IView<TextboxFilterViewModel>.
 */
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views {
	public partial class TextBoxFilterView : View, IView<TextboxFilterViewModel> {
		public TextBoxFilterView() {
			this.InitializeComponent();
		}

		TextboxFilterViewModel IView<TextboxFilterViewModel>.ViewModel {
			get { return (TextboxFilterViewModel) base.ViewModel; }
			set { base.ViewModel = value; }
		}
	}
}
