// Stand-in for ArcObjects' ESRI.ArcGIS.Framework, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack: the application and its documents are whatever the host (here: a
// program playing ArcMap) hands the extension.
namespace ESRI.ArcGIS.Framework
{
    public interface IDocument
    {
        string Title { get; }
    }

    public interface IDocumentDirty
    {
        void SetDirty();
    }

    public interface IApplication
    {
        IDocument Document { get; }
        int hWnd { get; }
        void SaveDocument(string saveAsPath);
    }

    public interface IMouseCursor
    {
        void SetCursor(object cursorID);
    }

    /// <summary>Sets the host's mouse cursor until the next message; with no host window it only keeps the id.</summary>
    public class MouseCursorClass : IMouseCursor
    {
        public object CursorID { get; private set; }
        public void SetCursor(object cursorID) { CursorID = cursorID; }
    }
}
