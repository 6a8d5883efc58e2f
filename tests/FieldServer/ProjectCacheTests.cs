/*
 * Loads three project folders into the PostgreSQL project table and queries them back with
 * filters, sorting, paging and merge-date ranges. xUnit builds a new instance for each test, so
 * each test gets a fresh folder, a recreated database and three projects written to disk by the
 * constructor, and Dispose deletes the folder. Two projects belong to u1, Alpha with SolB and
 * Bravo with SolA, and one belongs to u2. Their merge times fall one day apart at the same hour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARRALIA.FieldServer.ProjectCache;
using GARRALIA.Project;
using GARRALIA.Util;
using Npgsql;
using Xunit;

namespace GARRALIA.Tests.FieldServer
{
    public class ProjectCacheTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps each test instance's files apart.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "fs-project-cache-" + Guid.NewGuid().ToString("N"));
        private readonly ProjectCacheMgr _mgr;
        private readonly List<ProjectModel> _projects = new List<ProjectModel>();

        public ProjectCacheTests()
        {
            _mgr = new ProjectCacheMgr(NpgsqlFactory.Instance, FieldServerDatabase.Create(), _folder, "public", DatabaseType.POSTGRES);
            AddProject("Alpha", "u1", "SolB", new DateTime(2024, 3, 1, 10, 0, 0));
            AddProject("Bravo", "u1", "SolA", new DateTime(2024, 3, 2, 10, 0, 0));
            AddProject("Charlie", "u2", "SolC", new DateTime(2024, 3, 3, 10, 0, 0));
        }

        private void AddProject(string name, string user, string solution, DateTime merged)
        {
            // Ctdf holds the solution name that queries sort on as "Solution". The project's ID
            // names its folder, which holds Project.xml.
            var project = new GARRALIA.Project.ProjectModel(name) { Name = name, User = user, Ctdf = solution, IsMerged = true, MergedDateTime = merged };
            var dir = Directory.CreateDirectory(Path.Combine(_folder, project.ID.ToString()));
            project.GetXmlDocument().Save(Path.Combine(dir.FullName, "Project.xml"));
            _projects.Add(project);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private void Load()
        {
            var events = new List<int>();
            // Collects NumberLoaded from each ImportUpdated event raised during the load.
            _mgr.ImportUpdated += (s, e) => events.Add(e.NumberLoaded);
            _mgr.LoadFromFolderToTable(_folder, "job");
            Assert.Equal(4, events.Count); // one per project, then the final one
        }

        [Fact]
        public void LoadQueryWithFilterSortPagingAndUpdate()
        {
            Load();

            var userFilter = new[] { new StringKeyValuePair("User", "u1") };
            var bySolution = new[] { new SortDefinition { PropertyName = "Solution", SortDirection = SortDirection.Ascending } };
            // The u1 filter leaves Alpha (SolB) and Bravo (SolA). Ascending order puts Bravo
            // first, and offset 0 with count 1 returns only Bravo, while TotalCount still reports
            // both matches.
            var page = _mgr.GetProjects(userFilter, bySolution, null, null, 0, 1, true);
            Assert.Equal(2, page.TotalCount);
            Assert.Equal("Bravo", page.PageResult.Single().CPName);

            var descending = new[] { new SortDefinition { PropertyName = "Solution", SortDirection = SortDirection.Desc } };
            // Descending order gives Alpha then Bravo. Offset 1 skips Alpha, and count 5 returns
            // just the one row left.
            page = _mgr.GetProjects(userFilter, descending, null, null, 1, 5, true);
            Assert.Equal("Bravo", page.PageResult.Single().CPName);

            var alpha = _projects[0];
            alpha.Comment = "checked";
            // Updating a project already in the table changes its comment, and the total stays at
            // three.
            _mgr.InsertOrUpdateProject(alpha);
            Assert.Equal("checked", _mgr.GetProject(alpha.ID, true).Comment);
            // An empty filter array with every other argument null returns all three projects.
            Assert.Equal(3, _mgr.GetProjects(new StringKeyValuePair[0], null, null, null, null, null, true).TotalCount);
        }

        [Fact]
        public void ReloadSkipsProjectsAlreadyInTheTable()
        {
            Load();
            var loaded = new List<int>();
            // Load's handler is still attached too. Last is the final event, whose count of 0
            // shows none of the three projects was loaded again.
            _mgr.ImportUpdated += (s, e) => loaded.Add(e.NumberLoaded);
            _mgr.LoadFromFolderToTable(_folder, "again");
            Assert.Equal(0, loaded.Last());
        }

        [Fact]
        public void MergedDateRangeIncludesMinimumAndExcludesMaximum()
        {
            Load();
            // The minimum is Bravo's merge time and the maximum is Charlie's. Bravo is included,
            // Charlie is excluded at the maximum, and Alpha falls before the range.
            var result = _mgr.GetProjects(new StringKeyValuePair[0], null, new DateTime(2024, 3, 2, 10, 0, 0), new DateTime(2024, 3, 3, 10, 0, 0), null, null, true);
            Assert.Equal("Bravo", result.PageResult.Single().CPName);
        }
    }
}
