/*
 * Gives each project target six operations, each wrapped in an AsyncMethodWrapper around a
 * protected abstract method that a subclass implements. The wrappers are built once in the
 * constructor and exposed through read-only properties. Subclasses implement the Imp methods,
 * which get a handle for reporting progress and watching for cancellation. The project and image
 * set lists are abstract, and ContainsImageSet searches the image set list.
 */
using System;
using System.Collections.Generic;

using GARRALIA.Util;
using GARRALIA.Util.Async;

namespace GARRALIA.Project
{
    /// <summary>
    /// Base class for project target implementations.  Method delegates are wrapped in <see cref="AsyncMethodWrapper&lt;TResult, TParam&gt;"/>
    /// which allows consumers to call methods asynchronously as well as report progress and handle cancellation.
    /// </summary>
    public abstract class ProjectTargetBase : IProjectTarget
    {
        /// <summary>
        /// Each wrapper is created once and kept for the life of the object, so every caller shares
        /// the same wrapper per operation.
        /// </summary>
        private readonly AsyncMethodWrapper<ProjectModel, ProjectModel> _copyProjectToCache; 
        private readonly AsyncMethodWrapper<VoidType, ProjectModel> _copyProjectFromCache;
        private readonly AsyncMethodWrapper<VoidType, ProjectModel> _removeProject;
        private readonly AsyncMethodWrapper<ImageSet, string> _getImageSet;
        private readonly AsyncMethodWrapper<VoidType, ImageSet> _putImageSet;
        private readonly AsyncMethodWrapper<VoidType, string> _removeImageSet;

        /// <summary>
        /// Only delegates are bound here. The Imp methods run when a wrapper is invoked, after the
        /// subclass constructor has set its own fields.
        /// </summary>
        protected ProjectTargetBase()
        {
            this._copyProjectToCache = new AsyncMethodWrapper<ProjectModel, ProjectModel>(this.CopyProjectToCacheImp);
            this._copyProjectFromCache = new AsyncMethodWrapper<VoidType, ProjectModel>(this.CopyProjectFromCacheImp);
            this._removeProject = new AsyncMethodWrapper<VoidType, ProjectModel>(this.RemoveProjectImp);
            this._getImageSet = new AsyncMethodWrapper<ImageSet, string>(this.GetImageSetImp);
            this._putImageSet = new AsyncMethodWrapper<VoidType, ImageSet>(this.PutImageSetImp);
            this._removeImageSet = new AsyncMethodWrapper<VoidType, string>(this.RemoveImageSetImp);
        }

        /// <summary>
        /// Reads ImageSets on each call and compares names case-insensitively using the current
        /// culture, so Area1 matches AREA1. Returns false when the list is empty.
        /// </summary>
        public virtual bool ContainsImageSet(string name)
        {
            foreach (var imageSet in this.ImageSets)
            {
                if (imageSet.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        #region Cache Async Method Wrappers Implementation

        /// <summary>
        /// Each abstract Imp receives the wrapper's handle first. Through it an implementation can
        /// report progress and react to cancellation.
        /// </summary>
        protected abstract ProjectModel CopyProjectToCacheImp(AsyncMethodWrapperHandle<ProjectModel, ProjectModel> h, ProjectModel project);
        public AsyncMethodWrapper<ProjectModel, ProjectModel> CopyProjectToCache
        {
            get { return this._copyProjectToCache; }
        }

        protected abstract VoidType CopyProjectFromCacheImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project);
        public AsyncMethodWrapper<VoidType, ProjectModel> CopyProjectFromCache
        {
            get { return this._copyProjectFromCache; }
        }

        protected abstract VoidType RemoveProjectImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project);
        public AsyncMethodWrapper<VoidType, ProjectModel> RemoveProject
        {
            get { return this._removeProject; }
        }

        #endregion

        #region ImageSets Async Method Wrappers Implementation

        protected abstract ImageSet GetImageSetImp(AsyncMethodWrapperHandle<ImageSet, string> h, string imageSet);
        public AsyncMethodWrapper<ImageSet, string> GetImageSet
        {
            get { return this._getImageSet; }
        }

        protected abstract VoidType PutImageSetImp(AsyncMethodWrapperHandle<VoidType, ImageSet> h, ImageSet imageSet);
        public AsyncMethodWrapper<VoidType, ImageSet> PutImageSet
        {
            get { return this._putImageSet; }
        }

        protected abstract VoidType RemoveImageSetImp(AsyncMethodWrapperHandle<VoidType, string> h, string imageSet);
        public AsyncMethodWrapper<VoidType, string> RemoveImageSet
        {
            get { return this._removeImageSet; }
        }

        #endregion

        #region IProjectTarget Members


        /// <summary>
        /// Implementations decide how projects are found. Callers should not assume the sequence is
        /// cached or the same object each time.
        /// </summary>
        public abstract IEnumerable<ProjectModel> Projects { get; }

        public abstract List<string> ImageSets { get; }

        #endregion
    }
}
