/*
 * Adds a regular-expression check on top of the base required-value rule.
 */
using System.Text.RegularExpressions;
using GARRALIA.Project.Selection;

namespace GARRALIA.Project.UI.ViewModel
{
    public class RegexFilterViewModel : FilterViewModel<RegExFilterTemplate>
    {
        public override void Validate()
        {
            base.Validate();
            // The pattern is tried only when a value is present, so an empty field keeps the base
            // error and Model.RegEx is never read. IsMatch succeeds on a match anywhere unless the
            // pattern is anchored.
            if (AllPropertiesValid)
            {
                Regex regEx = new Regex(Model.RegEx);
                if (regEx.IsMatch(SelectedValue))
                {
                    AllPropertiesValid = true;
                    Error = "";
                }
                else
                {
                    AllPropertiesValid = false;
                    Error = string.IsNullOrEmpty(Model.ValidationErrorMessage) ? "does not meet regex requirements" : Model.ValidationErrorMessage;
                }
            }
        }
    }
}
