/*
 * Provides a COM-visible component that checks whether the external post-processing software is
 * installed and opens the post-processing dialog. The static check searches the folders of the
 * modules loaded in the current process for the automation DLL, appends the first matching folder
 * to the process Path, and then tests that two COM ProgIDs resolve to class IDs.
 * CheckPathfinderOfficeInstallation goes further: it creates the COM objects and reports which
 * part is missing. ShowDialog passes the correction files and options to frmPostProcess and relays
 * the form's Project notification through this class's Project event.
 */
using System;
using System.Runtime.InteropServices;
using DralaRix;

using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using PFOCorrectCommonLib;
using PFOCorrectControllerLib;
using MelsaVex;
using GARRALIA.Ole32;
using GARRALIA.Util;
using ElraNix;

namespace TalraFen
{
    [Guid("CF48D2A4-9AB2-4d3e-B9D6-8B922F3D5AC2")]
    [ComSourceInterfaces(typeof(_IAutoPostProcessEvents))]
    [Serializable]
    public class AutoPostProcess : IAutoPostProcess
    {
        #region Private Variables

        /// <summary>
        /// The file name looked for in each loaded module's folder.
        /// </summary>
        const string GARRALIA_POSTPORCESSING_AUTOMATION_DLL
            = "GARRALIA.PostProcessing.Automation.dll";

        /// <summary>
        /// Shared by all instances. Once true it stays true and the search is skipped, while a
        /// false result is recomputed on every read.
        /// </summary>
        private static bool _isInstalled = false;

        /// <summary>
        /// Raised by fpp_Project while the dialog is open, carrying the project string the form
        /// reports.
        /// </summary>
        public event AutoPostProcess_ProjectDelegate Project;
        #endregion

        public bool PathfinderOfficeInstalled
        {
            get { return PathfinderOfficeIsInstalled; }
        }

        public static bool PathfinderOfficeIsInstalled
        {
            get
            {
                try
                {
                    string strSoftwareLib = "";
                    string fullPath = "";

                    bool bDllFound = false;

                    if (!_isInstalled)
                    {
                        // Example: a module at C:\App\bin\x.dll gives the folder C:\App\bin, and
                        // the DLL is looked for as
                        // C:\App\bin\GARRALIA.PostProcessing.Automation.dll; the first folder that
                        // has it wins.
                        foreach (ProcessModule pm in Process.GetCurrentProcess().Modules)
                        {
                            strSoftwareLib = pm.FileName;
                            strSoftwareLib = strSoftwareLib.Substring(0, strSoftwareLib.LastIndexOf('\\'));

                            fullPath = strSoftwareLib + @"\" + GARRALIA_POSTPORCESSING_AUTOMATION_DLL;
                            if (File.Exists(fullPath))
                            { bDllFound = true; break; }
                        }

                        if (!bDllFound)
                        {
                            fullPath = GARRALIA_POSTPORCESSING_AUTOMATION_DLL;
                        }

                        // if installed in process directory, update path
                        if (bDllFound)
                        {
                            // Appending the folder to this process's Path puts it on the search
                            // path for later loads of libraries that sit beside the DLL. The
                            // Contains check keeps repeated reads from appending it again.
                            string oldPath = Environment.GetEnvironmentVariable("Path");
                            if (!oldPath.Contains(strSoftwareLib))
                            {
                                string newPath = oldPath + ";" + strSoftwareLib;
                                Environment.SetEnvironmentVariable("Path", newPath);
                            }
                        }

                        Guid clsID = Guid.Empty;
                        // A zero return (S_OK) together with a non-empty class ID means the ProgID
                        // is registered. Both ProgIDs must pass before the cached flag becomes
                        // true.
                        int scheck = Objbase.CLSIDFromProgID("PFOCorrect.CorrectController", ref clsID);

                        if (scheck == 0 && clsID != Guid.Empty)
                        {
                            scheck = Objbase.CLSIDFromProgID("MelsaVex.Application", ref clsID);
                            if (scheck == 0 && clsID != Guid.Empty)
                            {
                                _isInstalled = true;
                            }
                        }
                    }
                    return _isInstalled;
                }
                catch (Exception e)
                {
                    // Any exception is logged and reported as not installed, and nothing is
                    // cached.
                    Logger.LogError("Could not tell if PFO was installed.", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Unlike the property, this creates the controller and export COM objects, so an
        /// installation whose ProgIDs are registered but whose objects cannot be created is still
        /// reported. The result is CONTROLLER_NOT_INSTALLED when the first ProgID fails or its
        /// object cannot be created, EXPORT_NOT_INSTALLED when the same holds for the second, and
        /// NOT_INSTALLED only when an exception escapes both inner blocks.
        /// </summary>
        public PFO_INSTALLATION CheckPathfinderOfficeInstallation()
        {
            try
            {
                int check;
                Guid clsID = Guid.Empty;
                check = Objbase.CLSIDFromProgID("PFOCorrect.CorrectController", ref clsID);
                if (check == 0 && clsID != Guid.Empty)
                {
                    try
                    {
                        CorrectControllerClass cc = new CorrectControllerClass();
                        check = Objbase.CLSIDFromProgID("MelsaVex.Application", ref clsID);
                        if (check == 0 && clsID != Guid.Empty)
                        {
                            try
                            {
                                // The object is created only to prove that creation succeeds; it
                                // is not used.
                                ExportClass pc = new ExportClass();
                                return PFO_INSTALLATION.INSTALLED;
                            }
                            catch (Exception x)
                            {
                                Logger.LogError("Exception detecting if PFO is installed correctly.", x);
                                return PFO_INSTALLATION.EXPORT_NOT_INSTALLED;
                            }
                        }
                        else { return PFO_INSTALLATION.EXPORT_NOT_INSTALLED; }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Exception detecting if PFO is installed correctly.", e);
                        return PFO_INSTALLATION.CONTROLLER_NOT_INSTALLED;
                    }
                }
                else { return PFO_INSTALLATION.CONTROLLER_NOT_INSTALLED; }
            }
            catch (Exception e)
            {
                Logger.LogError("Exception detecting if PFO is installed correctly.", e);
                return PFO_INSTALLATION.NOT_INSTALLED;
            }
        }
        
        /// <summary>
        /// Returns false without showing anything when no correction files are given. Otherwise the
        /// form receives every input through its fields and is shown modally. The result is true
        /// only when the user closes it with OK, and the form is disposed on both paths. When
        /// hwndParent is not a Windows Forms control, Control.FromHandle returns null and the form
        /// is shown without an owner.
        /// </summary>
        public bool ShowDialog([In] IntPtr hwndParent, [In] IntPtr hwndMap, [In] IntPtr pproject, 
            [In] GPSMetadataOptions gpsmetadataoptions, [In] PostProcessVertexes postprocessvertexes, [In] ICorrectionFiles icorrectionfiles)
        {
            try
            {
                if (icorrectionfiles == null) { return false; }

                frmPostProcess fpp = new frmPostProcess();
                // Subscribed before the form is shown, so notifications raised during the dialog
                // reach fpp_Project.
                fpp.Project += new frmPostProcess_Project(fpp_Project); 
                fpp.m_correctionfiles = icorrectionfiles;
                fpp.m_gpsmetadataoptions = gpsmetadataoptions;
                fpp.m_postprocessvertexes = postprocessvertexes;
                fpp.m_hwndMap = hwndMap;
                fpp.m_pproject = pproject;
                if (fpp.ShowDialog(Control.FromHandle(hwndParent)) != DialogResult.OK) { fpp.Dispose();  return false; }
                fpp.Dispose();

                return true;
            }
		    catch (Exception e) 
		    {
                // Any exception is shown to the user in the exception form instead of reaching the
                // COM caller, and false is returned.
                frmSoftwareException fse = new frmSoftwareException();
                fse.m_exception = e;
                fse.StartPosition = FormStartPosition.CenterParent;
                fse.ShowDialog();
                fse.Dispose();
                return false;
		    }
        }
        
        void fpp_Project(string strProject)
        {
            // Forwards the form's notification. Nothing is raised if nothing subscribed to Project.
            AutoPostProcess_ProjectDelegate handler = Project;
            // Calling through the local copy avoids invoking null if the last subscriber detaches
            // between the check and the call.
            if (handler != null) { handler(strProject); }
        }        
    }
}
