namespace GARRALIA.FieldServer.Web.Models
{
    using GARRALIA.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// KPI data behind ChartJSKpiModel: the merged projects of the project cache (filtered by the
    /// KPI page) counted per day of merge, by feature table, user and solution.
    /// </summary>
    public class KpiModel
    {
        public KpiModel(IFieldServerService service, string token, List<StringKeyValuePair> filters, DateTime? fromDate, DateTime? toDate)
        {
            var result = service.GetProjects(token, filters, null, fromDate, toDate, null, null, false);
            foreach (var project in result.PageResult ?? Enumerable.Empty<GARRALIA.Project.ProjectModelLite>())
            {
                if (!project.IsMerged) continue;
                var day = project.MergedDateTime.Date;
                var user = project.User ?? string.Empty;
                Add(ProjectsUploadedByUser, day, user, 1);
                Add(ProjectsCollected, day, project.Ctdf ?? string.Empty, 1);
                var merge = project.MergeResult;
                if (merge == null || merge.RowMergeResults == null) continue;
                foreach (var row in merge.RowMergeResults)
                {
                    Add(FeaturesCollected, day, row.Table ?? string.Empty, 1);
                    Add(FeaturesCollectedByUser, day, user, 1);
                }
            }
        }

        /// <summary>Day of merge to feature table to number of features collected.</summary>
        public SortedList<DateTime, SortedList<string, int>> FeaturesCollected { get; } = new SortedList<DateTime, SortedList<string, int>>();
        /// <summary>Day of merge to user to number of features collected.</summary>
        public SortedList<DateTime, SortedList<string, int>> FeaturesCollectedByUser { get; } = new SortedList<DateTime, SortedList<string, int>>();
        /// <summary>Day of merge to user to number of projects uploaded.</summary>
        public SortedList<DateTime, SortedList<string, int>> ProjectsUploadedByUser { get; } = new SortedList<DateTime, SortedList<string, int>>();
        /// <summary>Day of merge to solution to number of projects uploaded.</summary>
        public SortedList<DateTime, SortedList<string, int>> ProjectsCollected { get; } = new SortedList<DateTime, SortedList<string, int>>();

        private static void Add(SortedList<DateTime, SortedList<string, int>> list, DateTime day, string key, int count)
        {
            SortedList<string, int> counts;
            if (!list.TryGetValue(day, out counts))
            {
                counts = new SortedList<string, int>(StringComparer.CurrentCultureIgnoreCase);
                list.Add(day, counts);
            }
            int current;
            counts.TryGetValue(key, out current);
            counts[key] = current + count;
        }
    }
}
