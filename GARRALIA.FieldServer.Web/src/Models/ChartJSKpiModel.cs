/*
 * Turns the feature, project and user counts held by the KpiModel base into two JSON strings for
 * charts and three HTML tables. Each chart string is an object with parallel xaxis label and axis
 * value arrays, serialized with JavaScriptSerializer, or {} when FeaturesCollected is empty. Each
 * table always has its header row, then one row per merged key, sorted by count descending, with
 * name cells HTML-encoded. Every property recomputes its result from the base collections on each
 * read, and GetReadableTableName shortens feature type keys for display.
 */
namespace GARRALIA.FieldServer.Web.Models
{
    using GARRALIA.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Script.Serialization;

    public class ChartJSKpiModel : KpiModel
    {
        public ChartJSKpiModel(IFieldServerService service, string token, List<StringKeyValuePair> filters, DateTime? fromDate, DateTime? toDate)
            : base(service, token, filters, fromDate, toDate) { }

        /// <summary>
        /// Sums every feature count per week and emits one label per week, from the first data week
        /// through the last.
        /// </summary>
        public string FeaturesCollectedByWeekChartArgs
        {
            get
            {
                if (this.FeaturesCollected.Count == 0) return "{}";



                var startDate = this.FeaturesCollected.Min(d => d.Key);
                var endDate = this.FeaturesCollected.Max(d => d.Key);

                // Both week numbers come from the WeekOfTime extension, and adding one to the end
                // week turns diff into a count of slots, so data confined to one week gives diff
                // 1; for example, weeks 10 and 12 give diff 3 and slots 0, 1 and 2.
                long startWeek = startDate.WeekOfTime();
                long endWeek = endDate.WeekOfTime() + 1;
                long diff = endWeek - startWeek;

                // Subtracting DayOfWeek days (Sunday is 0) moves startDate back to the Sunday of
                // its week, keeping its time of day; a Wednesday steps back three days, and each
                // label is this date plus whole weeks.
                var startDateStartWeek = startDate - new TimeSpan((int)startDate.DayOfWeek, 0, 0, 0);
                var endDateStartWeek = endDate - new TimeSpan((int)endDate.DayOfWeek, 0, 0, 0);

                var featuresCollectedByWeek = new SortedList<long, int>();
                var chartValues = new Dictionary<string, int>();

                int maxFeauturesCollectedCount = 1;
                foreach (var f in this.FeaturesCollected)
                {
                    // Buckets are offsets from the first week, so they index straight into the
                    // slot loop below; each bucket adds the counts of every feature type recorded
                    // for that date.
                    long week = f.Key.WeekOfTime() - startWeek;
                    if (!featuresCollectedByWeek.ContainsKey(week))
                    {
                        featuresCollectedByWeek.Add(week, 0);
                    }
                    featuresCollectedByWeek[week] += f.Value.Values.Sum();
                    maxFeauturesCollectedCount++;
                }

                int max = 0;
                for (int x = 0; x < diff; x++)
                {
                    // With a single slot, a zero point dated one week earlier is added first, so
                    // the output holds two points instead of one.
                    if (diff == 1 && x == 0)
                    {
                            chartValues.Add(startDateStartWeek.AddDays(-7).ToShortDateString(), 0);
                    }
                    // Weeks with no collected features still get a label with value 0, keeping the
                    // axis evenly spaced by week.
                    if (featuresCollectedByWeek.ContainsKey(x))
                    {
                        max = Math.Max(featuresCollectedByWeek[x], max);
                        chartValues.Add(startDateStartWeek.AddDays(7 * x).ToShortDateString(), featuresCollectedByWeek[x]);
                    }
                    else
                        chartValues.Add(startDateStartWeek.AddDays(7 * x).ToShortDateString(), 0);
                }


                var r = new JavaScriptSerializer();
                var data = new
                {
                    xaxis = chartValues.Select(f => f.Key),
                    axis = chartValues.Select(f => f.Value),
                };
                return r.Serialize(data);
            }
        }

        public string TotalFeaturesCollectedChartArgs
        {
            get
            {
                if (this.FeaturesCollected.Count == 0) return "{}";

                // The case-insensitive comparer merges keys that differ only in letter case, such
                // as pole and Pole, into one total.
                SortedList<string, int> totalFeaturesCollected = new SortedList<string, int>(StringComparer.CurrentCultureIgnoreCase);
                foreach (var pair in this.FeaturesCollected)
                {
                    foreach (var pair2 in pair.Value)
                    {
                        if (!totalFeaturesCollected.ContainsKey(pair2.Key))
                            totalFeaturesCollected.Add(pair2.Key, 0);

                        totalFeaturesCollected[pair2.Key] += pair2.Value;
                    }
                }

                int maxFeaturesCollected = Math.Min(5, totalFeaturesCollected.Count);
                var r = new JavaScriptSerializer();
                // Both arrays apply the same stable descending sort to the alphabetically ordered
                // list, so ties keep alphabetical order and each label stays aligned with its
                // value; fewer than five types give shorter arrays.
                var data = new
                {
                    xaxis = totalFeaturesCollected.OrderByDescending( it => it.Value).Take(5).Select(it =>    GetReadableTableName(it.Key)  ),
                    axis = totalFeaturesCollected.OrderByDescending(it => it.Value).Take(5).Select(it => it.Value),
                };
                return r.Serialize(data);
            }
        }

        public string UserStatisticsTable
        {
            get
            {
                var sb = new System.Text.StringBuilder("<table class='table table-striped table-bordered' id='UserStatisticsTable'>");
                sb.Append("<tr>");
                sb.Append("<th>Username</th>");
                sb.Append("<th>Total Features Collected</th>");
                sb.Append("<th>Total Uploads (Projects)</th>");
                sb.Append("</tr>");
                if (this.FeaturesCollectedByUser.Count > 0)
                {
                    var combinedLists = this.FeaturesCollectedByUser.Values.Aggregate((l1, l2) => l1.Merge<string>(l2));
                    var sortedFeatureUserList = combinedLists.OrderByDescending(f => f.Value);
                    foreach (var userCount in sortedFeatureUserList)
                    {
                        sb.Append("<tr>");
                        // Empty or null user names display as Unknown, but the upload lookup below
                        // still matches on the original key.
                        sb.Append("<td>" + HttpUtility.HtmlEncode(!string.IsNullOrEmpty(userCount.Key) ? userCount.Key : "Unknown") + "</td>");
                        sb.Append("<td>" + userCount.Value + "</td>");

                        // The uploads per user are merged again for every row, then the entry
                        // whose key equals the user name, compared case-sensitively, supplies the
                        // count.
                        sb.Append("<td>" + this.ProjectsUploadedByUser.Values.Aggregate((l1, l2) => l1.Merge<string>(l2)).Where( p=> p.Key== userCount.Key).SingleOrDefault().Value   + "</td>");
                        sb.Append("</tr>");
                    }
                }
                sb.Append("</table>");
                return sb.ToString();

            }
        }

        public string ProjectStatisticsTable
        {
            get
            {
                var sb = new System.Text.StringBuilder("<table class='table table-striped table-bordered' id='ProjectStatisticsTable'>");
                sb.Append("<tr>");
                sb.Append("<th>Project Name</th>");
                sb.Append("<th>Number Uploaded</th>");
                sb.Append("</tr>");
                if (this.ProjectsCollected.Count > 0)
                {
                    var combinedLists = this.ProjectsCollected.Values.Aggregate((l1, l2) => l1.Merge<string>(l2));
                    var sortedProjectsCollectedList = combinedLists.OrderByDescending(f => f.Value);
                    foreach (var projectCount in sortedProjectsCollectedList)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(projectCount.Key) + "</td>");
                        sb.Append("<td>" + projectCount.Value + "</td>");
                        sb.Append("</tr>");
                    }
                }
                sb.Append("</table>");
                return sb.ToString();

            }
        }

        public string FeatureStatisticsTable
        {
            get
            {
                var sb = new System.Text.StringBuilder("<table class='table table-striped table-bordered' id='FeatureStatisticsTable'>");
                sb.Append("<tr>");
                sb.Append("<th>Feature Type</th>");
                sb.Append("<th>Number Collected (Total)</th>");
                sb.Append("<th>Number Collected (last 30 days)</th>");
                sb.Append("</tr>");
                if (this.FeaturesCollected.Count > 0)
                {
                    var combinedLists = this.FeaturesCollected.Values.Aggregate((l1, l2) => l1.Merge<string>(l2));
                    var sortedFeatureCountList = combinedLists.OrderByDescending(f => f.Value);

                    // Keeps only dates later than 30 days before the current local time and merges
                    // them; when there are none, an empty list makes every recent cell show 0.
                    var thirtyDayList = this.FeaturesCollected.Where(f => f.Key > DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0))).Select(f => f.Value);
                    var featuresCollected = thirtyDayList.Count() > 0 ? thirtyDayList.Aggregate((l1, l2) => l1.Merge<string>(l2)) : new SortedList<string, int>();

                    foreach (var featureCount in sortedFeatureCountList)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(GetReadableTableName(featureCount.Key)) + "</td>");
                        sb.Append("<td>" + featureCount.Value + "</td>");
                        // The match ignores case under the current culture, like the chart totals,
                        // and a feature type missing from the recent list yields the default count
                        // 0.
                        sb.Append("<td>" + featuresCollected.Where( f => f.Key.Equals( featureCount.Key, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault().Value + "</td>");
                        sb.Append("</tr>");
                    }
                }
                sb.Append("</table>");
                return sb.ToString();

            }
        }

        /// <summary>
        /// Keeps the text from the last dot onward, then trims dots, brackets, braces, parentheses
        /// and quotes from both ends; for example, dbo.[Poles] becomes .[Poles] and then Poles,
        /// while a name with no dot is only trimmed.
        /// </summary>
        private static string GetReadableTableName(string tableName)
        {
            if (tableName.Contains('.'))
            {
                tableName = tableName.Substring(tableName.LastIndexOf('.'));
            }
            return tableName.Trim(".[]{}()\"".ToCharArray());
        }
    }
}
