/*
 * Code-behind for the view that App.OnStartup pairs with Iis7VirtualDirectoryViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    /// Interaction logic for Iis7VirtualDirectoryView.xaml
    /// </summary>
    public partial class Iis7VirtualDirectoryView : View, IView<Iis7VirtualDirectoryViewModel>
    {
        public Iis7VirtualDirectoryView()
        {
            InitializeComponent();
        }

        public new Iis7VirtualDirectoryViewModel ViewModel
        {
            // Casts the base value; a view model of another type would throw InvalidCastException.
            get { return (Iis7VirtualDirectoryViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
