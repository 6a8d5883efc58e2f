/*
 * Ways an extent is chosen; Display attributes give each value its label.
 */
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.MapViewer
{
    public enum ExtentType
    {
        [Display(Name = "Not Selected Yet")]
        None,
        [Display(Name = "By Feature")]
        ByFeature,
        [Display(Name = "By Coordinates")]
        ByCoordinates,
        /// <summary>
        /// Alias equal to ByCoordinates, so both names compare equal.
        /// </summary>
        Coordinates = ByCoordinates,
    }
}
