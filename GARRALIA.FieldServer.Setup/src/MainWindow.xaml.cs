/*
 * Main window that is its own data context. It holds a MainWindowViewModel and exposes the view
 * for the selected setup task. Assigning ViewModel raises PropertyChanged, and the window handles
 * that itself by subscribing to the new view model's changes. When the view model reports
 * SelectedTask, the window asks ViewFactory for a matching view and publishes it as
 * SelectedTaskView. On load, the title and icon are chosen from the OEM configuration.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using MidaLia.Licensing;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Setup
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private MainWindowViewModel _viewModel;
        /// <summary>
        /// The change event fires only when the reference changes. That event is what makes
        /// MainWindow_PropertyChanged subscribe to the view model.
        /// </summary>
        public MainWindowViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                if (_viewModel != value)
                {
                    _viewModel = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("ViewModel"));
                }
            }
        }
        private GARRALIA.Wpf.View.View _selectedTaskView;
        /// <summary>
        /// Holds the view built for ViewModel.SelectedTask, or null when no task is selected.
        /// </summary>
        public GARRALIA.Wpf.View.View SelectedTaskView
        {
            get { return _selectedTaskView; }
            set
            {
                if (_selectedTaskView != value)
                {
                    _selectedTaskView = value;
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("SelectedTaskView"));
                }
            }
        }
        public MainWindow()
        {
            InitializeComponent();
            // With the window as data context, bindings resolve against ViewModel and
            // SelectedTaskView.
            DataContext = this;
          
            // This must be attached before ViewModel is assigned below. Otherwise the first view
            // model would never be subscribed, and selecting a task would never produce a view.
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MainWindow_PropertyChanged);
            //Determine FS Gateway URL

            ViewModels.ServiceInternetAccessCheckViewModel check = new ViewModels.ServiceInternetAccessCheckViewModel();
            // ClientFactory.ServerUrl is set from a fresh access-check view model before
            // MainWindowViewModel and its tasks are created.
            ClientFactory.ServerUrl = check.FieldServerServiceUrl;
            ViewModel = new MainWindowViewModel();
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        void MainWindow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ViewModel":
                    ViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ViewModel_PropertyChanged);
                    break;
            }
        }
        void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Notifications from any view model other than the current one are ignored.
            if (sender == ViewModel)
                switch (e.PropertyName)
                {
                    case "SelectedTask":
                        // A null selection clears the displayed view; any other task gets a view
                        // from the types registered in App.OnStartup.
                        SelectedTaskView = (ViewModel.SelectedTask == null) ? null : GARRALIA.Wpf.View.ViewFactory.CreateViewForViewModel(ViewModel.SelectedTask);
                        break;
                }

        }
        
        /// <summary>
        /// Only the header text changes here; the current task selection is kept.
        /// </summary>
        private void Setup_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            System.Windows.Media.Brush brush = (System.Windows.Media.Brush)bc.ConvertFrom("#FFCDCDE5");
            brush.Freeze();
            this.Title.Text = "Setup Tasks";
        }

        private void Config_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            System.Windows.Media.Brush brush = (System.Windows.Media.Brush) bc.ConvertFrom("#FFCDCDE5");
            brush.Freeze();
            this.Title.Text = "Server Configuration";
            // Clearing the selection raises SelectedTask, which sets SelectedTaskView to null
            // through ViewModel_PropertyChanged.
            this._viewModel.SelectedTask = null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        
            Application.Current.MainWindow.Title = Configuration.OEM.ShortName + " Server Setup";
            BitmapFrame icon = null;
            // Only two OEM values get an icon. Any other value leaves icon null, and that null is
            // assigned to the window.
            switch (Configuration.OEM.OEMVersion)
            {
                case GARRALIA.Util.OEMType.Bellavex:
                    icon = BitmapFrame.Create(Application.GetResourceStream(new Uri("pack://application:,,,/GARRALIA.FieldServer.Setup;component/Images/Post_Install.ico")).Stream);
                    break;
                case GARRALIA.Util.OEMType.Optims:
                    icon = BitmapFrame.Create(Application.GetResourceStream(new Uri("pack://application:,,,/GARRALIA.FieldServer.Setup;component/Images/Milato_Mobile_48.ico")).Stream);
                    break;
            }
            Application.Current.MainWindow.Icon = icon;
        }
    }
}
