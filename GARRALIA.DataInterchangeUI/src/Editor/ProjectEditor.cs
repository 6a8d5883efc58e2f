/*
 * The main editor window, built around one shared TransferDef. Both public constructors chain to a
 * private one that creates the dock panel, the menu and the ten panels. The window passes itself
 * to each panel as the IEditorContainer, so panels read the definition and call back here to show,
 * preview and refresh one another. SetTransferDef swaps the definition and refreshes every panel.
 * Saving always calls RaisePersist first so the panels write their pending edits into the
 * definition. Standalone saving writes the .csn file and updates a recent-files list of at most
 * eight names, while ArcMap saving goes through host callbacks. Menu commands that may throw run
 * through UIRun, which reports errors in a message box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.Forms;
using GARRALIA.DataInterchangeUI.FieldCast;
using GARRALIA.Util;
using WeifenLuo.WinFormsUI.Docking;

namespace GARRALIA.DataInterchangeUI.Editor
{
	/// <summary>
	/// The Studio main window: a dock panel holding the start page, the database, role and forms
	/// explorers, the properties grid, the validation results, the form preview, the AOI, notes and
	/// to-do panels. Standalone it edits a .csn file (new, open, save, save as, recent files); inside
	/// ArcMap it edits the document's transfer definition through the host's callbacks.
	/// </summary>
	public class ProjectEditor : Form, IEditorContainer
	{
		/// <summary>
		/// The key under which the recent files are stored, as one '|'-joined string.
		/// </summary>
		private const string RECENT_FILES = "RecentFiles";
		/// <summary>
		/// When the list is longer than this, the oldest names are dropped first.
		/// </summary>
		private const int MAX_RECENT_FILES = 8;

		private readonly EditorConfig _editorConfig;
		private TransferDef _transferDef;
		/// <summary>
		/// The helper is given a delegate rather than the definition, so it still sees the current
		/// one after SetTransferDef replaces it.
		/// </summary>
		private readonly QueryHelper _queryHelper;

		/// <summary>
		/// These five callbacks are set only by the ArcMap constructor. They stay null in
		/// standalone use, and each use checks for null.
		/// </summary>
		private readonly CreateTransferDefCallback _createTransferDef;
		private readonly CaptureLayerColorsAndZOrderCallback _captureLayerColorsAndZOrder;
		private readonly SaveCallback _save;
		private readonly GetCurrentAoiCallback _getCurrentAoi;
		private readonly GetCurrentFeatureSelectionCallback _getCurrentFeatureSelection;

		private readonly DockPanel _dockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
		private readonly StartPage _startPage;
		private readonly DatabaseExplorer _databaseExplorer;
		private readonly RoleExplorer _roleExplorer;
		private readonly FormsExplorer _formsExplorer;
		private readonly PropertiesEditor _propertiesEditor;
		private readonly ValidationResults _validationResults;
		private readonly FormPreviewForm _formPreview;
		private readonly AoiForm _aoiForm;
		private readonly TextEditor _notesEditor;
		private readonly TextEditor _todoEditor;

		/// <summary>
		/// Raised by RaisePersist so panels can copy pending edits into the definition before it is
		/// saved.
		/// </summary>
		public event PersistDataEventHandler Persist;

		/// <summary>Standalone Studio; opens csnFile when one is given.</summary>
		public ProjectEditor(string csnFile)
			: this(EditorConfig.Standalone, null)
		{
			// The chained constructor has already created the panels, so opening a file or showing
			// the start page can use them.
			if (!string.IsNullOrEmpty(csnFile))
				OpenFile(csnFile);
			else
				ShowStartPage();
		}

		/// <summary>The editor of an ArcMap document's transfer definition.</summary>
		public ProjectEditor(TransferDef transferDef, CreateTransferDefCallback createTransferDef,
			CaptureLayerColorsAndZOrderCallback captureLayerColorsAndZOrder, SaveCallback save,
			GetCurrentAoiCallback getCurrentAoi, GetCurrentFeatureSelectionCallback getCurrentFeatureSelection)
			: this(EditorConfig.ArcMap, transferDef)
		{
			_createTransferDef = createTransferDef;
			_captureLayerColorsAndZOrder = captureLayerColorsAndZOrder;
			_save = save;
			_getCurrentAoi = getCurrentAoi;
			_getCurrentFeatureSelection = getCurrentFeatureSelection;
			// The ArcMap editor opens on the database explorer.
			ShowDatabaseExplorer();
		}

		private ProjectEditor(EditorConfig config, TransferDef transferDef)
		{
			_editorConfig = config;
			_transferDef = transferDef;
			// Returns the current field value on each call.
			_queryHelper = new QueryHelper(delegate { return _transferDef; });
			ClientSize = new Size(1100, 760);
			StartPosition = FormStartPosition.CenterScreen;
			_dockPanel.Theme = new PlainDockTheme();
			// Each docked side takes a quarter of the window.
			_dockPanel.DockLeftPortion = 0.25;
			_dockPanel.DockRightPortion = 0.25;
			_dockPanel.DockBottomPortion = 0.25;

			MenuStrip menu = BuildMenu();
			// The Fill-docked dock panel is added before the menu so it takes only the space the
			// top-docked menu leaves.
			Controls.Add(_dockPanel);
			Controls.Add(menu);
			MainMenuStrip = menu;

			_startPage = new StartPage(this);
			_databaseExplorer = new DatabaseExplorer(this);
			_roleExplorer = new RoleExplorer(this);
			_formsExplorer = new FormsExplorer(this);
			_propertiesEditor = new PropertiesEditor(this);
			_validationResults = new ValidationResults(this);
			_formPreview = new FormPreviewForm(this);
			_aoiForm = new AoiForm();
			_notesEditor = new TextEditor(this, TextEditor.TextEditorType.Notes);
			_todoEditor = new TextEditor(this, TextEditor.TextEditorType.ToDo);
			// Closing a panel only hides it, so ShowPanel can show the same instance again.
			foreach (DockContent panel in Panels)
				panel.HideOnClose = true;
			// When the preview changes tab, the current form is previewed again at that tab.
			_formPreview.TabChanged += delegate(int tab) { PreviewForm(CurrentlyPreviewedForm, (short)tab); };

			UpdateTitle();
			FormClosing += ProjectEditor_FormClosing;
		}

		/// <summary>
		/// The ten panels, in a fixed order. The constructor and RefreshContents both walk this
		/// list.
		/// </summary>
		private IEnumerable<DockContent> Panels
		{
			get
			{
				return new DockContent[] { _startPage, _databaseExplorer, _roleExplorer, _formsExplorer, _propertiesEditor,
					_validationResults, _formPreview, _aoiForm, _notesEditor, _todoEditor };
			}
		}

		private MenuStrip BuildMenu()
		{
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			// Only standalone has New, Open and Save As. In ArcMap, Save goes through the host.
			if (_editorConfig == EditorConfig.Standalone)
			{
				file.DropDownItems.Add("&New Solution...", null, delegate { New(); });
				file.DropDownItems.Add("&Open Solution...", null, delegate { Open(); });
				file.DropDownItems.Add("&Save", null, delegate { UIRun(delegate { Save(); }); });
				file.DropDownItems.Add("Save &As...", null, delegate { UIRun(delegate { SaveAs(); }); });
				file.DropDownItems.Add(new ToolStripSeparator());
			}
			else
			{
				file.DropDownItems.Add("&Save", null, delegate { UIRun(delegate { Save(); }); });
			}
			file.DropDownItems.Add("&Publish Solution...", null, delegate { if (_transferDef != null) new PublishSolution(_transferDef).ShowDialog(this); });
			file.DropDownItems.Add(new ToolStripSeparator());
			file.DropDownItems.Add("E&xit", null, delegate { Close(); });

			ToolStripMenuItem view = new ToolStripMenuItem("&View");
			view.DropDownItems.Add("&Start Page", null, delegate { ShowStartPage(); });
			view.DropDownItems.Add("&Database Explorer", null, delegate { ShowDatabaseExplorer(); });
			view.DropDownItems.Add("&Role Explorer", null, delegate { ShowRoleExplorer(); });
			view.DropDownItems.Add("&Forms Explorer", null, delegate { ShowFormsExplorer(); });
			view.DropDownItems.Add("&Properties", null, delegate { ShowProperties(); });
			view.DropDownItems.Add("&Validation Results", null, delegate { ShowValidationResults(); });
			view.DropDownItems.Add("Form Pre&view", null, delegate { ShowFormPreview(); });
			view.DropDownItems.Add("&Area of Interest", null, delegate { ShowAoiEditor(); });
			view.DropDownItems.Add("&Notes", null, delegate { ShowNotes(); });
			view.DropDownItems.Add("&To Do", null, delegate { ShowTodo(); });

			ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
			tools.DropDownItems.Add("&Validate Solution", null, delegate { ValidateSolution(); });
			tools.DropDownItems.Add(new ToolStripSeparator());
			// The feature selection is null outside ArcMap. The AOI comes from the host or from
			// the AOI panel.
			tools.DropDownItems.Add("&Download To Device...", null, delegate { UIRun(delegate { if (_transferDef != null) using (var f = new DownloadForm(_transferDef, CurrentFeatureSelection, CurrentAoi, false)) f.ShowDialog(this); }); });
			tools.DropDownItems.Add("&Upload From Device...", null, delegate { UIRun(delegate { using (var f = new UploadProjectForm(_transferDef)) f.ShowDialog(this); }); });
			tools.DropDownItems.Add("Device Project &Status...", null, delegate { UIRun(delegate { using (var f = new DeviceProjectStatusForm(_transferDef)) f.ShowDialog(this); }); });
			tools.DropDownItems.Add("&Clean Device...", null, delegate { UIRun(delegate { using (var f = new CleanDeviceForm()) f.ShowDialog(this); }); });

			menu.Items.AddRange(new ToolStripItem[] { file, view, tools });
			return menu;
		}

		/// <summary>
		/// Shows the wait cursor, catches any exception and reports it, and restores the cursor
		/// even after a failure. Callers therefore never see the exception.
		/// </summary>
		private void UIRun(Action action)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				action();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ExceptionFormatter.Format(ex), FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private GARRALIA.GeoDb.Rectangle CurrentAoi
		{
			// The host's AOI is used when its callback exists; otherwise the AOI panel's.
			get { return _getCurrentAoi != null ? _getCurrentAoi() : _aoiForm.AOI; }
		}

		private TransferSet CurrentFeatureSelection
		{
			get { return _getCurrentFeatureSelection != null ? _getCurrentFeatureSelection() : null; }
		}

		private void UpdateTitle()
		{
			// A standalone definition shows its file name and any other shows its Name. With no
			// definition, the title is the studio name alone.
			string name = _transferDef is StandaloneTransferDef ? ((StandaloneTransferDef)_transferDef).FileName : (_transferDef != null ? _transferDef.Name : null);
			Text = Configuration.OEM.StudioName + (string.IsNullOrEmpty(name) ? "" : " - " + name);
		}

		#region Persisting

		public TransferDef TransferDef
		{
			get { return _transferDef; }
		}

		public EditorConfig EditorConfig
		{
			get { return _editorConfig; }
		}

		public QueryHelper QueryHelper
		{
			get { return _queryHelper; }
		}

		/// <summary>Lets every panel write its pending edits into the transfer definition.</summary>
		public void RaisePersist()
		{
			if (Persist != null)
				Persist();
			// Each forms library wrapper also writes its edits after the Persist event.
			foreach (FormsLibraryWrapper wrapper in Forms)
				wrapper.Persist();
		}

		/// <summary>
		/// Saves the solution: standalone to its .csn file (asking for one when it has none),
		/// in ArcMap through the host's callbacks.
		/// </summary>
		public void Save()
		{
			if (_transferDef == null)
				return;
			RaisePersist();
			if (_editorConfig == EditorConfig.ArcMap)
			{
				// In ArcMap, layer colours and z-order are captured into the definition before the
				// host saves. This path returns without touching files or the recent list.
				if (_captureLayerColorsAndZOrder != null)
					_captureLayerColorsAndZOrder(_transferDef);
				if (_save != null)
					_save();
				return;
			}
			StandaloneTransferDef def = _transferDef as StandaloneTransferDef;
			// A definition that is not standalone is not saved on this path.
			if (def == null)
				return;
			// With no file name, SaveAs asks for one and calls Save again. If the dialog is
			// cancelled, nothing is written.
			if (string.IsNullOrEmpty(def.FileName))
			{
				SaveAs();
				return;
			}
			def.Save();
			// Each successful save moves the file to the newest place in the recent list.
			AddRecentFile(def.FileName);
			UpdateTitle();
		}

		public void SaveAs()
		{
			StandaloneTransferDef def = _transferDef as StandaloneTransferDef;
			if (def == null)
				return;
			// The dialog opens with the current file name.
			SaveFileDialog dlg = new SaveFileDialog { Filter = "Solution (*.csn)|*.csn", FileName = def.FileName, DefaultExt = "csn" };
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			// The name is set before Save, so Save now takes the file-writing path.
			def.FileName = dlg.FileName;
			Save();
		}

		private void ProjectEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			StandaloneTransferDef def = _transferDef as StandaloneTransferDef;
			// Only a standalone editor with a standalone definition asks to save on close.
			if (_editorConfig != EditorConfig.Standalone || def == null)
				return;
			// Any failure while persisting or checking HasChanged falls through to the question
			// instead of closing silently.
			try
			{
				RaisePersist();
				if (!def.HasChanged)
					return;
			}
			catch (Exception)
			{
			}
			DialogResult answer = MessageBox.Show(this, "Save changes to the solution?", FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			// Cancel keeps the window open. Yes saves first, and No closes without saving.
			if (answer == DialogResult.Cancel)
				e.Cancel = true;
			else if (answer == DialogResult.Yes)
				UIRun(delegate { Save(); });
		}

		#endregion

		#region Opening

		public string[] RecentFiles
		{
			get
			{
				string saved = UiState.GetStateItem(this, RECENT_FILES);
				// Nothing stored gives an empty list.
				return string.IsNullOrEmpty(saved) ? new string[0] : saved.Split('|');
			}
		}

		private void AddRecentFile(string fileName)
		{
			// Matching ignores case and the name is re-added at the end. For example, [a, b, c]
			// plus "B" gives [a, c, B].
			List<string> files = RecentFiles.Where(f => !string.Equals(f, fileName, StringComparison.OrdinalIgnoreCase)).ToList();
			files.Add(fileName);
			// Trimming from the front removes the oldest names.
			while (files.Count > MAX_RECENT_FILES)
				files.RemoveAt(0);
			UiState.SaveStateItem(this, RECENT_FILES, string.Join("|", files.ToArray()));
			// The start page's list is refreshed to match.
			_startPage.UpdateRecentFileList();
		}

		public void New()
		{
			UIRun(delegate
			{
				NewSolutionWindow dlg = new NewSolutionWindow();
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				SetTransferDef(dlg.Result);
				// Saving straight away writes the new solution. When it has no file name, this
				// opens Save As.
				Save();
				ShowDatabaseExplorer();
			});
		}

		public void Open()
		{
			OpenFileDialog dlg = new OpenFileDialog { Filter = "Solution (*.csn)|*.csn|All files (*.*)|*.*" };
			if (dlg.ShowDialog(this) == DialogResult.OK)
				OpenFile(dlg.FileName);
		}

		public void OpenFile(string fileName)
		{
			UIRun(delegate
			{
				XmlDocument doc = new XmlDocument();
				// A missing or malformed file throws here. UIRun reports the error, and the
				// current definition stays as it was because SetTransferDef is not reached.
				doc.Load(fileName);
				string loadErrors;
				// UpdateConnectionString is called for databases that need a new connection
				// string. Load problems are collected in loadErrors and shown after the solution
				// opens.
				StandaloneTransferDef def = new StandaloneTransferDef(doc, UpdateConnectionString, out loadErrors);
				// The path is set so later saves write back to the same file.
				def.FileName = fileName;
				SetTransferDef(def);
				AddRecentFile(fileName);
				ShowDatabaseExplorer();
				if (!string.IsNullOrEmpty(loadErrors))
					TextDisplayForm.Show("Load Errors", loadErrors);
			});
		}

		public void OpenFile(XmlDocument document)
		{
			UIRun(delegate
			{
				// When a host creator exists, it builds the definition. Otherwise a standalone one
				// with no file name is made.
				if (_createTransferDef != null)
				{
					SetTransferDef(_createTransferDef(document));
					return;
				}
				string loadErrors;
				SetTransferDef(new StandaloneTransferDef(document, UpdateConnectionString, out loadErrors));
				if (!string.IsNullOrEmpty(loadErrors))
					TextDisplayForm.Show("Load Errors", loadErrors);
			});
		}

		/// <summary>Asks for a new connection string when a database of the solution cannot be opened.</summary>
		private void UpdateConnectionString(IConnectionStringInfo info, string dbName, DatabaseClass dbClass, string provider, ref string connectionString, out bool cancel)
		{
			ConnectionStringEditor editor = new ConnectionStringEditor(info, dbClass.ToString(), provider, dbName, connectionString);
			// Any result other than OK cancels, and the connection string is then left as passed
			// in.
			cancel = editor.ShowDialog(this) != DialogResult.OK;
			if (!cancel)
				connectionString = editor.ConnectionString;
		}

		private void SetTransferDef(TransferDef transferDef)
		{
			// The field is set before the refresh so every panel reads the new definition.
			_transferDef = transferDef;
			UpdateTitle();
			RefreshContents();
		}

		#endregion

		#region Showing panels

		private void ShowPanel(DockContent panel, DockState state)
		{
			// The first show docks the panel in the given state. Later shows reuse wherever the
			// panel was left.
			if (panel.DockPanel == null)
				panel.Show(_dockPanel, state);
			else
				panel.Show();
			panel.Activate();
		}

		public void ShowStartPage() { ShowPanel(_startPage, DockState.Document); }
		public void ShowDatabaseExplorer() { ShowPanel(_databaseExplorer, DockState.DockLeft); }
		public void ShowRoleExplorer() { ShowPanel(_roleExplorer, DockState.DockLeft); }
		public void ShowFormsExplorer() { ShowPanel(_formsExplorer, DockState.DockLeft); }
		public void ShowProperties() { ShowPanel(_propertiesEditor, DockState.DockRight); }
		public void ShowValidationResults() { ShowPanel(_validationResults, DockState.DockBottom); }
		public void ShowFormPreview() { ShowPanel(_formPreview, DockState.Document); }
		public void ShowAoiEditor() { ShowPanel(_aoiForm, DockState.DockRight); }
		public void ShowNotes() { ShowPanel(_notesEditor, DockState.Document); }
		public void ShowTodo() { ShowPanel(_todoEditor, DockState.Document); }

		/// <summary>A dock panel is shown in the document area; any other form on its own.</summary>
		public void ShowForm(Form form)
		{
			// Dock panels open as documents in the dock panel; other forms open as owned windows.
			if (form is DockContent)
				((DockContent)form).Show(_dockPanel, DockState.Document);
			else
				form.Show(this);
		}

		#endregion

		#region Selection and properties

		internal FormsLibraryWrapper[] Forms
		{
			get { return _formsExplorer.Forms; }
		}

		FormsLibraryWrapper[] IEditorContainer.Forms
		{
			get { return Forms; }
		}

		FormsLibraryWrapper IEditorContainer.FindWrapper(FormsLibrary library)
		{
			return _formsExplorer.FindWrapper(library);
		}

		public void OpenProperties(List<object> items)
		{
			_propertiesEditor.SetPropertyObject(items);
		}

		/// <summary>Shows the item in the explorer that holds it and selects the property.</summary>
		public void FindAndSelect(object item, string propertyName)
		{
			// For form items the forms explorer is only shown, not searched. Roles go to the role
			// explorer, and anything else to the database explorer.
			if (item is FormsLibraryWrapper || item is FormWrapper || item is FormFormatWrapper || item is TabWrapper || item is ControlWrapper)
				ShowFormsExplorer();
			else if (item is Role || item is TableRole)
			{
				ShowRoleExplorer();
				_roleExplorer.FindAndSelect(item);
			}
			else
			{
				ShowDatabaseExplorer();
				_databaseExplorer.FindAndSelect(item);
			}
			ShowProperties();
			// The property is selected after the properties panel is shown.
			if (!string.IsNullOrEmpty(propertyName))
				_propertiesEditor.SelectProperty(propertyName);
		}

		public void FindAndSelectForm(string libraryName, string formName)
		{
			ShowFormsExplorer();
			_formsExplorer.FindAndSelectForm(libraryName, formName);
		}

		public void DeselectOtherTreeViews(ITreeviewSelectionForm sender)
		{
			// Every explorer except the caller is cleared, so one selection drives the properties
			// panel.
			foreach (ITreeviewSelectionForm view in new ITreeviewSelectionForm[] { _databaseExplorer, _roleExplorer, _formsExplorer })
				if (view != sender)
					view.Deselect();
		}

		public void FormsExplorerTabToControl(Keys keyData)
		{
			_formsExplorer.TabToControl(keyData);
		}

		public void ValidateSolution()
		{
			ShowValidationResults();
			_validationResults.ForceValidateTransferDef();
		}

		#endregion

		#region Form preview

		public void PauseFormPreviewUpdates() { _formPreview.PauseUpdates(); }
		public void ResumeFormPreviewUpdates() { _formPreview.ResumeUpdates(); }

		public void PreviewForm(FenraVio.ICustomForm form)
		{
			PreviewForm(form, -1, null);
		}

		public void PreviewForm(FenraVio.ICustomForm form, short tabIndex)
		{
			PreviewForm(form, tabIndex, null);
		}

		public void PreviewForm(FenraVio.ICustomForm form, short tabIndex, short[] controlIndicies)
		{
			if (form == null)
				return;
			ShowFormPreview();
			// The same form object is not reloaded, so previewing another tab of it only moves the
			// preview.
			if (!ReferenceEquals(_formPreview.CurrentForm, form))
				_formPreview.PreviewForm(form as FenraVio.DynamicInputForm);
			// With both a tab and controls, the controls on that tab are shown. With controls
			// only, they are shown without a tab. With a tab only, that tab is shown. A tabIndex
			// of -1 and no controls shows just the form.
			if (controlIndicies != null && tabIndex >= 0)
				_formPreview.PreviewControl(tabIndex, controlIndicies);
			else if (controlIndicies != null)
				_formPreview.PreviewControl(controlIndicies);
			else if (tabIndex >= 0)
				_formPreview.PreviewTab(tabIndex);
		}

		public FenraVio.ICustomForm CurrentlyPreviewedForm
		{
			get { return _formPreview.CurrentForm as FenraVio.ICustomForm; }
		}

		public short CurrentlyPreviewedTab
		{
			get { return _formPreview.CurrentTab; }
		}

		/// <summary>The controls selected in the forms explorer, when all sit on one format.</summary>
		private List<ControlWrapper> SelectedControls
		{
			get
			{
				List<ControlWrapper> controls = new List<ControlWrapper>();
				// Collects the ControlWrapper behind each selected control node.
				foreach (TreeNode node in _formsExplorer._treeView.SelectedNodes)
					if (node is ControlNode && ((NodeBase)node).PropertyObject is ControlWrapper)
						controls.Add((ControlWrapper)((NodeBase)node).PropertyObject);
				return controls;
			}
		}

		public bool ArrangementEnabled(FormArrangeType type)
		{
			// Every arrangement type is enabled as soon as at least one control is selected.
			return SelectedControls.Count > 0;
		}

		/// <summary>Nudges or resizes the selected controls by one margin step.</summary>
		public void ArrangeSelectedControls(FormArrangeType type)
		{
			short step = FormFormatWrapper.CONTROL_MARGIN;
			foreach (ControlWrapper c in SelectedControls)
			{
				switch (type)
				{
					// Moves stop at 0, and shrinking stops at one step.
					case FormArrangeType.MoveUp: c.Top = (short)Math.Max(0, c.Top - step); break;
					case FormArrangeType.MoveDown: c.Top += step; break;
					case FormArrangeType.MoveLeft: c.Left = (short)Math.Max(0, c.Left - step); break;
					case FormArrangeType.MoveRight: c.Left += step; break;
					case FormArrangeType.IncreaseWidth: c.Width += step; break;
					case FormArrangeType.DecreaseWidth: c.Width = (short)Math.Max(step, c.Width - step); break;
					case FormArrangeType.IncreaseHeight: c.Height += step; break;
					case FormArrangeType.DecreaseHeight: c.Height = (short)Math.Max(step, c.Height - step); break;
					// Snap rounds Top down to a multiple of VERTICAL_SNAP. For example, with a
					// snap of 10, a Top of 27 becomes 20.
					case FormArrangeType.Snap: c.Top = (short)(c.Top - c.Top % FormFormatWrapper.VERTICAL_SNAP); break;
				}
			}
			// The preview and properties are refreshed once, after all controls have moved.
			RefreshFormPreview();
			RefreshProperties();
		}

		#endregion

		#region Refreshing

		public void RefreshContents()
		{
			// The foreach casts each panel to DockContentInheritableUtils, so all ten must derive
			// from it.
			foreach (DockContentInheritableUtils panel in Panels)
				panel.RefreshContents();
		}

		public void RefreshProperties() { _propertiesEditor.RefreshContents(); }
		public void RefreshDatabases() { _databaseExplorer.RefreshContents(); }
		public void RefreshRoles() { _roleExplorer.RefreshContents(); }
		public void RefreshFormsExplorer() { _formsExplorer.RefreshContents(); }
		public void RefreshFormPreview() { _formPreview.RefreshContents(); }

		#endregion
	}
}
