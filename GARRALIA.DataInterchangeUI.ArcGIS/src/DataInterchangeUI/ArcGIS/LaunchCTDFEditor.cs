/*
 * An ArcMap command, registered through COM, that opens a configuration editor for the current
 * transfer definition and picks the editor by license type. The constructor loads an icon that
 * depends on the OEM setting from the embedded resources, and keeps a GDI handle that the
 * finalizer releases. OnCreate stores the ArcMap application and marks the command available only
 * when an extension manager instance exists. OnClick makes sure a transfer definition is loaded,
 * then hands the studio editor callbacks for capturing symbology, saving the document and querying
 * the current AOI and selection.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;

using GARRALIA.Util;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchangeUI.Editor;


namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	[Guid("9cd8aa0e-25eb-455e-8efc-257d09bb1000")]
	[ClassInterface(ClassInterfaceType.None)]
	public class LaunchCTDFEditor : ICommand
	{
		#region Class Factory Component Registration

		// Registers this class as an ArcMap command.
		[ComVisible(false)]
		[ComRegisterFunction()]
		private static void RegisterFunction(string sKey)
		{
			// Required for ArcGIS Component Category Registrar support
			MxCommands.Register(sKey);
		}

		/// <summary>
		/// Reverses the category registration made by RegisterFunction when the assembly is
		/// unregistered from COM.
		/// </summary>
		[ComVisible(false)]
		[ComUnregisterFunction()]
		private static void UnregisterFunction(string sKey)
		{
			// Required for ArcGIS Component Category Registrar support
			MxCommands.Unregister(sKey);
		}

		#endregion

		// variables
		private IApplication _application;
		/// <summary>
		/// False until OnCreate finds an extension manager, and false again while OnClick runs, so
		/// Enabled greys out the button while its dialogs are open.
		/// </summary>
		private bool _isAvaliable;
		private Bitmap _bitmap;
		/// <summary>
		/// Stays IntPtr.Zero when the assembly has no embedded resources, so Bitmap then reports 0.
		/// </summary>
		private IntPtr _bitmapPtr;

		public LaunchCTDFEditor()
		{
			string[] resources = this.GetType().Assembly.GetManifestResourceNames();
			if (resources.GetLength(0) > 0)
			{
				// OEM values not listed here fall back to the same icon as the first case.
				switch (Configuration.OEM.OEMVersion)
				{
					case OEMType.GARRALIA:
						_bitmap = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.RingsIcon.bmp"));
						break;
					case OEMType.Alrinor:
						_bitmap = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.AlrinorStudio.bmp"));
						break;
					default:
						_bitmap = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.RingsIcon.bmp"));
						break;
				}


				if (_bitmap != null)
					_bitmapPtr = _bitmap.GetHbitmap();
			}
		}
		/// <summary>
		/// The finalizer frees the GDI handle from GetHbitmap, and swallows any error so nothing is
		/// thrown during finalization.
		/// </summary>
		~LaunchCTDFEditor()
		{
			try
			{
				if (_bitmapPtr.ToInt32() != 0)
					DeleteObject(_bitmapPtr);
			}
			catch { }
		}

		[DllImport("gdi32.dll")]
		static extern bool DeleteObject(IntPtr hObject);

		#region ICommand Members

		public int Bitmap { get { return _bitmapPtr.ToInt32(); } }
		public string Caption { get { return Configuration.OEM.ShortName + " Configuration"; } }
		public string Category { get { return Configuration.OEM.ShortName; } }
		public bool Checked { get { return false; } }

        /// <summary>
        /// These lambdas read the extension manager each time they are invoked, so the editor sees
        /// the AOI and selection as they are at the moment of the call.
        /// </summary>
        static GetCurrentAoiCallback GetCurrentAoiCallback = () => ExtensionManager.Instance.CurrentLlWgs84Aoi;
        static GetCurrentFeatureSelectionCallback GetCurrentFeatureSelectionCallback = () => ExtensionManager.Instance.CurrentFeatureSelection;

        public bool Enabled
		{
			get
			{
				if (!_isAvaliable || !ExtensionManager.Instance.ButtonsEnabled)
					return false;
				// Only the first dataset is fetched, which is enough to show that the document has
				// data. The enumerator is released at once because ArcMap reads Enabled
				// repeatedly.
				IEnumDataset data = (ExtensionManager.Instance.CurrentDocument as ESRI.ArcGIS.CatalogUI.IDocumentDatasets).Datasets;
				bool hasData = data.Next() != null && ExtensionManager.Instance.ButtonsEnabled;
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(data);
				return hasData;
			}
		}
		public int HelpContextID { get { return 0; } }
		public string HelpFile { get { return ""; } }
		public string Message { get { return Configuration.OEM.ShortName + " Configuration"; } }
		public string Name { get { return Configuration.OEM.ShortName + "_" + Configuration.OEM.ShortName + " Configuration"; } }
		public void OnClick()
		{
			// Restored in the finally block, so the command becomes available again even when a
			// dialog or a load step throws.
			_isAvaliable = false;
			try
			{
				IMouseCursor mCur = new MouseCursorClass();
				mCur.SetCursor(2); // busy hourglass
				//ensure splash
				ExtensionManager.Instance.ShowSplash();
				//load the transferdef
				if (ExtensionManager.Instance.TransferDef == null)
					ExtensionManager.Instance.LoadTransferDef();
				ExtensionManager.Instance.CheckAndUpdateProjectName();

				try
				{
					if (ExtensionManager.Instance.IsStudioLicense)
					{
						// LoadTransferDef is passed as a reload callback, together with this
						// class's capture and save methods.
						ProjectEditor prop = new ProjectEditor(ExtensionManager.Instance.TransferDef, ExtensionManager.Instance.LoadTransferDef,
                            CaptureLayerColorsAndZOrder, SaveDocument, GetCurrentAoiCallback, GetCurrentFeatureSelectionCallback);
						prop.ShowDialog();
						// The cast uses as, so a result of another type becomes null, and the next
						// click reloads the definition through the null check above.
						ExtensionManager.Instance.TransferDef = prop.TransferDef as ExtensionTransferDef;
						// Marks the MXD dirty so that ArcMap asks to save it after the editor
						// closes.
						CheckSaveFile();
                    }
                    else if (ExtensionManager.Instance.IsExtensionLicense)
                    {
                        LiteUi liteUi = new LiteUi();
                        liteUi.ShowDialog();
                    }
					else
					{
						MessageBox.Show("Please enter a valid " + Configuration.OEM.StudioName + " or " + Configuration.OEM.ShortName + " ArcExtension License.",
							"Invalid " + Configuration.OEM.ShortName + " License");
						LicenseInfo licenseInfoForm = new LicenseInfo(Configuration.OEM.ShortName + " License", GetType().Assembly.GetName().Version, MidaLia.Licensing.ProductFlag.Studio, MidaLia.Licensing.ProductFlag.ArcExtension);
						licenseInfoForm.ShowDialog();
					}
				}
				catch (Exception ex)
				{
					// Errors from inside the license branches are formatted and shown as messages
					// owned by the ArcMap window.
					MessageBox.Show(new WindowWrapper((IntPtr)this._application.hWnd), ExceptionFormatter.Format(ex));
				}
			}
			catch (Exception ex)
			{
				// Errors from the setup steps (splash, loading, project name) are shown raw
				// through ToString.
				MessageBox.Show(new WindowWrapper((IntPtr)this._application.hWnd), ex.ToString());
			}
			finally
			{
				_isAvaliable = true;
			}
		}

		/// <summary>
		/// Roles are offered from the extension manager's definition, but capture is applied to the
		/// tdef passed in. Cancelling the selection leaves everything unchanged.
		/// </summary>
		private void CaptureLayerColorsAndZOrder(TransferDef tdef)
		{
			SelectionList forRolesSelectionList = new SelectionList("Select roles to apply colors and z-order to", ExtensionManager.Instance.TransferDef.Roles, true);
			if (forRolesSelectionList.ShowDialog(new WindowWrapper((IntPtr)_application.hWnd)) != DialogResult.OK)
				return;
			System.Collections.Generic.List<Role> rolesList = new System.Collections.Generic.List<Role>();
			foreach (object obj in forRolesSelectionList.SelectedItems)
				rolesList.Add(obj as Role);

			(tdef as ExtensionTransferDef).CaptureSymbologyAndZOrder(rolesList.ToArray());
		}

		private void SaveDocument()
		{
			// The MXD is saved only after the user confirms, and a failed save is reported instead
			// of being passed back to the editor.
			if (MessageBox.Show("Are you sure you want to save the MXD as well as the solution?",
				GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				try
				{
					// Errors while saving the mxd are shown to the user after they confirm.
					_application.SaveDocument(null);
				}
				catch (Exception ex)
				{
					MessageBox.Show(new WindowWrapper((IntPtr)this._application.hWnd), ExceptionFormatter.Format(ex));
				}
			}
		}

		public void OnCreate(object hook)
		{
			// Only an ArcMap application hook is kept; any other hook leaves the command
			// unavailable.
			if (hook != null && hook is IMxApplication)
			{
				_application = hook as IApplication;
				_isAvaliable = ExtensionManager.Instance == null ? false : true;
			}
		}

		#endregion

		#region ICommand Members


		public string Tooltip { get { return "Modify Solution"; } }

		#endregion

		/// <summary>
		/// Sets the dirty flag unconditionally, whether or not the editor changed anything.
		/// </summary>
		protected internal void CheckSaveFile()
		{
			(_application.Document as IDocumentDirty).SetDirty();
		}

	}



	
}
