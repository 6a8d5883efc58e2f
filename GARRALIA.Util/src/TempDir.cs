using System;
using System.IO;

namespace GARRALIA.Util
{
    /// <summary>
    /// A new, empty folder under the system temp path, deleted by CleanUp (or Dispose) or, failing
    /// that, when the object is finalized. Path ends with a separator, so callers append file names to it
    /// directly. Callers that only keep Path call Persist after their last use of it, so the
    /// folder is not deleted while they still work in it.
    /// </summary>
    public class TempDir : IDisposable
    {
        readonly string _root;

        public TempDir()
            : this(null)
        {
        }

        /// <summary>
        /// With a name, Path is a folder of that name inside the new temp folder.
        /// </summary>
        public TempDir(string name)
        {
            _root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GARRALIA", Guid.NewGuid().ToString("N"));
            string path = string.IsNullOrEmpty(name) ? _root : System.IO.Path.Combine(_root, name);
            Directory.CreateDirectory(path);
            Path = path + System.IO.Path.DirectorySeparatorChar;
        }

        ~TempDir()
        {
            Delete();
        }

        public string Path { get; private set; }

        /// <summary>
        /// Keeps this object, and so its folder, alive up to the point of the call.
        /// </summary>
        public void Persist()
        {
            GC.KeepAlive(this);
        }

        public void CleanUp()
        {
            Delete();
            GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            CleanUp();
        }

        public override string ToString()
        {
            return Path;
        }

        void Delete()
        {
            try
            {
                if (Directory.Exists(_root))
                    Directory.Delete(_root, true);
            }
            catch (Exception e)
            {
                Logger.LogWarning("Could not delete temporary folder " + _root + ": " + e.Message);
            }
        }
    }
}
