/*
 * Lets an action name a file to delete and expose a DeleteOnClean flag.
 */
namespace GARRALIA.FieldCast
{
    public interface IUninstallableAction
    {
        string DeleteFileName();
        bool DeleteOnClean { get; }
    }
}
