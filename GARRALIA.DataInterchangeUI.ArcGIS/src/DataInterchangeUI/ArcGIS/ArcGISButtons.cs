/*
 * Three ArcMap toolbar commands for download to device, upload from device and project/device
 * status, each implementing ICommand and registered for COM and an ArcGIS component category. Each
 * constructor loads an embedded bitmap and turns it into a GDI handle. The Bitmap property hands
 * that handle to the host, and the finalizer deletes it. Enabled reads shared state from the
 * ExtensionManager singleton: the transfer definition, whether an edit session is running, and the
 * ButtonsEnabled flag. The host must call OnCreate first to store the application and set
 * availability. OnClick turns availability off while it validates and then opens a modal dialog
 * owned by the ArcMap window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using GARRALIA.Util;
using GARRALIA.DataInterchangeUI;
using GARRALIA.DataInterchangeUI.FieldCast;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// The fixed Guid is this class's COM identity used at registration, so changing it makes the
	/// host see a new, unregistered command; ClassInterfaceType.None exposes only the implemented
	/// interfaces.
	/// </summary>
	[Guid("75FF1C5F-F502-4a6a-A554-E8EB85101B52")]
	[ClassInterface(ClassInterfaceType.None)]
	public class DownloadButton
		: ICommand
	{
		/// <summary>
		/// Host application captured in OnCreate; its window handle owns the dialogs and message
		/// boxes, and it stays null if the hook is not an ArcMap application.
		/// </summary>
		private IApplication _application;
		/// <summary>
		/// Gate for Enabled: false until OnCreate finds the ExtensionManager, and false again while
		/// OnClick runs, so the command cannot be started twice at once.
		/// </summary>
		bool _isAvaliable;
		private System.Drawing.Bitmap _bitmap;
		/// <summary>
		/// GDI handle created from _bitmap; zero means no icon was loaded, which the finalizer
		/// checks before deleting.
		/// </summary>
		private System.IntPtr _bitmapPtr = new System.IntPtr(0);

		/// <summary>
		/// GDI call that frees the HBITMAP made by GetHbitmap; the handle is unmanaged, so the
		/// garbage collector does not release it.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteObject(System.IntPtr hObject);

		public DownloadButton()
		{
			// A missing resource or unreadable stream is swallowed here, leaving the command
			// without an icon instead of failing construction inside the host.
			try
			{
				//Load the image from the assembly 
				string[] resourceNames = GetType().Assembly.GetManifestResourceNames();
				// Only checks that the assembly embeds some resource; GetManifestResourceStream
				// returns null for an unknown name, and any resulting failure ends in the empty
				// catch.
				if (resourceNames.GetLength(0) > 0)
				{
					// The OEM type picks the icon: the standard and default branches load the same
					// image, so only the alternate OEM type gets a different one.
					switch (Configuration.OEM.OEMVersion)
					{
						case OEMType.Standard:
							_bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.DownloadIcon.bmp"));
							break;
						case OEMType.Alrinor:
							_bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.AlrinorDownloadIcon.bmp"));
							break;
						default:
							_bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.DownloadIcon.bmp"));
							break;
					}
					if (_bitmap!=null)
					{
						// GetHbitmap creates a new GDI bitmap that this object owns until the
						// finalizer deletes it.
						_bitmapPtr = _bitmap.GetHbitmap();
					}
				}
			}
			catch(Exception)
			{

			}
		}

		/// <summary>
		/// Clean-up.
		/// </summary>
		~DownloadButton()
		{
			try
			{
				// Only a nonzero handle is deleted, and the empty catch keeps an exception from
				// escaping the finalizer.
				if (this._bitmapPtr.ToInt32() != 0) DeleteObject(this._bitmapPtr);
			}
			catch{}
		}

		/// <summary>
		/// Required method for ArcGIS Component Category registration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		/// <param name="sKey">The registration key.</param>
		[ComRegisterFunction]
		[ComVisible(false)]
		static void RegisterFunction(String sKey)
		{
			// Strips the 18-character HKEY_CLASSES_ROOT\ prefix from the key passed at
			// registration so the path can be opened under Registry.ClassesRoot.
			string keyPath = sKey.Remove(0, 18) + @"\Implemented Categories";
			// Opened writable because a subkey is added; a null result means the class key is
			// absent and registration silently adds nothing.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
			if (key != null)
			{
				// Adds the category key under Implemented Categories for this class;
				// UnregisterFunction deletes the same key.
				key.CreateSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
			}
		}

		/// <summary>
		/// Required method for ArcGIS Component Category unregistration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		/// <param name="sKey">The registration key.</param>
		[ComUnregisterFunction]
		[ComVisible(false)]
		static void UnregisterFunction(String sKey)
		{
			string keyPath = sKey.Remove(0, 18) + @"\Implemented Categories";
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
			if (key != null)
			{
				// DeleteSubKey throws if the category key is already gone, so unregistering twice
				// fails here.
				key.DeleteSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
			}
		}

		#region Overridden Class Methods

		/// <summary>
		/// The host reads the icon as an integer handle; 0 is returned when no icon was loaded.
		/// </summary>
		public int Bitmap
		{
			get 
			{
				return this._bitmapPtr.ToInt32();
			}
		}

		public string Caption
		{
			get 
			{
				return "Download to Device";
			}
		}

		public string Category
		{
			get 
			{
				// Category, Message and Name are built from the OEM short name, so they follow the
				// configured OEM.
				return Configuration.OEM.ShortName;
			}
		}

		public bool Checked
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// The host polls this. It is true only when the command is available, a transfer
		/// definition exists with at least one export table or export raster layer, no edit session
		/// is running, and ButtonsEnabled is set. For example, 0 tables and 2 raster layers still
		/// pass the count test.
		/// </summary>
		public bool Enabled
		{
			get
			{
				if (!_isAvaliable) return false;
				// Reached only when OnCreate saw a non-null singleton, since _isAvaliable is false
				// otherwise.
				ExtensionManager extensionManager = ExtensionManager.Instance;
				if (extensionManager.TransferDef != null) 
				{
					if (extensionManager.TransferDef.NumExportTables > 0
						|| extensionManager.TransferDef.NumExportRasterLayers > 0)
					{
						if (!extensionManager.TransferDef.EditSessionInProgress)
						{
							return ExtensionManager.Instance.ButtonsEnabled;
						}
					}
				}

				return false;
			}
		}

		public int HelpContextID
		{
			get 
			{
				return 0;
			}
		}

		public string HelpFile
		{
			get
			{
				return "";
			}
		}

		public string Message
		{
			get 
			{
				return Configuration.OEM.ShortName + " Download to Device Button";
			}
		}

		public string Name
		{
			get 
			{
				return Configuration.OEM.ShortName + "_" + "Download to Device Button";
			}
		}

		public void OnClick()
		{
			// Clearing the flag first keeps Enabled false for the whole click; the finally block
			// restores it on every exit, including the early returns.
			_isAvaliable = false;
            try
            {
				IMouseCursor mouseCusor = new MouseCursorClass();
				// Sets the cursor through the framework cursor object before the slow work begins.
				mouseCusor.SetCursor(2);
				ExtensionManager.Instance.ShowSplash();
				// Runs before Validate, so validation sees the transfer definition after this
				// update.
				ExtensionManager.Instance.CheckAndUpdateProjectName();

				// A failed validation stops the download with a message owned by the ArcMap
				// window; the finally block still restores availability.
				if (ExtensionManager.Instance.TransferDef.Validate().ValidationFailed)
				{
					MessageBox.Show(new WindowWrapper(_application.hWnd), "Validation of transfer setting failed.  Cannot download.", Configuration.OEM.ShortName);
					return;
				}

                //check licenses
                try
                {
                    // Either license is enough. With neither, the user is told, the license dialog
                    // is shown, and the click ends even if a license is entered there, so the user
                    // must click again.
                    if (!ExtensionManager.Instance.IsStudioLicense && !ExtensionManager.Instance.IsExtensionLicense)
                    {
                        MessageBox.Show("Please enter a valid " + Configuration.OEM.StudioName + " or " + Configuration.OEM.ShortName + " ArcExtension License.", "Invalid " + Configuration.OEM.ShortName + " License");
                        LicenseInfo licenseInfo = new LicenseInfo(Configuration.OEM.ShortName + " License", GetType().Assembly.GetName().Version, MidaLia.Licensing.ProductFlag.Studio, MidaLia.Licensing.ProductFlag.ArcExtension);
                        licenseInfo.ShowDialog();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // An error while checking licenses is only reported; execution goes on to open
                    // the download form.
                    MessageBox.Show(new WindowWrapper(_application.hWnd), ExceptionFormatter.Format(ex));
                }

				try
				{
                    // The form receives the transfer definition, the current feature selection and
                    // CurrentLlWgs84Aoi; how it uses the false argument is decided by
                    // DownloadForm.
                    DownloadForm downloadForm = new DownloadForm(ExtensionManager.Instance.TransferDef, ExtensionManager.Instance.CurrentFeatureSelection,  ExtensionManager.Instance.CurrentLlWgs84Aoi, false);
                    downloadForm.ShowDialog(new WindowWrapper(_application.hWnd));

					// After the dialog closes, one MessageLoopHangPreventer is created, shown and
					// stored on the manager; later clicks find it set and create no other.
					if (ExtensionManager.Instance.MessageLoopHangPreventer == null)
					{
						ExtensionManager.Instance.MessageLoopHangPreventer = new MessageLoopHangPreventer();
						ExtensionManager.Instance.MessageLoopHangPreventer.Show();
					}
				}
				catch (Exception ex)
				{
                    MessageBox.Show(new WindowWrapper(_application.hWnd), ExceptionFormatter.Format(ex));
				}
				

            }
			catch(Exception ex)
			{
                // Shows the full exception text for failures outside the inner handlers, such as a
                // null TransferDef or application.
                MessageBox.Show(new WindowWrapper(_application.hWnd), ex.ToString());
			}
            finally
            {
                _isAvaliable = true;
            }
        }

		public void OnCreate(object hook)
		{
            // The host's first call passes its hook; anything but an ArcMap application leaves
            // _application null and the command disabled.
            if (hook != null && hook is IMxApplication)
            {
                this._application = (IApplication)hook;
                // Availability depends on the manager singleton existing when the command is
                // created.
                _isAvaliable = (ExtensionManager.Instance != null);
            } 
		}

		public string Tooltip
		{
			get 
			{
				return "Download To Device";
			}
		}

		#endregion Overridden Class Methods
	}




	[Guid("98C257E6-AE0D-4e31-AE47-F0245EB1DA49")]
	[ClassInterface(ClassInterfaceType.None)]
	public class UploadButton : ICommand
	{
		private IApplication _application;
		bool _isAvaliable;
		private System.Drawing.Bitmap _bitmap;
		private System.IntPtr _bitmapPtr = new System.IntPtr(0);

		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteObject(System.IntPtr hObject);

        /// <summary>
        /// Loads the icon like the download command but without a try/catch, so a failure while
        /// loading the resource propagates out of the constructor.
        /// </summary>
        public UploadButton()
        {
            //Load the image from the assembly 
            string[] resourceNames = GetType().Assembly.GetManifestResourceNames();
            if (resourceNames.GetLength(0) > 0)
            {
                switch (Configuration.OEM.OEMVersion)
                {
                    case OEMType.Standard:
                        _bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.UploadIcon.bmp"));
                        break;
                    case OEMType.Alrinor:
                        _bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.AlrinorUploadIcon.bmp"));
                        break;
                    default:
                        _bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.UploadIcon.bmp"));
                        break;
                }
                if (_bitmap != null)
                {
                    _bitmapPtr = _bitmap.GetHbitmap();
                }
            }
        }

		/// <summary>
		/// Clean-up.
		/// </summary>
		~UploadButton()
		{
			try
			{
				if (this._bitmapPtr.ToInt32() != 0) DeleteObject(this._bitmapPtr);
			}
			catch{}
        }

        #region Overridden Class Methods

        /// <summary>
        /// Required method for ArcGIS Component Category registration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        /// <param name="sKey">The registration key.</param>
        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(String sKey)
        {
            string keyPath = sKey.Remove(0, 18) + @"\Implemented Categories";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
            if (key != null)
            {
                key.CreateSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
            }
        }

        /// <summary>
        /// Required method for ArcGIS Component Category unregistration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        /// <param name="sKey">The registration key.</param>
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(String sKey)
        {
            string keyPath = sKey.Remove(0, 18) + @"\Implemented Categories";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
            if (key != null)
            {
                key.DeleteSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
            }
        }

        public int Bitmap
        {
            get
            {
                return this._bitmapPtr.ToInt32();
            }
        }

        public string Caption
        {
            get
            {
                return "Upload from Device";
            }
        }

        public string Category
        {
            get
            {
                return Configuration.OEM.ShortName;
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        public bool Enabled
        {
            get
            {
                if (!_isAvaliable) return false;
                // Upload needs at least one merge table, no running edit session and
                // ButtonsEnabled; raster layers do not count here. The && chain stops at a null
                // TransferDef before reading its members.
                return (ExtensionManager.Instance.TransferDef != null && ExtensionManager.Instance.TransferDef.NumMergeTables > 0 && !ExtensionManager.Instance.TransferDef.EditSessionInProgress && ExtensionManager.Instance.ButtonsEnabled);
            }
        }

        public int HelpContextID
        {
            get
            {
                return 0;
            }
        }

        public string HelpFile
        {
            get
            {
                return "";
            }
        }

        public string Message
        {
            get
            {
                return Configuration.OEM.ShortName + " Upload From Device Button";
            }
        }

        public string Name
        {
            get
            {
                return "MidaLiat =_" + "Upload From Device Button";
            }
        }

        public void OnClick()
        {
			_isAvaliable = false;
            try
            {
				IMouseCursor mouseCusor = new MouseCursorClass();
				mouseCusor.SetCursor(2);
                ExtensionManager.Instance.ShowSplash();
                ExtensionManager.Instance.CheckAndUpdateProjectName();
                if (ExtensionManager.Instance.TransferDef.Validate().ValidationFailed)
                {
                    // Unlike the download validation message, this box is shown without an owner
                    // window.
                    MessageBox.Show("Validation of transfer setting failed.  Cannot upload.", Configuration.OEM.ShortName);
                    return;
                }
                ISpatialFilter spatialFilter = new SpatialFilterClass();
                // The casts throw if the current document is not an ArcMap document, and the outer
                // catch reports that.
                IActiveView av = (IActiveView)((IMxDocument)(ExtensionManager.Instance.CurrentDocument)).FocusMap;
                spatialFilter.Geometry = av.Extent;
                spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                try
                {
                    UploadProjectForm uploadForm = new UploadProjectForm(ExtensionManager.Instance.TransferDef);
                    // Modal upload form; the active view is redrawn after it closes, whatever the
                    // outcome inside the form.
                    uploadForm.ShowDialog(new WindowWrapper(_application.hWnd));

                    ((IMxDocument)(_application.Document)).ActiveView.Refresh();


                }
                catch (Exception ex)
                {
                    // Errors from the form are shown formatted and without an owner window; the
                    // finally block still restores availability.
                    MessageBox.Show(ExceptionFormatter.Format(ex));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                _isAvaliable = true;
            }
        }

        public void OnCreate(object hook)
        {
            if (hook != null && hook is IMxApplication)
            {
                this._application = (IApplication)hook;
                _isAvaliable = (ExtensionManager.Instance != null);
            }
		}

		public string Tooltip
		{
			get 
			{
				return "Upload From Device";
			}
		}

        #endregion Overridden Class Methods
	}




    [Guid("49518719-C55D-4eaa-9573-B94AC79E25F2")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProjectDeviceStatusButton : ICommand
    {
#region Class Member Variables
        private IApplication _application;
        bool _isAvaliable;

        private System.Drawing.Bitmap _bitmap;
        private System.IntPtr _bitmapPtr = new System.IntPtr(0);
#endregion Class Member Variables


        /// <summary>
        /// Uses a single status icon with no OEM choice and no try/catch, so load failures escape
        /// the constructor.
        /// </summary>
        public ProjectDeviceStatusButton()
        {
            //Load the image from the assembly 
            string[] resourceNames = GetType().Assembly.GetManifestResourceNames();
            if (resourceNames.GetLength(0) > 0)
            {
                _bitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.StatusIcon.bmp"));
                if (_bitmap != null)
                {
                    _bitmapPtr = _bitmap.GetHbitmap();
                }
            }
        }


        /// <summary>
        /// Clean-up.
        /// </summary>
        ~ProjectDeviceStatusButton()
        {
            try
            {
                if (this._bitmapPtr.ToInt32() != 0) DeleteObject(this._bitmapPtr);
            }
            catch{}
        }

        #region Overridden Class Methods

        /// <summary>
        /// Required method for ArcGIS Component Category registration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        /// <param name="sKey">The registration key.</param>
        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(String sKey)
        {
            string keyPath = sKey.Remove(0, 18) + @"\Implemented Categories";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
            if (key != null)
            {
                key.CreateSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
            }
        }

        /// <summary>
        /// Required method for ArcGIS Component Category unregistration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        /// <param name="sKey">The registration key.</param>
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(String sKey)
        {
            string keyPath = sKey.Remove(0, 18) + @"\Implemented Categories";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
            if (key != null)
            {
                key.DeleteSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
            }
        }

        public int Bitmap
        {
            get
            {
                return this._bitmapPtr.ToInt32();
            }
        }

        public string Caption
        {
            get
            {
                return "Project / Device Status";
            }
        }

        public string Category
        {
            get
            {
                return Configuration.OEM.ShortName;
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        public bool Enabled
        {
            get
            {
                // Only availability and a running edit session disable this command; unlike the
                // other two, a null TransferDef does not.
                if (!_isAvaliable || (ExtensionManager.Instance.TransferDef != null && ExtensionManager.Instance.TransferDef.EditSessionInProgress)) return false;
                return ExtensionManager.Instance.ButtonsEnabled;
            }
        }

        public int HelpContextID
        {
            get
            {
                return 0;
            }
        }

        public string HelpFile
        {
            get
            {
                return "";
            }
        }

        public string Message
        {
            get
            {
                return Configuration.OEM.ShortName + " Project / Device Status";
            }
        }

        public string Name
        {
            get
            {
                return Configuration.OEM.ShortName + "_" + "Project / Device Status";
            }
        }

		public void OnClick()
        {
            _isAvaliable = false;
            try
            {
                IMouseCursor mouseCusor = new MouseCursorClass();
                mouseCusor.SetCursor(2);
                // No validation step here: the status form opens even when the transfer settings
                // would fail validation.
                ExtensionManager.Instance.ShowSplash();

                try
                {
                    // Inside the inner try, so a COMException from updating the project name goes
                    // through the error-code check below as well.
                    ExtensionManager.Instance.CheckAndUpdateProjectName();
                    DeviceProjectStatusForm deviceProjectStatusForm = new DeviceProjectStatusForm(ExtensionManager.Instance.TransferDef);
                    deviceProjectStatusForm.ShowDialog(new WindowWrapper(_application.hWnd));

                    ((IMxDocument)(_application.Document)).ActiveView.Refresh();
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {

                    // The HRESULT is cast to uint to compare with the hex constant; that one code
                    // gets a fixed installation and licence message box, and every other COM error
                    // gets the formatted exception.
                    uint flag = (uint)comEx.ErrorCode;
                    if (flag == 0x80040301)
                    {
                        //not a valid license
                        MessageBox.Show("There appears to be a problem with the Pathfinder Office installation.\n\nPlease check for a valid Pathfinder Office license.\n\nPlease reinstall Pathfinder Office.\n\nIf you have multiple versions of Pathfinder Office installed on your system please remove all but the newest version.", "Pathfinder Office Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(new WindowWrapper(_application.hWnd), ExceptionFormatter.Format(comEx), "Device Project Status Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    // Non-COM errors from the form get the same titled, formatted message as
                    // unmatched COM errors.
                    MessageBox.Show(new WindowWrapper(_application.hWnd), ExceptionFormatter.Format(ex), "Device Project Status Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(new WindowWrapper(_application.hWnd), ex.ToString());
            }
            finally
            {
                _isAvaliable = true;
            }
        }

        public void OnCreate(object hook)
        {
            if (hook != null && hook is IMxApplication)
            {
                this._application = (IApplication)hook;
                _isAvaliable = (ExtensionManager.Instance != null);
            }
        }

        public string Tooltip
        {
            get
            {
                return "Project / Device Status";
            }
        }

        #endregion Overridden Class Methods




#region Declarations
        /// <summary>
        /// This class declares its own private DeleteObject import, as each class does, for use by
        /// its finalizer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);
#endregion DLL Imports
    }

}
