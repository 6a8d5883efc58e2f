
/*
 * Declares a parameterless, void-returning delegate for refreshing the property view.
 */
namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers {
    internal delegate void RefreshPropertyViewEventHandler();
}
