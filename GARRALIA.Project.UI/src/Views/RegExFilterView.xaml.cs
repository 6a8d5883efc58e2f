/*
 * Code-behind for the regular-expression filter control.
 */
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for RegExFilterView.xaml
    /// </summary>
    public partial class RegExFilterView : GARRALIA.Wpf.View.View, IView<RegexFilterViewModel>
    {
        public RegExFilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Implemented explicitly, so the typed view model is reached only through
        /// IView&lt;RegexFilterViewModel&gt;. On the class itself, ViewModel is the base property.
        /// </summary>
        RegexFilterViewModel IView<RegexFilterViewModel>.ViewModel
        {
            get { return (RegexFilterViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
