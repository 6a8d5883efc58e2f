/*
 * Turns a RequiredSelectionCriteria into an ordered list of filter view models and a matching list
 * of views. Setting RequiredSelectionCriteria builds the view models and assigns
 * ProjectSelectionCriteria. That setter subscribes to each view model's PropertyChanged and calls
 * GenerateProjectSelectionControls, which sorts the list in place and creates one view per entry
 * through ViewFactory. Publishing ProjectSelectionControls raises its change notification.
 * SelectionCriteriaChanged fires whenever any filter reports a new SelectedValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;
using GARRALIA.Project.UI.Models;
using GARRALIA.Project.UI.Properties;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Project.UI.ViewModel {
	public class SelectionCriteriaViewModel : GARRALIA.Wpf.ViewModel.ViewModel {
        public event EventHandler SelectionCriteriaChanged;

        private List<IFilterViewModel> _projectSelectionCriteria;

        private RequiredSelectionCriteria _requiredSelectionCriteria;
        public RequiredSelectionCriteria RequiredSelectionCriteria {
	        get { return _requiredSelectionCriteria; }
	        set {
				//construct the selection filters. 
				var localFilterModels = new List<IFilterViewModel>();

                // The requirements attribute defines the inputs that the system will 
                // require for the download.
                // Note : Area of interest always needs to be first.
				if ( value.RequiresAoi ) {
					// Uses the first AoiFilterTemplate among the templates, or a fresh default one
					// if none is present, so an AOI filter is added whenever RequiresAoi is true.
					var aoiFilter = value.FilterTemplates
						.Where( f => f is AoiFilterTemplate )
						.FirstOrDefault()
						?? new AoiFilterTemplate();

					localFilterModels.Add(
						new AoiSelectionViewModel() {
							Model = (AoiFilterTemplate) aoiFilter
						} );
				}

				// Each required name is matched case-insensitively under the current culture
				// against template placeholder names, so a required "owner" picks a template named
				// "OWNER". With no match, a TextBoxFilterModel using the name as both prompt and
				// placeholder is created instead.
				foreach ( var filter in value.RequiredFilterValues ) {
					var filterModel =
						value.FilterTemplates.Where( f => f.FilterPlaceholderName.Equals( filter,
							StringComparison.CurrentCultureIgnoreCase ) )
							.FirstOrDefault();
					if ( filterModel != null ) {
						localFilterModels.Add( (IFilterViewModel) ViewModelFactory.CreateViewModelForModel( filterModel ) );
					} else {
						localFilterModels.Add(
							(IFilterViewModel)
								ViewModelFactory.CreateViewModelForModel( new TextBoxFilterModel() {
									Prompt = filter,
									FilterPlaceholderName = filter
								} ) );
					}
				}
				ProjectSelectionCriteria = localFilterModels;

				// The backing field is stored only after the new list is published, so handlers
				// reacting to the list or control changes still read the previous criteria.
				_requiredSelectionCriteria = value;
	        }
        }

		public List<IFilterViewModel> ProjectSelectionCriteria {
			get { return _projectSelectionCriteria; }
			set { 
				if ( _projectSelectionCriteria != value ) {
					_projectSelectionCriteria = value;
					RaisePropertyChanged("ProjectSelectionCriteriaViewModels");
					//wire up the property changed events to see when things change..

					if ( value != null ) {
						foreach ( var viewModel in value ) {
							viewModel.PropertyChanged += viewModel_PropertyChanged;
						}
					}

					GenerateProjectSelectionControls();
				}
			}
		}

		private void viewModel_PropertyChanged( object sender, PropertyChangedEventArgs e ) {
			if ( e.PropertyName == "SelectedValue" ) {
				if ( SelectionCriteriaChanged != null ) {
					SelectionCriteriaChanged(this, new EventArgs());
				}
			}
		}


		/// <summary>
		/// When we update the criteria list, we want to update the controls
		/// and only the controls if we've got some.
		/// </summary>
		public void GenerateProjectSelectionControls() {
			var controls = new List<View>();
            if (ProjectSelectionCriteria != null) {
                ProjectSelectionCriteria.Sort(
               (t1, t2) => {
	               // Entries with an empty or null placeholder name sort before named ones, and
	               // named ones are ordered by string comparison; for example, names "b", "" and
	               // "a" end up as "", "a", "b".
	               if ( !string.IsNullOrEmpty( t1.FilterPlaceholderName ) || !string.IsNullOrEmpty( t2.FilterPlaceholderName ) ) {
						   return ( !string.IsNullOrEmpty( t1.FilterPlaceholderName ) ? !string.IsNullOrEmpty( t2.FilterPlaceholderName )
									? t1.FilterPlaceholderName.CompareTo( t2.FilterPlaceholderName ) : 1 : -1 );
	               } else {
		               return 0;
	               }
               } );

                ProjectSelectionCriteria.ForEach(fm => {
                    controls.Add(ViewFactory.CreateViewForViewModel(fm));
                });
                
            }
			ProjectSelectionControls = controls;
		}




		private IEnumerable<View> _projectSelectionControls;
        public IEnumerable<View> ProjectSelectionControls {
			get { return _projectSelectionControls; }
			set {
				_projectSelectionControls = value;
				RaisePropertyChanged( "ProjectSelectionControls" );
			}
		}
	}
}
