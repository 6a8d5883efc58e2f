/*
 * Declares an empty model type with no properties or logic.
 */
namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Project
{
    public class PrintViewModel
    {
        public PrintViewModel()
        {
        }
    }
}
