/*
 * A free-text filter template whose example value covers every lowercase letter and digit.
 */
using GARRALIA.Project.Selection;

namespace GARRALIA.Project.UI.Models
{
    public class TextBoxFilterModel : FilterTemplate
    {
        public override string Type => "Text Box";

        public override string GetExampleValue()
        {
            return "abcdefghijklmnopqrstuvwxyz0123456789";
        }
    }
}
