/*
 * Hosts the AOI filter control and, once it has loaded, seeds a preset area into its view model.
 */
using System.Windows;
using System.Windows.Controls;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for AoiFilterView.xaml
    /// </summary>
    public partial class AoiFilterView : GARRALIA.Wpf.View.View, IView<AoiSelectionViewModel>
    {
        public AoiFilterView()
        {
            InitializeComponent();
        }

        public new AoiSelectionViewModel ViewModel
        {
            get { return (AoiSelectionViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // ViewModel and its Model must already be set when the view loads. Assigning
            // SelectedAoi revalidates the view model.
            if (ViewModel.Model.IsPresetAoi)
            {
                ViewModel.SelectedAoi = ViewModel.Model.InitialAoi;
            }
        }
    }
}
