/*
 * Code-behind for the support package screen that exposes the base view model as a
 * SupportPackageViewModel.
 */
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    /// Interaction logic for SupportPackageView.xaml
    /// </summary>
    public partial class SupportPackageView : View, IView<SupportPackageViewModel>
    {
        #region Construction

        public SupportPackageView()
        {
            // Builds the elements declared in the XAML before any of them are used.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new SupportPackageViewModel ViewModel
        {
            get
            {
                // A plain cast: null passes through, and a mismatched view model type throws
                // InvalidCastException.
                return (SupportPackageViewModel) base.ViewModel;
            }
            set 
            {
                // Goes through the base property, so there is one shared stored value.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
