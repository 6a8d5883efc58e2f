namespace IxvoMex
{
    using System.Runtime.InteropServices;

    // What tlbimp writes for the IxvoMex type library besides the embedded enums and delegates: the map
    // engine's WndProc object, which 007's ucMidaLia drives, and the map window objects behind
    // LorreDex.GlobalData.MapClientWindow. No copy holds their IIDs or DispIds: the Guids are
    // placeholders, and only the members that 007 calls are declared.

    [ComImport, Guid("9CF0C56B-8181-459F-B8ED-031B60077EB7"), TypeLibType(4160)]
    public interface IWndProc
    {
        /// <summary>
        /// Handles one Win32 message of the host control; nonzero lets the host's default handling run.
        /// </summary>
        int WndProc([In] int hWnd, [In] uint message, [In] ushort wParam, [In] int lParam);
        void Pan([In] bool bBegin, [In] int x, [In] int y);
        void GesturePan([In] bool bBegin, [In] int x, [In] int y, [In] int xLast, [In] int yLast);
        void GestureZoom([In] int xCenter, [In] int yCenter, [In] double dblZoomFactor);
        void InvalidateRect();
        void FileOpen();
        void FileOptions();
        void FileExit();
        void AddNewRecord();
        void NextMode();
        bool ShowToolbars { get; [param: In] set; }
        LorreDex.GlobalData GlobalData { [return: MarshalAs(UnmanagedType.Interface)] get; }
        DralaRix.IGPSToolbar GPSToolbar { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComVisible(false)]
    public interface _IWndProcEvents_Event
    {
        event _IWndProcEvents_SetModeImageEventHandler SetModeImage;
    }

    [ComImport, Guid("9CF0C56B-8181-459F-B8ED-031B60077EB7")]
    public interface WndProc : IWndProc, _IWndProcEvents_Event { }

    [ComImport, Guid("823DEDCC-45A2-4C8E-9195-22194C1DB692"), TypeLibType(4160)]
    public interface IMapClientWindow
    {
        MapWindow MapWindow { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("823DEDCC-45A2-4C8E-9195-22194C1DB692")]
    public interface MapClientWindow : IMapClientWindow { }

    [ComImport, Guid("3C6D4D11-7D62-42FD-84F1-9B04B62ABDC9"), TypeLibType(4160)]
    public interface IMapWindow
    {
        bool ZoomToolbarVisible { get; [param: In] set; }
    }

    [ComImport, Guid("3C6D4D11-7D62-42FD-84F1-9B04B62ABDC9")]
    public interface MapWindow : IMapWindow { }
}
