/*
 * Prepares the setup application at startup. It forces software rendering and initializes the
 * shared Configuration as a server, using the OEM type read from the registry. It then registers
 * each view type against its view-model type so ViewFactory can later build the view for a
 * selected task. A "forceIIS6" argument overrides the detected IIS version.
 */
using System;
using System.Linq;
using System.Windows.Media;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.FieldServer.Setup.Views;
using GARRALIA.Wpf.View;
using GARRALIA.Util;


namespace GARRALIA.FieldServer.Setup
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            base.OnStartup(e);

            // ProcessRenderMode is process-wide, so every window of this application renders in
            // software from here on.
            RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            // The OEM type is read first because Initialize needs it. Later code relies on this
            // initialization: the window title and icon, and the Configuration.Initialized check
            // in MainWindowViewModel.
            GARRALIA.Util.OEMType type = Configuration.OEM.getOEMValueFromRegistry();
            Configuration.Initialize(SoftwareType.Server, type, null, null);

            // These registrations must be in place before MainWindow calls
            // ViewFactory.CreateViewForViewModel for a selected task.
            ViewFactory.RegisterViewForViewModel<SetupTaskView, SetupTaskViewModel>();
            ViewFactory.RegisterViewForViewModel<UserManagementView, UserManagementViewModel>();
            ViewFactory.RegisterViewForViewModel<ServerView, ServerViewModel>();
            ViewFactory.RegisterViewForViewModel<SystemDataView, SystemDataViewModel>();
            ViewFactory.RegisterViewForViewModel<SupportPackageView, SupportPackageViewModel>();
            ViewFactory.RegisterViewForViewModel<WcfConfigurationView, WcfConfigurationViewModel>();
            ViewFactory.RegisterViewForViewModel<LicenseConfigurationView, LicenseConfigurationViewModel>();
            ViewFactory.RegisterViewForViewModel<Iis7VirtualDirectoryView, Iis7VirtualDirectoryViewModel>();
            ViewFactory.RegisterViewForViewModel<ServerAdminsGroupView, ServerAdminsGroupViewModel>();
            ViewFactory.RegisterViewForViewModel<AuthorizationModeView, AuthorizationModeViewModel>();
            ViewFactory.RegisterViewForViewModel<ServiceControllerView, ServiceControllerViewModel>();
            ViewFactory.RegisterViewForViewModel<EmailValidationView, EmailValidationViewModel>();
            
          
            // The match is exact and case-sensitive. Major version 6 falls into the default "IIS
            // version not supported" branch when MainWindowViewModel is built after this point.
            if (e.Args.Contains("forceIIS6"))
            {
                IisUtils.IisVersion = new Version(6, 0);
            }

        }
    }
}
