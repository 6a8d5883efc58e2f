/*
 * Code-behind that ties the authorization mode screen to an AuthorizationModeViewModel by exposing
 * the base view model under that type.
 */
namespace GARRALIA.FieldServer.Setup.Views
{
    using GARRALIA.FieldServer.Setup.ViewModels;
    using GARRALIA.Util;
    using GARRALIA.Wpf.View;
    using Wpf.ViewModel;

    /// <summary>
    /// Interaction logic for AuthorizationModeView.xaml
    /// </summary>
    public partial class AuthorizationModeView : View, IView<AuthorizationModeViewModel>
    {
        #region Construction

        public AuthorizationModeView()
        {
            // Builds the XAML content and must run before any named element is used.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new AuthorizationModeViewModel ViewModel
        {
            get
            {
                // A plain cast: null passes through, and a view model of another type throws
                // InvalidCastException.
                return (AuthorizationModeViewModel) base.ViewModel;
            }
            set
            {
                // Stored in the base property, so the typed and untyped accessors share one
                // instance.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
