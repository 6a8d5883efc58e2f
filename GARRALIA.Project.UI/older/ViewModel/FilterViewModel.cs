using System.ComponentModel;
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Project.UI.ViewModel {
	/// <summary>
	/// Common surface that SelectionCriteriaViewModel uses to list, sort and watch every kind of
	/// filter.
	/// </summary>
	public interface IFilterViewModel : IViewModel, INotifyPropertyChanged {
		string Prompt { get; }
		string FilterPlaceholderName { get; }

		string SelectedValue { get; }
		bool AllPropertiesValid { get; }
		string Error { get; }

		void Validate();
	}

	/// <summary>
	/// The filter template is an MDT model. we want to create a
	///		a lot of generic tasks for which contexts we're using FilterTemplates,
	///		but with a lot of the present context-specific stuff, like top-level aoi
	///		we just need to worry about some basic clear methods, our list of string-envelope
	///		maps and some stuff for viewing. 
	///
	///		This class should take care of a lot of the grunt work for us.
	///		
	/// </summary>
	/// <typeparam name="FilterTemplateModel"></typeparam>
	public class FilterViewModel<FilterTemplateModel> 
		: ViewModel<FilterTemplateModel>, IFilterViewModel
			where FilterTemplateModel : FilterTemplate {
		private string _value;
		private bool _allPropertiesValid;
		private string _error;

		/// <summary>
		/// Runs before Model is set, so a new filter starts invalid with the "required" error.
		/// </summary>
		public FilterViewModel() {
			Validate();
		}

		public FilterTemplateModel Model { get { return ( (FilterTemplateModel) base.Model );} set { base.Model = value; } }

		/// <summary>
		/// Falls back to the placeholder name with any '%' and ' characters trimmed from both ends,
		/// e.g. "%'Site'%" becomes "Site".
		/// </summary>
		public string Prompt {
			get {
				return Model == null
					? null
					: string.IsNullOrEmpty( Model.Prompt )
						? Model.FilterPlaceholderName.Trim( "%'".ToCharArray())
						: Model.Prompt;
			}
		}

		public string FilterPlaceholderName {
			get {
				return Model == null
					? null
					: Model.FilterPlaceholderName;
			}
		}
		
		public string SelectedValue {
			get { return _value; }
			set {
				_value = value;
				// Validation runs before the change event so listeners already see the updated
				// AllPropertiesValid and Error.
				Validate();
				RaisePropertyChanged( "SelectedValue" );

				Validate();
			}
		}

		public bool AllPropertiesValid {
			get { return _allPropertiesValid; }
			protected set {
				_allPropertiesValid = value;
				RaisePropertyChanged( "AllPropertiesValid" );
			}
		}

		public virtual void Validate() {
			// Null and empty both count as missing; whitespace counts as a value.
			if ( SelectedValue == null ||
				( SelectedValue != null && string.IsNullOrEmpty( SelectedValue ) ) ) {
				AllPropertiesValid = false;
				// The message starts with a space, ready to follow the prompt text.
				Error = " is required.";
			} else {
				AllPropertiesValid = true;
				Error = null;
			}
		}

		public string Error {
			get { return _error; }
			protected set {
				_error = value;
				RaisePropertyChanged( "Error" );
			}
		}
	}
}
