/*
 * Wraps one ProjectViewModel, which the empty constructor leaves null until a caller sets it.
 */
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class DetailsViewModel
    {
        public DetailsViewModel() { }

        public GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default.ProjectViewModel Project { get; set; }
    }
}
