/*
 * Declares IDialogFrame, which ucPCDialogFrame implements to host a FenraVio input form. Also
 * declares editor-wide enums and the UIUtil helpers: a Win32 scrolling import, the assembly
 * version and server-mode settings. IDialogFrame sits outside any namespace, so it is visible
 * without a using directive.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using GARRALIA.DataInterchange.Base;
using AxFenraVio;

internal interface IDialogFrame
{
    void InitCustomControl(FenraVio.DynamicInputForm dif);

    void HideControl();

    void SelectTab(int iIndex);

    void ReleaseAllSelectedCtrls();

    void SelectTabAndCtrl(int iTabIndex, int iCtrlIndex);

    void SelectTabAndReleaseAllSelectedCtrls(int iTabIndex);

    void SelectCtrl(int iIndex);

    bool ControlVisible { get; set; }

    int ControlWidth { get; }

    short StdYSpace { get; }

    short StdXSpace { get;}

    short FormClientWidth { get; }

    System.Drawing.Point PointToInternalClient(System.Drawing.Point coords);
}

namespace GARRALIA.DataInterchangeUI
{
    public enum UserRoles
    {
        user,
        developer
    }

    public enum FormConfiguration
    {
        Extension,
        Standalone
    }

    public static class UIUtil
    {
        /// <summary>
        /// Used with SendMessage: sending WM_VSCROLL with SB_LINEDOWN as wParam asks a window to
        /// scroll down one line.
        /// </summary>
        public const int WM_VSCROLL = 277;
        public const int SB_LINEDOWN = 1;

        [System.Runtime.InteropServices.DllImport("User32.Dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Computed once when UIUtil is first used, from the version of the assembly that defines
        /// TransferDef.
        /// </summary>
        public static readonly string SOFTWARE_VERSION = Assembly.GetAssembly(typeof(TransferDef)).GetName().Version.ToString();

        // Indicates forms are being edited on a server.
        public static bool SERVER_PROJECT_MODE = false;

        // The path to the CTDF files being edited on the server.
        public static string SERVER_CTDF_DIRECTORY = null;
    }
}
