/*
 * Code-behind for the license screen: exposes a LicenseConfigurationViewModel and copies the
 * machine name and Windows ID shown in two text boxes to the clipboard as a short text report.
 */
namespace GARRALIA.FieldServer.Setup.Views
{
    using GARRALIA.FieldServer.Setup.ViewModels;
    using GARRALIA.Util;
    using GARRALIA.Wpf.View;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using Wpf.ViewModel;

    /// <summary>
    /// Interaction logic for LicenseConfigurationView.xaml
    /// </summary>
    public partial class LicenseConfigurationView : View, IView<LicenseConfigurationViewModel>
    {
        #region Constructor

        public LicenseConfigurationView()
        {
            // Builds the XAML content, including the two text boxes the click handler reads.
            InitializeComponent();
        }
        #endregion

        #region Event Handlers

        private void copyMachineInfoBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Produces three lines: a title with the current local time, then Machine Name
                // from machineNameInput and Windows ID from windowsIDInput, which fill {0} and
                // {1}.
                var info = String.Format("MidaLia Server Setup Tool: " + DateTime.Now.ToString()
                    + Environment.NewLine + "Machine Name: {0}" + Environment.NewLine + "Windows ID: {1}", machineNameInput.Text, windowsIDInput.Text);
                Clipboard.SetText(info);
            }
            catch (Exception ex)
            {
                // A clipboard failure is logged with only the exception message, and the click
                // otherwise has no effect.
                Logger.LogError("Problem copying machine information to the clipboard. " + ex.Message);
            }
        }
        #endregion

        #region IView Implementation

        /// <summary>
        /// If not implemented, defers to <seealso cref="View.ViewModel"/>.
        /// </summary>
        public new LicenseConfigurationViewModel ViewModel
        {
            get
            {
                // A plain cast: null passes through, and a view model of another type throws
                // InvalidCastException.
                return (LicenseConfigurationViewModel) base.ViewModel;
            }
            set
            {
                base.ViewModel = value;
            }
        }
        #endregion
    }
}
