/*
 * Adds a regex check on top of the base required-value check, using the template's RegEx pattern
 * and its custom error message when one is set.
 */
using System.Text.RegularExpressions;
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;

namespace GARRALIA.Project.UI.ViewModel {
	public class RegexFilterViewModel : FilterViewModel<RegExFilterTemplate> {
		public override void Validate() {
			base.Validate();
			if ( AllPropertiesValid ) {
				// Reached only for non-empty values.
				var regex = new Regex( Model.RegEx );
				if ( regex.IsMatch( SelectedValue ) ) {
					AllPropertiesValid = true;
					Error = "";
				} else {
					AllPropertiesValid = false;
					Error = string.IsNullOrEmpty( Model.ValidationErrorMessage )
						? "does not meet regex requirements"
						: Model.ValidationErrorMessage;
				}
			}
		}
	}
}
