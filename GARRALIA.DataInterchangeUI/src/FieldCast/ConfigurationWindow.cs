/*
 * Declares a void delegate type that takes a single ProjectModel argument.
 */
using GARRALIA.Project;

namespace GARRALIA.DataInterchangeUI.FieldCast
{
    public delegate void SelectProjectDelegate(ProjectModel Project);
}
