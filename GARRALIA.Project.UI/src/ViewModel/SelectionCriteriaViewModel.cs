/*
 * Turns a set of required selection criteria into an ordered list of filter view models, with one
 * view per filter. It raises SelectionCriteriaChanged whenever any filter's entered value changes.
 * Assigning RequiredSelectionCriteria builds the list. Assigning the list subscribes to each
 * filter and regenerates the views, and publishing the views lets the hosting view rebuild its
 * panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARRALIA.Project.Selection;
using GARRALIA.Project.UI.Models;
using GARRALIA.Project.UI.Views;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Project.UI.ViewModel
{
    public class SelectionCriteriaViewModel : GARRALIA.Wpf.ViewModel.ViewModel
    {
        public event EventHandler SelectionCriteriaChanged;
        
        private RequiredSelectionCriteria _requiredSelectionCriteria;
        public RequiredSelectionCriteria RequiredSelectionCriteria
        {
            get
            {
                return this._requiredSelectionCriteria;
            }
            // The value must not be null, because RequiresAoi is read from it first. The criteria
            // are stored only after the list and views are published, so handlers that run during
            // publication still read the previous criteria.
            set
            {
                List<IFilterViewModel> projectSelectionCriteriaViewModels = new List<IFilterViewModel>();

                if (value.RequiresAoi)
                {
                    // Uses the first AOI template in the list, or a default one when none is
                    // present. This view model is constructed directly rather than through
                    // ViewModelFactory.
                    FilterTemplate aoiFilterTemplate = value.FilterTemplates.Where(f => f is AoiFilterTemplate).FirstOrDefault();
                    if (aoiFilterTemplate == null)
                        aoiFilterTemplate = new AoiFilterTemplate();
                    projectSelectionCriteriaViewModels.Add(new AoiSelectionViewModel
                    {
                        Model = ((AoiFilterTemplate)aoiFilterTemplate),
                    });
                }

                // Add to regular filter templates
                foreach (var filter in value.RequiredFilterValues)
                {
                    // Placeholder names are matched ignoring case under the current culture, so a
                    // required value of fips_code finds a template named FIPS_CODE.
                    var filterTemplate = value.FilterTemplates.Where(f => f.FilterPlaceholderName.Equals(filter, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                    if (filterTemplate != null)
                    {
                        projectSelectionCriteriaViewModels.Add((IFilterViewModel)ViewModelFactory.CreateViewModelForModel(filterTemplate));
                    }
                    else
                    {
                        // A required value with no matching template falls back to a text box
                        // whose prompt and placeholder are the required name itself.
                        projectSelectionCriteriaViewModels.Add((IFilterViewModel)ViewModelFactory.CreateViewModelForModel(new TextBoxFilterModel()
                        {
                            Prompt = filter,
                            FilterPlaceholderName = filter,
                        }));
                    }
                }
                ProjectSelectionCriteria = projectSelectionCriteriaViewModels;
                _requiredSelectionCriteria = value;
            }
        }

        private List<IFilterViewModel> _projectSelectionCriteria;
        public List<IFilterViewModel> ProjectSelectionCriteria
        {
            get
            {
                return this._projectSelectionCriteria;
            }
            set
            {
                // Reassigning the same list instance does nothing: it sends no notification, adds
                // no subscription and regenerates no views.
                if (this._projectSelectionCriteria != value)
                {
                    this._projectSelectionCriteria = value;

                    RaisePropertyChanged("ProjectSelectionCriteriaViewModels");

                    // Attach to prop changed events for each selection value in the
                    // selection criteria view models and invoke a selection changed event
                    if (value != null)
                    {
                        foreach (var viewModel in value)
                        {
                            viewModel.PropertyChanged += viewModel_PropertyChanged;
                        }
                    }

                    // Regenerate controls
                    GenerateProjectSelectionControls();
                }
            }
        }

        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the entered value are forwarded, so an AOI filter's SelectedAoi and
            // validity changes do not raise SelectionCriteriaChanged.
            if (e.PropertyName == "SelectedValue")
                SelectionCriteriaChanged?.Invoke(this, new EventArgs());
        }

        public void GenerateProjectSelectionControls()
        {
            List<GARRALIA.Wpf.View.View> projectSelectionControls = new List<GARRALIA.Wpf.View.View>();

            if (ProjectSelectionCriteria != null)
            {
                // Sorts the list in place. Filters without a placeholder come first and the rest
                // follow in culture-sensitive placeholder order, so '', ZIP, COUNTY becomes '',
                // COUNTY, ZIP. List.Sort is not stable, so filters with equal keys may swap.
                ProjectSelectionCriteria.Sort(delegate (IFilterViewModel t1, IFilterViewModel t2)
                {
                    if (string.IsNullOrEmpty(t1.FilterPlaceholderName) && string.IsNullOrEmpty(t2.FilterPlaceholderName))
                        return 0;
                    else
                        if (string.IsNullOrEmpty(t1.FilterPlaceholderName))
                        return -1;
                    else
                        if (string.IsNullOrEmpty(t2.FilterPlaceholderName))
                        return 1;
                    else
                        return t1.FilterPlaceholderName.CompareTo(t2.FilterPlaceholderName);
                });

                foreach (var selectionVM in ProjectSelectionCriteria)
                {
                    // The view type comes from the ViewFactory registrations, so each filter view
                    // model needs a registered view.
                    projectSelectionControls.Add(GARRALIA.Wpf.View.ViewFactory.CreateViewForViewModel(selectionVM));
                }
            }

            // Runs even when the list is null, in which case an empty list of controls is
            // published.
            ProjectSelectionControls = projectSelectionControls;
        }

        private IEnumerable<GARRALIA.Wpf.View.View> _projectSelectionControls;
        public IEnumerable<GARRALIA.Wpf.View.View> ProjectSelectionControls
        {
            get
            {
                return this._projectSelectionControls;
            }
            set
            {
                this._projectSelectionControls = value;
                RaisePropertyChanged("ProjectSelectionControls");
            }
        }
    }
}
