/*
 * Code-behind for the date-time filter control, exposing its view model with the concrete type.
 */
using System.Windows;
using System.Windows.Controls;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for DateTimeFilterView.xaml
    /// </summary>
    public partial class DateTimeFilterView : GARRALIA.Wpf.View.View, IView<DateTimeFilterViewModel>
    {
        public DateTimeFilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the base property behind a cast, so a view model of another type assigned through
        /// the base fails only when this getter is read.
        /// </summary>
        public new DateTimeFilterViewModel ViewModel
        {
            get { return (DateTimeFilterViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }        
    }
}
