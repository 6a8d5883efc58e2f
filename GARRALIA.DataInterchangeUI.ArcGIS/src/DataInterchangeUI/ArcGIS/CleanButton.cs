/*
 * Defines an ArcMap command that opens the clean-device dialog. The constructor loads an
 * OEM-specific icon from the embedded resources and turns it into a GDI bitmap handle, which the
 * finalizer frees. COM registration adds a component-category key under the class's CLSID so that
 * ArcMap lists the command. OnCreate accepts only an ArcMap hook and marks the button available if
 * the extension manager exists. Enabled combines that flag with the manager's shared
 * ButtonsEnabled flag. OnClick clears the flag while its modal dialog is open and restores it
 * afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;

using MidaLia.Licensing;

using GARRALIA.DataInterchange.ArcGIS;

using GARRALIA.DataInterchangeUI.ArcGIS;
using GARRALIA.DataInterchangeUI.FieldCast;
using System.Reflection;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
    /// <summary>
    /// A button to launch the clean dialog.
    /// </summary>
    [Guid("2E7BEF66-B2A0-49c4-A2B9-A5D81F499682")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CleanButton : ICommand
    {
        private IApplication _application;
        /// <summary>
        /// False until OnCreate sees an ArcMap hook with an extension manager; also false while
        /// OnClick runs. Enabled checks it first.
        /// </summary>
        private bool _isAvaliable;

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        private System.Drawing.Bitmap _bitmap;
        /// <summary>
        /// GDI handle made from _bitmap. It is passed to ArcMap through Bitmap and released only in
        /// the finalizer.
        /// </summary>
        private IntPtr _bitmapPtr;

        public CleanButton()
        {
            String[] allManifestResources = this.GetType().Assembly.GetManifestResourceNames();
            // With no embedded resources, no bitmap or handle is created, so Bitmap returns 0.
            if (allManifestResources.GetLength(0) > 0)
            {
                // Only the Alrinor OEM type has its own icon; every other type uses the default
                // one.
                switch (GARRALIA.Util.Configuration.OEM.OEMVersion)
                {
                    case GARRALIA.Util.OEMType.None:
                        _bitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.CleanIcon.bmp"));
                        break;
                    case GARRALIA.Util.OEMType.Alrinor:
                        _bitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.AlrinorCleanIcon.bmp"));
                        break;
                    default:
                        _bitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.ArcGIS.Icons.CleanIcon.bmp"));
                        break;
                }
                if (_bitmap != null)
                {
                    // GetHbitmap creates a new GDI object that garbage collection does not
                    // release, which is why the finalizer calls DeleteObject.
                    _bitmapPtr = _bitmap.GetHbitmap();
                }
            }
        }

        ~CleanButton()
        {
            try
            {
                // A zero handle means no icon was created, so there is nothing to delete.
                if (_bitmapPtr.ToInt32() != 0)
                {
                    // Any exception is swallowed so the finalizer itself never throws.
                    DeleteObject(_bitmapPtr);
                }
            }
            catch
            {
            }
        }

        #region COM Registration Function(s)
        [ComRegisterFunction()]
        [ComVisible(false)]
        static void RegisterFunction(string sKey)
        {
			// Add to the ArcMap commands category.
			string s = sKey.Remove(0, 18) + "\\Implemented Categories";
			// The 18 removed characters are the "HKEY_CLASSES_ROOT\" prefix of the key passed in.
			// For example, "HKEY_CLASSES_ROOT\CLSID\{2E7BEF66-...}" becomes
			// "CLSID\{2E7BEF66-...}\Implemented Categories", which is relative to ClassesRoot.
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(s, true);
			// If the Implemented Categories key is absent, registration does nothing and reports
			// no error.
			if(key!=null)
			{
				key.CreateSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}"); 
			}
        }

        [ComUnregisterFunction()]
        [ComVisible(false)]
        static void UnregisterFunction(string sKey)
        {
			// Builds the same relative path as RegisterFunction so the same category key is
			// removed.
			string s = sKey.Remove(0, 18) + "\\Implemented Categories";
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(s, true);
			if(key!=null)
			{
				// DeleteSubKey with one argument throws if the category key is missing.
				key.DeleteSubKey("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}");
			}
		}
		#endregion


		#region ICommand Members

        public int Bitmap
        {
			// Exposes the GDI handle as an int; it is 0 when no icon was loaded.
			get { return _bitmapPtr.ToInt32(); }
        }

        public string Caption
        {
            get { return "Clean Device"; }
        }

        public string Category
        {
            get { return Configuration.OEM.ShortName; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get 
            {
                if (!_isAvaliable)
                {
                    return false;
                }
                // Once OnCreate has made the button available, its state follows the extension
                // manager's flag shared by the toolbar buttons.
                return ExtensionManager.Instance.ButtonsEnabled; 
            }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string HelpFile
        {
            get { return ""; }
        }

		public string Message
		{
            get { return Configuration.OEM.ShortName + " Clean Device Button"; }
		}

		public string Name
		{
            get { return Configuration.OEM.ShortName + " _Clean Device Button"; }
		}

		public void OnClick()
		{
            // Clearing the flag first makes Enabled false while the modal dialog is open, so a
            // second run cannot start. The finally block restores it, even after an error.
            _isAvaliable = false;
            try
            {
                IMouseCursor cursor = new MouseCursorClass();
                cursor.SetCursor(2);

                // The splash is shown before the form is built.
                ExtensionManager.Instance.ShowSplash();

                try
                {
                    CleanDeviceForm cdf = new CleanDeviceForm();
                    // ArcMap's main window owns the dialog, so ShowDialog blocks ArcMap until the
                    // form closes.
                    cdf.ShowDialog(new WindowWrapper(this._application.hWnd));
                }
                catch (Exception e)
                {
                    // Errors from the form are shown through ExceptionFormatter. The outer catch
                    // handles failures from the cursor or splash steps and shows the raw exception
                    // text.
                    MessageBox.Show(new WindowWrapper(this._application.hWnd), ExceptionFormatter.Format(e));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(new WindowWrapper(this._application.hWnd), e.ToString());
            }
            finally
            {
                _isAvaliable = true;
            }
		}

		public void OnCreate(object hook)
		{
            // Any other hook, or null, leaves _application null and _isAvaliable false, so the
            // button stays disabled.
            if ((hook != null) && (hook is IMxApplication))
            {
                _application = (IApplication)hook;

                //Disable if it is not ArcMap
                _isAvaliable = (ExtensionManager.Instance != null);
            }
        }

        public string Tooltip
        {
            get { return "Clean Device"; }
        }

        #endregion



    }
}
