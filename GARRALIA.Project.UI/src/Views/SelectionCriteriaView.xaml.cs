/*
 * Shows the filter controls produced by the selection criteria view model in a stack panel. The
 * panel is rebuilt each time the view model publishes a new set of controls.
 */
using System.ComponentModel;
using System.Windows;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for SelectionCriteriaView.xaml
    /// </summary>
    public partial class SelectionCriteriaView : GARRALIA.Wpf.View.View, IView<SelectionCriteriaViewModel>
    {
        public SelectionCriteriaView()
        {
            InitializeComponent();
            // Listening to its own changes lets the view hook into each view model as soon as one
            // is assigned.
            PropertyChanged += SelectionCriteriaView_PropertyChanged;
        }

        private void SelectionCriteriaView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ViewModel")
            {
                AttachToViewModelPropertyChangedEvents();
            }
        }

        public void AttachToViewModelPropertyChangedEvents()
        {
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProjectSelectionControls")
            {
                // The panel is cleared and refilled in the published order. Controls published
                // before the view model was assigned to this view stay hidden until the next
                // publication.
                selectionCriteriaStackPanel.Children.Clear();
                foreach (View view in ViewModel.ProjectSelectionControls)
                {
                    selectionCriteriaStackPanel.Children.Add(view);
                }
            }
        }

        public new SelectionCriteriaViewModel ViewModel
        {
            get { return (SelectionCriteriaViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public int AdditionalHeightNeededToNotScroll
        {
            // Truncates the fractional scrollable height, so 37.6 gives 37.
            get { return (int) _scrollViewer.ScrollableHeight; }
        }

        private void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
