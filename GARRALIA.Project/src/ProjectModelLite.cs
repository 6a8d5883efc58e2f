/*
 * Filters and orders sequences of ProjectModel by reflecting over property names, and defines a
 * serializable flat project record whose derived properties come from a stored XML string.
 * FilterAndSort builds a deferred LINQ query: IncludeInResult applies a date window and key/value
 * filters, then each valid sort definition is chained onto the ordering. ProjectModelLite keeps
 * merge and post-processing fields directly and re-parses ProjectXMLString into a ProjectModel on
 * every read of a derived property. ConvertToDbFormat maps the record onto ProjectModelDb, writing
 * booleans as "Y"/"N".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.ComponentModel.DataAnnotations;
using GARRALIA.Util;

namespace GARRALIA.Project
{
    public static class ProjectModelListExtensions
    {
        /// <summary>
        /// Enumerates the whole sequence and counts the items whose ID equals projectId, so the
        /// result is true on one or more matches.
        /// </summary>
        public static bool Contains(this IEnumerable<ProjectModel> list, Guid projectId)
        {
            return list.Where(l => l.ID == projectId).Count() > 0;
        }

        public static bool ContainsAttachmentProject(this IEnumerable<ProjectModel> list, string cpname)
        {
            // The suffix is appended before comparing, so "Alpha" looks for a project named
            // exactly "Alpha (Attachments)", compared case-sensitively.
            cpname = cpname + " (Attachments)";
            bool hasAttachment = list.Any(p => p.CPName.Equals(cpname));
            return hasAttachment;
        }

        /// <summary>
        /// DateTime.MinValue stands for an unset timestamp and yields null, so callers can tell
        /// "not set" apart from "not later"; equal values give false because the comparison is
        /// strict.
        /// </summary>
        public static bool? IsGreaterThanNotIncludingMinDateTime(this DateTime ths, DateTime value)
        {
            if (ths == DateTime.MinValue)
            {
                return null;
            }
            return (ths > value);
        }
        public static bool? IsLessThanNotIncludingMinDateTime(this DateTime ths, DateTime value)
        {
            if (ths == DateTime.MinValue)
            {
                return null;
            }
            return (ths < value);
        }

        /// <summary>
        /// The date window is checked inside IncludeInResult, so fromDateTime and toDateTime take
        /// effect only when filters is non-null; passing null filters returns every project.
        /// Nothing runs until the result is enumerated.
        /// </summary>
        public static IEnumerable<ProjectModel> FilterAndSort(this IEnumerable<ProjectModel> projects, IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> sortOrder, DateTime? fromDateTime, DateTime? toDateTime)
        {
            IEnumerable<ProjectModel> results = projects;

            if (filters != null)
            {
                results = results.Where(i => IncludeInResult(filters, fromDateTime, toDateTime, i));
            }

            // The first valid sort definition becomes the primary key; each later one is applied
            // with ThenBy as a tie-breaker, in list order.
            if (sortOrder != null)
            {
                // Stays null until the first valid sort key, which decides between starting an
                // ordering and adding a tie-breaker.
                IOrderedEnumerable<ProjectModel> ordered = null;
                foreach (SortDefinition sortProperty in sortOrder)
                {
                    // Names that match no ProjectModel property are skipped; with [Bogus
                    // ascending, CPName descending], CPName becomes the primary key.
                    if (IsValidProjectProperty(sortProperty.PropertyName))
                    {
                        switch (sortProperty.SortDirection)
                        {
                            case SortDirection.Ascending:
                                // The lambdas run later during enumeration; each loop pass gets
                                // its own sortProperty (C# 5 and later), so each level keeps its
                                // own property name.
                                ordered = ordered == null
                                    ? results.OrderBy(c => ProjectProperty(c, sortProperty.PropertyName))
                                    : ordered.ThenBy(c => ProjectProperty(c, sortProperty.PropertyName));
                                // Keeps results pointing at the ordered sequence so the returned
                                // query includes the sort.
                                results = ordered;
                                break;
                            case SortDirection.Descending:
                                ordered = ordered == null
                                    ? results.OrderByDescending(c => ProjectProperty(c, sortProperty.PropertyName))
                                    : ordered.ThenByDescending(c => ProjectProperty(c, sortProperty.PropertyName));
                                results = ordered;
                                break;
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Runs once per project, so the reflected property list is fetched again for every item. A
        /// project is kept only if it passes both date bounds and every filter whose key names a
        /// readable property.
        /// </summary>
        private static bool IncludeInResult(IEnumerable<StringKeyValuePair> filters, DateTime? fromDateTime, DateTime? toDateTime, ProjectModel projectCache)
        {
            PropertyInfo[] properties = typeof(ProjectModel).GetProperties();

            // Fails only when none of the five timestamps is strictly after fromDateTime; unset
            // timestamps give null, and null != true, so they never satisfy the bound.
            if (fromDateTime.HasValue && (
                projectCache.ExportedDateTime.IsGreaterThanNotIncludingMinDateTime(fromDateTime.Value) != true
                && projectCache.MergedDateTime.IsGreaterThanNotIncludingMinDateTime(fromDateTime.Value) != true
                && projectCache.DownloadedDateTime.IsGreaterThanNotIncludingMinDateTime(fromDateTime.Value) != true
                && projectCache.RetrievedDateTime.IsGreaterThanNotIncludingMinDateTime(fromDateTime.Value) != true
                && projectCache.PostProcessedDateTime.IsGreaterThanNotIncludingMinDateTime(fromDateTime.Value) != true))
            {
                return false;
            }

            // Checked separately from the lower bound, so different timestamps may satisfy each
            // one: a project with ExportedDateTime before fromDateTime and MergedDateTime after
            // toDateTime passes both bounds.
            if (toDateTime.HasValue && (
                projectCache.ExportedDateTime.IsLessThanNotIncludingMinDateTime(toDateTime.Value) != true
                && projectCache.MergedDateTime.IsLessThanNotIncludingMinDateTime(toDateTime.Value) != true
                && projectCache.DownloadedDateTime.IsLessThanNotIncludingMinDateTime(toDateTime.Value) != true
                && projectCache.RetrievedDateTime.IsLessThanNotIncludingMinDateTime(toDateTime.Value) != true
                && projectCache.PostProcessedDateTime.IsLessThanNotIncludingMinDateTime(toDateTime.Value) != true))
            {
                return false;
            }

            // Filters combine with AND; a key that names no readable ProjectModel property is
            // ignored rather than rejecting the project.
            foreach (StringKeyValuePair filter in filters)
            {
                PropertyInfo propertyInfo = properties
                    .Where(f => f.Name == filter.Key && f.CanRead)
                    .FirstOrDefault();

                if (propertyInfo != null)
                {
                    var value = propertyInfo.GetValue(projectCache, null);

                    // A null property value matches only a null filter value; a null filter value
                    // against a non-null property fails at the comparison below.
                    if (value == null && filter.Value != null)
                    {
                        return false; // can't filter if value is null
                    }

                    if (value == null)
                    {
                        continue;
                    }

                    string strValue = value.ToString();
                    // Matches on the ToString text, ignoring case under the current culture; a
                    // bool property that is True matches "true", and DateTime values must match
                    // the current culture's format.
                    if (filter.Value == null || !filter.Value.Equals(strValue, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static bool IsValidProjectProperty(string propertyName)
        {
            // Property names are matched exactly, including case.
            return typeof(ProjectModel).GetProperties().Where(p => p.Name == propertyName).Count() > 0;
        }

        private static object ProjectProperty(ProjectModel model, string propertyName)
        {
            // Sort keys are returned as object, so they are ordered with the default comparer and
            // the property type needs to implement IComparable.
            PropertyInfo propertyInfo = typeof(ProjectModel).GetProperties().Where(p => p.Name == propertyName).Single();
            return propertyInfo.GetValue(model, null);
        }
    }

    /// <summary>
    /// Only members marked DataMember are serialized; the XML-derived properties are recomputed on
    /// each read and are not part of the contract.
    /// </summary>
    [DataContract]
    public class ProjectModelLite
    {
        [DataMember]
        public virtual Guid ID { get; set; }

        /// <summary>
        /// The guid string without the curly braces
        /// </summary>
        [Display(Name = "ProjectID")]
        public string StringGuidNoCurlies
        {
            get
            {
                return ID.ToString().Replace("{", "").Replace("}", "");
            }
        }

        [DataMember]
        public virtual string Ctdf { get; set; }

        [DataMember]
        public virtual string CPName { get; set; }

        [DataMember]
        public virtual string User { get; set; }

        [DataMember]
        public virtual string Comment { get; set; }

        [DataMember]
        public virtual string ProjectStatus { get; set; }

        [DataMember]
        public virtual DateTime ExportedDateTime { get; set; }

        [DataMember]
        public virtual Boolean IsMerged { get; set; }

        [DataMember]
        public virtual string MergeMessage { get; set; }

        [DataMember]
        public virtual PostProcessingStatus PostProcessingStatus { get; set; }

        /// <summary>
        /// Each read parses ProjectXMLString again; when that string is null or empty this returns
        /// null.
        /// </summary>
        public virtual MergeResult MergeResult
        {
            get 
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.MergeResult;
                }

                return null;
            }
        }

        public virtual PostProcessingResult PostProcessingResult
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.PostProcessingResult;
                }

                return null;
            }
        }

        [DataMember]
        public virtual int NumRecordsMerged { get; set; }

        [DataMember]
        public virtual int MergeErrorCount { get; set; }

        [DataMember]
        public virtual DateTime MergedDateTime { get; set; }

        [DataMember]
        public virtual Boolean IsPostProcessable { get; set; }

        [DataMember]
        public virtual Boolean IsPostProcessed { get; set; }

        [DataMember]
        public virtual DateTime PostProcessedDateTime { get; set; }

        [DataMember]
        public virtual string PostProcessMessage { get; set; }

        [DataMember]
        public virtual string PostProcessMergeMessage { get; set; }

        [DataMember]
        public virtual int PostProcessNumRecordsMerged { get; set; }

        [DataMember]
        public virtual int PostProcessMergeErrorCount { get; set; }

        /// <summary>
        /// Source for Name, DisplayName, the download and retrieval fields, Organization,
        /// MergeResult and PostProcessingResult, none of which are stored separately.
        /// </summary>
        [DataMember]
        public virtual string ProjectXMLString { get; set; }

        public virtual string Name
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.Name;
                }

                return null;
            }
        }

        public virtual string DisplayName
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.DisplayName;
                }

                return null;
            }
        }

        public virtual Boolean IsExported
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.IsExported;
                }

                // Reports false when there is no XML to read from.
                return false;
            }
        }

        public virtual Boolean IsDownloaded
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.IsDownloaded;
                }

                return false;
            }
        }

        public virtual DateTime DownloadedDateTime
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.DownloadedDateTime;
                }

                // Without XML this gives MinValue, which the date filters treat as unset.
                return DateTime.MinValue;
            }
        }

        public virtual DateTime RetrievedDateTime
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.RetrievedDateTime;
                }

                return DateTime.MinValue;
            }
        }

        public virtual Boolean IsRetrieved
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.IsRetrieved;
                }

                return false;
            }
        }

        public virtual Guid DownloadedDeviceID
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.DownloadedDeviceID;
                }

                // Guid.Empty stands for "no device" when there is no XML.
                return Guid.Empty;
            }
        }

        public virtual string Organization
        {
            get
            {
                var pm = this.FromXMLString;
                if (pm != null)
                {
                    return pm.Organization;
                }

                return null;
            }
        }

        /// <summary>
        /// Null or empty text yields null; any other text goes to LoadXml, which throws
        /// XmlException when the text is not well-formed XML, and that exception propagates out of
        /// every derived getter. Each call builds a new document, so reading several derived
        /// properties parses the XML once per property.
        /// </summary>
        public ProjectModel FromXMLString
        {
            get
            {
                if (String.IsNullOrEmpty(ProjectXMLString))
                {
                    return null;
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(this.ProjectXMLString);
                return ProjectModel.FromXml(doc);
            }
        }
        /// <summary>
        /// Renames Ctdf to Solution and CPName to ProjectName, stores booleans as "Y" or "N", and
        /// stores PostProcessingStatus as its enum name. The XML-derived values are carried only
        /// inside the raw ProjectXMLString.
        /// </summary>
        public static ProjectModelDb ConvertToDbFormat(ProjectModelLite p)
        {
            return new ProjectModelDb()
            {
                ID = p.ID,
                Solution = p.Ctdf,
                ProjectName = p.CPName,
                User = p.User,
                ProjectStatus = p.ProjectStatus,
                PostProcessingStatus = p.PostProcessingStatus.ToString(),
                Comment = p.Comment,
                ExportedDateTime = p.ExportedDateTime,
                IsMerged = p.IsMerged ? "Y" : "N",
                MergeMessage = p.MergeMessage,
                NumRecordsMerged = p.NumRecordsMerged,
                MergeErrorCount = p.MergeErrorCount,
                MergedDateTime = p.MergedDateTime,
                IsPostProcessable = p.IsPostProcessable ? "Y" : "N",
                IsPostProcessed = p.IsPostProcessed ? "Y" : "N",
                PostProcessedDateTime = p.PostProcessedDateTime,
                PostProcessMessage = p.PostProcessMessage,
                PostProcessMergeMessage = p.PostProcessMergeMessage,
                PostProcessNumRecordsMerged = p.PostProcessNumRecordsMerged,
                PostProcessMergeErrorCount = p.PostProcessMergeErrorCount,
                ProjectXMLString = p.ProjectXMLString
            };
        }

    }
}
