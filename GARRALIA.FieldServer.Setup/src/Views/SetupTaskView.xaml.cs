/*
 * Code-behind for the view that App.OnStartup pairs with SetupTaskViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;

namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    ///     Interaction logic for SetupTaskView.xaml
    /// </summary>
    public partial class SetupTaskView : View, IView<SetupTaskViewModel>
    {
        public SetupTaskView()
        {
            InitializeComponent();
        }

        public new SetupTaskViewModel ViewModel
        {
            // Casts the base value, so a view model of another type would throw
            // InvalidCastException.
            get { return (SetupTaskViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
