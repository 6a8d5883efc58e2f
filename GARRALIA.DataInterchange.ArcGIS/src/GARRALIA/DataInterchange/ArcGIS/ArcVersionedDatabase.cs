/*
 * Adds version handling to ArcDatabase for a versioned geodatabase workspace: listing, checking,
 * creating, deleting and switching versions, plus an optional non-versioned edit mode. Most
 * members that call ArcObjects first test ArcObjectsThread.IsCurrentThread and, if not on it,
 * re-run themselves there through a DedicatedThreadTask, passing any result back through a
 * captured local. Switching versions replaces the shared _workspace and _workspaceEdit and reopens
 * the related and relationship-class tables against the new version. ExportVersion is the parent
 * for new versions and the fallback when the current version is deleted. ExportVersion,
 * MergeVersion and the edit-mode flag are persisted as XML attributes by Save and Load.
 */
namespace GARRALIA.DataInterchange.ArcGIS
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using ESRI.ArcGIS.Geodatabase;
    using GARRALIA.DataInterchange.Base;
    using GARRALIA.Util.Threading;
    using GARRALIA.Util.Validation;
    using System.Xml;

    public class ArcVersionedDatabase:
        ArcDatabase,
        IEsriVersionedDatabase
    {
        /// <summary>
        /// When true, StartTransaction opens a non-versioned multiuser edit session instead of the
        /// base transaction; the property setter only accepts true if the workspace supports that
        /// mode.
        /// </summary>
        protected bool _useNonVersionedEditMode;
        protected string _exportVersion = "";
        protected string _mergeVersion = "";

        internal ArcVersionedDatabase(string name, TransferDef transferDef, EsriDbType type, string connectionString)
            : base(name, transferDef, type, connectionString, DatabaseCapabilities.SupportsVersioning)
        {
            // Both values start as the workspace's version at connection time; they are assigned
            // through the properties, so _isChangedFromAutoScan is set to true during construction
            // as well.
            ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate
            {
                ExportVersion = ((IVersion)_workspace).VersionName;
                MergeVersion = ExportVersion;
            }));
        }

        #region IEsriVersionedDatabase Members

        /// <summary>
        /// Points the database at another version and reopens every table it holds so their handles
        /// read from that version; the current version is left unchanged if any check fails.
        /// </summary>
        public void SwitchVersion(string versionName)
        {
            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate { SwitchVersion(versionName); }));
                return;
            }
            RelatedTable relatedTable;
            try
            {
                // Swapping _workspaceEdit during an open edit session would leave that session on
                // an object this class no longer holds, so switching is refused while editing.
                if (_workspaceEdit.IsBeingEdited())
                {
                    throw new InvalidOperationException("Cannot change versions, version is currently being edited.");
                }
                IVersionedWorkspace2 versionedWorkspace = (IVersionedWorkspace2)_workspace;
                // Comparison is case-insensitive, so a request for "sde.default" while on
                // "SDE.DEFAULT" returns without reopening anything.
                if (((IVersion)_workspace).VersionName.Equals(versionName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }
                // ContainsVersion gives a message naming the missing version; the null check after
                // FindVersion is a second guard.
                if (!ContainsVersion(versionName))
                {
                    throw new ArgumentException("Version not found: " + versionName + "\r\nCannot switch to version.");
                }
                IVersion version = versionedWorkspace.FindVersion(versionName);
                if (version == null)
                {
                    throw new ArgumentException("Version not found.");
                }
                // The version object is reused as the workspace, the edit interface and the
                // feature workspace, so all later calls act on the new version.
                _workspace = (IWorkspace)version;
                _workspaceEdit = (IWorkspaceEdit)_workspace;
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)_workspace;
                foreach (var table in Tables)
                {
                    // RelationshipClassTable is tested first, so a table that matches both tests
                    // takes the relationship-class branch. Each table is reopened by its old
                    // dataset's name in the new workspace.
                    if (table is RelationshipClassTable)
                    {
                        RelationshipClassTable relationshipClassTable = (RelationshipClassTable)table;
                        relationshipClassTable._relationshipClass = featureWorkspace.OpenRelationshipClass(relationshipClassTable._dataset.Name);
                        relationshipClassTable._dataset = (IDataset)relationshipClassTable._relationshipClass;
                        relationshipClassTable._esriTable = (ITable)relationshipClassTable._relationshipClass;
                    }
                    else if (table is RelatedTable)
                    {
                        relatedTable = (RelatedTable)table;
                        // Only plain tables and feature classes are reopened; any other dataset
                        // type keeps its handle from the previous version.
                        switch (relatedTable._dataset.Type)
                        {
                            case esriDatasetType.esriDTTable:
                                relatedTable._esriTable = featureWorkspace.OpenTable(relatedTable._dataset.Name);
                                relatedTable._dataset = (IDataset)relatedTable._esriTable;
                                break;

                            case esriDatasetType.esriDTFeatureClass:
                                relatedTable._esriFeatureClass = featureWorkspace.OpenFeatureClass(relatedTable._dataset.Name);
                                relatedTable._esriTable = (ITable)relatedTable._esriFeatureClass;
                                relatedTable._dataset = (IDataset)relatedTable._esriFeatureClass;
                                break;
                        }
                    }
                }
            }
            catch (Exception innerException)
            {
                // Every failure, including the editing and not-found checks above, reaches callers
                // as a generic Exception carrying the specific one as its inner exception.
                throw new Exception("Error switching versions in database: " + _name, innerException);
            }
        }

        /// <summary>
        /// Reads the live workspace, so after SwitchVersion or CreateVersion this can differ from
        /// ExportVersion.
        /// </summary>
        public string CurrentVersion
        {
            get
            {
                string returnValue = null;
                if (!ArcObjectsThread.IsCurrentThread)
                {
                    ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate { returnValue = CurrentVersion; }));
                }
                else
                {
                    returnValue = ((IVersion)_workspace).VersionName;
                }
                return returnValue;
            }
        }

        public string ExportVersion
        {
            get { return _exportVersion; }
            // Loading from XML also goes through this setter and so also sets
            // _isChangedFromAutoScan.
            set
            {
                _isChangedFromAutoScan = true;
                _exportVersion = value;
            }
        }

        public string MergeVersion
        {
            get { return _mergeVersion; }
            set
            {
                _isChangedFromAutoScan = true;
                _mergeVersion = value;
            }
        }

        /// <summary>
        /// Collects every version name into an array; the COM enumerator is released in the finally
        /// block even if enumeration throws.
        /// </summary>
        public string[] AvailableVersions
        {
            get
            {
                string[] returnValue = null;
                if (!ArcObjectsThread.IsCurrentThread)
                {
                    ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate { returnValue = AvailableVersions; }));
                }
                else
                {
                    List<string> versionNames = new List<string>();
                    IEnumVersionInfo versionInfo = ((IVersionedWorkspace)_workspace).Versions;
                    versionInfo.Reset();
                    try
                    {
                        IVersionInfo version;
                        while ((version = versionInfo.Next()) != null)
                        {
                            versionNames.Add(version.VersionName);
                        }
                        returnValue = versionNames.ToArray();
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(versionInfo);
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Linear, case-insensitive scan of the workspace's versions that stops at the first match;
        /// the finally block releases the enumerator on the early return as well.
        /// </summary>
        public bool ContainsVersion(string name)
        {
            if (!ArcObjectsThread.IsCurrentThread)
            {
                bool returnValue = false;
                ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate { returnValue = ContainsVersion(name); }));
                return returnValue;
            }
            IEnumVersionInfo versionInfo = ((IVersionedWorkspace)_workspace).Versions;
            versionInfo.Reset();
            try
            {
                IVersionInfo version;
                while ((version = versionInfo.Next()) != null)
                {
                    if (version.VersionName.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(versionInfo);
            }
        }

        /// <summary>
        /// Checks that the export version exists, switches to it, creates the new version as its
        /// child, makes it public, then switches to the new version, so the database is left on the
        /// new version. It returns the name the created version reports, not the requested name.
        /// </summary>
        public string CreateVersion(string name)
        {
            if (!ArcObjectsThread.IsCurrentThread)
            {
                string returnValue = null;
                ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate { returnValue = CreateVersion(name); }));
                return returnValue;
            }
            try
            {
                if (!ContainsVersion(_exportVersion))
                {
                    throw new ArgumentException("Database Versioning: Export version does not exist. Database: " + _name);
                }
                SwitchVersion(_exportVersion);
                string versionName = null;
                try
                {
                    IVersion version = ((IVersion)_workspace).CreateVersion(name);
                    version.Access = esriVersionAccess.esriVersionAccessPublic;
                    versionName = version.VersionName;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // This single COM error code is reported as a licensing failure; any other
                    // COMException goes on to the outer handler.
                    if (ex.ErrorCode == -2147220960)
                    {
                        throw new InvalidOperationException("Insufficent licensing to create SDE versions in database: " + _name);
                    }
                    throw ex;
                }
                SwitchVersion(versionName);
                return versionName;
            }
            catch (Exception exception)
            {
                throw new Exception("Error creating version in database: " + _name, exception);
            }
        }

        /// <summary>
        /// The export version can never be deleted. If the version being deleted is current, the
        /// database first switches back to the export version, so it never stays on a deleted
        /// version.
        /// </summary>
        public void DeleteVersion(string name)
        {
            if (!ArcObjectsThread.IsCurrentThread)
            {
                ArcObjectsThread.Invoke(new DedicatedThreadTask(delegate { DeleteVersion(name); }));
                return;
            }
            try
            {
                if (name.Equals(_exportVersion, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new InvalidOperationException("Cannot delete export version: " + name);
                }
                if (!ContainsVersion(name))
                {
                    throw new ArgumentException("Version not found: " + name);
                }
                if (CurrentVersion.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    SwitchVersion(_exportVersion);
                }
                ((IVersionedWorkspace)_workspace).FindVersion(name).Delete();
            }
            catch (Exception exception)
            {
                throw new Exception("Error deleting version in database: " + _name, exception);
            }
        }

        /// <summary>
        /// Evaluated on the calling thread without marshaling; returns false when the edit object
        /// has no multiuser interface.
        /// </summary>
        public bool SupportsNonVersionedEditing
        {
            get
            {
                if (!(_workspaceEdit is IMultiuserWorkspaceEdit))
                {
                    return false;
                }
                IMultiuserWorkspaceEdit workspaceEdit = (IMultiuserWorkspaceEdit)this._workspaceEdit;
                return workspaceEdit.SupportsMultiuserEditSessionMode(esriMultiuserEditSessionMode.esriMESMNonVersioned);
            }
        }

        public bool UseNonVersionedEditingMode
        {
            get { return _useNonVersionedEditMode; }
            set
            {
                // Turning the mode off is always allowed. Because Load uses this setter, a saved
                // "True" for a database without support makes Load throw.
                if (value && !SupportsNonVersionedEditing)
                {
                    throw new InvalidOperationException("Database does not support non-versioned editing modes.");
                }
                _useNonVersionedEditMode = value;
            }
        }

        #endregion

        /// <summary>
        /// In non-versioned mode isolationLevel is ignored and no base transaction is started.
        /// </summary>
        public override void StartTransaction(IsolationLevel isolationLevel)
        {
            if (!_useNonVersionedEditMode)
            {
                base.StartTransaction(isolationLevel);
                return;
            }
            IMultiuserWorkspaceEdit workspaceEdit = (IMultiuserWorkspaceEdit)this._workspaceEdit;
            workspaceEdit.StartMultiuserEditing(esriMultiuserEditSessionMode.esriMESMNonVersioned);
        }

        public override ValidationResult Validate()
        {
            ValidationResult validationResult = base.Validate();
            // With no tables and no raster layers nothing will be read from a version, so the
            // export-version check is skipped.
            if ((Tables.Count == 0) && (RasterLayers.Count == 0))
            {
                return validationResult;
            }
            if (!ContainsVersion(ExportVersion))
            {
                validationResult.AddFailedMessage("Transfer or export version " + ExportVersion + " not found.  Please select a different version to transfer / export from.", "Version to export from", this);
            }
            return validationResult;
        }

        public override XmlElement Save(XmlDocument document)
        {
            XmlElement element = base.Save(document);
            element.SetAttribute("ExportVersion", _exportVersion);
            element.SetAttribute("MergeVersion", _mergeVersion);
            // bool.ToString writes "True" or "False", which bool.Parse in Load reads back.
            element.SetAttribute("UseNonVersionedEditingMode", _useNonVersionedEditMode.ToString());
            return element;
        }

        /// <summary>
        /// A null element skips base.Load too. Attributes are applied in document order:
        /// "VersionToBranchFrom" sets both versions, and a later "ExportVersion" or "MergeVersion"
        /// attribute overrides its part. Unrecognised attributes are ignored here.
        /// </summary>
        public override void Load(XmlElement savedData)
        {
            if (savedData == null)
            {
                return;
            }
            base.Load(savedData);
            foreach (XmlAttribute attribute in savedData.Attributes)
            {
                switch (attribute.Name)
                {
                    case "VersionToBranchFrom":
                        ExportVersion = attribute.Value;
                        MergeVersion = attribute.Value;
                        continue;
                    case "ExportVersion":
                        ExportVersion = attribute.Value;
                        continue;
                    case "MergeVersion":
                        MergeVersion = attribute.Value;
                        continue;
                    case "UseNonVersionedEditingMode":
                        UseNonVersionedEditingMode = bool.Parse(attribute.Value);
                        continue;
                }
            }
        }
    }
}
