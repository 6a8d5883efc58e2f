/*
 * Keeps a database table of projects in step with project data read from disk and serves filtered,
 * sorted and paged reads from it. Every public method opens its own short-lived context through
 * GetDatabase, which builds it from the provider factory, connection string, schema and database
 * type given to the constructor. LoadFromFolderToTable streams projects from a folder in chunks of
 * 500. It adds only IDs not yet stored and raises ImportUpdated as it goes. InsertOrUpdateProject
 * writes one project, overwriting the stored values when its ID already exists. GetProjects and
 * GetProject read rows back as ProjectModelLite, and ValidateConnection proves the connection
 * works by counting stored projects.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.ProjectCache
{
    public class ProjectCacheMgr
    {
        /// <summary>
        /// Creates a new connection for every context, so no connection is shared between calls.
        /// </summary>
        private DbProviderFactory _factory;
        private string _connectionString;
        private string _projectCachePath;
        private string _defaultSchemaName;
        private DatabaseType _dbType;

        /// <summary>
        /// Raised once per project during LoadFromFolderToTable and once more at the end. The same
        /// args instance is reused and mutated each time, so handlers that keep it see later
        /// values.
        /// </summary>
        public event EventHandler<ImportStatusUpdateEventArgs> ImportUpdated;

        public ProjectCacheMgr(DbProviderFactory factory, string connectionString, string projectCachePath, string defaultSchema, DatabaseType dbType)
        {
            // With the null initializer, Entity Framework never creates or migrates the database,
            // so the schema must already exist. The setting is static and applies to every
            // ProjectCacheContext in the process.
            Database.SetInitializer<ProjectCacheContext>(new NullDatabaseInitializer<ProjectCacheContext>());

            _factory = factory;
            _connectionString = connectionString;
            _projectCachePath = projectCachePath;
            _defaultSchemaName = defaultSchema;
            _dbType = dbType;
        }

        /// <summary>
        /// The caller owns the returned context and must dispose it. Every method here wraps it in
        /// a using block, which also releases the connection.
        /// </summary>
        protected ProjectCacheContext GetDatabase()
        {
            var conn = _factory.CreateConnection();
            conn.ConnectionString = _connectionString;
            return ProjectCacheContext.GetContext(conn, _defaultSchemaName, _dbType);
        }

        /// <summary>
        /// On success this returns a message that includes the row count. Any failure is logged,
        /// then thrown again as a new Exception whose message carries the original message.
        /// </summary>
        public string ValidateConnection()
        {
            var returnValue = "";
            try
            {
                var projectCount = 0;
                using (var db = this.GetDatabase())
                {
                    projectCount = db.Projects.Count();
                    returnValue += "Project Status connection succeeded. " + projectCount + " records found in data store.";
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error validating project status database connection.", ex);
                throw new Exception("Error validating project status database connection. Message: " + ex.Message);
            }

            return returnValue;
        }

        public void LoadFromFolderToTable(string path, string jobid)
        {
            var numberNew = 0;
            var countProcessed = 0;

            var returnValue = new ImportStatusUpdateEventArgs();

            // The load is deferred, and the chunkable wrapper lets the loop below pull 500
            // projects at a time without holding the whole folder in memory.
            var chunkable = ProjectModel.LoadCacheDeferred(path).ToChunkableList();
            try
            {
                // The total is counted separately from the deferred load and is used only for
                // progress reporting.
                var totalCount = ProjectModel.GetCount(path);

                do
                {
                    // A fresh context per chunk keeps the change tracker small. Disabling
                    // automatic change detection avoids scanning tracked entities on every Add.
                    using (var db = this.GetDatabase())
                    {
                        db.Configuration.AutoDetectChangesEnabled = false;
                        var numToTake = 500;

                        foreach (var project in chunkable.TakeNext(numToTake))
                        {
                            // Get the corresponding database formatted object.
                            var dbProject = ProjectModelLite.ConvertToDbFormat(project);

                            // Projects already in the table are skipped, not updated, so numberNew
                            // counts only additions. For example, a chunk of 500 with 20 stored
                            // IDs adds 480 to numberNew and 500 to countProcessed.
                            if (db.Projects.Where(it => it.ID == dbProject.ID).Count() == 0)
                            {
                                db.Projects.Add(dbProject);
                                numberNew++;
                            }

                            countProcessed++;

                            returnValue.AdditionalInfo = "(IMPORT IN PROGRESS)";
                            returnValue.NumberProcessed = countProcessed;
                            returnValue.TotalToProcess = totalCount;
                            returnValue.NumberLoaded = numberNew;
                            returnValue.jobid = jobid;

                            // Progress is reported per project, before the chunk has been saved.
                            ImportUpdated(this, returnValue);
                        }

                        // One SaveChanges per chunk, so if a later chunk fails, the chunks saved
                        // before it stay in the database.
                        db.SaveChanges();
                    }
                    
                }
                while (!chunkable.Finished);

                // The final event has AdditionalInfo cleared, which tells listeners the import has
                // completed.
                returnValue.AdditionalInfo = "";
                ImportUpdated(this, returnValue);
            }
            catch (Exception ex)
            {
                returnValue.AdditionalInfo = "(An error occurred while saving to the database)";
                // The error is logged and then rethrown, so the caller still sees the failure.
                Logger.LogError("Error occurred saving projects to the database", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Each filter is turned into a nullable value, and a null value leaves that condition out
        /// of the query. Only the first sort definition is honoured, and paging defaults to the
        /// first 200 rows.
        /// </summary>
        public ProjectStatusResult GetProjects(IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> orderByProperties, DateTime? minDateTime, DateTime? maxDateTime, int? fromResult, int? numResults, bool lightweight)
        {
            var returnValue = new ProjectStatusResult();

            using (var db = this.GetDatabase())
            {
                DateTime? fromDateToUse = null;
                DateTime? toDateToUse = null;
                string IsPostProcessableToUse = null;
                string IsPostProcessedToUse = null;
                string ProjectStatusToUse = null;
                string UsernameToUse = null;
                Guid? ProjectIDToUse = null;

                if (minDateTime.HasValue)
                    fromDateToUse = minDateTime;

                if (maxDateTime.HasValue)
                    toDateToUse = maxDateTime;

                // Keys are matched ignoring case, and when a key appears more than once, the first
                // value wins. The two IsPostProcessable checks map True and False to the stored
                // flags Y and N, and False wins if both are given.
                if (filters.Count(item => item.Key.Equals("ProjectStatus", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    ProjectStatusToUse = filters.FirstOrDefault(it => it.Key.Equals("ProjectStatus", StringComparison.CurrentCultureIgnoreCase)).Value;

                // IsPostProcessable = True
                if (filters.Count(item => item.Key.Equals("IsPostProcessable", StringComparison.CurrentCultureIgnoreCase) && item.Value.Equals("True", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    IsPostProcessableToUse = "Y";
                // IsPostProcessable = False
                if (filters.Count(item => item.Key.Equals("IsPostProcessable", StringComparison.CurrentCultureIgnoreCase) && item.Value.Equals("False", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    IsPostProcessableToUse = "N";

                // IsPostProcessed = True
                if (filters.Count(item => item.Key.Equals("IsPostProcessed", StringComparison.CurrentCultureIgnoreCase) && item.Value.Equals("True", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    IsPostProcessedToUse = "Y";
                // IsPostProcessed = False
                if (filters.Count(item => item.Key.Equals("IsPostProcessed", StringComparison.CurrentCultureIgnoreCase) && item.Value.Equals("False", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    IsPostProcessedToUse = "N";

                // The User filter compares for exact equality against the stored user column.
                if (filters.Count(item => item.Key.Equals("User", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    UsernameToUse = filters.FirstOrDefault(it => it.Key.Equals("User", StringComparison.CurrentCultureIgnoreCase)).Value;

                // Guid.Parse throws on a malformed ID, and nothing in this method catches it.
                if (filters.Count(item => item.Key.Equals("ID", StringComparison.CurrentCultureIgnoreCase)) > 0)
                    ProjectIDToUse = Guid.Parse(filters.FirstOrDefault(it => it.Key.Equals("ID", StringComparison.CurrentCultureIgnoreCase)).Value);

                SortDefinition orderByToUse = null;
                List<SortDefinition> defSort = new List<SortDefinition>();

                defSort.Add(new SortDefinition() { PropertyName = "MergedDateTime", SortDirection = SortDirection.Desc });

                // An absent or empty orderByProperties falls back to MergedDateTime descending,
                // and any entries after the first are ignored.
                orderByToUse = orderByProperties != null && orderByProperties.Count() > 0 ? orderByProperties.First() : defSort.First();

                System.Linq.Expressions.Expression sortExpression = null;
                // An unknown property name still sorts on MergedDateTime but keeps the requested
                // direction. The match is case-sensitive, and Project Name contains a space.
                switch (orderByToUse.PropertyName)
                {
                    case "MergedDateTime":
                        sortExpression = (System.Linq.Expressions.Expression<Func<ProjectModelDb, DateTime?>>)(x => x.MergedDateTime);
                        break;
                    case "Solution":
                        sortExpression = (System.Linq.Expressions.Expression<Func<ProjectModelDb, string>>)(x => x.Solution);
                        break;
                    case "User":
                        sortExpression = (System.Linq.Expressions.Expression<Func<ProjectModelDb, string>>)(x => x.User);
                        break;
                    case "Project Name":
                        sortExpression = (System.Linq.Expressions.Expression<Func<ProjectModelDb, string>>)(x => x.ProjectName);
                        break;
                    default:
                        sortExpression = (System.Linq.Expressions.Expression<Func<ProjectModelDb, DateTime?>>)(x => x.MergedDateTime);
                        break;
                }

                // The date range is half-open, covering minDateTime up to but not including
                // maxDateTime. Rows with a null MergedDateTime drop out once either bound is set.
                var matchingItems = from it in db.Projects
                                    where
                                       (fromDateToUse == null || it.MergedDateTime >= fromDateToUse) &&
                                       (toDateToUse == null || it.MergedDateTime < toDateToUse) &&
                                       (IsPostProcessableToUse == null || it.IsPostProcessable == IsPostProcessableToUse) &&
                                       (IsPostProcessedToUse == null || it.IsPostProcessed == IsPostProcessedToUse) &&
                                       (UsernameToUse == null || it.User == UsernameToUse) &&
                                       (ProjectStatusToUse == null || it.ProjectStatus == ProjectStatusToUse) &&
                                       (ProjectIDToUse == null || it.ID == ProjectIDToUse)
                                    select it;

                IQueryable<ProjectModelDb> sortedItems = null;

                // OrderBy needs the key type known at compile time, so the expression is cast to
                // both possible shapes. Exactly one cast succeeds for each case in the switch.
                var sortExpressionTypedDateTime = sortExpression as Expression<Func<ProjectModelDb, DateTime?>>;
                var sortExpressionTypedString = sortExpression as Expression<Func<ProjectModelDb, string>>;

                if (sortExpressionTypedDateTime != null)
                {
                    if (orderByToUse.SortDirection == SortDirection.Desc)
                        sortedItems = matchingItems.OrderByDescending(sortExpressionTypedDateTime);
                    else
                        sortedItems = matchingItems.OrderBy(sortExpressionTypedDateTime);
                }

                if (sortExpressionTypedString != null)
                {
                    if (orderByToUse.SortDirection == SortDirection.Desc)
                        sortedItems = matchingItems.OrderByDescending(sortExpressionTypedString);
                    else
                        sortedItems = matchingItems.OrderBy(sortExpressionTypedString);
                }

                var skip = fromResult;
                var take = numResults;

                // With the defaults, fromResult 400 and numResults null return rows 401 to 600 of
                // the sorted set.
                if (!skip.HasValue)
                    skip = 0;

                if (!take.HasValue)
                    take = 200;

                var totalCount = 0;

                // TotalCount is counted before paging, so it reports every matching row, not just
                // the page. This runs as a separate query from the page fetch.
                totalCount = sortedItems.Count();

                var pageResults = sortedItems.Skip(skip.GetValueOrDefault()).Take(take.GetValueOrDefault()).ToArray();

                // Rows are converted only after ToArray has pulled the page into memory, and the
                // lightweight flag is passed through to each conversion.
                returnValue.PageResult = pageResults.Select(it => ProjectModelDb.ConvertToProjectLite(it, lightweight)).ToArray();
                returnValue.TotalCount = totalCount;
            }
            return returnValue;
        }

        public ProjectModelLite GetProject(Guid id, bool lightweight)
        {
            using (var db = this.GetDatabase())
            {
                // When no row has this ID, dbProject is null, and that null is passed on to
                // ConvertToProjectLite.
                ProjectModelDb dbProject = db.Projects.FirstOrDefault(it => it.ID == id);
                ProjectModelLite returnValue =  ProjectModelDb.ConvertToProjectLite(dbProject, lightweight);
                return returnValue;
            }
        }

        public void InsertOrUpdateProject(ProjectModel projectModel)
        {
            try
            {
                using (var db = this.GetDatabase())
                {
                    var projectGuidString = ((ProjectModelLite)projectModel).ID;
                    var existingProject = db.Projects.FirstOrDefault(it => it.ID == projectGuidString);
                    ProjectModelLite projectModelLite = projectModel;
                    ProjectModelDb updatedProject = ProjectModelLite.ConvertToDbFormat(projectModelLite);
                    if (existingProject != null)
                    {
                        // SetValues copies the new scalar values onto the tracked row, so
                        // SaveChanges updates the existing record instead of inserting a
                        // duplicate.
                        db.Entry(existingProject).CurrentValues.SetValues(updatedProject);
                    }
                    else
                    {
                        db.Projects.Add(updatedProject);
                    }
                    
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller gets no sign that the write
                // failed. The ID is formatted in braces.
                Logger.LogError("Error updating project status table for project " + ((ProjectModelLite)projectModel).ID.ToString("B"), ex);
            }
        }
    }
}
