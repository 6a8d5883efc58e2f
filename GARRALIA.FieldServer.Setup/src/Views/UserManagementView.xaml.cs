/*
 * Code-behind for user management: exposes a UserManagementViewModel and adjusts the administrator
 * fields when the provider selection changes, hiding the password for the windows provider.
 */
using System.Windows.Controls;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.FieldServer.Setup.Views
{
    using System;

    /// <summary>
    /// Interaction logic for UserManagementView.xaml
    /// </summary>
    public partial class UserManagementView : View, IView<UserManagementViewModel>
    {
        #region Construction

        public UserManagementView()
        {
            // Builds the XAML elements that the selection handler later shows, hides and relabels.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new UserManagementViewModel ViewModel
        {
            get
            {
                // A plain cast: null passes through, and a view model of another type throws
                // InvalidCastException.
                return (UserManagementViewModel) base.ViewModel;
            }
            set
            {
                base.ViewModel = value;
            }
        }
        #endregion
        
        private void Providers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected item is used, and it must be a string or the cast
            // throws; a pure deselection or an empty string changes nothing.
            if (e.AddedItems.Count == 0) return;
            var newValue = (string) e.AddedItems[0];
            if (String.IsNullOrEmpty(newValue)) return;

            // Lower-casing makes the match ignore case, so Windows and WINDOWS both take the first
            // branch.
            switch (newValue.ToLower())
            {
                case "windows":
                    // The password is cleared only here, so switching back to another provider
                    // shows an empty box; every other provider shows both password elements and a
                    // plain name label.
                    this.AdminPassword.Text = "";
                    this.AdminPassword.Visibility = System.Windows.Visibility.Collapsed;
                    this.PasswordText.Visibility = System.Windows.Visibility.Collapsed;
                    this.AdminNameLabel.Text = "Administrator (Domain\\Username) : ";
                    break;
                default:
                    this.AdminPassword.Visibility = System.Windows.Visibility.Visible;
                    this.PasswordText.Visibility = System.Windows.Visibility.Visible;
                    this.AdminNameLabel.Text = "Administrator Name : ";
                    break;
            }
        }
    }
}
