using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI;
using GARRALIA.DataInterchangeUI.Editor;
using GARRALIA.DataInterchangeUI.FieldCast;
using GARRALIA.FieldCast;
using GARRALIA.Project;
using GARRALIA.Tests.Imagery;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.StudioFieldCast
{
    /// <summary>
    /// Studio's FieldCast forms, opened on the solution of the editor: projects made from the solution go to
    /// the PC and to the handheld (the RAPI stand-in's folder, RAPI_DEVICE_FOLDER) and come back to be merged;
    /// its raster layers go as image sets.
    /// Dialogs the forms open are answered by a timer (No / OK) and their texts kept, or driven by _drive.
    /// </summary>
    [Collection("ProjectCache")]
    public class StudioFieldCastTests : IDisposable
    {
        static readonly FieldInfo CacheOverride = typeof(Configuration).GetField("_projectsCacheDirectory", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo RootOverride = typeof(Configuration).GetField("_cacheRoot", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly string _dir = Path.Combine(Path.GetTempPath(), "studio-fieldcast-" + Guid.NewGuid().ToString("N"));
        readonly string _device, _oldDevice;
        readonly object _oldCache, _oldRoot;
        readonly System.Threading.Timer _answer;
        readonly List<string> _messages = new List<string>();
        readonly System.Collections.Concurrent.ConcurrentDictionary<Type, Action<Form>> _drive = new System.Collections.Concurrent.ConcurrentDictionary<Type, Action<Form>>();
        readonly HashSet<Form> _driven = new HashSet<Form>();
        readonly ProjectEditor _editor;

        public StudioFieldCastTests()
        {
            // Initialized turns true before Instance is set: Studio's tests take this lock around Initialize.
            lock (typeof(Configuration))
            {
                if (!Configuration.Initialized)
                    Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
            }
            // The PC device keeps the folders of the CacheRoot it first sees; the saved device list follows CacheRoot.
            PCDevice pc = PCDevice.Instance;
            _oldRoot = RootOverride.GetValue(Configuration.Instance);
            Configuration.Instance.CacheRoot = _dir;
            _oldCache = CacheOverride.GetValue(Configuration.Instance);
            Configuration.Instance.ProjectCacheDirectory = Path.Combine(_dir, "Cache");
            _oldDevice = Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER");
            _device = Path.Combine(_dir, "Handheld");
            Directory.CreateDirectory(_device);
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", _device);
            // A thread timer: a WinForms timer ticks only in message loops of the thread that started it, and xunit
            // may run the test on another thread than this constructor. Each form is answered on its own thread.
            _answer = new System.Threading.Timer(delegate
            {
                // The list may change, and a form close, while this runs: the next tick tries again.
                try { Answer(); }
                catch (InvalidOperationException) { }
            }, null, 100, 100);

            // The solution the editor opens: database Water, table Valves with one row.
            var td = new StaticTransferDef("Field");
            StaticDatabase db = td.AddDatabase("Water");
            var valves = db.CloneTable(new GARRALIA.DataInterchange.Base.Database.StaticTable("Valves", db));
            valves.AddAttribute("ID", typeof(string), 8, 0, GARRALIA.GeoDb.GeoDbKeyType.PrimaryKey);
            td.GetRole(GARRALIA.DataInterchange.Role.DEFAULT_NAME).Add(valves);
            var row = new TransferDefRow();
            row.AddNativeValue(valves.Attributes["ID"], "V1");
            valves.AddRow(row);
            // The form installs WinForms' synchronization context on this pool thread (the constructor runs outside
            // xunit's test-method context); xunit's continuations posted there would wait for a message loop forever.
            var context = System.Threading.SynchronizationContext.Current;
            _editor = new ProjectEditor(td, null, null, null, null, null);
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
        }

        public void Dispose()
        {
            _answer.Dispose();
            _editor.Dispose();
            // The old root first: a thread of another test that logs meanwhile would make its folder again in _dir.
            CacheOverride.SetValue(Configuration.Instance, _oldCache);
            RootOverride.SetValue(Configuration.Instance, _oldRoot);
            Directory.Delete(_dir, true);
            // Unplugged, so that the next test's handheld is seen as another device.
            if (RapiHook.IsInitialized)
                Assert.False(RapiHook.Rapi.DevicePresent);
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", _oldDevice);
        }

        void Answer()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is ProgressBarForm)).ToArray())
            {
                Action<Form> drive;
                if (_drive.TryGetValue(f.GetType(), out drive))
                {
                    // Once per form, and from the message loop, so that the dialogs it opens are answered too.
                    lock (_driven)
                        if (_driven.Add(f))
                            f.BeginInvoke(drive, f);
                    continue;
                }
                f.BeginInvoke((Action)delegate
                {
                    if (f.DialogResult != DialogResult.None)
                        return;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    _messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.DialogResult = DialogResult.No;
                });
            }
        }

        static T Get<T>(object form, string field)
        {
            return (T)ImageryTestKit.Get(form, field);
        }

        /// <summary>What the Download To Device button does once the target is chosen: export, then copy.</summary>
        /// <remarks>The other tests' setup; DownloadToDevice goes through the form.</remarks>
        ProjectModel SendTo(ProjectTargetBase target, string name = "Field")
        {
            ProjectModel project = _editor.TransferDef.ExportToProject.Invoke(new SelectionCriteria
            {
                ExportedProjectName = name,
                Username = "crew1",
                SelectedKeys = new List<SelectedKeyInfo>(),
                FilterValues = new List<StringKeyValuePair>(),
            });
            target.CopyProjectFromCache.Invoke(project);
            return project;
        }

        ToolStripItem Tool(string text)
        {
            return _editor.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "&Tools").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        /// <summary>Tools › Download To Device: the form, once shown, gets its target chosen and its button clicked.</summary>
        void Download(Action<Form> choose)
        {
            _drive[typeof(DownloadForm)] = f => { choose(f); Get<Button>(f, "_downloadButton").PerformClick(); };
            Tool("&Download To Device...").PerformClick();
        }

        [Fact]
        public void DownloadToDevice_ToTheHandheldAndThePc_TheNewHandheldIsNamedAndKept()
        {
            // The handheld is new to this machine: the form has it named (Device Configuration) before sending.
            _drive[typeof(DeviceConfigurator)] = f => { Get<TextBox>(f, "_nameTextBox").Text = "Handheld"; ((Button)f.AcceptButton).PerformClick(); };
            Download(f => Get<RadioButton>(f, "_activesyncDeviceRadioButton").Checked = true);
            string onPc = "Field" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Download(f => { Get<RadioButton>(f, "_localMachineRadioButton").Checked = true; Get<TextBox>(f, "_alternateProjectNameTextBox").Text = onPc; });

            Assert.Empty(_messages);
            Assert.Equal("Field", RapiDevice.GetAttached().GetProjects(DeviceProjectListType.All).Single().CPName);
            Assert.Contains(DeviceList.GetDevices().Cast<Device>(), d => d.Name == "Handheld");
            PCDevice.Instance.RemoveProject.Invoke(PCDevice.Instance.Projects.Single(p => p.CPName == onPc));
        }

        /// <summary>
        /// As on Studio's UI thread, the copy's completion is posted to the message loop of the progress
        /// dialog that waits for it. Mono's WinForms context posts to one control, made on the thread of the
        /// process's first control (maybe another test's thread, ended since): it is made on this one, as in Studio.
        /// </summary>
        static void PostToThisThread()
        {
            var marshal = new Control();
            marshal.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, marshal);
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        [Fact]
        public void UploadFromDevice_TheHandheldsProjectIsMergedAndRemovedFromIt()
        {
            var handheld = RapiDevice.GetAttached(d => { d.Name = "Handheld"; return true; });
            ProjectModel sent = SendTo(handheld);
            ProjectModel onPc = SendTo(PCDevice.Instance, "Field" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Assert.True(PCDevice.Instance.HasProjectDirectory(onPc.CPName));
            PostToThisThread();

            using (var form = new UploadProjectForm(_editor.TransferDef))
            {
                form.Show();
                // The handheld holds a project of the solution's name: it is chosen and selected.
                Assert.True(Get<RadioButton>(form, "_activeSyncDeviceRadioButton").Checked);
                Assert.Equal(sent.ID.ToString(), Get<ListView>(form, "_projectListView").SelectedItems[0].Text);
                ImageryTestKit.Click(form, "_uploadButton_Click");
            }
            Assert.Contains(_messages, m => m.Contains("Project merged successfully"));
            Assert.Empty(handheld.GetProjects(DeviceProjectListType.All));
            Assert.True(ProjectModel.Open(sent.ID, Configuration.Instance.ProjectCacheDirectory).IsRetrieved);
            Assert.Contains(DeviceList.GetDevices().Cast<Device>(), d => d.Name == "Handheld");
            PCDevice.Instance.RemoveProject.Invoke(onPc);
        }

        [Fact]
        public void UploadFromDevice_NoSolutionOpen_AProjectToMergeIsRefusedAndKeptOnTheHandheld()
        {
            var handheld = RapiDevice.GetAttached(d => { d.Name = "Handheld"; return true; });
            ProjectModel sent = SendTo(handheld);
            PostToThisThread();

            // Studio with no solution open: Tools › Upload From Device lists all the handheld's projects.
            using (var form = new UploadProjectForm(null))
            {
                form.Show();
                Assert.True(Get<RadioButton>(form, "_activeSyncDeviceRadioButton").Checked);
                Get<ListView>(form, "_projectListView").Items.Cast<ListViewItem>().Single(i => i.Text == sent.ID.ToString()).Selected = true;
                ImageryTestKit.Click(form, "_uploadButton_Click");
            }
            Assert.StartsWith("No solution is open to merge the project into.", Assert.Single(_messages));
            Assert.Equal(sent.ID, handheld.GetProjects(DeviceProjectListType.All).Single().ID);
        }

        [Fact]
        public void DeviceStatusAndClean_ListTheDevicesAndProject_ThenCleanTheHandheld()
        {
            var handheld = RapiDevice.GetAttached(d => { d.Name = "Handheld"; return true; });
            ProjectModel sent = SendTo(handheld);

            using (var status = new DeviceProjectStatusForm(_editor.TransferDef))
            {
                status.Show();
                Assert.Contains(Get<DataGridView>(status, "_projectsView").Rows.Cast<DataGridViewRow>(), r => ((ProjectModel)r.DataBoundItem).ID == sent.ID);
                Get<TabControl>(status, "_tabControl").SelectedTab = Get<TabPage>(status, "_deviceTabPage");
                Assert.Contains(Get<ListView>(status, "_deviceListView").Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "Handheld" && i.SubItems[3].Text == "Yes - ActiveSync");
            }

            using (var clean = new CleanDeviceForm())
            {
                clean.Show();
                Assert.True(Get<RadioButton>(clean, "_activesyncDeviceRadioButton").Checked);
                Get<CheckBox>(clean, "_selectDeselectAllProjects").CheckState = CheckState.Checked;
                ImageryTestKit.Click(clean, "_okButton_Click");
            }
            Assert.Contains("Clean complete.", _messages);
            Assert.Empty(handheld.GetProjects(DeviceProjectListType.All));
        }

        [Fact]
        public void CleanDevice_OneOfTwoImageSetsSelected_RemovesOnlyThatOne()
        {
            var handheld = RapiDevice.GetAttached(d => { d.Name = "Handheld"; return true; });
            foreach (string name in new[] { "North", "South" })
            {
                var set = new ImageSet(name) { IsValid = true };
                File.WriteAllText(Path.Combine(set.Path, "Master.set"), name);
                handheld.PutImageSet.Invoke(set);
            }

            using (var clean = new CleanDeviceForm())
            {
                clean.Show();
                Get<CheckBox>(clean, "_cleanImageryCheckBox").Checked = true;
                ListBox sets = Get<ListBox>(clean, "_selectedImageSetsListBox");
                sets.SetSelected(sets.Items.IndexOf("North"), true);
                ImageryTestKit.Click(clean, "_okButton_Click");
            }
            Assert.Contains("Clean complete.", _messages);
            Assert.Equal(new[] { "South" }, handheld.ImageSets);
        }

        [Fact]
        public void DownloadToDevice_Imagery_ReachesTheHandheldAndThePcAsAnImageSet()
        {
            // A solution of one folder (raster) database whose image goes to the field as an image set of its CPName.
            string images = ImageryTestKit.MakeSourceFolder(Path.Combine(_dir, "Images"), 1), csn = Path.Combine(_dir, "Aerial.csn");
            string set = "Aerial" + Guid.NewGuid().ToString("N").Substring(0, 6);
            File.WriteAllText(csn, "<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"Field\"><Database Name=\"Images\" ConnectionString=\"Path=" + images +
                "\" Architecture=\"XML\" Provider=\"Default\" TransferConfiguration=\"Export\"><RasterLayer Name=\"img0.tif\" CPName=\"" + set + "\" Transfer=\"True\" /></Database></TransferDefinition>");
            _editor.OpenFile(csn);
            _drive[typeof(DeviceConfigurator)] = f => { Get<TextBox>(f, "_nameTextBox").Text = "Handheld"; ((Button)f.AcceptButton).PerformClick(); };
            Download(f => { Get<CheckBox>(f, "_imageryCheckBox").Checked = true; Get<RadioButton>(f, "_activesyncDeviceRadioButton").Checked = true; });
            Download(f => { Get<CheckBox>(f, "_imageryCheckBox").Checked = true; Get<RadioButton>(f, "_localMachineRadioButton").Checked = true; });

            Assert.Empty(_messages);
            Assert.Equal(new[] { set }, RapiDevice.GetAttached().ImageSets);
            Assert.Contains(set, PCDevice.Instance.ImageSets);
            // The tile (with its world file) and the set file, in the image set's folder on each.
            foreach (string folder in new[] { _device, PCDevice.Instance.ImageFilesLocation })
                Assert.Equal(new[] { "Master.set", "img0.tif-x0y0.jgw", "img0.tif-x0y0.jpg" }, Directory.GetFiles(Directory.GetDirectories(folder, set, SearchOption.AllDirectories).Single()).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            PCDevice.Instance.RemoveImageSet.Invoke(set);
        }

        [Fact]
        public void ToolsForms_ClosedFromTheMenu_AreDisposed()
        {
            // Disposed on closing, not left to their finalizers at exit, where under Mono a GDI+ error ended Studio.
            var shown = new List<Form>();
            foreach (Type form in new[] { typeof(DownloadForm), typeof(UploadProjectForm), typeof(DeviceProjectStatusForm), typeof(CleanDeviceForm) })
                _drive[form] = f => { shown.Add(f); f.Close(); };
            foreach (string tool in new[] { "&Download To Device...", "&Upload From Device...", "Device Project &Status...", "&Clean Device..." })
                Tool(tool).PerformClick();
            Assert.Equal(4, shown.Count(f => f.IsDisposed));
            // Nor do they leave their device-status handlers behind.
            Assert.DoesNotContain(RapiHook.RapiDeviceStatusChangedEvents, d => shown.Contains(d.Target));
        }

        [Fact]
        public void PublishSolution_UnreachableFieldServer_IsReported()
        {
            using (var publish = new PublishSolution(_editor.TransferDef))
            {
                publish.Show();
                Get<TextBox>(publish, "_servicesUrlTextBox").Text = "http://127.0.0.1:9";
                Get<TextBox>(publish, "_userNameTextBox").Text = "admin";
                Get<TextBox>(publish, "_passwordTextBox").Text = "secret";
                ImageryTestKit.Click(publish, "_okButton_Click");
                Assert.Equal(DialogResult.Cancel, publish.DialogResult);
                ImageryTestKit.Click(publish, "_cancelButton_Click");
            }
            Assert.Contains(_messages, m => m.StartsWith("Error getting user token: System.Net.WebException"));
        }
    }
}
