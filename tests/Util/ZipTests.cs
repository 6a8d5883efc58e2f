/*
 * Packs a small folder into a zip under a path prefix and checks the result in three ways: it
 * reads the archive back entry by entry with ZipReader, it extracts one subfolder, and it confirms
 * that a failed add leaves the archive unchanged. TempDir supplies scratch folders, which each
 * test removes with CleanUp.
 */
using System.IO;
using System.Linq;
using System.Text;
using GARRALIA.Util;
using GARRALIA.Util.Zip;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class ZipTests
    {
        /// <summary>
        /// Builds a top-level file and a nested 10000-byte file, so the tests cover both subfolder
        /// paths and a larger entry.
        /// </summary>
        static TempDir MakeFolder()
        {
            var dir = new TempDir();
            Directory.CreateDirectory(Path.Combine(dir.Path, "sub"));
            File.WriteAllText(Path.Combine(dir.Path, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(dir.Path, "sub", "b.txt"), new string('b', 10000));
            return dir;
        }

        [Fact]
        public void PackedFolder_ReadsBackEntryByEntry()
        {
            TempDir source = MakeFolder(), work = new TempDir();
            string zipPath = work.Path + "pack.zip";

            // Each file is stored as the prefix plus its path relative to the folder, with forward
            // slashes. For example, sub/b.txt becomes Projects/p1/sub/b.txt.
            new ZipFile(zipPath).AddToZip(source.Path, "Projects/p1");

            var read = new System.Collections.Generic.Dictionary<string, string>();
            var reader = new ZipReader(zipPath);
            // Only files become entries, so the count is two and there are no folder entries.
            Assert.Equal(2, reader.Entries.Count);
            // MoveNext advances to the next entry, and Read then returns bytes from that entry
            // only.
            while (reader.MoveNext())
            {
                var buffer = new byte[reader.Current.Length];
                // A read the size of the entry's Length returns every byte, and any further read
                // returns 0 at the end of the entry.
                Assert.Equal(buffer.Length, reader.Read(buffer, 0, buffer.Length));
                Assert.Equal(0, reader.Read(new byte[16], 0, 16));
                read[reader.Current.Name] = Encoding.UTF8.GetString(buffer);
            }
            reader.Close();

            Assert.Equal("alpha", read["Projects/p1/a.txt"]);
            Assert.Equal(new string('b', 10000), read["Projects/p1/sub/b.txt"]);
            source.CleanUp();
            work.CleanUp();
        }

        [Fact]
        public void AddThenExtract_SubFolder_RestoresFilesUnderTarget()
        {
            TempDir source = MakeFolder(), work = new TempDir();
            var zip = new ZipFile(work.Path + "pack.zip");
            // The byte-array overload stores the bytes under exactly the given entry name.
            zip.AddToZip(Encoding.UTF8.GetBytes("1.0"), "container.ini");
            zip.AddToZip(source.Path, "Projects/p1");

            // Only entries under the prefix are written, with the prefix removed.
            // Projects/p1/sub/b.txt lands at out/sub/b.txt, and container.ini is skipped.
            zip.Extract(work.Path + "out", "Projects/p1");

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(work.Path, "out", "a.txt")));
            Assert.True(File.Exists(Path.Combine(work.Path, "out", "sub", "b.txt")));
            Assert.False(File.Exists(Path.Combine(work.Path, "out", "container.ini")));
            // The entry names are sorted before comparison, because their order is not relied on.
            Assert.Equal(new[] { "container.ini", "Projects/p1/a.txt", "Projects/p1/sub/b.txt" }, zip.EntryNames.OrderBy(n => n));
            source.CleanUp();
            work.CleanUp();
        }

        [Fact]
        public void AddingFileInUse_LeavesArchiveAsItWas()
        {
            TempDir source = MakeFolder(), work = new TempDir();
            var zip = new ZipFile(work.Path + "pack.zip");
            zip.AddToZip(Encoding.UTF8.GetBytes("1.0"), "container.ini");
            string inUse = Path.Combine(source.Path, "a.txt");

            // Opening the file with FileShare.None locks it, so AddToZip cannot read it and throws
            // IOException.
            using (new FileStream(inUse, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Throws<IOException>(() => zip.AddToZip(inUse));

            // After the failure the archive still holds only the earlier entry, with its content
            // intact.
            Assert.Equal(new[] { "container.ini" }, zip.EntryNames);
            Assert.Equal("1.0", Encoding.UTF8.GetString(zip.GetEntry("container.ini")));
            source.CleanUp();
            work.CleanUp();
        }
    }
}
