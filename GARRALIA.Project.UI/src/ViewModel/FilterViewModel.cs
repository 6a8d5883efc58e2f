/*
 * Supplies the common filter view model behaviour. It exposes the template's prompt and
 * placeholder, holds the user's entered value, and keeps a validity flag and error text that
 * listeners observe through change events. Setting SelectedValue drives validation, and subclasses
 * override Validate to add their own checks.
 */
using System;
using GARRALIA.Project.Selection;
using GARRALIA.Util;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Project.UI.ViewModel
{
    /// <summary>
    /// Type-agnostic surface that lets filters of any template type sit in one list.
    /// </summary>
    public interface IFilterViewModel : IViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        string Prompt { get; }
        string FilterPlaceholderName { get; }
        string SelectedValue { get; }
        bool AllPropertiesValid { get; }
        string Error { get;  }
        void Validate();
    }
    public class FilterViewModel<FilterTemplateModel> : ViewModel<FilterTemplateModel>, IFilterViewModel 
            where FilterTemplateModel : FilterTemplate
    {
        public FilterViewModel()
        {
            // This runs before any subclass constructor body and before Model is assigned, so
            // overrides must cope with a null Model. The overrides shown here all leave a new
            // filter invalid.
            Validate();
        }
        public new FilterTemplateModel Model
        {
            get { return base.Model; }
            set { base.Model = value; }
        }
        // Value to show above the control to the user
        public string Prompt
        {
            get
            {
                if (Model == null)
                    return null;
                // Falls back to the placeholder with quotes and percent signs trimmed from both
                // ends, so '%FIPS_CODE%' gives FIPS_CODE.
                return String.IsNullOrEmpty(Model.Prompt) ? Model.FilterPlaceholderName.Trim("%'".ToCharArray()) : Model.Prompt;
            }
        }
        // Filter or Value meant to replace in the clients prompt example FIPS_CODE
        public string FilterPlaceholderName
        {
            get { return Model?.FilterPlaceholderName; }
        }

        //Value selected by user meant to replace the placeholder.
        private string _value;
        public string SelectedValue
        {
            get { return _value; }
            set
            {
                _value = value; 
                // Validation runs both before and after the change notification. Handlers
                // therefore already see the new validity, and any state they change is checked
                // again.
                Validate();
                RaisePropertyChanged("SelectedValue");
                Validate();
            }
        }
        private bool _allPropertiesValid;
        public bool AllPropertiesValid
        {
            get { return _allPropertiesValid; }
            protected set
            {
                _allPropertiesValid = value;
                RaisePropertyChanged("AllPropertiesValid");
            }
        }

        public virtual void Validate()
        {
            if (SelectedValue == null 
                || (SelectedValue != null && String.IsNullOrEmpty(SelectedValue)))
            {
                AllPropertiesValid = false;
                Error = " is required.";
                return;
            }
            AllPropertiesValid = true;
            Error = null;
        }

        private string _error;
        public string Error
        {
            get { return _error; }
            protected set
            {
                _error = value; 
                RaisePropertyChanged("Error");
            }
        }
    }
}
