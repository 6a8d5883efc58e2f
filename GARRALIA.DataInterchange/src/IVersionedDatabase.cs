/*
 * Version control for a database: switch between, list, create and delete named versions, and set
 * the export and merge versions.
 */
namespace GARRALIA.DataInterchange
{
    public interface IVersionedDatabase
    {
        void SwitchVersion(string versionName);

        string CurrentVersion { get; }

        string ExportVersion { get; set; }

        string MergeVersion { get; set; }

        string[] AvailableVersions { get; }

        bool ContainsVersion(string name);

        string CreateVersion(string name);

        void DeleteVersion(string name);
    }
}
