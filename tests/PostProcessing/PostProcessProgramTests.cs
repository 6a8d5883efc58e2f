/*
 * Starts the post-processing executable under mono as a child process and checks its exit code and
 * the result file it leaves. Run joins stdout and stderr so that a failed assertion can show the
 * program's output. Each run gets a new temporary cache root with a ProjectCache folder. The full
 * run builds a merged project there with empty retrieved files, then reads PPResult.xml back with
 * XmlSerializer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using GARRALIA.Project;
using Xunit;

namespace GARRALIA.Tests.PostProcessing
{
    /// <summary>
    /// Runs GARRALIA.FieldServer.PostProcess.exe (029) the way the FieldServer service starts it.
    /// </summary>
    public class PostProcessProgramTests
    {
        static int Run(string arguments, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GARRALIA.FieldServer.PostProcess.exe");
            // The exe path is quoted so that a base directory with spaces stays one argument to
            // mono.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                // Output is read before WaitForExit, and ExitCode is read only after the process
                // has ended.
                output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        static string NewCacheRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "garralia-pp-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "ProjectCache"));
            return root;
        }

        [Fact]
        public void WithoutArguments_ExitsWith1()
        {
            // The output is passed as the message, so a wrong exit code shows what the program
            // printed.
            Assert.True(Run("", out string output) == 1, output);
        }

        [Fact]
        public void MissingProject_ExitsWith1()
        {
            // A new cache root and a random project id mean no project can be found.
            Assert.Equal(1, Run("-cacheRoot=" + NewCacheRoot() + " -projectId=" + Guid.NewGuid(), out _));
        }

        [Fact]
        public void MergedProject_ReachesTheLicenceCheck_AndWritesPPResultForThe031Reader()
        {
            string cacheRoot = NewCacheRoot();
            string cache = Path.Combine(cacheRoot, "ProjectCache");
            var model = new ProjectModel("Survey", cache) { Name = "Survey" };
            var controller = new ProjectController(model, cache);
            // $$$PPData under the Retrieve folder holds the data the run picks up.
            string ppData = Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$PPData");
            Directory.CreateDirectory(ppData);
            File.WriteAllText(Path.Combine(ppData, "Survey.ssf"), "");
            File.WriteAllText(Path.Combine(ppData, "$$PPMerge.gdt"), "");
            // Marks the project merged, which lets the run get as far as the licence check.
            controller.SetMerged(new MergeResult());

            int exitCode = Run("-cacheRoot=" + cacheRoot + " -projectId=" + model.ID + " -LoggerId=7", out string output);

            // The exit code is 0 even though the result reports failure: the licence refusal is
            // recorded in the result file, not in the exit code.
            Assert.True(exitCode == 0, output);
            // 031 reads the result from the project's post-processing folder.
            string resultFile = Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.PostProcess), "PPResult.xml");
            PostProcessingResult result;
            using (FileStream stream = File.OpenRead(resultFile))
            {
                result = (PostProcessingResult)new XmlSerializer(typeof(PostProcessingResult)).Deserialize(stream);
            }
            // With no licence the run ends unprocessed, and the licence error becomes the result's
            // message.
            Assert.False(result.Success);
            Assert.Equal("Pathfinder Office License Error: \nCould not get license: LICENSE_UNAVAILABLE", result.Message);
            Assert.Equal(PostProcessingStatus.Unprocessed, result.PostProcessingStatus);
            // PrepareForPostProcessing copied the retrieved data for the engine.
            Assert.True(File.Exists(Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.PostProcess), "$$$PPData", "Survey.ssf")));
        }
    }
}
