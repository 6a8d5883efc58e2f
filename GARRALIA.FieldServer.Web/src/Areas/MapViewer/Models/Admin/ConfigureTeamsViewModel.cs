/*
 * Holds the team settings edited on the admin page: how teams are configured, which table key and
 * name column supply the team names, and which of the available names are enabled.
 */
using GARRALIA.FieldServer.MapViewer;
using System;
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ConfigureTeamsViewModel
    {
        public TeamConfigType Type { get; set; }
        public String TeamTableStaticKey { get; set; }
        public String TeamNameColumn { get; set; }
        public List<String> EnabledTeamNames { get; set; }
        public List<String> AvailableTeamNames { get; set; }
        public Boolean TrackedFeaturesOnly { get; set; }

        /// <summary>
        /// Starts with empty strings and lists so the form can bind without null checks;
        /// TrackedFeaturesOnly starts true.
        /// </summary>
        public ConfigureTeamsViewModel()
        {
            TeamTableStaticKey = "";
            TeamNameColumn = "";
            EnabledTeamNames = new List<string>();
            AvailableTeamNames = new List<string>();
            TrackedFeaturesOnly = true;
        }
    }
}
