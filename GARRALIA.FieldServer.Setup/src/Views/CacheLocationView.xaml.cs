/*
 * Code-behind for the cache location screen that exposes the base view model typed as
 * CacheLocationViewModel.
 */
namespace GARRALIA.FieldServer.Setup.Views
{
    using GARRALIA.FieldServer.Setup.ViewModels;
    using GARRALIA.Util;
    using GARRALIA.Wpf.View;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using Wpf.ViewModel;

    /// <summary>
    /// Interaction logic for CacheLocationView.xaml
    /// </summary>
    public partial class CacheLocationView : View, IView<CacheLocationViewModel>
    {
        #region Construction

        public CacheLocationView()
        {
            // Loads the XAML-defined content; named elements exist only after this call.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new CacheLocationViewModel ViewModel
        {
            get
            {
                // Casts the base value: null stays null, while any other view model type throws
                // InvalidCastException.
                return (CacheLocationViewModel) base.ViewModel;
            }
            set
            {
                // Writes through to the base property, so both accessors always see the same
                // object.
                base.ViewModel = value;
            }
        }

        #endregion
    }
}
