/*
 * Carries one permission key, its display name, who holds it, and the full user and role lists to
 * choose from, for a permission widget.
 */
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Models
{
    public class PermissionWidgetViewModel
    {
        public string Permission { get; set; }
        public string FriendlyName { get; set; }
        public List<string> GrantedToUsers { get; set; }
        public List<string> GrantedToRoles { get; set; }
        public List<string> AllKnownUsers { get; set; }
        public List<string> AllKnownRoles { get; set; }

        /// <summary>
        /// Every string and list starts empty rather than null, so a view can enumerate them
        /// without null checks.
        /// </summary>
        public PermissionWidgetViewModel()
        {
            this.Permission = string.Empty;
            FriendlyName = string.Empty;
            GrantedToRoles = new List<string>();
            GrantedToUsers = new List<string>();
            AllKnownUsers = new List<string>();
            AllKnownRoles = new List<string>();
        }
    }
}
