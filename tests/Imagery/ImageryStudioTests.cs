/*
 * Drives Imagery Studio end to end. Each test starts the real main window, or a single form or
 * editor, answers the dialogs it raises with ImageryTestKit's timers, and invokes private menu
 * handlers by name through reflection. The helpers share the main window and reach the explorer,
 * tree and status list through its private fields. Each test works in a fresh temporary folder
 * under a random group name, so Dispose removes only what that test left under the imagery root.
 * Start must run before Explorer, Tree or Status, and each Click follows a Select of the node it
 * applies to.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.Imagery;
using GARRALIA.Imagery.Application;
using GARRALIA.Util;
using Xunit;
using static GARRALIA.Tests.Imagery.ImageryTestKit;

namespace GARRALIA.Tests.Imagery
{
    /// <summary>
    /// Imagery Studio's jobs, driven through its main window and the explorer's menu handlers (dialogs answered as a
    /// user would). The studio keeps its imagery in the GARRALIAImagery folder of the first drive ("/" here).
    /// </summary>
    public class ImageryStudioTests : IDisposable
    {
        /// <summary>
        /// Root joins the drive name and the folder constant with no separator between them, which
        /// works because a drive name such as "/" ends in its separator.
        /// </summary>
        static readonly string Drive = DriveInfo.GetDrives().First(d => d.IsReady).Name;
        static readonly string Root = Drive + frmImageryExplorer.GARRALIA_IMAGERY_FOLDER;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own temporary folder.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "imagery-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Dispose deletes every entry under Root whose path contains this value, so it is "T" plus
        /// eight hex digits of a new GUID.
        /// </summary>
        readonly string _group = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Read at construction, before the test can create Root, so Dispose removes Root only when
        /// the test brought it into being.
        /// </summary>
        readonly bool _rootExisted = Directory.Exists(Root);
        frmMain _main;
        /// <summary>
        /// Title of a message box answered during group mapset creation; it stays null when no box
        /// appeared.
        /// </summary>
        string _messageBox;

        public ImageryStudioTests()
        {
            // Configuration is process-wide, so it is initialized once and every later instance
            // reuses it.
            if (!Configuration.Initialized)
                Configuration.Initialize(SoftwareType.LanteLio, OEMType.None);
        }

        public void Dispose()
        {
            // Pending answer timers are disposed first so none of them fires on a dialog of a
            // later test.
            StopAnswers();
            if (_main != null)
                _main.Dispose();
            // The recursive delete needs _dir to exist, so every test creates it, either directly
            // or through Start.
            Directory.Delete(_dir, true);
            if (Directory.Exists(Root))
            {
                // The list is built before anything is deleted, so entries inside a folder removed
                // earlier fail both Exists checks and are skipped.
                foreach (string path in Directory.GetFileSystemEntries(Root, "*", SearchOption.AllDirectories).Where(p => p.Contains(_group)))
                {
                    if (Directory.Exists(path)) Directory.Delete(path, true);
                    else if (File.Exists(path)) File.Delete(path);
                }
                // Root goes only if this test created it and only folders are left under it, such
                // as an empty Mapsets folder.
                if (!_rootExisted && Directory.GetFileSystemEntries(Root, "*", SearchOption.AllDirectories).All(Directory.Exists))
                    Directory.Delete(Root, true);
            }
        }

        frmImageryExplorer Explorer { get { return (frmImageryExplorer)Get(_main, "m_frmexplorer"); } }

        TreeView Tree { get { return (TreeView)Get(Explorer, "treeViewImagery"); } }

        string[] Status()
        {
            // Each status entry is formatted as "Status: Message", for example "Information: Group
            // complete.", which the tests match exactly.
            var list = (System.ComponentModel.BindingList<StatusInfo>)Get(Get(_main, "m_frmstatus"), "m_statusinfoList");
            return list.Select(s => s.Status + ": " + s.Message).ToArray();
        }

        void Start()
        {
            Directory.CreateDirectory(_dir);
            _main = new frmMain(false, false, 18);
            _main.Show();
            // Pumps messages for up to 20 seconds until the explorer has filled its tree with
            // drive nodes, and fails the test otherwise.
            Assert.True(Pump(() => Tree.Nodes.Count > 0, 20));
        }

        TreeNode ImageryFolderNode()
        {
            // Root must exist, and the tree must be refreshed, before the folder node can be found
            // under the drive node by its exact text.
            Directory.CreateDirectory(Root);
            Explorer.UpdateTreeView();
            return Tree.Nodes.Cast<TreeNode>().First(n => n.Text == Drive).Nodes.Cast<TreeNode>().First(n => n.Text == frmImageryExplorer.GARRALIA_IMAGERY_FOLDER);
        }

        void Select(TreeNode node)
        {
            // The explorer's tree allows multiple selections, so the selection is cleared and set
            // through SelectedNodes to leave exactly one node selected.
            var tree = (CodersLab.Windows.Controls.TreeView)Tree;
            tree.SelectedNodes.Clear();
            tree.SelectedNodes.Add(node);
        }

        void AnswerName(string name)
        {
            // The answer must be registered before the click that opens the modal dialog, because
            // the timer ticks run inside that dialog's message loop.
            Answer("frmName", f => { ((TextBox)Get(f, "textBoxName")).Text = name; f.DialogResult = DialogResult.OK; });
        }

        /// <summary>A new group (Create Group on the imagery folder) set up in its property grid for the source folder.</summary>
        MapsetGroupWrapper NewGroup(TreeNode imageryFolder, out TreeNode groupNode)
        {
            Select(imageryFolder);
            AnswerName(_group);
            Click(Explorer, "createGroupToolStripMenuItem_Click");
            groupNode = Find(imageryFolder.Nodes, _group);
            var mgw = (MapsetGroupWrapper)groupNode.Tag;
            // Two 200 x 160 source images, with 1 m pixels (negative along Y) in WGS 84 zone 17,
            // feed the analysis along with the tile size of 150 and the threshold of 500.
            mgw.SourceDirectory = MakeSourceFolder(Path.Combine(_dir, "source"), 2);
            mgw.ImageType = ImageType.TIFF;
            mgw.PixelSizeX = 1;
            mgw.PixelSizeY = -1;
            mgw.Datum = SourceDatum.WGS_84;
            mgw.Zone = 17;
            mgw.NominalTileSize = 150;
            mgw.UpperGroupThreshold = 500;
            return mgw;
        }

        void Analyse(TreeNode groupNode)
        {
            Select(groupNode);
            // The analysis dialog is accepted with OK, so its recommendations are applied to the
            // wrapper.
            Answer("frmAnalysis", f => f.DialogResult = DialogResult.OK);
            Click(Explorer, "analyzeToolStripMenuItemGroup_Click");
        }

        [Fact]
        public void StudioStarts_ExplorerListsTheDrivesAndStatusHasNoError()
        {
            Start();
            // The tree's top-level nodes must match the ready drives one for one and in the same
            // order.
            Assert.Equal(DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => d.Name), Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.DoesNotContain(Status(), s => s.StartsWith("Error"));
            // The missing Open Street Map view is reported as a warning, which the previous
            // assertion does not count as an error.
            Assert.Contains(Status(), s => s.StartsWith("Warning: Open Street Map view unavailable"));
        }

        [Fact]
        public void CreateImageryFolder_FromTheDriveMenu_AppearsInTheExplorer()
        {
            // An empty Root left behind is removed so the handler has a folder to create; a Root
            // that holds anything stays.
            if (Directory.Exists(Root) && Directory.GetFileSystemEntries(Root).Length == 0)
                Directory.Delete(Root);
            Start();
            TreeNode drive = Tree.Nodes.Cast<TreeNode>().First(n => n.Text == Drive);
            Select(drive);
            // Accepts the message box the folder creation shows.
            Answer("MessageBoxForm", f => f.DialogResult = DialogResult.OK);
            Click(Explorer, "createGARRALIAImageryFolderToolStripMenuItem_Click");

            Assert.True(Directory.Exists(Root));
            Assert.NotNull(Find(Tree.Nodes.Cast<TreeNode>().First(n => n.Text == Drive).Nodes, frmImageryExplorer.GARRALIA_IMAGERY_FOLDER));
            Assert.Contains("Information: Directory: " + Root + " created.", Status());
        }

        [Fact]
        public void AnalyseGroup_TakesRecommendedTileSizeSegmentationAndLayers()
        {
            Start();
            TreeNode groupNode;
            MapsetGroupWrapper mgw = NewGroup(ImageryFolderNode(), out groupNode);
            Analyse(groupNode);

            // 200 x 160 images: 50 and 80 are the first sizes that divide them without remainder.
            Assert.Equal(50u, mgw.Width);
            Assert.Equal(80u, mgw.Height);
            Assert.Equal(MapsetGroupSegmentation.Single, mgw.Segmentation);
            Assert.Equal(2u, mgw.GroupLayers);
        }

        [Fact]
        public void CreateGroupMapset_WritesTilesSetsRegistrationAndBoundsShapefiles()
        {
            Start();
            TreeNode groupNode;
            MapsetGroupWrapper mgw = NewGroup(ImageryFolderNode(), out groupNode);
            Analyse(groupNode);
            Select(groupNode);
            // Records the title of any message box; a box means the creation failed, so the pump
            // stops as soon as one shows or the completion status arrives.
            Answer("MessageBoxForm", f => { _messageBox = f.Text; f.DialogResult = DialogResult.OK; });
            // Call is used because GroupMapsetCreate is invoked with no sender or event arguments.
            Call(Explorer, "GroupMapsetCreate");
            Assert.True(Pump(() => Status().Contains("Information: Group complete.") || _messageBox != null));
            Assert.Null(_messageBox);

            foreach (string mapset in new[] { _group + "_C_1", _group + "_C_2" })
            {
                string folder = Path.Combine(Root, _group, mapset);
                // The set file's first line is a header, and each later line is one tile with its
                // path before the first tab.
                string[] set = File.ReadAllLines(Path.Combine(folder, mapset + ".set"));
                Assert.True(set.Length > 1);
                Assert.All(set.Skip(1), line => Assert.True(File.Exists(line.Split('\t')[0])));
                Assert.True(File.Exists(Path.Combine(folder, mapset + "_Bounds.shp")));
                // The registration file in Mapsets must end with the path of the mapset's set
                // file.
                Assert.EndsWith(mapset + ".set", File.ReadAllText(Path.Combine(Root, "Mapsets", mapset + ".txt")));
                var config = new MapsetConfig();
                config.Read(Path.Combine(Root, "Mapsets", mapset + ".xml"));
                Assert.Equal(_group, config.Group);
                // A CompletionDateTime still at the default means the mapset was never completed.
                Assert.NotEqual(new DateTime(), config.CompletionDateTime);
            }
            // Layer 2 is subsampled 2:1 (through GDAL's warp): a 200 x 160 image gives 100 x 80, two 50 x 80 tiles.
            Assert.Equal(1 + 2 * 2, File.ReadAllLines(Path.Combine(Root, _group, _group + "_C_2", _group + "_C_2.set")).Length);

            // Bounds Shapefile (mapset menu) writes them again.
            TreeNode mapsetNode = Find(Tree.Nodes, _group + "_C_1");
            // Deletes every file whose name contains _Bounds, so the existence check below proves
            // the handler wrote the shapefile again.
            foreach (string file in Directory.GetFiles(Path.Combine(Root, _group, _group + "_C_1"), "*_Bounds*"))
                File.Delete(file);
            Select(mapsetNode);
            Click(Explorer, "boundsShapefileToolStripMenuItem_Click");
            Assert.True(File.Exists(Path.Combine(Root, _group, _group + "_C_1", _group + "_C_1_Bounds.shp")));
        }

        [Fact]
        public void RenameAndSaveGroup_WritesTheNewGroupNameIntoEveryMapset()
        {
            // The settings and registration files are written before Start so that the explorer
            // lists the group with its two mapsets when it loads.
            Directory.CreateDirectory(Path.Combine(Root, "Mapsets"));
            foreach (string name in new[] { _group + "_N_1", _group + "_S_1" })
            {
                var config = new MapsetConfig { BaseDirectory = Root, Group = _group, MapsetName = name, Zone = 17 };
                config.Write(name, Path.Combine(Root, "Mapsets", name + ".xml"));
                Mapset.CreateRegistrationFile(Path.Combine(Root, "Mapsets", name + ".txt"), Path.Combine(Root, _group), name);
            }
            Start();
            TreeNode groupNode = Find(ImageryFolderNode().Nodes, _group);
            // The group node must hold exactly the two mapsets written above.
            Assert.Equal(2, groupNode.Nodes.Count);

            Select(groupNode);
            AnswerName(_group + "x");
            Click(Explorer, "renameToolStripMenuItem_Click");
            Assert.Equal(_group + "x", groupNode.Text);
            // Saves after the rename; each XML is then read back, and it must carry the new group
            // name while keeping zone 17.
            Click(Explorer, "saveGroupToolStripMenuItem_Click");

            foreach (string name in new[] { _group + "_N_1", _group + "_S_1" })
            {
                var config = new MapsetConfig();
                config.Read(Path.Combine(Root, "Mapsets", name + ".xml"));
                Assert.Equal(_group + "x", config.Group);
                Assert.Equal(17, config.Zone);
            }
        }

        [Fact]
        public void SortByLatitude_CopiesImagesAndWorldFilesIntoBins()
        {
            Directory.CreateDirectory(_dir);
            // Four bins over 10 to 20 are 2.5 degrees wide: 10 and 12 (offset 0.8) go to Bin0, 15
            // to Bin2, and 20 (offset 4) is held in Bin3, so Bin1 stays empty.
            double[] lats = { 10, 12, 15, 20 };
            for (int i = 0; i < lats.Length; i++)
            {
                // Each world file has 0.5 and -0.5 as pixel sizes and -100 as its left edge; its
                // last line holds the latitude the sort reads.
                File.WriteAllLines(Path.Combine(_dir, "i" + i + ".tfw"), new[] { "0.5", "0", "0", "-0.5", "-100", lats[i].ToString() });
                File.WriteAllText(Path.Combine(_dir, "i" + i + ".tif"), "image " + i);
            }
            using (var form = new frmLatSort())
            {
                ((TextBox)Get(form, "textBoxPath")).Text = _dir;
                ((TextBox)Get(form, "textBoxBins")).Text = "4";
                Click(form, "buttonSort_Click");
                // The status text must begin with the count of images sorted, which is four here.
                Assert.StartsWith("Number of Images Sorted: 4", ((TextBox)Get(form, "textBoxStatus")).Text);
            }
            // Bins of 2.5 degrees from 10: the top latitude (20) goes into the last bin, not a fifth one.
            Assert.Equal(new[] { "i0.tfw", "i1.tfw" }, Directory.GetFiles(Path.Combine(_dir, "Bin0"), "*.tfw").Select(Path.GetFileName).OrderBy(n => n));
            Assert.True(File.Exists(Path.Combine(_dir, "Bin2", "i2.tif")));
            Assert.Equal("image 3", File.ReadAllText(Path.Combine(_dir, "Bin3", "i3.tif")));
            Assert.False(Directory.Exists(Path.Combine(_dir, "Bin4")));
            // GetFiles would throw on a missing folder, so Bin1 is expected to exist even though
            // it holds no images.
            Assert.Empty(Directory.GetFiles(Path.Combine(_dir, "Bin1")));
        }

        [Fact]
        public void CreateSingleMapset_FromTheMapsetMenu_WritesItsSetAndTiles()
        {
            // A mapset of no group, as its settings and registration files in Mapsets list it.
            Directory.CreateDirectory(Path.Combine(Root, "Mapsets"));
            new MapsetConfig
            {
                // A mapset that names no group, with the same sources and projection as the group
                // tests.
                BaseDirectory = Root, MapsetName = _group, SourceDirectory = MakeSourceFolder(Path.Combine(_dir, "source"), 2), SourceImageType = ImageType.TIFF,
                Datum = SourceDatum.WGS_84, Zone = 17, PixelSizeX = 1, PixelSizeY = -1, UpperThresholdPC = 100,
            }.Write(_group, Path.Combine(Root, "Mapsets", _group + ".xml"));
            Mapset.CreateRegistrationFile(Path.Combine(Root, "Mapsets", _group + ".txt"), Path.Combine(Root, _group), _group);
            Start();
            Select(Find(ImageryFolderNode().Nodes, _group));
            Answer("frmAnalysis", f => f.DialogResult = DialogResult.OK);
            // The analysis runs before the mapset is created, and each step uses the mapset's own
            // menu handler.
            Click(Explorer, "analyzeToolStripMenuItem_Click");
            Click(Explorer, "mapsetToolStripMenuItem_Click");

            string[] set = File.ReadAllLines(Path.Combine(Root, _group, _group + ".set"));
            // Tiles of the nominal 500 pixels or so: one for each 200 x 160 image.
            Assert.Equal(1 + 2, set.Length);
            Assert.All(set.Skip(1), line => Assert.True(File.Exists(line.Split('\t')[0])));
        }

        [Fact]
        public void Start_WithoutALicence_ShowsTheLicenceForm_AndCancelEndsTheStudio()
        {
            Directory.CreateDirectory(_dir);
            // Main initializes the configuration, which this process has done already: it starts in a domain of its own.
            AppDomain domain = AppDomain.CreateDomain("Imagery Studio start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(StartAndCancel);
                // The exact string proves that only the licence form was answered and that its OK
                // button was disabled after the key was entered, so no main window opened.
                Assert.Equal("LicenseInfo (OK disabled) ", domain.GetData("shown"));
            }
            finally
            {
                // Unloading the domain in finally drops its forms and statics even when the
                // assertion fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Runs Main, answering the licence form with a key that is not valid and Cancel, and closing a main window.</summary>
        static void StartAndCancel()
        {
            // The timer ticks every 200 ms, so forms are tracked by type and each form type is
            // answered only once.
            var seen = new System.Collections.Generic.HashSet<Type>();
            string shown = "";
            // A thread timer answers each form once, on the form's own thread.
            using (new System.Threading.Timer(delegate
            {
                try
                {
                    // The matching forms are copied with ToArray before any BeginInvoke runs.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => (f is LicenseInfo || f is frmMain) && f.Visible && seen.Add(f.GetType())).ToArray())
                        f.BeginInvoke((Action)delegate
                        {
                            shown += f.GetType().Name + " ";
                            if (f is frmMain)
                            {
                                f.Close();
                                return;
                            }
                            ((TextBox)Get(f, "_customerNameTextBox")).Text = "Survey Company";
                            ((TextBox)Get(f, "_licenseNumberTextBox")).Text = "COM-ABCDEFGH-301231-1.2.3.4-5-ABCDEFGH";
                            // Records whether OK is enabled after the key is entered, before
                            // Cancel is pressed.
                            shown += ((Button)Get(f, "_okButton")).Enabled ? "(OK enabled) " : "(OK disabled) ";
                            ((Button)Get(f, "_cancelButton")).PerformClick();
                        });
                }
                catch (InvalidOperationException) { }
            }, null, 200, 200))
                typeof(frmMain).Assembly.EntryPoint.Invoke(null, null);
            // Only the string is stored for the outer domain, which reads it back with GetData.
            AppDomain.CurrentDomain.SetData("shown", shown);
        }

        /// <summary>The property grid's context for an editor of the given object's property.</summary>
        class EditorContext : System.ComponentModel.ITypeDescriptorContext
        {
            /// <summary>
            /// Supplies only Instance, the object being edited; every other member returns null or
            /// does nothing.
            /// </summary>
            public EditorContext(object instance) { Instance = instance; }
            public object Instance { get; }
            public System.ComponentModel.IContainer Container { get { return null; } }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void SourceDirectoryPick_OfAnUnsupportedTypeOrWithoutAWorldFile_KeepsTheGroupsImageType()
        {
            Directory.CreateDirectory(_dir);
            var mgw = new MapsetGroupWrapper { SourceDirectory = _dir, ImageType = ImageType.TIFF };
            foreach (string pick in new[] { "map.png", "map", "map.jpg" })
            {
                // Empty files are enough, since each pick is rejected for its type or for a
                // missing world file.
                File.WriteAllBytes(Path.Combine(_dir, pick), new byte[0]);
                AnswerFileDialog(Path.Combine(_dir, pick));
                string shown = null;
                Answer("MessageBoxForm", f => { shown = f.Text; f.DialogResult = DialogResult.OK; });

                // EditValue hands back the old folder unchanged, showing that the pick was
                // rejected.
                Assert.Equal(_dir, new SourceDirectoryEditor().EditValue(new EditorContext(mgw), null, _dir));
                // Disposes the answers that are still pending, so they cannot answer the next
                // pick's dialog.
                StopAnswers();
                // A .png and a name with no extension give "Invalid Image Type", while a .jpg with
                // no world file beside it gives "World File Error".
                Assert.Equal(pick == "map.jpg" ? "World File Error" : "Invalid Image Type", shown);
                Assert.Equal(ImageType.TIFF, mgw.ImageType);
            }
        }
    }
}
