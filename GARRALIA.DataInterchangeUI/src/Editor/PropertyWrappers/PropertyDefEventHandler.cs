/*
 * Declares the sender-and-arguments handler for events carrying a PropertyDefEventArgs.
 */
namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    internal delegate void PropertyDefEventHandler(object sender, PropertyDefEventArgs e);
}
