/*
 * Lists service availability states, with Indeterminate shown as "Unknown" through its Description
 * attribute.
 */
using System.ComponentModel;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public enum ServiceStatus
    {
        [Description("Unknown")]
        Indeterminate,
        [Description("Available")]
        Available,
        [Description("Unavailable")]
        Unavailable
    }
}
