/*
 * Code-behind for the text box filter control.
 */
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for TextBoxFilterView.xaml
    /// </summary>
    public partial class TextBoxFilterView : GARRALIA.Wpf.View.View, IView<TextboxFilterViewModel>
    {
        public TextBoxFilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Explicit implementation: the typed view model is visible only through
        /// IView&lt;TextboxFilterViewModel&gt;, while ViewModel on the class stays the base
        /// property.
        /// </summary>
        TextboxFilterViewModel IView<TextboxFilterViewModel>.ViewModel
        {
            get { return (TextboxFilterViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
