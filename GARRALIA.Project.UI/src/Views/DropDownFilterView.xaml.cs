using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for DropDownFilterView.xaml
    /// </summary>
    public partial class DropDownFilterView : GARRALIA.Wpf.View.View, IView<DropDownFilterViewModel>
    {
        /// <summary>
        /// Lists the template's display/store pairs; the chosen store value becomes SelectedValue.
        /// </summary>
        public DropDownFilterView()
        {
            InitializeComponent();
        }

        public new DropDownFilterViewModel ViewModel
        {
            get { return (DropDownFilterViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
