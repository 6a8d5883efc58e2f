/*
 * Describes one cached mobile file and keeps that description as JSON next to the file's data. A
 * FileMetadata names two files in the cache directory, FileId plus ".data" and FileId plus
 * ".metadata". Save writes the metadata file and Load reads it back, while the static path helpers
 * let callers find either file from an id alone. Every path helper checks the id before joining it
 * to the directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.Web.Services.Mobile
{
    public enum FileType
    {
        Download,
        Upload
    }

    public class FileMetadata
    {
        public FileMetadata()
        {
            // Two random GUIDs give 32 bytes, which Base64 turns into a 44-character id. Any
            // characters not allowed in file names, such as '/', are then replaced with '_'.
            FileId = Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray());
            foreach (char badChar in Path.GetInvalidFileNameChars())
            {
                FileId = FileId.Replace(badChar, '_');
            }
        }

        public String FileId { get; set; }
        public String Username { get; set; }
        public DateTime CreatedDate { get; set; }
        public Int64 FileSize { get; set; }
        public FileType FileType { get; set; }

        public static FileMetadata Load( string cachePath, string fileId )
        {
            string metadataText = File.ReadAllText(GetMetadataFilePath(cachePath, fileId));
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // The serializer builds the object through the parameterless constructor and then sets
            // the properties, so the saved FileId replaces the random one the constructor made.
            return serializer.Deserialize<FileMetadata>( metadataText );
        }

        public static string GetFilePath( string cacheDirectoryPath, string fileId )
        {
            return Path.Combine(cacheDirectoryPath, CheckFileId(fileId) + ".data");
        }

        public string GetFilePath( string cacheDirectoryPath )
        {
            return GetFilePath(cacheDirectoryPath, FileId);
        }

        public static string GetMetadataFilePath(string cacheDirectoryPath, string fileId)
        {
            return Path.Combine(cacheDirectoryPath, CheckFileId(fileId) + ".metadata");
        }

        /// <summary>
        /// Rejects any id that contains a character not allowed in a file name, such as a path
        /// separator. A null id is returned unchanged.
        /// </summary>
        private static string CheckFileId(string fileId)
        {
            if (fileId != null && fileId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("Invalid file ID.", "fileId");
            }
            return fileId;
        }

        public void Save( string cacheDirectoryPath )
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string metadataText = serializer.Serialize(this);

            // Creates the cache directory on the first save if it is missing.
            if (!Directory.Exists(cacheDirectoryPath))
            {
                Directory.CreateDirectory(cacheDirectoryPath);
            }

            // Only the .metadata file is written here; the .data file comes from CreateProject or
            // from the handler's POSTs.
            File.WriteAllText(GetMetadataFilePath(cacheDirectoryPath, FileId), metadataText);
        }
    }
}
