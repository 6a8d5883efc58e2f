/*
 * Code-behind for the view that App.OnStartup registers with WcfConfigurationViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    ///     Interaction logic for WcfConfigurationView.xaml
    /// </summary>
    public partial class WcfConfigurationView : View, IView<WcfConfigurationViewModel>
    {
        public WcfConfigurationView()
        {
            InitializeComponent();
        }

        public new WcfConfigurationViewModel ViewModel
        {
            // Casts the base value, so a view model of another type would throw
            // InvalidCastException.
            get { return (WcfConfigurationViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
