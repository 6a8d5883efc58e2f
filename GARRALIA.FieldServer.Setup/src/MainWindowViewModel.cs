/*
 * Builds the grouped lists of setup tasks the main window shows and tracks which one is selected.
 * The constructor fills four collections in a fixed order: common tasks, service tasks, web tasks
 * and setup actions. License configuration is added only when Configuration is initialized. The
 * IIS tasks depend on the detected IIS major version. Changing SelectedTask raises a change that
 * MainWindow turns into a view.
 */
using System.Collections.ObjectModel;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Util;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup
{
    public class MainWindowViewModel : GARRALIA.Wpf.ViewModel.ViewModel
    {
        /// <summary>
        /// Each collection is created once and exposed through a getter only, so bindings keep the
        /// same instances. Entries are added only in the constructor.
        /// </summary>
        private  ObservableCollection<ViewModels.SetupTaskViewModel> _commonSetupTasks = new ObservableCollection<ViewModels.SetupTaskViewModel>();
        public  ObservableCollection<ViewModels.SetupTaskViewModel> CommonSetupTasks { get { return this._commonSetupTasks; } }
        private  ObservableCollection<ViewModels.SetupTaskViewModel> _serviceSetupTasks = new ObservableCollection<ViewModels.SetupTaskViewModel>();
        public  ObservableCollection<ViewModels.SetupTaskViewModel> ServiceSetupTasks { get { return this._serviceSetupTasks; } }
        private ObservableCollection<ViewModels.SetupTaskViewModel> _webSetupTasks = new ObservableCollection<ViewModels.SetupTaskViewModel>();
        public ObservableCollection<ViewModels.SetupTaskViewModel> WebSetupTasks { get { return this._webSetupTasks; } }
        private ObservableCollection<ViewModels.SetupTaskViewModel> _setupActions = new ObservableCollection<ViewModels.SetupTaskViewModel>();
        public ObservableCollection<ViewModels.SetupTaskViewModel> SetupActions { get { return this._setupActions; } }
        private ViewModels.SetupTaskViewModel _selectedTask;
        public ViewModels.SetupTaskViewModel SelectedTask
        {
            get { return _selectedTask; }
            set
            {

                // The comparison is by reference, so re-selecting the current task raises nothing
                // and no new view is built.
                if (_selectedTask != value)
                {

                    _selectedTask = value;
                    RaisePropertyChanged("SelectedTask");
                }
            }
        }
        public MainWindowViewModel()
        {
            CommonSetupTasks.Add(new ViewModels.AdminUserCheckViewModel());
            CommonSetupTasks.Add(new ViewModels.ServerAdminsGroupViewModel());
            
            ServiceSetupTasks.Add(new ViewModels.SystemDataViewModel());
            
            // This relies on App.OnStartup having called Configuration.Initialize. If it has not,
            // the license task is left out of the list.
            if (Configuration.Initialized)
            {
                ServiceSetupTasks.Add(new ViewModels.LicenseConfigurationViewModel());
            }
            
            ServiceSetupTasks.Add(new ViewModels.ServerViewModel());
            ServiceSetupTasks.Add(new ViewModels.UserManagementViewModel());
            ServiceSetupTasks.Add(new ViewModels.ServiceInternetAccessCheckViewModel());

            WebSetupTasks.Add(new AuthorizationModeViewModel());
            WebSetupTasks.Add(new DotNet4IisCheckViewModel());
            WebSetupTasks.Add(new ViewModels.WcfConfigurationViewModel());
            // For example, 7.5 has Major 7 and adds three IIS 7 tasks. Major 6, which "forceIIS6"
            // produces, goes to default. Major 0 is reported as IIS not installed.
            switch (IisUtils.IisVersion.Major)
            {
                case 7: //IIS 7
                case 8: //IIS 8 
                    WebSetupTasks.Add(new ViewModels.Iis7ConfigurationCheckViewModel());
                    WebSetupTasks.Add(new ViewModels.Iis7VirtualDirectoryViewModel());
                    WebSetupTasks.Add(new ViewModels.Iis7ApplicationPoolCheckViewModel());
                    break;
                
                case 0:
                    // In place of real checks, a single ReadonlySetupTaskViewModel entry is added
                    // whose last argument carries the reason shown.
                    WebSetupTasks.Add(new ViewModels.ReadonlySetupTaskViewModel("IIS Configuration", "Checks whether IIS is configured properly for " + Configuration.OEM.ShortName + " Server", false, "IIS is not installed."));
                    break;
                default:
                    WebSetupTasks.Add(new ViewModels.ReadonlySetupTaskViewModel("IIS Configuration", "Checks whether IIS is configured properly for " + Configuration.OEM.ShortName + "  Server", false, "IIS version not supported."));
                    break;
            }

            // The setup actions form their own group, listed separately from the configuration
            // checks above.
            SetupActions.Add(new ViewModels.ServiceControllerViewModel());
            SetupActions.Add(new ViewModels.EmailValidationViewModel());
            SetupActions.Add(new ViewModels.SupportPackageViewModel());
        }

    }

}
