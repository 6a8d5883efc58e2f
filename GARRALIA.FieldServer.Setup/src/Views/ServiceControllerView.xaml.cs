/*
 * Code-behind for the service controller screen, giving typed access to a
 * ServiceControllerViewModel held by the base view.
 */
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Wpf.View;
using GARRALIA.Wpf.ViewModel;


namespace GARRALIA.FieldServer.Setup.Views
{
    /// <summary>
    /// Interaction logic for ServiceControllerView.xaml
    /// </summary>
    public partial class ServiceControllerView : View, IView<ServiceControllerViewModel>
    {
        #region Construction

        public ServiceControllerView()
        {
            // Loads the XAML content; named elements are available only after this call.
            InitializeComponent();
        }
        #endregion
        #region IView Implementation
       
        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new ServiceControllerViewModel ViewModel
        {
            get
            {
                // The cast returns null for null and throws InvalidCastException for a view model
                // of another type.
                return (ServiceControllerViewModel) base.ViewModel;
            }
            set
            {
                // Stored in the base property, so both accessors read the same instance.
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
