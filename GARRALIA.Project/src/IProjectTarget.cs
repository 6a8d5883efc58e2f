using System.Collections.Generic;
using GARRALIA.Util;
using GARRALIA.Util.Async;

namespace GARRALIA.Project
{
  /// <summary>
  /// A container of projects and named image sets. Each operation is exposed as an async wrapper
  /// property rather than a method.
  /// </summary>
  public interface IProjectTarget
  {
    IEnumerable<ProjectModel> Projects { get; }

    /// <summary>
    /// The names of the image sets in this container.
    /// </summary>
    List<string> ImageSets { get; }

    /// <summary>
    /// Checks to see if this Solution has an image set with the specified name.
    /// </summary>
    /// <param name="name">The name of the image set to look for.</param>
    /// <returns></returns>
    bool ContainsImageSet(string name);

    /// <summary>
    /// Copying to and from the cache are separate operations, and only the copy to the cache yields
    /// a ProjectModel.
    /// </summary>
    AsyncMethodWrapper<ProjectModel, ProjectModel> CopyProjectToCache { get; }
    AsyncMethodWrapper<VoidType, ProjectModel> CopyProjectFromCache { get; }


    AsyncMethodWrapper<VoidType, ProjectModel> RemoveProject { get; }

    AsyncMethodWrapper<ImageSet, string> GetImageSet { get; }

    AsyncMethodWrapper<VoidType, ImageSet> PutImageSet { get; }

    AsyncMethodWrapper<VoidType, string> RemoveImageSet { get; }
  }
}
