/*
 * Code-behind for the server screen that adds only a ServerViewModel-typed accessor over the base
 * view model.
 */
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    /// Interaction logic for ServerView.xaml
    /// </summary>
    public partial class ServerView : View, IView<ServerViewModel>
    {
        #region Construction

        public ServerView()
        {
            // Creates the elements defined in the XAML before anything else runs.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new ServerViewModel ViewModel
        {
            get
            {
                // Cast of the base value: null stays null, and another view model type throws
                // InvalidCastException.
                return (ServerViewModel) base.ViewModel;
            }
            set 
            {
                // Writes through to the base property, so only one view model is stored.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
