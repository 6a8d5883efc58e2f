/*
 * Declares the shared contracts of the forms editor: callback and event delegates, the
 * EditorConfig and FormArrangeType choices, and the interfaces that tree nodes, panes and the
 * hosting editor implement. No behavior lives here, and each type only fixes a signature that
 * other editor classes agree on. IEditorContainer is the central one. Through it a pane can open
 * other panes, move selection, pause or refresh the form preview and reach Persist without holding
 * references to its siblings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    public delegate void CaptureLayerColorsAndZOrderCallback(TransferDef transferDef);

    internal delegate System.Windows.Forms.ContextMenuStrip ContextMenuRequestedEventHandler(Point location);

    public delegate void ControlMovedEventHandler(Point startPoint, Point finishPoint, bool snap);

    /// <summary>
    /// The hit control is the return value, while tabOffset is an out parameter, so every handler
    /// must assign it on each return path, even when it returns null.
    /// </summary>
    internal delegate ControlWrapper ControlRequestedEventHandler(Point location, out Point tabOffset);

    public delegate TransferDef CreateTransferDefCallback(XmlDocument transferDef);

    public enum EditorConfig
    {
        Standalone,
        ArcMap
    }

    public delegate void Editor_UpdateFormPreview();

    public enum FormArrangeType
    {
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,
        IncreaseWidth,
        DecreaseWidth,
        IncreaseHeight,
        DecreaseHeight,
        Snap
    }

    public delegate GARRALIA.GeoDb.Rectangle GetCurrentAoiCallback();

    public delegate TransferSet GetCurrentFeatureSelectionCallback();

    internal interface IAddControlNode
    {
        void AddControl(FenraVio.INPUT_CONTROL_TYPE type);
    }

    /// <summary>
    /// FindControl is keyed by both the current tab and a point, so the same point can resolve to
    /// different controls on different tabs.
    /// </summary>
    internal interface IControlContinerNode
    {
        ControlNode FindControl(short currentTab, Point location);
    }

    /// <summary>
    /// UpdateButtonStatus carries no arguments, so a subscriber must re-read the three Is...Enabled
    /// flags to learn the new state of copy, cut and paste.
    /// </summary>
    internal interface ICopyPasteForm
    {
        bool IsCopyEnabled { get; }

        bool IsCutEnabled { get; }

        bool IsPasteEnabled { get; }

        void Copy();

        void Cut();

        void Paste();

        event RefreshEventHandler UpdateButtonStatus;
    }

    internal interface ICopyableNode
    {
        object CopyObject { get; }
    }

    internal interface IEditorContainer
    {
        TransferDef TransferDef { get; }

        EditorConfig EditorConfig { get; }

        void ShowFormsExplorer();

        void ShowRoleExplorer();

        void ShowDatabaseExplorer();

        void ShowValidationResults();

        void ShowProperties();

        void ShowNotes();

        void ShowTodo();

        void ShowStartPage();

        void ShowFormPreview();

        void ShowAoiEditor();

        void ShowForm(System.Windows.Forms.Form form);

        FormsLibraryWrapper[] Forms { get; }

        void FindAndSelect(object item, string propertyName);

        void OpenProperties(List<object> items);

        void ValidateSolution();

        void FindAndSelectForm(string libraryName, string formName);

        void DeselectOtherTreeViews(ITreeviewSelectionForm sender);

        void PauseFormPreviewUpdates();

        void ResumeFormPreviewUpdates();

        /// <summary>
        /// The three overloads narrow the preview step by step: the whole form, then a given tab,
        /// then specific controls on that tab. Tab and control indices are short, as the FenraVio
        /// calls in ucPCDialogFrame take Int16.
        /// </summary>
        void PreviewForm(FenraVio.ICustomForm form);

        void PreviewForm(FenraVio.ICustomForm form, short tabIndex);

        void PreviewForm(FenraVio.ICustomForm form, short tabIndex, short[] controlIndicies);

        void ArrangeSelectedControls(FormArrangeType type);

        bool ArrangementEnabled(FormArrangeType type);

        void RefreshContents();

        void RefreshProperties();

        void RefreshDatabases();

        void RefreshRoles();

        void RefreshFormsExplorer();

        void RefreshFormPreview();

        FenraVio.ICustomForm CurrentlyPreviewedForm { get; }

        short CurrentlyPreviewedTab { get; }

        FormsLibraryWrapper FindWrapper(FormsLibrary library);

        void FormsExplorerTabToControl(System.Windows.Forms.Keys keyData);

        string[] RecentFiles { get; }

        void OpenFile(string fileName);

        void OpenFile(XmlDocument document);

        void Open();

        void New();

        void RaisePersist();

        /// <summary>
        /// PersistDataEventHandler takes no arguments, so a handler of Persist is given no detail
        /// of what is to be saved.
        /// </summary>
        event PersistDataEventHandler Persist;

        GARRALIA.DataInterchange.QueryHelper QueryHelper { get; }
    }

    internal interface IFindFormatNode
    {
        FormFormatWrapper FormFormatWrapper { get; }
    }

    internal interface IPasteTargetNode
    {
        bool CanPaste(List<object> objs);

        /// <summary>
        /// Paste receives a QueryFormatCallbackHandler so the target can ask its caller to choose
        /// one FORMAT_TYPE out of several. CanPaste tests the same object list that Paste receives.
        /// </summary>
        bool Paste(List<object> objs, QueryFormatCallbackHandler queryFormatHandler);
    }

    internal interface ISpatialXformableNode
    {
        GARRALIA.DataInterchange.ISpatialXformable SpatialXformable { get; }
    }

    public interface ITreeviewSelectionForm
    {
        void Deselect();
    }

    public delegate void PersistDataEventHandler();

    public delegate void RefreshEventHandler();

    public delegate void SaveCallback();

    public delegate void TabChangedEventHandler(int tab);

    /// <summary>
    /// Results come back through out parameters rather than a return value: success reports the
    /// outcome and errorMessage its text, so an implementation must set both on every return path.
    /// </summary>
    public delegate void TestConnectionStringDelegate(string connectionString, string architecture, string provider, out bool success, out string errorMessage);
}
