/*
 * Text box filter view model that keeps the base required-value validation unchanged.
 */
using GARRALIA.Project.UI.Models;

namespace GARRALIA.Project.UI.ViewModel
{
    public class TextboxFilterViewModel : FilterViewModel<TextBoxFilterModel>
    {

    }
}
