using System;
using System.IO;
using System.Xml;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.Util.Validation;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Represents a TransferDefinition instance stored in a CTDF xml file.
    /// </summary>
    public class StandaloneTransferDef : GenericTransferDef
    {
        protected string _fileName;

        #region Constructors

        /// <summary>
        /// Create a StandaloneTransferDef by loading it from a given CTDF.
        /// </summary>
        /// <param name="ctdfFile"></param>
        /// <param name="connectionStringCallback">A function that will be invoked when a connection string blows up.</param>
        /// <param name="loadErrors">Any errors that were encountered while loading the TransferDefinition.</param>        
        public StandaloneTransferDef(XmlDocument ctdfFile, UpdateConnectionStringEventHandler connectionStringCallback, out string loadErrors)
            : base(ctdfFile, connectionStringCallback, out loadErrors)
        {
        }

        public StandaloneTransferDef()
        {
 
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The name of this transfer def.  Derived from FileName.
        /// </summary>
        public override string Name
        {
            get
            {
                // The name follows the file, so a null FileName gives a null Name.
                return Path.GetFileNameWithoutExtension(_fileName);
            }
        }

        /// <summary>
        /// The name of the CTDF this TransferDef is saved to.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Save/Re-Save changes to the current CTDF.
        /// </summary>
        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(Save(doc));
            doc.Save(_fileName);
        }

        #endregion Public Methods

        #region Miner & Miner License
        private MinerMinerLicenseManager _mmLicenseManager;
        public MinerMinerProductCode MinerMinerLicenseLevel
        {
            get { return _mmLicenseManager == null ? MinerMinerProductCode.None : _mmLicenseManager.CheckedOutLicense; }
            set
            {
                // Setting None is allowed even without the ArcFM DLLs, so files saved with None
                // load anywhere.
                if (!MinerMinerLicenseManager.MinerMinerDllsAvailable && value != MinerMinerProductCode.None)
                    throw new Exception("Miner.System.Interop not found.  Unable to checkout Miner & Miner license.");
                if (_mmLicenseManager == null)
                    _mmLicenseManager = new MinerMinerLicenseManager();
                _mmLicenseManager.CheckedOutLicense = value;
            }
        }
        #endregion

        #region Overrides
        public override void Load(XmlElement savedData)
        {
            foreach (XmlAttribute att in savedData.Attributes)
            {
                switch (att.Name)
                {
                    case "MMLicenseLevel":
                        try
                        {
                            // A license level in the file is checked out while the file loads; an
                            // unknown name or a failed checkout stops the load.
                            MinerMinerLicenseLevel = (MinerMinerProductCode)Enum.Parse(typeof(MinerMinerProductCode), att.Value);
                        }
                        catch (Exception err)
                        {
                            throw new Exception("Could not checkout Miner & Miner License.  Cannot open CSN", err);
                        }
                        break;
                }
            }

            // License attributes are handled before base.Load, so ArcFM-dependent objects see the
            // license.
            base.Load(savedData);
        }

        /// <summary>
        /// Prepares an XML representation of this object for storage in a document.
        /// </summary>
        public override XmlElement Save(XmlDocument document, bool pruneCtdf)
        {
            XmlElement retVal = base.Save(document, pruneCtdf);
            // Store Miner Miner License Info
            retVal.SetAttribute("MMLicenseLevel", MinerMinerLicenseLevel.ToString());

            // A copy of the saved XML is kept so that later reloads, such as
            // UpdateConnectionString, do not read the file again.
            _savedData = (XmlElement)retVal.Clone(); // Save internally to avoid rereading from disk

            return retVal;
        }
        #endregion

        #region Validation
        public override ValidationResult Validate()
        {
            ValidationResult result = base.Validate();
            // Arc Fm license validation
            ArcGisLicenseLevel requiredLicenseLevel = ArcGisLicenseLevel.None;

            // The required license level is found here but not compared with the checked-out
            // license, so the result is the same as the base result.
            foreach (Database db in _databases)
            {
                if (db is ArcDatabase)
                {
                    foreach (ITable table in db.Tables)
                    {
                        if (table is ArcDatabase.RelatedTable && requiredLicenseLevel < ((ArcDatabase.RelatedTable)table).RequiredLicenseLevel)
                            requiredLicenseLevel = ((ArcDatabase.RelatedTable)table).RequiredLicenseLevel;
                    }
                }
            }

            return result;
        }
        #endregion

        #region Etc

        /// <summary>
        /// True if the current TransferDef props do not reflect the properties on-disk in the saved CTDF
        /// </summary>
        public bool HasChanged
        {
            get
            {
                // A missing or unreadable file counts as changed, so a definition that was never
                // saved always asks to be saved.
                if (!File.Exists(FileName))
                    return true;

                XmlDocument current = new XmlDocument();
                try
                {
                    current.Load(FileName);
                }
                catch
                {
                    return true; // Error deserializing CTDF
                }

                XmlDocument now = new XmlDocument();
                XmlElement transferDef = Save(now);
                now.AppendChild(transferDef);

                TempDir dir = new TempDir();
                // The current state goes through a save and reload round trip so that it is
                // formatted the same way as the file on disk; otherwise differences in formatting
                // alone would count as changes.
                now.Save(dir.Path + @"temp.xml");
                now.Load(dir.Path + @"temp.xml"); // Force consistent format.
                transferDef = (XmlElement)now.SelectSingleNode("TransferDefinition");
                // The temporary folder is disposed only on this path; an exception in Save or Load
                // skips this call.
                dir.Dispose();

                return !Xml.IsSame(transferDef, (XmlElement)current.SelectSingleNode("TransferDefinition"));
            }
        }

        #endregion Etc
    }
}
