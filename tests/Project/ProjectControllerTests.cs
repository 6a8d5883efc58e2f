/*
 * Exercises ProjectController against a new cache folder for each test. The tests cover building a
 * project's folder tree, recording merge and post-processing results, saving and reopening the
 * project file, and reading status from files under the retrieve folder. They also cover exporting
 * an SSF file and loading a cache that contains an unreadable project. A project's files live in a
 * subfolder of the cache named by its ID, and this is the folder that ProjectModel.Open and
 * LoadCacheDeferred read back.
 */
using System;
using System.IO;
using System.Linq;
using GARRALIA.Project;
using Xunit;

namespace GARRALIA.Tests.Projects
{
    /// <summary>
    /// ProjectModel keeps its cache folder in a static, so the tests that set it run one at a time.
    /// </summary>
    [Collection("ProjectCache")]
    public class ProjectControllerTests
    {
        static string NewCache()
        {
            // A GUID in "N" form gives each test its own cache, so projects left over from earlier
            // runs never show up in another test's cache.
            var dir = Path.Combine(Path.GetTempPath(), "garralia-project-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void CacheFolders_MergedAndPostProcessed_LockedSaved_Reloaded()
        {
            var cache = NewCache();
            var model = new ProjectModel("Survey", cache) { Name = "Survey", Ctdf = "Water" };
            var controller = new ProjectController(model, cache);
            controller.CreateProjectDirectories();
            // The project's root folder is the cache folder plus the model's ID; the folder checks
            // and the lock-file check use this path.
            var root = Path.Combine(cache, model.ID.ToString());
            Assert.True(Directory.Exists(Path.Combine(root, "Export", "$$$Forms")));
            Assert.True(Directory.Exists(Path.Combine(root, "Export", "$$$Fonts")));
            Assert.True(Directory.Exists(Path.Combine(root, "Return")));

            var merge = new MergeResult { Message = "1 record merged" };
            merge.AddRecordMergeResult(new RecordMergeResult("db", "Poles", "ID", "1", null, RecordMergeType.Insert));
            controller.SetMerged(merge);
            controller.SetPostProcessed(new PostProcessingResult(true, 0, 0, 0, 5, 0, "corrected", "log", PostProcessingStatus.FinalAndComplete) { MergeResult = merge });
            // Save runs while the locking stream is still open; after the stream is disposed,
            // PostProcessingLock.txt remains on disk, as the last assert checks.
            using (var lockStream = controller.GetLockingStream())
            {
                Assert.NotNull(lockStream);
                controller.Save();
            }

            // Open reads the project back from disk by ID, so every assert below reads the saved
            // values, not the model in memory.
            var loaded = ProjectModel.Open(model.ID, cache);
            // DisplayName puts Ctdf in parentheses after Name: "Survey" and "Water" give "Survey
            // (Water)".
            Assert.Equal("Survey (Water)", loaded.DisplayName);
            Assert.True(loaded.IsMerged);
            Assert.True(loaded.IsPostProcessed);
            Assert.Equal(1, loaded.NumRecordsMerged);
            Assert.Equal("corrected", loaded.PostProcessMessage);
            Assert.Equal(PostProcessingStatus.FinalAndComplete, loaded.PostProcessingStatus);
            // Both times are compared in the sortable "s" format, so they only have to match to
            // the second after the save.
            Assert.Equal(model.MergedDateTime.ToString("s"), loaded.MergedDateTime.ToString("s"));
            // The project was merged and post-processed with FinalAndComplete, and it reports
            // "Complete".
            Assert.Equal("Complete", loaded.ProjectStatus);
            Assert.True(File.Exists(Path.Combine(root, "PostProcessingLock.txt")));
        }

        [Fact]
        public void RetrievedSsf_MakesProjectPostProcessable_UntilManuallyPostProcessed()
        {
            var cache = NewCache();
            var model = new ProjectModel("Survey", cache);
            var controller = new ProjectController(model, cache);
            // The retrieve folder gets a $$$PPData subfolder holding an empty .ssf and an empty
            // $$PPMerge.gdt; the status is read from these files only being there.
            var ppData = Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$PPData");
            Directory.CreateDirectory(ppData);
            File.WriteAllText(Path.Combine(ppData, "Survey.ssf"), "");
            File.WriteAllText(Path.Combine(ppData, "$$PPMerge.gdt"), "");

            controller.SetMerged(new MergeResult());
            // With those files present, a merge leaves the project "Post-Processable" instead of
            // "Complete".
            Assert.Equal("Post-Processable", model.ProjectStatus);

            // Recording a post-process merge marks the project as manually post-processed, which
            // moves its status to "Complete".
            controller.SetPostProcessMerged(new MergeResult());
            Assert.True(model.IsPostProcessed);
            Assert.Equal(PostProcessingStatus.ManualComplete, model.PostProcessingStatus);
            Assert.Equal("Complete", model.ProjectStatus);
        }

        [Fact]
        public void SsfUnderPPData_IsExported_WithoutPPDataFolder()
        {
            var cache = NewCache();
            var controller = new ProjectController(new ProjectModel("Survey", cache), cache);
            // This folder is named PPData, without the $$$ prefix used in the previous test.
            var ppData = Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Retrieve), "PPData");
            Directory.CreateDirectory(ppData);
            File.WriteAllText(Path.Combine(ppData, "Survey.ssf"), "raw");
            File.WriteAllText(Path.Combine(ppData, "Survey.mer"), "");

            var target = Path.Combine(cache, "export.ssf");
            controller.ExportSSF(target);
            // The target gets the .ssf file's contents, "raw", not the empty .mer file next to it.
            Assert.Equal("raw", File.ReadAllText(target));
        }

        [Fact]
        public void DeferredCacheLoad_SkipsAnUnreadableProjectFile()
        {
            var cache = NewCache();
            var model = new ProjectModel("Survey", cache) { Name = "Survey" };
            new ProjectController(model, cache).Save();
            // A second project folder holds a truncated Project.xml next to the good project.
            var broken = Directory.CreateDirectory(Path.Combine(cache, Guid.NewGuid().ToString()));
            File.WriteAllText(Path.Combine(broken.FullName, "Project.xml"), "<Project");

            // Deferred loading returns only the saved project; the unreadable one is skipped and
            // does not throw.
            Assert.Equal(new[] { model.ID }, ProjectModel.LoadCacheDeferred(cache).Select(p => p.ID));
        }

        [Fact]
        public void NewFileSystemTarget_ListsNoProjects()
        {
            // A new, empty cache folder gives a target with no projects.
            Assert.Empty(new FileSystemProjectTarget(NewCache()).Projects);
        }
    }
}
