using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Diagnostics;
using System.Data;



using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using esriSystem = ESRI.ArcGIS.esriSystem;

using GARRALIA.DataInterchange;
using GARRALIA.Util;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor;
using GARRALIA.GeoDb;
using MidaLia.Licensing;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// Summary description for ExtensionManager
	/// </summary>
	[Guid("7a83d0d6-99c5-4d74-a7f3-a445e34359a3")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class ExtensionManager : IExtension, IExtensionConfig, esriSystem.IPersistVariant
	{
		#region Class Factory Component Registration

		// This identifier must match the Guid of this class
		private const string EXTENSION_GUID = "7a83d0d6-99c5-4d74-a7f3-a445e34359a3";

		// This is a singleton instance of this class, and presumably
		// only one instance will ever get created.

		//variables
		private static ExtensionManager _instance;
		private Guid _machineID;
		private readonly bool _disabled;
		/// <summary>
		/// The extension starts disabled until the host enables it.
		/// </summary>
		private esriSystem.esriExtensionState _extensionState = esriSystem.esriExtensionState.esriESDisabled;

		private IApplication _application;
		private ExtensionTransferDef _transferDef;
		/// <summary>
		/// This holds the ctdf XML as text and is the source for rebuilding whenever _transferDef
		/// is null.
		/// </summary>
		private string _importedCtdfFile;
		private LicenseInfoController _licenceController;
		public MessageLoopHangPreventer MessageLoopHangPreventer;

		// COM Registration Function(s)
		[ComRegisterFunction()]
		[ComVisible(false)]
		private static void RegisterFunction(string sKey)
		{
			// Register the extension with ArcMap.
			MxExtension.Register(sKey);
		}

		[ComVisible(false)]
		[ComUnregisterFunction()]
		private static void UnregisterFunction(string sKey)
		{
			// Unregister the extension with ArcMap.
			MxExtension.Unregister(sKey);
		}

		// Give code access to this extension via a property instead of a method;
		// this would have been virtual if our base class (IExtension) supported it.
		public static ExtensionManager Instance { get { return _instance; } }


		#endregion

		#region Constructor


		/// <summary>
		/// Any exception here is shown and swallowed, so the host still gets an object. If
		/// ExtensionInitialize throws, Instance stays unset.
		/// </summary>
		public ExtensionManager()
		{
			try
			{
				// _locker is a static initialiser, so it exists before any constructor runs and
				// serialises construction across instances.
				lock (_locker)
				{
					LicenseInfoModel lm;
					DataSet dset;
					
					ArcGisLicenseManager.ExtensionInitialize();
					
					// The instance is published before configuration, so code reached from the
					// calls below can already use Instance.
					_instance = this;
					UnhandledExceptionHandler.RegisterWithApplication(true);
					OEMType oemType = Configuration.OEM.getOEMValueFromRegistry();
					SoftwareType s_Type = SoftwareType.ArcGisExtension;
					Configuration.Initialize(s_Type, oemType);

					// The project UI views are WPF, which Mono does not load: the extension goes on without them.
					try { RegistrationList.RegisterStuff(); }
					catch (FileNotFoundException e) { Logger.LogWarning("Project UI views not registered: " + e.Message); }

					//Generate dummy license for getting machine and register information
					lm = new LicenseInfoModel()
					{
						LicenseAgreementNumber = Configuration.Instance.LicenseNumber,
						RegisteredName = Configuration.Instance.LicenseCompanyName,
						MachineID = Configuration.Instance.MachineID,
						MachineName = Configuration.Instance.MachineName,
					};
					_licenceController = new LicenseInfoController(lm);
					
					//add the sqlite dataprovider if not already exists.
					try
					{
						// This registers the SQLite ADO.NET provider in the in-memory system.data
						// section, so provider lookups by "System.Data.SQLite" resolve without a
						// machine-wide entry. The Select check stops a second row being added, and
						// a ConstraintException from a duplicate row is ignored.
						dset = System.Configuration.ConfigurationManager.GetSection("system.data") as DataSet;

						if (dset.Tables[0].Select("InvariantName = 'System.Data.SQLite'").Count() == 0)
						{
							dset.Tables[0].Rows.Add(new object[]{"SQLite Data Provider", ".Net Framework Data Provider for SQLite",
                       "System.Data.SQLite", "System.Data.SQLite.SQLiteFactory, System.Data.SQLite"});
						}
					}
					catch (ConstraintException)
					{ }
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Exception while initializing extension:\n" + e.ToString());
			}
		}

		#endregion

		#region Public Interface

        public ExtensionTransferDef TransferDef
		{
			get { return _transferDef; }
			set { _transferDef = value; }
		}

		public string ImportedCtdfFile
		{
			get { return _importedCtdfFile; }
			set { _importedCtdfFile = value; }
		}

		#endregion
		#region IExtension

		public string Name { get { return "MidaLia for ArcGIS"; } }

		public void Shutdown() { }
		public void Startup(ref object initializationData) 
		{
			_application = (IApplication)initializationData;
			SetDocumentEvents();
		}


		static IDocumentEvents_Event _documentEvents;
		static IActiveViewEvents_Event _activeViewEvents;

		private void _documentEvents_ActiveViewChanged()
		{
			_LinkActiveView();
		}
		/// <summary>
		/// This runs only while enabled. It drops both the definition and the imported text so the
		/// next document starts empty; the ctdf itself travels in the mxd through Save.
		/// </summary>
		private void documentEvents_CloseDocument()
		{ 
			if (State != esriSystem.esriExtensionState.esriESEnabled)
				return;
			// clear out any references to keep the ArcGIS unmanaged memory clean
			// we don't need to throw away these references when swithcing documents or layers, because ctdf is stored in the mxd.
			if (_transferDef != null)
				_transferDef.Dispose();
			_transferDef = null;

			_importedCtdfFile = null;

			// This forces the release of COM wrappers held by the disposed definition now, rather
			// than at the next collection.
			System.GC.Collect();
		}
		private void _documentEvents_MapsChanged() { }
		private void documentEvents_NewDocument() { }
		private void documentEvents_OpenDocument() { }

		/// <summary>
		/// Order matters here: the live definition is serialised into _importedCtdfFile before it
		/// is disposed, so the reload below rebuilds from the current edits rather than from the
		/// last saved state.
		/// </summary>
		private void _activeViewEvents_ContentsChanged() 
		{
			if (State != esriSystem.esriExtensionState.esriESEnabled)
				return;
			if (_transferDef != null)
			{
				CacheTransferDef();

				// clear out any references to keep the ArcGIS unmanaged memory clean
				_transferDef.Dispose();
				_transferDef = null;

				System.GC.Collect();
			}

			LoadTransferDef();
		}

		/// <summary>
		/// Only datasets matter, and the reload is skipped when the dataset's database is already
		/// part of the definition.
		/// </summary>
		private void _activeViewEvents_ItemAdded(object item)
		{
			if (State != esriSystem.esriExtensionState.esriESEnabled)
				return;
			// if the added item is not a dataset, then dont do anything since it is not a data source in the ctdf
			if (!(item is ESRI.ArcGIS.Geodatabase.IDataset))
				return;

			if (_transferDef != null)
			{
				// if the database is already in there, then dont do anything
				if (_transferDef.Databases.Contains(ArcDatabase.DatabaseNameFromWorkspace((item as ESRI.ArcGIS.Geodatabase.IDataset).Workspace)))
					return;

				//cache the settings from the transferdef
				CacheTransferDef();

				// clear out any references to keep the ArcGIS unmanaged memory clean
				_transferDef.Dispose();
				_transferDef = null;

				System.GC.Collect();
			}

			LoadTransferDef();
		}

		public string Description { get { return "Tools for transferring database to and from field computers."; } }
		public string ProductName { get { return Configuration.OEM.ShortName + " for ArcGIS"; } }
		/// <summary>
		/// _disabled overrides the stored state and reports Unavailable.
		/// </summary>
		public esriSystem.esriExtensionState State
		{
			get
			{
				if (_disabled)
					return esriSystem.esriExtensionState.esriESUnavailable;
				return _extensionState;
			}
			set
			{
				_extensionState = value;
			}
		}

		public esriSystem.UID ID
		{
			get
			{
				esriSystem.UID uid = new esriSystem.UIDClass();
				// The UID value needs braces around the GUID, and EXTENSION_GUID must equal the
				// class Guid attribute.
				uid.Value = "{" + EXTENSION_GUID + "}";
				return uid;
			}
		}

		#endregion

		#region IPersistVariant
		/// <summary>
		/// The stream holds the ctdf XML string written by Save. A null read keeps the previous
		/// _importedCtdfFile. The rebuild runs only while enabled; otherwise it waits until a
		/// command finds TransferDef null.
		/// </summary>
		public void Load(esriSystem.IVariantStream Stream)
		{
			object importedCtdfFile = Stream.Read();
			if (importedCtdfFile != null)
				_importedCtdfFile = importedCtdfFile.ToString();

			_transferDef = null;

			if (State == esriExtensionState.esriESEnabled)
				LoadTransferDef();
		}

		/// <summary>
		/// A live transfer definition takes precedence over the imported text, so edits made since
		/// loading are persisted. With neither present, nothing is written to the stream.
		/// </summary>
		public void Save(esriSystem.IVariantStream Stream)
		{
			string settings;
			if (_transferDef == null)
			{
				if (_importedCtdfFile == null)
					return; // nothing to save since we have no transferdef imported yet
				settings = _importedCtdfFile;
			}
			else
			{
				settings = GARRALIA.Util.GARRALIAConvert.XmlDocumentToString(_transferDef.GetCtdf());
			}
			Stream.Write(settings);
		}
		#endregion
		#region Public Methods

		public bool ButtonsEnabled
		{
			get
			{
				return ExtensionManager.Instance.State == esriExtensionState.esriESEnabled;
			}

		}

		/// <summary>
		/// A new controller is built on each read, so licence details changed at runtime take
		/// effect without a restart. Validation is against this assembly's version.
		/// </summary>
		public bool IsStudioLicense
		{
			get
			{
				LicenseInfoModel lm = new LicenseInfoModel()
				{
					LicenseAgreementNumber = Configuration.Instance.LicenseNumber,
					RegisteredName = Configuration.Instance.LicenseCompanyName,
					MachineID = Configuration.Instance.MachineID,
					MachineName = Configuration.Instance.MachineName,
				};
				LicenseInfoController lc = new LicenseInfoController(lm);
				return lc.IsValid(this.GetType().Assembly.GetName().Version, 1, 7);
			}

		}

		public bool IsExtensionLicense
		{
			get
			{
				LicenseInfoModel lm = new LicenseInfoModel()
				{
					LicenseAgreementNumber = Configuration.Instance.LicenseNumber,
					RegisteredName = Configuration.Instance.LicenseCompanyName,
					MachineID = Configuration.Instance.MachineID,
					MachineName = Configuration.Instance.MachineName,
				};
				LicenseInfoController lc = new LicenseInfoController(lm);
				return lc.IsValid(this.GetType().Assembly.GetName().Version, 4, 7);

			}

		}
		/// <summary>
		/// Gets the current (Determined by Locator in ArcGIS) document selected in ArcGIS.
		/// </summary>
		public MxDocument CurrentDocument
		{
			get
			{
				if (_application == null)
					return null;

				try
				{
					return (_application.Document as MxDocument);
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns null for a null or empty point or a missing view. The casts truncate fractional
		/// screen coordinates.
		/// </summary>
		public IPoint GetMapCoordinatesFromScreenCoordinates(IPoint screenPoint, IActiveView activeView)
		{
			if (screenPoint == null || screenPoint.IsEmpty || activeView == null)
				return null;

			IScreenDisplay screenDisplay = activeView.ScreenDisplay;
			IDisplayTransformation displayTransformation = screenDisplay.DisplayTransformation;

			return displayTransformation.ToMapPoint((int)screenPoint.X, (int)screenPoint.Y);
		}

        /// <summary>
        /// This replaces the stored ctdf text with the given document and then rebuilds. The return
        /// value is null if even an empty definition could not be created.
        /// </summary>
        public TransferDef LoadTransferDef(XmlDocument ctdf)
        {
            _importedCtdfFile = GARRALIAConvert.XmlDocumentToString(ctdf);
            LoadTransferDef();
            return TransferDef;
        }
		#region private



        /// <summary>
        /// The field is cleared before Dispose is called, so _transferDef never refers to a
        /// disposed object, even if Dispose throws.
        /// </summary>
        public void LoadTransferDef()
		{
			// clear out any previous transferdef to keep the ArcGIS unmanaged memory clean
			if (_transferDef != null)
			{
				ExtensionTransferDef td = _transferDef;
				_transferDef = null;
				td.Dispose();
			}

			UpdateConnectionStringEventHandler transferDef_UpdateConnectionString = new UpdateConnectionStringEventHandler(UpdateConnectionString);

			// Create a new transfer def with the ctdf we have.
			string warning;
			try
			{
				_transferDef = new ExtensionTransferDef(CurrentDocument, GARRALIAConvert.XmlDocumentFromString(_importedCtdfFile), transferDef_UpdateConnectionString, out warning);
			}
			catch (Exception ex)
			{
				// Answering Yes reopens the save dialog until a file is written; cancelling the
				// dialog asks again. When there is no stored ctdf text, the prompt is skipped.
				while (!string.IsNullOrEmpty(_importedCtdfFile) && MessageBox.Show("An error occurred loading the existing " + Configuration.OEM.ShortName + " Solution:\r\n" + ExceptionFormatter.Format(ex) + "\r\n\r\nWould you like to save the existing settings to a file before re-creating an empty ctdf?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					SaveFileDialog dialog = new SaveFileDialog();
					dialog.Filter = Configuration.OEM.ShortName + " Solution (*.sln)|*.sln";
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						File.WriteAllText(dialog.FileName, _importedCtdfFile);
						break;
					}
				}
				// if we barfed, then clear out the current ctdf and try again
				try
				{
					// The fallback passes a null ctdf to create an empty solution. If that also
					// throws, _transferDef stays null, and the warning prompt and the project name
					// update are skipped.
					_transferDef = new ExtensionTransferDef(CurrentDocument, null, transferDef_UpdateConnectionString, out warning);
				}
				catch (Exception ex2)
				{
					MessageBox.Show("An error occurred while trying to create an empty solution for this map document.  1 or more features are corrupt.\r\nException text:\r\n" + ex2.ToString(), GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE);
					return;
				}
			}
			if (!string.IsNullOrEmpty(warning) && MessageBox.Show("There were errors loading the " + Configuration.OEM.ShortName + " solution.  Would you like to see the errors?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
				TextDisplayForm.Show("Load Errors", warning);

            CheckAndUpdateProjectName();
		}

        /// <summary>
        /// ExtensionTransferDef calls this when a connection fails. Setting cancel to true leaves
        /// connectionString unchanged.
        /// </summary>
        public void UpdateConnectionString(IConnectionStringInfo connectionStringInfo, string dbName, DatabaseClass dbClass, string provider, ref string connectionString, out bool cancel)
        {
            cancel = false;

            SortedList<string, string> properties = Database.ConnectionStringToComponents(connectionString);

            // A Password value beginning with "System.Byte" is not treated as a usable password,
            // so the user is asked for credentials instead of the connection string being edited.
            if (properties.ContainsKey("Password") && properties["Password"].StartsWith("System.Byte", StringComparison.CurrentCultureIgnoreCase))
            {
                // Without a User key, the lookup on the next line would throw.
                if (!properties.ContainsKey("User")) // make sure it has a user prop so we can alter it
                    properties.Add("User", null);
                string user = properties["User"];
                PasswordPrompt passDlg = new PasswordPrompt("Please enter credentials for database: " + dbName, user, null);
                if (passDlg.ShowDialog() == DialogResult.Cancel)
                {
                    cancel = true;
                    return;
                }

                properties["Password"] = passDlg.Password;
                properties["User"] = passDlg.Username;
                // The components are rejoined in SortedList key order, so the order can differ
                // from the input. For example, {Password=x, User=u} becomes "Password=x;User=u;".
                connectionString = "";
                foreach (KeyValuePair<string, string> comp in properties)
                    connectionString += comp.Key + "=" + comp.Value + ";";
            }
            else
            {
                // In every other case the connection string itself is suspect, so the editor
                // reopens prefilled with the failing values.
                MessageBox.Show(
                    "Could not open connection to database '" + dbName + "'. Please fix any errors in the connection string.",
                    GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE);

                // reshow the window
                ConnectionStringEditor connectionStringEditor = new ConnectionStringEditor(connectionStringInfo, dbClass.ToString(), provider, dbName, connectionString);
                connectionStringEditor.ShowInTaskbar = true;

                if (connectionStringEditor.ShowDialog() == DialogResult.Cancel)
                {
                    cancel = true;
                    return;
                }

                connectionString = connectionStringEditor.ConnectionString;
            }
        }

		/// <summary>
		/// The project name is recomputed from the mxd on every call, so renaming the mxd is picked
		/// up the next time the definition is loaded or the editor opens.
		/// </summary>
		public void CheckAndUpdateProjectName()
		{
			// see if the mxd name is different than before so we can update the project name.
			// changing the mxd name will change the ctdf name if the ctdfs are identical.
			if (_transferDef != null)
			{
                _transferDef.ProjectName = ExtensionTransferDef.ProjectNameFromMxd(CurrentDocument);
			}
		}

		public void CacheTransferDef()
		{
			if (_transferDef != null)
				_importedCtdfFile = GARRALIA.Util.GARRALIAConvert.XmlDocumentToString(_transferDef.GetCtdf());
		}

		/// <summary>
		/// The splash is shown at most once per extension instance.
		/// </summary>
		public void ShowSplash()
		{
			if (_splashRun)
				return;
			_splashRun = true;
			SplashScreen.ShowSplash(3);
		}

		bool _splashRun = false;
		#endregion
		#endregion

		private static object _locker = new object();
	}

	[System.ComponentModel.RunInstaller(true)]
	public class CDIInstaller : System.Configuration.Install.Installer
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CDIInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Failures are swallowed so that a registration error does not abort setup.
		/// </summary>
		public override void Install(System.Collections.IDictionary savedState)
		{
			try
			{
				base.Install(savedState);
				RunEsriRegAsm(true); // install
			}
			catch { }
		}
		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			try
			{
				base.Uninstall(savedState);
				RunEsriRegAsm(false); // uninstall
			}
			catch { }
		}
		
		/// <summary>
		/// This runs ESRIRegAsm from the common program files folder against this assembly for the
		/// Desktop product, with /u to unregister and /s for silent mode. Both paths are quoted so
		/// spaces survive. The wait is at most 10 seconds, and the exit code is logged and
		/// returned.
		/// </summary>
		public static int RunEsriRegAsm(bool install)
		{
			string regAsmPath = "\"" + Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\ArcGIS\\bin\\ESRIRegAsm.exe\"";
			string regAsmArguments= "\"" + Assembly.GetExecutingAssembly().Location + "\" /p:Desktop" + (install ? "" : " /u") + " /s";

			ProcessStartInfo sinfo = new ProcessStartInfo(regAsmPath, regAsmArguments);
			sinfo.CreateNoWindow = true;
			sinfo.UseShellExecute = false;
			
			Process p = Process.Start(sinfo);
			p.WaitForExit(10000);
			int exitCode = p.ExitCode;
			GARRALIA.Util.Logger.LogEvent(GARRALIA.Util.Configuration.OEM.ShortName + " ArcExtension Installer: process exited with code " + exitCode);
			p.Close();
			return exitCode;
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
		#endregion
	}
}
