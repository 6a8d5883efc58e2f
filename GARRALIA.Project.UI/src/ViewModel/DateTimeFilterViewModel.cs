/*
 * Date-time filter view model that adds nothing to the base validation.
 */
using GARRALIA.Project.Selection;

namespace GARRALIA.Project.UI.ViewModel
{
    public class DateTimeFilterViewModel :FilterViewModel<DateTimeFilterTemplate>
    {
        
    }
}
