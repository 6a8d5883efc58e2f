/*
 * Holds post-processing settings plus a project and a base station choice, and turns them into the
 * parameter block for TalraFen.SSFPostProcessing. Create starts from the stored
 * PostProcessingSettings, if any exist, and adds the caller's project, flag and group name. Either
 * ToParameters overload then reads the project's correction file, applies accuracy thresholds
 * chosen by whether the file holds HStar data, and adds export and retry settings. The overloads
 * differ only in how the file is read: by post-process directory and CPName, or through a
 * GeoDb.Project's native handle. SsfPostProcessResult only carries the outcome of a run.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GARRALIA.GeoDb;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.PostProcessing
{
    /// <summary>
    /// Contains the result of a postprocess in SSF files.
    /// </summary>
    public class SsfPostProcessResult
    {
        /// <summary>
        /// Gets or Sets whether the postprocess run was successful.
        /// </summary>
        public bool Success;

        /// <summary>
        /// Gets or Sets the reason for a failure.
        /// </summary>
        public string Message;

        /// <summary>
        /// Gets or Sets the postprocess log.
        /// </summary>
        public string Log;

        /// <summary>
        /// Gets or Sets the file name for the resulting PointGE file.
        /// </summary>
        public string PointGeFileName;
    }

    /// <summary>
    /// Encapsulates postprocessing settings and project information.
    /// </summary>
    public class PostProcessingArgs : PostProcessingSettings
    {
        // Empty constructor.
        private PostProcessingArgs()
        {

        }

        /// <summary>
        /// The project.
        /// </summary>
        public ProjectModel Project;

        /// <summary>
        /// Always show the dialog that asks you to select base data,
        /// even if all required data is local to the project.
        /// </summary>
        public bool ShowBaseDataSelectionDialog;
        
        /// <summary>
        /// The HStar group name or single base station name
        /// specified by the user.
        /// </summary>
        public string BaseStationGroupName;

        /// <summary>
        /// Defaults to true, but Create always overwrites it with the caller's value.
        /// </summary>
        public bool ResetModifiedFlagsB4PP = true;

        /// <summary>
        /// Gets a new PostProcessingArgs based on the current post-processing settings.
        /// </summary>
        public static PostProcessingArgs Create(ProjectModel project, bool resetModifiedflags, string baseStationGroupName)
        {
            // The private constructor makes Create the only way to build an instance outside this
            // class.
            PostProcessingArgs args = new PostProcessingArgs();
            PostProcessingSettings settings = PostProcessingSettings.GetSettings();
            // When no stored settings exist, the inherited fields keep their defaults, and only
            // the project, flag and group name below are set.
            if (settings != null)
            {
                settings.CopyTo(args);
            }
            args.Project = project;
            args.ResetModifiedFlagsB4PP = resetModifiedflags;
            args.BaseStationGroupName = baseStationGroupName;
            return args;
        }

        /// <summary>
        /// Requires Project. Throws InvalidOperationException without it, FileLoadException when
        /// the correction file cannot be read, and InvalidDataException when its data is invalid.
        /// </summary>
        internal TalraFen.SSFPostProcessing.POST_PROCESSSING_PARAMS ToParameters()
        {
            if (Project == null)
            {
                throw new InvalidOperationException("Cannot generate parameters without a project.");
            }

            ProjectController projectController = new ProjectController(Project);
            var parameters = new TalraFen.SSFPostProcessing.POST_PROCESSSING_PARAMS();
            parameters.bAcceptUnknownIntegrities = this.AcceptUnknownIntegrities;
            parameters.bCorrectProjectInPostProcessing = false;
            parameters.dblMaxBaseDistance = this.MaxDistance;
            parameters.dblMinIntegrityIndex = this.MinIntegrityIndex;
            parameters.iNumSingleBaseStationRetries = this.NumSingleBaseStationRetries;
            
            TalraFen.CorrectionFiles correctionFiles = new TalraFen.CorrectionFiles();
            TalraFen.CorrectionFile correctionFile = new TalraFen.CorrectionFile();
            // The path is taken from the first SSF file found under the project's post-process
            // directory, and it is reported in the error message if the Read below fails.
            correctionFile.Path = PostProcessor.FirstSSFFilePathFromBaseDirectory(projectController.GetDirectory(GeoDbProjectDirectory.PostProcess), this.Project.CPName);
            if (!correctionFile.Read(projectController.GetDirectory(GeoDbProjectDirectory.PostProcess), this.Project.CPName))
            {
                throw new FileLoadException("Could not read project correction file: " + correctionFile.Path);
            }

            if (!correctionFile.ValidData)
            {
                throw new InvalidDataException("Invalid data in correction file.");
            }
            // These are set after Read, so they win over anything Read may have filled in.
            correctionFile.Project = Project.CPName;
            correctionFile.Device = "N/A";
            correctionFile.PostProcess = true;

            // HStar data gets the HStar thresholds and anything else gets the single-base ones.
            // For example, HStarData false picks RequiredSingleBaseHorizontalEstimatedAccuracy
            // here and RequiredSingleBaseVerticalEstimatedAccuracy below.
            correctionFile.RequiredHorizontalEstimatedAccuracy =
                correctionFile.HStarData ?
                RequiredHStarHorizontalEstimatedAccuracy :
                RequiredSingleBaseHorizontalEstimatedAccuracy;

            correctionFile.RequiredVerticalEstimatedAccuracy =
                correctionFile.HStarData ?
                RequiredHStarVerticalEstimatedAccuracy :
                RequiredSingleBaseVerticalEstimatedAccuracy;

            correctionFiles.AddCorrectionFileReference(correctionFile);

            // A null or empty local folder leaves the collection's BaseDataDirectory as it was
            // constructed.
            if (!String.IsNullOrEmpty(BaseDataLocalFolder))
            {
                correctionFiles.BaseDataDirectory = BaseDataLocalFolder;
            }

            // The parameters hold the collection, which references the single correction file
            // built above.
            parameters.icorrectionfiles = correctionFiles;
            parameters.iNumBaseStationsInHStarGroup = this.NumBaseStationsInHStarGroup;
            TalraFen.PFOExportConfig export = new TalraFen.PFOExportConfig();
            // The export setup name is derived from the altitude reference and geoid settings.
            parameters.strExportName = export.ExportSetupName(this.AltitudeMeasuredFrom, this.GeoidName);
            parameters.iNumSingleBaseStationRetries = this.NumSingleBaseStationRetries;

            return parameters;
        }

        /// <summary>
        /// Follows the same steps as the overload above, but the correction file is read through
        /// the native handle of the given GeoDb.Project. The path still comes from the Project
        /// field's post-process directory and is reported in the error message. The Project field
        /// must still be set; the project argument only feeds the read.
        /// </summary>
        internal TalraFen.SSFPostProcessing.POST_PROCESSSING_PARAMS ToParameters(GeoDb.Project project)
        {
            if (Project == null)
            {
                throw new InvalidOperationException("Cannot generate parameters without a project.");
            }

            ProjectController projectController = new ProjectController(Project);
            var parameters = new TalraFen.SSFPostProcessing.POST_PROCESSSING_PARAMS();
            parameters.bAcceptUnknownIntegrities = this.AcceptUnknownIntegrities;
            parameters.bCorrectProjectInPostProcessing = false;
            parameters.dblMaxBaseDistance = this.MaxDistance;
            parameters.dblMinIntegrityIndex = this.MinIntegrityIndex;
            parameters.iNumSingleBaseStationRetries = this.NumSingleBaseStationRetries;

            TalraFen.CorrectionFiles correctionFiles = new TalraFen.CorrectionFiles();
            TalraFen.CorrectionFile correctionFile = new TalraFen.CorrectionFile();
            correctionFile.Path = PostProcessor.FirstSSFFilePathFromBaseDirectory(projectController.GetDirectory(GeoDbProjectDirectory.PostProcess), this.Project.CPName);
            // A false return stops here with a FileLoadException naming that path.
            if (!correctionFile.Read(project.NativePtr))
            {
                throw new FileLoadException("Could not read project correction file: " + correctionFile.Path);
            }

            if (!correctionFile.ValidData)
            {
                throw new InvalidDataException("Invalid data in correction file.");
            }
            correctionFile.Project = Project.CPName;
            correctionFile.Device = "N/A";
            correctionFile.PostProcess = true;

            correctionFile.RequiredHorizontalEstimatedAccuracy =
                correctionFile.HStarData ?
                RequiredHStarHorizontalEstimatedAccuracy :
                RequiredSingleBaseHorizontalEstimatedAccuracy;

            correctionFile.RequiredVerticalEstimatedAccuracy =
                correctionFile.HStarData ?
                RequiredHStarVerticalEstimatedAccuracy :
                RequiredSingleBaseVerticalEstimatedAccuracy;

            correctionFiles.AddCorrectionFileReference(correctionFile);

            if (!String.IsNullOrEmpty(BaseDataLocalFolder))
            {
                correctionFiles.BaseDataDirectory = BaseDataLocalFolder;
            }

            parameters.icorrectionfiles = correctionFiles;
            parameters.iNumBaseStationsInHStarGroup = this.NumBaseStationsInHStarGroup;
            TalraFen.PFOExportConfig export = new TalraFen.PFOExportConfig();
            parameters.strExportName = export.ExportSetupName(this.AltitudeMeasuredFrom, this.GeoidName);
            parameters.iNumSingleBaseStationRetries = this.NumSingleBaseStationRetries;

            return parameters;
        }
    }
}
