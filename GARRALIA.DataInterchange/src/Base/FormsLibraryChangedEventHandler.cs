/*
 * Parameterless internal signature, raised when the forms library changes.
 */
namespace GARRALIA.DataInterchange.Base
{
    internal delegate void FormsLibraryChangedEventHandler();
}
