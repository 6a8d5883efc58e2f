/*
 * Checks whether the 32-bit ASP.NET 4 runtime is registered by looking for a registry key, and
 * registers it on request. The check only tests whether the key exists. Setup asks the user on the
 * UI thread and then starts aspnet_regiis, but only when the key was missing and the user answered
 * Yes.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows;
using GARRALIA.Wpf;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
    class DotNet4IisCheckViewModel : SetupTaskViewModel
    {
        public DotNet4IisCheckViewModel()
            : base()
        {
            TaskDescription = "Verifies that IIS is configured to use ASP.NET 4.5";
            TaskName = "32 bit ASP.NET 4.5 check";
        }
        public bool DotNet4Registered
        {
            get
            {
                // On a 64-bit system, 32-bit registrations are stored under the Wow6432Node
                // branch, so that branch is the one checked there.
                if (Environment.Is64BitOperatingSystem)
                {
                    using (RegistryKey localMachine = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\ASP.NET\\4.0.30319.0", false))
                    {
                        // OpenSubKey returns null when the key is absent. The using block accepts
                        // null, so a missing key yields false.
                        return (localMachine != null);
                    }
                }
                else
                {
                    using (RegistryKey localMachine = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\ASP.NET\\4.0.30319.0", false))
                    {
                        return (localMachine != null);
                    }
                }
            }
        }
        public override bool SupportsRunTaskSetup
        {
            get { return true; }
        }

        protected override void CheckTaskStatusImp()
        {
            // The property is read twice here, so the registry is queried twice.
            TaskComplete = DotNet4Registered;
            TaskStatus = DotNet4Registered ? "OK" : "Not configured";
        }
        protected override void RunTaskSetupImp()
        {
            bool confirmChanges = false;
            // The message box must be shown on the UI dispatcher. Invoke is synchronous, so
            // confirmChanges is set before it is tested below.
            DispatcherHunter.Dispatcher.Invoke(new Action(() =>
            {
                if (!DotNet4Registered)
                {
                    confirmChanges = Microsoft.Windows.Controls.MessageBox.Show(
                        "Warning: Choosing 'Yes' will install and register ASP.NET 4 and restart IIS. Do you want to continue?",
                        "Confirm",
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                }
            }));
            // Stays false when ASP.NET 4 is already registered, so nothing is run in that case.
            if (!confirmChanges)
            {
                return;
            }
            string aspNetRegIisPath = Environment.GetEnvironmentVariable("SystemRoot") + @"\Microsoft.NET\Framework\v4.0.30319\aspnet_regiis.exe";
            string options = "-iru";
            // Returns once the tool is launched; its completion and exit code are not awaited.
            Process.Start(aspNetRegIisPath, options);
        }
    }
}
