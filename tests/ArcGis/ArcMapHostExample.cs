#if ARCGIS_EXTENSION
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using GARRALIA.DataInterchangeUI.ArcGIS;
using Xunit;

namespace GARRALIA.Tests.ArcGis
{
    /// <summary>
    /// Plays ArcMap for the extension (026): creates it as ArcMap does, with a document on the
    /// ArcObjects stand-in, enables it and clicks its configuration command, which stops at the
    /// licence check since no licence is entered here.
    /// </summary>
    public class ArcMapHostExample
    {
        /// <summary>ArcMap's application, holding one open document.</summary>
        class ArcMap : IApplication, IMxApplication
        {
            public IDocument Document { get; } = new MxDocumentClass("City.mxd");
            public int hWnd { get { return 0; } }
            public void SaveDocument(string saveAsPath) { }
        }

        [Fact]
        public void ConfigurationCommand_WithoutLicence_StopsAtTheLicenceCheck()
        {
            var windows = new List<string>();
            Exception error = null;
            var host = new Thread(() =>
            {
                // Each dialog the extension opens is noted and dismissed, as the user would.
                var dismiss = new System.Windows.Forms.Timer { Interval = 300 };
                dismiss.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        windows.Add(form.Text);
                        form.Close();
                    }
                };
                dismiss.Start();
                try
                {
                    var arcMap = new ArcMap();
                    var extension = new ExtensionManager();
                    object initializationData = arcMap;
                    extension.Startup(ref initializationData);
                    extension.State = esriExtensionState.esriESEnabled;

                    var command = new LaunchCTDFEditor();
                    command.OnCreate(arcMap);
                    command.OnClick();
                }
                catch (Exception e)
                {
                    error = e;
                }
                dismiss.Stop();
            });
            host.SetApartmentState(ApartmentState.STA);
            host.Start();
            host.Join();
            // ArcMap's start marks the licence manager initialized for the whole process: undo it for the other tests.
            typeof(GARRALIA.DataInterchange.ArcGIS.ArcGisLicenseManager).GetProperty("IsInitialized").GetSetMethod(true).Invoke(null, new object[] { false });

            Assert.Null(error);
            Assert.Contains("Invalid MidaLia License", windows);
            Assert.Contains("MidaLia License", windows);
        }
    }
}
#endif
