/*
 * Carries the project status page's filter, sort, paging and result state, and the constructor
 * fills in the dropdown options and default filter values.
 */
namespace GARRALIA.FieldServer.Web.Models
{
    using GARRALIA.Project;
    using GARRALIA.Util;
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;

    public class ProjectStatusModel
    {
        public ProjectStatusModel()
        {
            // Backed by a HashSet, so items that the set's equality treats as equal are stored
            // only once.
            ProjectsQueuedForPostProcessing = new HashSet<ProjectModelLite>();
            Filters = new List<StringKeyValuePair>();
            SelectedStatusOption = "";
            StatusOptions = new List<SelectListItem>();
            // The range starts unbounded at DateTime.MinValue and ends one day past the current
            // local time, so items stamped up to now fall inside it.
            FromDateTime = DateTime.MinValue;
            ToDateTime = DateTime.Now.AddDays(1);
            SelectedOrderByField = "";
            OrderByOptions = new List<SelectListItem>();

            StatusOptions.Add(new SelectListItem() { Value = "All", Text =  "All" });
            StatusOptions.Add(new SelectListItem() { Value = "Complete", Text = "Complete" });
            StatusOptions.Add(new SelectListItem() { Value = "Post-Processable", Text = "Post-Processable" });
            StatusOptions.Add(new SelectListItem() { Value = "Unmerged", Text = "Unmerged" });

            // Each option posts its Value rather than its Text, so the Project Name value is shown
            // as Alternate project name, and checks on SelectedOrderByField must compare against
            // the values.
            OrderByOptions.Add(new SelectListItem() { Value = "MergedDateTime", Text = "Merged" });
            OrderByOptions.Add(new SelectListItem() { Value = "Solution", Text = "Solution" });
            OrderByOptions.Add(new SelectListItem() { Value = "Project Name", Text = "Alternate project name" });
            OrderByOptions.Add(new SelectListItem() { Value = "User", Text = "User" });

            // Sorting defaults to descending, and IsBlankViewModel starts true for every instance
            // built by this constructor; nothing in this class sets it to false.
            IsSortedDescending = true;

            IsBlankViewModel = true;

        }

        public bool IsSortedDescending { get; set; }

        public bool IsBlankViewModel { get; set; }

        public string SelectedStatusOption { get; set; }
        public List<SelectListItem> StatusOptions { get; set; }

        public string SelectedOrderByField { get; set; }
        public List<SelectListItem> OrderByOptions { get; set; }

        public List<StringKeyValuePair> Filters { get; set; }

        public DateTime? FromDateTime { get; set; }
        public DateTime? ToDateTime { get; set; }

        /// <summary>
        /// The number of items to be displayed per page.
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Where the current result set begins within the full result set.
        /// </summary>
        public int PageNumber { get; set; }
        /// <summary>
        /// Last record of the full result set (denotes the full result set size).
        /// </summary>
        public int TotalCount { get; set; }

        public ICollection<ProjectModelLite> ProjectsQueuedForPostProcessing { get; set; }
   }
}
