/*
 * Drives Studio's editor through its windows and panels the way the user's menus would. Each test
 * creates a .csn solution through NewSolutionWindow in its own temp folder and opens it in
 * ProjectEditor. It then works a panel such as the database, role or forms explorer, a property
 * grid, validation results or a text editor, and checks the result in the solution model exposed
 * by editor.TransferDef. Modal dialogs are answered ahead of time through ImageryTestKit.
 * Exceptions raised while panels paint are collected from Application.ThreadException.
 * ControlStandIn supplies a summary control object for the validation test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor;
using GARRALIA.DataInterchangeUI.Editor.Forms;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.Tests.Imagery;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Studio
{
    /// <summary>
    /// Studio's editor behind the licence check: the main window (ProjectEditor) on a .csn solution and
    /// the panels it hosts, driven as the user's clicks drive them.
    /// </summary>
    public class StudioEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for every test, so each test gets its own
        /// folder; Dispose deletes that folder afterwards.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public StudioEditorTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "Imagery"));
            // An image with its world file: a folder database lists it as a table.
            File.WriteAllBytes(Path.Combine(_dir, "Imagery", "ortho.tif"), new byte[16]);
            File.WriteAllText(Path.Combine(_dir, "Imagery", "ortho.tfw"), "1\n0\n0\n-1\n0\n0\n");
            // The lock is taken on the Configuration type object, so the check and the Initialize
            // call are serialized with any other code that locks the same object; the catch covers
            // code that initializes without taking that lock.
            lock (typeof(Configuration))
            {
                try
                {
                    if (!Configuration.Initialized)
                        Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
                }
                catch (InvalidOperationException)
                {
                    // Another area's test initialized it at the same moment.
                }
            }
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        static Control Find(Control parent, string name)
        {
            // Single makes a missing or duplicated control name fail the test at this point,
            // instead of returning null.
            return parent.Controls.Find(name, true).Single();
        }

        /// <summary>File / New Solution: the name and path typed into NewSolutionWindow, then Create.</summary>
        string NewSolution(string projectName)
        {
            using (NewSolutionWindow dlg = new NewSolutionWindow())
            {
                // The window is shown without ShowDialog so the test can fill its fields and click
                // Create on this thread with no modal loop.
                dlg.Show();
                Find(dlg, "_projectNameTextBox").Text = projectName;
                Find(dlg, "_pathTextBox").Text = Path.Combine(_dir, projectName + ".csn");
                ((Button)Find(dlg, "_createButton")).PerformClick();
                // Create must have closed the dialog with OK and written the solution file before
                // its path is returned.
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.True(File.Exists(dlg.Result.FileName));
                return dlg.Result.FileName;
            }
        }

        static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // NodeBase nodes fill in their children only when BeforeExpand is called, so the
                // walk calls it before it descends; plain TreeNodes are walked as they are.
                if (node is NodeBase)
                    ((NodeBase)node).BeforeExpand();
                // The walk is depth-first with each parent before its children, and it is lazy, so
                // nodes are expanded only as far as the caller enumerates; First stops the walk at
                // the first match.
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        [Fact]
        public void NewSolution_AddDatabase_TablesInExplorer_SaveAsAndReopen()
        {
            string csn = NewSolution("Water");
            using (ProjectEditor editor = new ProjectEditor(csn))
            {
                ((StandaloneTransferDef)editor.TransferDef).AddDatabase("Imagery", "Path=" + Path.Combine(_dir, "Imagery"), "XML", "Default");
                // Select the image in the table list (Select Tables...) and see it in the explorer.
                TableListEditor tables = new TableListEditor(editor.TransferDef);
                tables.Show();
                // Checking the table's node and clicking Ok is what adds the table to the
                // solution; the DatabaseExplorer built after that lists it under its database.
                AllNodes(tables.Controls.OfType<TreeView>().Single().Nodes).First(n => n.Text == "ortho.tif").Checked = true;
                tables.Controls.OfType<Button>().Single(b => b.Text == "Ok").PerformClick();
                DatabaseExplorer explorer = new DatabaseExplorer(editor);
                List<string> texts = AllNodes(explorer._treeView.Nodes).Select(n => n.Text).ToList();
                Assert.Contains("Imagery", texts);
                Assert.Contains("ortho.tif", texts);

                ((StandaloneTransferDef)editor.TransferDef).FileName = Path.Combine(_dir, "Copy.csn");
                editor.Save();
            }
            using (ProjectEditor reopened = new ProjectEditor(Path.Combine(_dir, "Copy.csn")))
            {
                Assert.Equal("Water", reopened.TransferDef.ProjectName);
                Assert.True(reopened.TransferDef.Databases.Contains("Imagery"));
                // Opening a solution adds its path to the editor's recent files.
                Assert.Contains(Path.Combine(_dir, "Copy.csn"), reopened.RecentFiles);
            }
        }

        [Fact]
        public void MainWindow_DocksItsPanels()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                // The editor is shown so the dock panel has a window to dock into; DoEvents then
                // lets the docking finish before the contents are read.
                editor.Show();
                editor.ShowProperties();
                editor.ShowValidationResults();
                editor.ShowNotes();
                Application.DoEvents();
                WeifenLuo.WinFormsUI.Docking.DockPanel dock = editor.Controls.OfType<WeifenLuo.WinFormsUI.Docking.DockPanel>().Single();
                string[] shown = dock.Contents.Select(c => ((WeifenLuo.WinFormsUI.Docking.DockContent)c).TabText).ToArray();
                Assert.Contains("Notes", shown);
                // At least four tabs are expected: the three panels opened here plus at least one
                // more; on failure the message lists the tab texts that were found.
                Assert.True(shown.Length >= 4, string.Join(", ", shown));
            }
        }

        [Fact]
        public void PropertyGrid_EditsTheSolutionAndARole()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                var solution = new TransferDefPropertyWrapper(editor);
                using (var grid = new PropertyGrid { SelectedObject = solution })
                {
                    // Properties are looked up by the display names the wrapper exposes through
                    // TypeDescriptor; the indexer returns null for an unknown name, so a renamed
                    // property fails here with a null reference.
                    PropertyDescriptor name = TypeDescriptor.GetProperties(solution)["Project Name"];
                    Assert.Equal("Water", name.GetValue(solution));
                    name.SetValue(solution, "Sewer");
                    Assert.Equal("Sewer", editor.TransferDef.ProjectName);
                }

                // Add a role through the role explorer's menu and rename it in the grid.
                RoleExplorer roles = new RoleExplorer(editor);
                // The menu item adds a role named "New Role", which is then found by that name.
                roles._addRoleToolStripMenuItem.PerformClick();
                Role role = editor.TransferDef.Roles.Single(r => r.Name == "New Role");
                var wrapper = new RoleWrapper(role, editor);
                TypeDescriptor.GetProperties(wrapper)["Name"].SetValue(wrapper, "Crew");
                Assert.Equal("Crew", role.Name);
                // The Default role's Name property is read-only in the grid, while the added
                // role's Name can be set.
                Assert.True(TypeDescriptor.GetProperties(new RoleWrapper(editor.TransferDef.Roles.Single(r => r.Name == "Default"), editor))["Name"].IsReadOnly);
            }
        }

        [Fact]
        public void FilterTemplate_AddedFromTheExplorerMenu()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                DatabaseExplorer explorer = new DatabaseExplorer(editor);
                TreeNode templates = AllNodes(explorer._treeView.Nodes).First(n => n.Text == "Filter Templates");
                // The search covers top-level menu items and one level of their submenus, so the
                // item is found whether it sits directly in the menu or under a submenu.
                ToolStripMenuItem regex = templates.ContextMenuStrip.Items.OfType<ToolStripMenuItem>()
                    .SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>()))
                    .First(i => i.Text == "Regular Expression Filter Template");
                regex.PerformClick();
                Assert.Single(editor.TransferDef.FilterTemplates.OfType<GARRALIA.Project.Selection.RegExFilterTemplate>());
            }
        }

        [Fact]
        public void Validation_ErrorShowsInValidationResults()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                // A colon in the project name is what the expected validation message reports as
                // invalid.
                editor.TransferDef.ProjectName = "Pipes:North";
                ValidationResults results = new ValidationResults(editor);
                results.ForceValidateTransferDef();
                // The grid is inside a child control, so the search looks one level down from each
                // of the panel's controls.
                DataGridView grid = results.Controls.OfType<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.OfType<Control>())).OfType<DataGridView>().Single();
                // The grid is bound to the results on the panel's one-second timer.
                for (int i = 0; i < 100 && grid.Rows.Count == 0; i++)
                {
                    // Up to 100 rounds of 50 ms, about five seconds, for the panel's timer to bind
                    // rows; DoEvents lets that timer's Tick run on this thread.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => ((GARRALIA.Util.Validation.ValidationStepResult)r.DataBoundItem).Message.Contains("\"Pipes:North\" is not valid"));
            }
        }

        [Fact]
        public void NotesAndToDo_TypedTextGoesIntoTheSolution()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                editor.TransferDef.ToDo = "check valves";
                TextEditor notes = new TextEditor(editor, TextEditor.TextEditorType.Notes);
                TextEditor todo = new TextEditor(editor, TextEditor.TextEditorType.ToDo);
                Assert.Equal("check valves", todo.Controls.OfType<TextBox>().Single().Text);
                notes.Controls.OfType<TextBox>().Single().Text = "survey in May";
                // Text typed into the Notes box goes straight into TransferDef.Notes, with no
                // separate save step.
                Assert.Equal("survey in May", editor.TransferDef.Notes);
            }
        }

        [Fact]
        public void Notes_KeptWhenThePanelRefreshes()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                editor.TransferDef.Notes = "survey in May";
                TextEditor notes = new TextEditor(editor, TextEditor.TextEditorType.Notes);
                // Refreshing fills the box from the model; the asserts check that it does not
                // write back an empty box and wipe the notes.
                notes.RefreshContents();
                Assert.Equal("survey in May", editor.TransferDef.Notes);
                Assert.Equal("survey in May", notes.Controls.OfType<TextBox>().Single().Text);
            }
        }

        [Fact]
        public void Form_DesignedWithAControlAndPreviewed()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                // The editor is shown so that selecting a form format can dock and show the
                // preview panel.
                editor.Show();
                // Forms Explorer: Add Forms Library, then Add Form (the names the user types in the dialogs).
                editor.TransferDef.FormsLibraries.Add(FormsLibraryWrapper.CreateNewFormsLibrary("Survey"));
                FormsExplorer explorer = new FormsExplorer(editor);
                explorer._treeView.Nodes.OfType<FormsLibraryNode>().Single().FormsLibraryWrapper.AddForm("Trees");
                explorer.RefreshContents();
                FormFormatNode format = (FormFormatNode)AllNodes(explorer._treeView.Nodes).Single(n => n is FormFormatNode);
                // A new form gets a single format node, named "QVGA Portrait".
                Assert.Equal("QVGA Portrait", format.Text);

                // Selecting the format previews it; its menu adds a label control.
                format.SelectNode(format);
                ToolStripMenuItem add = format.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Add Control");
                // Adding a TEXT control gives the form its first input control, labelled "Label1".
                add.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "TEXT").PerformClick();

                Assert.Equal("Label1", format.FormFormatWrapper.CustomForm.InputControls[0].Label);
                FormPreviewForm preview = editor.Controls.OfType<WeifenLuo.WinFormsUI.Docking.DockPanel>().Single().Contents.OfType<FormPreviewForm>().Single();
                Assert.True(preview.Visible);
                // The docked preview shows the same CustomForm object as the selected format, not
                // a copy.
                Assert.Same(format.FormFormatWrapper.CustomForm, preview.CurrentForm);
                Assert.Equal(new[] { "Trees" }, editor.TransferDef.FormsLibraries.Single().FormNames);
            }
        }

        /// <summary>
        /// A form control that the forms library's stand-in does not make (it makes text controls): each
        /// property keeps what is set, and reads "", 0 or a control part of the same kind before.
        /// </summary>
        class ControlStandIn : System.Runtime.Remoting.Proxies.RealProxy
        {
            /// <summary>
            /// Values are keyed by property name with the four-character get_ or set_ prefix
            /// removed, so a getter and its setter share one entry.
            /// </summary>
            readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public ControlStandIn(Type type) : base(type) { }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)message;
                var method = (System.Reflection.MethodInfo)call.MethodBase;
                object value = null;
                if (method.Name.StartsWith("set_"))
                    _values[method.Name.Substring(4)] = call.Args[0];
                else if (!_values.TryGetValue(method.Name.Substring(4), out value) && method.ReturnType != typeof(void))
                    _values[method.Name.Substring(4)] = value = method.ReturnType == typeof(string) ? "" : method.ReturnType.IsInterface
                        ? new ControlStandIn(method.ReturnType).GetTransparentProxy() : method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
                // The stored or default value is returned, with no out arguments; a setter returns
                // null.
                return new System.Runtime.Remoting.Messaging.ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void RelationshipControl_AddButtonLogic_ItsOwnQueryIsValidated()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                FormsExplorer explorer = FormsExplorerWithALibrary(editor);
                explorer._treeView.Nodes.OfType<FormsLibraryNode>().Single().FormsLibraryWrapper.AddForm("Trees");
                explorer.RefreshContents();
                FormFormatNode format = (FormFormatNode)AllNodes(explorer._treeView.Nodes).Single(n => n is FormFormatNode);
                // A relationship control whose 'Add' button is enabled by a query; the control's own logic is off.
                var control = (FenraVio.ISummaryControl)new ControlStandIn(typeof(FenraVio.ISummaryControl)).GetTransparentProxy();
                control.Label = "Relationship1";
                control.AllowCreate = true;
                control.AddLogicalControlType = FenraVio.LOGICAL_CONTROL_TYPE.LOGICAL_ENABLE_DISABLE;
                control.AddLogicalQuery = "[Water.Valves].Status = 'Open'";
                var wrapper = new ISummaryControlWrapper(format.FormFormatWrapper, control);
                // The wrapper is validated against an empty table list, and the message list is
                // searched for the error from the add-button query check.
                var messages = wrapper.Validate(new ITable[0]).ValidationStepResults.Select(r => r.Message).ToList();
                Assert.Contains("Add Logical query error: Required: attribute.", messages);
            }
        }

        [Fact]
        public void SymbolProperties_SymbolListDropsDownAndPaints()
        {
            // This solution is built in memory by the DataInterchange field tests' helper, with a
            // Water database that has a Valves table.
            StaticTransferDef td = GARRALIA.Tests.DataInterchange.Field.NewSolution("Water");
            ITable valves = td.Databases["Water"].Tables["Valves"];
            List<string> errors = new List<string>();
            System.Threading.ThreadExceptionEventHandler caught = (s, e) => errors.Add(e.Exception.Message);
            // The symbol dialog as the symbology editor opens it for a point layer with a symbol font.
            using (frmSymbolProperties form = new frmSymbolProperties())
            {
                form._tablerole = td.GetRole(GARRALIA.DataInterchange.Role.DEFAULT_NAME)[valves];
                form._symbol = new TableSymbolProperties.Symbol { wCode = 'A', wSize = 10 };
                form._font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
                form._geodbtabletype = GARRALIA.GeoDb.GeoDbTableType.Point;
                // The handler is added only for showing the form and dropping the list, and
                // removed in finally, so errors from outside this span do not go into the list.
                Application.ThreadException += caught;
                try
                {
                    form.Show();
                    ((ComboBox)Find(form, "comboBoxSymbol")).DroppedDown = true;
                    // The pump condition never becomes true, so the pump does not end early, and
                    // the dropped list is painted during it.
                    ImageryTestKit.Pump(() => false, 1);
                }
                finally
                {
                    Application.ThreadException -= caught;
                }
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void PersonalGeoDatabase_WithoutArcGis_ShowsTheErrorAndStudioGoesOn()
        {
            string mdb = Path.Combine(_dir, "Parcels.mdb");
            // The empty file only gives the open-file dialog a path that exists.
            File.WriteAllBytes(mdb, new byte[0]);
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                ((StandaloneTransferDef)editor.TransferDef).AddDatabase("Imagery", "Path=" + Path.Combine(_dir, "Imagery"), "XML", "Default");
                editor.Show();
                DatabaseExplorer explorer = (DatabaseExplorer)ImageryTestKit.Get(editor, "_databaseExplorer");
                // Databases › Add › Personal GeoDatabase: the .mdb typed into the open-file dialog.
                ImageryTestKit.AnswerFileDialog(mdb);
                List<string> errors = new List<string>();
                // Each message box is answered with OK after its text is recorded, so the click
                // returns instead of waiting.
                ImageryTestKit.Answer("MessageBoxForm", f => { errors.Add((string)ImageryTestKit.Get(f, "msgbox_text")); f.DialogResult = DialogResult.OK; });
                TreeNode databases = AllNodes(explorer._treeView.Nodes).First(n => n.Text == "Databases");
                databases.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Add").DropDownItems
                    .OfType<ToolStripMenuItem>().Single(i => i.Text == "Personal GeoDatabase").PerformClick();
                // Answering is stopped so later dialogs in this process are not answered by these
                // handlers.
                ImageryTestKit.StopAnswers();

                // Exactly one error is shown, and it reports that the class is not registered.
                Assert.Contains("class not registered", Assert.Single(errors));
                // The failed add leaves the solution with only the database that was added
                // earlier.
                Assert.Equal(new[] { "Imagery" }, editor.TransferDef.Databases.Cast<GARRALIA.DataInterchange.Base.Database>().Select(d => d.Name));
            }
        }

        /// <summary>The editor's Forms Explorer on the solution with one forms library, Survey.</summary>
        static FormsExplorer FormsExplorerWithALibrary(ProjectEditor editor)
        {
            editor.TransferDef.FormsLibraries.Add(FormsLibraryWrapper.CreateNewFormsLibrary("Survey"));
            // The explorer is the editor's own private instance, read by name through
            // ImageryTestKit.Get, so the editor's menus and property panel act on it.
            FormsExplorer explorer = (FormsExplorer)ImageryTestKit.Get(editor, "_formsExplorer");
            // Refreshing builds a node for the library that was just added to the model.
            explorer.RefreshContents();
            return explorer;
        }

        [Fact]
        public void FormsExplorer_AddFormShowsTheNewForm()
        {
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                FormsExplorer explorer = FormsExplorerWithALibrary(editor);
                FormsLibraryNode library = explorer._treeView.Nodes.OfType<FormsLibraryNode>().Single();
                // The library node is selected first, the way a user would right-click it, before
                // its menu item is clicked.
                library.SelectNode(library);
                // Forms library menu: Add Form, the name typed into the dialog.
                ImageryTestKit.Answer("TextEntryForm", f => { f.Controls.OfType<TextBox>().Single().Text = "Trees"; f.DialogResult = DialogResult.OK; });
                library.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Add Form").PerformClick();
                ImageryTestKit.StopAnswers();
                // The new form shows up as the library node's only child.
                Assert.Equal(new[] { "Trees" }, library.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void FormsExplorer_AddedControlShowsInProperties()
        {
            List<string> errors = new List<string>();
            System.Threading.ThreadExceptionEventHandler caught = (s, e) => errors.Add(e.Exception.Message);
            using (ProjectEditor editor = new ProjectEditor(NewSolution("Water")))
            {
                editor.Show();
                editor.ShowProperties();
                FormsExplorer explorer = FormsExplorerWithALibrary(editor);
                explorer._treeView.Nodes.OfType<FormsLibraryNode>().Single().FormsLibraryWrapper.AddForm("Trees");
                explorer.RefreshContents();
                FormFormatNode format = (FormFormatNode)AllNodes(explorer._treeView.Nodes).Single(n => n is FormFormatNode);
                format.SelectNode(format);
                // Studio reports what a panel's painting throws; the new control's properties are painted.
                Application.ThreadException += caught;
                try
                {
                    ToolStripMenuItem add = format.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Add Control");
                    add.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "TEXT").PerformClick();
                    ImageryTestKit.Pump(() => false, 1);
                }
                finally
                {
                    Application.ThreadException -= caught;
                }
                // The grid is read out of the editor's private properties panel, which is the
                // panel that ShowProperties showed at the start.
                PropertyGrid grid = (PropertyGrid)ImageryTestKit.Get(ImageryTestKit.Get(editor, "_propertiesEditor"), "propertyGrid1");
                // The newly added text control is now the object selected in the properties grid.
                Assert.IsType<ITextControlWrapper>(grid.SelectedObject);
                Assert.Empty(errors);
            }
        }
    }
}
