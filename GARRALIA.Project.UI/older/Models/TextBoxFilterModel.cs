using GARRALIA.FieldServer.Web.Client.MobileDataTransfer;

namespace GARRALIA.Project.UI.Models {
	/// <summary>
	/// We want to be able to display textbox filters for arbitrary tokens.
	/// this allows us to do that.
	/// </summary>
	public class TextBoxFilterModel : FilterTemplate {
		/// <summary>
		/// Used as the fallback model when a required filter value has no matching template.
		/// </summary>
		public TextBoxFilterModel() {
		}
	}
}
