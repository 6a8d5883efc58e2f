/*
 * Code-behind for the server admins group screen, exposing the base view model typed as
 * ServerAdminsGroupViewModel.
 */
namespace GARRALIA.FieldServer.Setup.Views
{
    using GARRALIA.FieldServer.Setup.ViewModels;
    using GARRALIA.Wpf.View;
    using Wpf.ViewModel;

    /// <summary>
    /// Interaction logic for ServerAdminsGroupView.xaml
    /// </summary>
    public partial class ServerAdminsGroupView : View, IView<ServerAdminsGroupViewModel>
    {
        #region Construction

        public ServerAdminsGroupView()
        {
            // Loads the XAML-declared elements; this must come before any of them are used.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new ServerAdminsGroupViewModel ViewModel
        {
            get
            {
                // Null is returned unchanged; a view model of any other type makes this cast throw
                // InvalidCastException.
                return (ServerAdminsGroupViewModel) base.ViewModel;
            }
            set 
            {
                // Kept in the base property, so the typed and untyped accessors share one value.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
