using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchangeUI;
using GARRALIA.DataInterchangeUI.ArcGIS;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.ArcGis
{
    /// <summary>
    /// Plays ArcMap for the extension (026) on the ArcObjects stand-in: opens City.mxd, whose map shows the
    /// feature class Valves of a file geodatabase, starts and enables the extension, creates a command of its
    /// toolbar by the item's ID, asks whether it is enabled and clicks it. No licence is entered here.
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

        class ItemDef : IItemDef
        {
            public string ID { get; set; }
            public bool Group { get; set; }
            public int SubType { get; set; }
        }

        /// <summary>The map's layer, a feature class of /data/city.gdb (as the layer, its dataset and its workspace).</summary>
        class Valves : ILayer, IDataset, IWorkspace, IWorkspaceFactory
        {
            public string Name { get; set; } = "Valves";
            public string BrowseName { get; set; }
            esriDatasetType IDataset.Type { get { return esriDatasetType.esriDTFeatureClass; } }
            public IName FullName { get { return null; } }
            public IWorkspace Workspace { get { return this; } }
            public IPropertySet ConnectionProperties { get { var p = new PropertySetClass(); p.SetProperty("DATABASE", "/data/city.gdb"); return p; } }
            public IWorkspaceFactory WorkspaceFactory { get { return this; } }
            public IEnumDataset this[esriDatasetType DatasetType] { get { return null; } }
            public IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType) { return null; }
            public string PathName { get { return "/data/city.gdb"; } }
            public esriWorkspaceType Type { get { return esriWorkspaceType.esriLocalDatabaseWorkspace; } }
            public void ExecuteSQL(string sqlStmt) { }
            public IWorkspace Open(IPropertySet ConnectionProperties, int hWnd) { return this; }
            public UID GetClassID() { return new UIDClass { Value = "{" + ArcDatabase.TypeToClassID(EsriDbType.FileGdb) + "}" }; }
            public esriWorkspaceType WorkspaceType { get { return Type; } }
        }

        /// <summary>
        /// ArcMap's part: the extension starts with no error; the configuration command reports the ArcGIS licence
        /// the stand-in refused and, with no MidaLia licence, opens the licence form, which refuses a made-up key;
        /// the About command shows the About box. Each dialog is noted ("title: text") and answered as the user
        /// would (Yes; Cancel after typing the key into the licence form).
        /// </summary>
        [Fact]
        public void ArcMap_StartsTheExtension_ThenClicksItsConfigurationAndAboutCommands()
        {
            var dialogs = new List<string>();
            var answered = new HashSet<Form>();
            var enabled = new List<bool>();
            bool okEnabled = true;
            Exception error = null;
            // ArcMap starts the extension in a process whose configuration is not set up yet; the tests' is put back after.
            FieldInfo initialized = typeof(Configuration).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo instance = typeof(Configuration).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            object wasInitialized = initialized.GetValue(null), was = instance.GetValue(null);
            initialized.SetValue(null, false);
            var answer = new System.Threading.Timer(delegate
            {
                try
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal || f is TextDisplayForm).ToArray())
                        lock (answered)
                            if (answered.Add(form))
                                form.BeginInvoke((Action)delegate
                                {
                                    if (form is LicenseInfo)
                                    {
                                        TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                                        boxes[0].Text = "Water Works";
                                        boxes[1].Text = "1234-5678-9ABC";
                                        okEnabled = form.Controls.OfType<Button>().Single(b => b.Text == "OK").Enabled;
                                    }
                                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                                    dialogs.Add(form.Text + ": " + (text != null ? text.GetValue(form) : string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text))));
                                    if (form.Modal)
                                        form.DialogResult = form is LicenseInfo ? DialogResult.Cancel : DialogResult.Yes;
                                    else
                                        form.Close();
                                });
                }
                catch (InvalidOperationException) { } // the list changed meanwhile: the next tick looks again
            }, null, 100, 100);
            var host = new Thread(() =>
            {
                try
                {
                    var arcMap = new ArcMap();
                    ((IMxDocument)arcMap.Document).FocusMap.AddLayer(new Valves());
                    var extension = new ExtensionManager();
                    object initializationData = arcMap;
                    extension.Startup(ref initializationData);
                    extension.State = esriExtensionState.esriESEnabled;

                    // The toolbar's configuration and About commands, created by their items' IDs.
                    foreach (int position in new[] { 4, 5 })
                    {
                        var item = new ItemDef();
                        new CDIExtensionsToolbar().GetItemInfo(position, item);
                        var command = (ICommand)Activator.CreateInstance(typeof(ExtensionManager).Assembly.GetType(item.ID, true));
                        command.OnCreate(arcMap);
                        enabled.Add(command.Enabled);
                        if (command.Enabled)
                            command.OnClick();
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            host.SetApartmentState(ApartmentState.STA);
            host.Start();
            bool ended = host.Join(TimeSpan.FromMinutes(1));
            answer.Dispose();
            initialized.SetValue(null, wasInitialized);
            instance.SetValue(null, was);
            // ArcMap's start marks the licence manager initialized for the whole process: undo it for the other tests.
            typeof(ArcGisLicenseManager).GetProperty("IsInitialized").GetSetMethod(true).Invoke(null, new object[] { false });

            Assert.True(ended);
            Assert.Null(error);
            Assert.Equal(new[] { true, true }, enabled);
            Assert.Equal(new[] { "MidaLia ArcGisExtension", "Load Errors", "Invalid MidaLia License", "MidaLia License", "About MidaLia for ArcGIS" },
                dialogs.Select(d => d.Substring(0, d.IndexOf(':'))));
            Assert.Contains("An error occured loading 'city.gdb'.\r\nArcGISLicenseException: Could not load solution.  It requires an available ArcGIS license.", dialogs[1]);
            Assert.Contains("The license is not valid for this machine, version or product.", dialogs[3]);
            Assert.False(okEnabled);
            Assert.Equal("About MidaLia for ArcGIS: MidaLia for ArcGIS\r\nVersion " + typeof(LaunchAbout).Assembly.GetName().Version + "\r\n\r\nMidaLia International, Inc.", dialogs[4]);
        }
    }
}
