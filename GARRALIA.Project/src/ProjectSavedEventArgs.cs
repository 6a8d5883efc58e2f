/*
 * Handler signature taking a sender and a ProjectControllerSavingEventArgs.
 */
namespace GARRALIA.Project
{
  public delegate void ProjectSavedEventHandler(object sender, ProjectControllerSavingEventArgs e);
}
