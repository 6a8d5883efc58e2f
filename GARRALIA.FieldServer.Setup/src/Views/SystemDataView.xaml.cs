/*
 * Code-behind for the system data screen, adding only a typed SystemDataViewModel accessor over
 * the base view model.
 */
using System.ServiceProcess;
using System.Windows.Controls;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Util;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    /// Interaction logic for SystemDataView.xaml
    /// </summary>
    public partial class SystemDataView : View, IView<SystemDataViewModel>
    {
        #region Construction

        public SystemDataView()
        {
            // Creates the XAML-defined content; it has to run before any named element is touched.
            InitializeComponent();
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new SystemDataViewModel ViewModel
        {
            get
            {
                // Explicit cast of the base value: null comes back as null, another view model
                // type throws InvalidCastException.
                return (SystemDataViewModel) base.ViewModel;
            }
            set
            {
                // Kept in the base property, so the typed and untyped accessors never hold
                // different objects.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
