using GARRALIA.Project;
using System;
using System.Linq;

namespace GARRALIA.FieldServer.Plugin
{
    /// <summary>
    /// Defines a plugin that integrates with the FieldServer ECA (Extract Change Assemble). 
    /// 
    /// Implement this interface to gain custom control over how a Project is Extracted,
    /// Changed, and/or Assembled.
    /// 
    /// If you need to do any work outside the standard FieldServer API,(such as call custom
    /// web services, etc.) then this is the hook you use to get your part of the processing
    /// done when these events trigger. 
    /// </summary>
    public interface IFieldServerPlugin
    {
        /// <summary>
        /// This event is triggered at the end of a successful NewProject(). 
        /// </summary>
        /// <param name="context">The plugin context object permits the plugin to access local services</param>
        /// <param name="rpc">The remote project in its current state before Full or Incremental extraction</param>
        void OnProjectCreated(IFieldServerPluginContext context, RemoteProjectContainer rpc);

        /// <summary>
        /// This event is triggered at the end of a successful Project Assembly on the server.
        /// </summary>
        /// <param name="context">The plugin context object permits the plugin to access local services</param>
        /// <param name="projectId">The id of the project that was merged and the subject of this event</param>
        void OnProjectMerged(IFieldServerPluginContext context, Guid projectId);

        /// <summary>
        /// This event is triggered at the end of a successful project extract on the server.
        /// </summary>
        /// <param name="context">The plugin context object permits the plugin to access local services</param>
        /// <param name="projectId">The id of the project that was extracted and the subject of this event</param>
        void OnProjectInitialized(IFieldServerPluginContext context, Guid projectId);

        /// <summary>
        /// This event is triggered when the FieldServer initializes a plugin, so you can override scoping or
        /// other settings from code in your plugin as needed.
        /// </summary>
        /// <param name="context">The plugin context object permits the plugin to access local services</param>
        void OnPluginInitialized(IFieldServerPluginContext context);
    }
}
