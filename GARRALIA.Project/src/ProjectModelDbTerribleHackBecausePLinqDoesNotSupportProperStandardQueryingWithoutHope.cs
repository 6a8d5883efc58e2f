/*
 * Holds one project as a flat database row, with yes/no flags stored as strings and optional
 * values as nullable types, and converts that row into a ProjectModelLite. ConvertToProjectLite
 * maps each column across, turning "Y" into true, nulls into zero or DateTime.MinValue, and the
 * status text into the PostProcessingStatus enum. ProjectStatusResult pairs one page of these lite
 * models with the total count of matching rows.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using GARRALIA.Util.Validation;
using GARRALIA.Util;

namespace GARRALIA.Project
{
    #region Database Project Class
    public class ProjectModelDb
    {
        public Guid ID { get; set; }
        public string Solution { get; set; }
        public string ProjectName { get; set; }
        public string Comment { get; set; }
        public string User { get; set; }

        public string ProjectStatus { get; set; }
        public string PostProcessingStatus { get; set; }


        public DateTime? ExportedDateTime { get; set; }

        /// <summary>
        /// Flag columns hold text; only exactly "Y" is read as true by ConvertToProjectLite.
        /// </summary>
        public string IsMerged { get; set; }
        public string MergeMessage { get; set; }
        public int? NumRecordsMerged { get; set; }
        public int? MergeErrorCount { get; set; }
        public DateTime? MergedDateTime { get; set; }


        public string IsPostProcessable { get; set; }
        public string IsPostProcessed { get; set; }
        public DateTime? PostProcessedDateTime { get; set; }
        public string PostProcessMessage { get; set; }

        public string PostProcessMergeMessage { get; set; }
        public int? PostProcessNumRecordsMerged { get; set; }
        public int? PostProcessMergeErrorCount { get; set; }


        public string ProjectXMLString { get; set; }

        /// <summary>
        /// The row's Solution becomes Ctdf and ProjectName becomes CPName. Enum.Parse is
        /// case-sensitive and throws when PostProcessingStatus is null or names no enum member. Any
        /// flag other than exactly "Y", including null or "y", becomes false. Null counts become 0
        /// and null dates become DateTime.MinValue. With asLightWeight the stored project XML is
        /// replaced by an empty string rather than carried across.
        /// </summary>
        public static ProjectModelLite ConvertToProjectLite(ProjectModelDb pmdb, bool asLightWeight)
        {
            var p = new ProjectModelLite
            {
                ID = pmdb.ID,
                Ctdf = pmdb.Solution,
                CPName = pmdb.ProjectName,
                User = pmdb.User,
                ProjectStatus = pmdb.ProjectStatus,
                PostProcessingStatus = (PostProcessingStatus) Enum.Parse(typeof (PostProcessingStatus), pmdb.PostProcessingStatus),
                Comment = pmdb.Comment,
                ExportedDateTime = pmdb.ExportedDateTime ?? DateTime.MinValue,

                IsMerged = pmdb.IsMerged == "Y",
                MergeMessage = pmdb.MergeMessage,
                NumRecordsMerged = pmdb.NumRecordsMerged ?? 0,
                MergeErrorCount = pmdb.MergeErrorCount ?? 0,
                MergedDateTime = pmdb.MergedDateTime ?? DateTime.MinValue,

                IsPostProcessable = pmdb.IsPostProcessable == "Y",
                IsPostProcessed = pmdb.IsPostProcessed == "Y",
                PostProcessedDateTime = pmdb.PostProcessedDateTime ?? DateTime.MinValue,
                PostProcessMessage = pmdb.PostProcessMessage,
                PostProcessMergeMessage = pmdb.PostProcessMergeMessage,
                PostProcessNumRecordsMerged = pmdb.PostProcessNumRecordsMerged ?? 0,
                PostProcessMergeErrorCount = pmdb.PostProcessMergeErrorCount ?? 0,

                ProjectXMLString = asLightWeight ? "" : pmdb.ProjectXMLString
            };
            return p;
        }

    }
    #endregion

    /// <summary>
    /// TotalCount is the full number of matches, while PageResult holds only the current page, so
    /// the two can differ.
    /// </summary>
    public class ProjectStatusResult
    {
        public IEnumerable<ProjectModelLite> PageResult { get; set; }
        public int TotalCount { get; set; }
    }
}
