// Example: hosts ucMidaLia on a stand-in of the field application's map engine and opens frmFileOptions
// through the engine's File > Options, as the field application does. With "close" the dialog is
// confirmed with OK after a second and the program ends. Needs the GNSS driver folder
// <CommonApplicationData>/GARRALIA/GPSV3/Installed (/usr/share/... under Mono).
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoMex;
using LorreDex;
using ZenreRel;

namespace TalleZa.Example
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            int messages = 0;
            frmFileOptions dialog = null;
            SystemOptions system = StandIn.Of<SystemOptions>("GPSType", GPS_TYPE.GPS_NMEA, "MultitouchControl", MULTITOUCH_CONTROL.MC_AUTO);
            GlobalData globaldata = StandIn.Of<GlobalData>(
                "ProgramState", StandIn.Of<ProgramState>(),
                "Options", StandIn.Of<Options>("SystemOptions", system, "EditingOptions", StandIn.Of<EditingOptions>()),
                "MapClientWindow", StandIn.Of<MapClientWindow>("MapWindow", StandIn.Of<MapWindow>()),
                "FeatureToolbar", StandIn.Of<DravoNia.FeatureToolbar>());
            WndProc engine = StandIn.Of<WndProc>("GlobalData", globaldata,
                "WndProc", (Func<int, uint, ushort, int, int>)((hwnd, msg, wparam, lparam) => { messages++; return 1; }),
                "FileOptions", (Action)(() => (dialog = new frmFileOptions { m_globaldata = globaldata }).ShowDialog()));

            Form main = new Form { Text = "TalleZa example", ClientSize = new Size(480, 320) };
            ucMidaLia map = new ucMidaLia { Dock = DockStyle.Fill, WndProcPtr = engine };
            main.Controls.Add(map);
            Timer ok = new Timer { Interval = 1000, Enabled = args.Length > 0 && args[0] == "close" };
            ok.Tick += (s, e) => ((Button)dialog?.Controls["buttonOK"])?.PerformClick();
            main.Shown += (s, e) =>
            {
                map.FileOptions();
                Console.WriteLine("Engine saw {0} messages; user mode {1}, on-screen input {2}, GNSS {3} \"{4}\"",
                    messages, globaldata.ProgramState.UserMode, system.OnScreenInput, system.GPSType, system.GPSName);
                if (ok.Enabled)
                    main.Close();
            };
            Application.Run(main);
        }
    }
}
