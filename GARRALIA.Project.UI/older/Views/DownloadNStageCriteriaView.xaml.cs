using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Util;
using GARRALIA.Wpf.View;

namespace GARRALIA.Project.UI.Views {
	public partial class SelectionCriteriaView : View, IView<SelectionCriteriaViewModel> {
		public SelectionCriteriaView() {
			this.InitializeComponent();
			//attach to the change in viewmodel event
			PropertyChanged += DownloadProjectSelectionView_PropertyChanged;
		}

		private void DownloadProjectSelectionView_PropertyChanged( object sender, PropertyChangedEventArgs e ) {
			//when the viewModel changes then attach to its property changed events. 
			if ( e.PropertyName == "ViewModel" ) {
				// Each time the view model is replaced, a handler is attached to the new one; the
				// old one is never detached.
				AttachToViewModelPropertyChangedEvents();
			}
		}

		/// <summary>
		/// When we attach to the ViewModel's property changed events,
		/// we listen for changes to the selection controls so we can 
		/// show the selection controls again. 
		/// </summary>
		public void AttachToViewModelPropertyChangedEvents() {
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged( object sender, PropertyChangedEventArgs e ) {
			if ( e.PropertyName == "ProjectSelectionControls" ) {
				// The panel is rebuilt from scratch on each control list change, in the view
				// model's sorted order.
				this.selectionCriteriaStackPanel.Children.Clear();
				foreach ( var childView in ViewModel.ProjectSelectionControls ) {
					this.selectionCriteriaStackPanel.Children.Add( childView );
				}
			}
		}

		public SelectionCriteriaViewModel ViewModel {
			get { return (SelectionCriteriaViewModel) base.ViewModel; }
			set { base.ViewModel = value; }
		}

		/// <summary>
		/// Pixels of content hidden beyond the scroll viewer, cut to whole pixels; zero when
		/// everything fits.
		/// </summary>
		public int AdditionalHeightNeededToNotScroll {
			get {
				return (int) _scrollViewer.ScrollableHeight;
			}
		}

		private void View_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e ) {
		}
	}
}
