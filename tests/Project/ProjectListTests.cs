/*
 * Checks FilterAndSort on projects, with property filters, a date window and sort definitions
 * applied together.
 */
using System;
using System.Linq;
using GARRALIA.Project;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Projects
{
    public class ProjectListTests
    {
        [Fact]
        public void FilterAndSort_ByPropertyDateRangeAndOrder()
        {
            var projects = new[]
            {
                new ProjectModel("Alpha") { User = "ann", ExportedDateTime = new DateTime(2020, 1, 10) },
                new ProjectModel("Bravo") { User = "bob", ExportedDateTime = new DateTime(2020, 1, 20) },
                new ProjectModel("Charlie") { User = "ANN", MergedDateTime = new DateTime(2020, 1, 30) },
                new ProjectModel("Delta") { User = "ann" },
                new ProjectModel("Echo") { User = "ann", ExportedDateTime = new DateTime(2021, 1, 1) },
            };

            // User matches both ann and ANN, so the filter ignores case. Bravo fails on user,
            // Delta has no date and Echo falls after the window. Charlie counts by its merged
            // date. The unknown sort property is skipped, and CPName descending orders the two
            // that remain.
            var result = projects.FilterAndSort(
                new[] { new StringKeyValuePair("User", "ann") },
                new[]
                {
                    new SortDefinition { PropertyName = "NoSuchProperty" },
                    new SortDefinition { PropertyName = "CPName", SortDirection = SortDirection.Descending },
                },
                new DateTime(2020, 1, 5), new DateTime(2020, 2, 1));

            Assert.Equal(new[] { "Charlie", "Alpha" }, result.Select(p => p.CPName));
        }
    }
}
