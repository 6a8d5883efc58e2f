/*
 * Lists the three service control actions, each with a readable label given by its Description
 * attribute.
 */
using System.ComponentModel;
using System.Web;

namespace GARRALIA.FieldServer.Web.Areas.Configuration.Models
{
    public enum ServiceStatus
    {
        [Description("Start Service")]
        StartService,
        [Description("Stop Service")]
        StopService,
        [Description("Restart Service")]
        RestartService
    }
}
