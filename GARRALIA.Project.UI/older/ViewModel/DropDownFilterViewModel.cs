/*
 * Applies the base required-value validation unchanged to static dropdown filter templates.
 */
using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;

namespace GARRALIA.Project.UI.ViewModel {
	public class DropDownFilterViewModel : FilterViewModel<StaticDropdownFilterTemplate> { }
}
