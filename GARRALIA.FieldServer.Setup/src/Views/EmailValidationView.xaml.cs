/*
 * Code-behind for the email validation screen, adding only a typed EmailValidationViewModel
 * accessor over the base view model.
 */
namespace GARRALIA.FieldServer.Setup.Views
{
    using GARRALIA.FieldServer.Setup.ViewModels;
    using GARRALIA.Util;
    using GARRALIA.Wpf.View;
    using Wpf.ViewModel;

    /// <summary>
    /// Interaction logic for EmailValidationView.xaml
    /// </summary>
    public partial class EmailValidationView : View, IView<EmailValidationViewModel>
    {
        #region Construction

        public EmailValidationView()
        {
            // Creates the elements declared in the XAML before anything else touches them.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new EmailValidationViewModel ViewModel
        {
            get
            {
                // Explicit cast of the base value; null is returned as null, a mismatched type
                // throws InvalidCastException.
                return (EmailValidationViewModel) base.ViewModel;
            }
            set
            {
                // Kept in the base property, so there is only one stored view model.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
