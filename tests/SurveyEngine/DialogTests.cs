/*
 * Opens the survey engine's settings dialog, wizards, wizard pages and status bar as real WinForms
 * controls and checks what they show or change. Each test builds its own objects, and
 * GNSSMeasurementEngine.Settings is the one object they share: the dialogs and wizards are given
 * it, and the last test looks for handlers left on it. Controls are looked up by their designer
 * names through Find, so a renamed control makes a test fail on a null reference rather than on an
 * assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ALRINOR.Zeno;
using ALRINOR.Zeno.Connections.Forms;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Controls;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.Internet;
using ALRINOR.Zeno.Wizards.NewProfile;
using Xunit;

namespace GARRALIA.Tests.SurveyEngine
{
    /// <summary>The engine's windows open with their layout from the resources (run under Xvfb).</summary>
    public class DialogTests
    {
        private static Control Find(Control parent, string strName)
        {
            // The true argument searches every descendant, not just direct children, so controls
            // nested in tab pages or panels are found.
            Control[] found = parent.Controls.Find(strName, true);
            // When several controls share the name, the first one found is taken; with no match
            // the caller gets null.
            return found.Length > 0 ? found[0] : null;
        }

        [Fact]
        public void SettingsDialogOpens()
        {
            using (GNSSSettingsDialog dlg = new GNSSSettingsDialog(GNSSMeasurementEngine.Settings, ProductType.SmartRover))
            {
                dlg.Show();
                // Runs the queued messages so the shown dialog is laid out before its visibility
                // and tab sizes are read.
                Application.DoEvents();
                TabControl tabs = (TabControl)Find(dlg, "tbcSettings");
                Assert.True(dlg.Visible);
                Assert.True(tabs.TabPages.Count >= 5);
                Assert.All(tabs.TabPages.Cast<TabPage>(), page => Assert.NotEmpty(page.Text));
                Assert.True(tabs.Width > 0 && tabs.Height > 0);
                dlg.Close();
            }
        }

        /// <summary>
        /// The new-profile wizard shows its first page inside the wizard dialog; the internet wizard
        /// starts with the data server page.
        /// </summary>
        [Fact]
        public void WizardsOpenOnTheirFirstPage()
        {
            RealtimeProfileManager profiles = new RealtimeProfileManager(Path.GetTempPath());
            IRealtimeProfile ntripProfile = profiles.CreateProfile();
            MobilePhone phone = new MobilePhone();
            phone.SourceConnection = new InternetConnectionActive();
            ntripProfile.Device = phone;
            IWizard[] wizards = { new NewProfileWizard(), new InternetWizard() };
            // Paired by index with wizards: the fresh profile goes to the new-profile wizard, and
            // the phone profile with an active internet connection goes to the internet wizard.
            IRealtimeProfile[] arrProfiles = { profiles.CreateProfile(), ntripProfile };
            for (int i = 0; i < wizards.Length; i++)
            {
                IWizard wizard = wizards[i];
                wizard.SetObjects(new object[] { GNSSMeasurementEngine.Settings, arrProfiles[i] });
                using (WizardDialog dlg = new WizardDialog(wizard))
                {
                    Control shownPage = null;
                    // Setting DialogResult in Shown closes the modal dialog as soon as its first
                    // page is on screen, so Run returns Cancel instead of waiting for a user.
                    dlg.Shown += (s, e) =>
                    {
                        // The page is read before the dialog closes; the wizard hosts its current
                        // page as the first child of pnlPage.
                        shownPage = Find(dlg, "pnlPage").Controls[0];
                        dlg.DialogResult = DialogResult.Cancel;
                    };
                    Assert.Equal(DialogResult.Cancel, dlg.Run());
                    // The dialog's caption is the wizard's title with two leading spaces.
                    Assert.Equal("  " + wizard.Title, dlg.Text);
                    Assert.NotNull(shownPage);
                    Assert.True(shownPage.Controls.Count > 0);
                }
            }
        }

        /// <summary>
        /// A new internet profile whose user keeps the default "new connection" choice goes on to
        /// the connection type page.
        /// </summary>
        [Fact]
        public void InternetSelectPageLeadsNewConnectionToTypePage()
        {
            IRealtimeProfile profile = new RealtimeProfileManager(Path.GetTempPath()).CreateProfile();
            profile.Device = new MobilePhone();
            using (InternetConnectionSelectWizardPage page = new InternetConnectionSelectWizardPage())
            {
                // SetObjects alone makes the page decide what comes next: with the default choice,
                // the next wizard holds only the connection type page, and the phone gets an APN
                // connection.
                page.SetObjects(new object[] { GNSSMeasurementEngine.Settings, profile });
                IWizard next = page.Wizard;
                Assert.IsType<ConnectionTypeWizardPage>(Assert.Single(next.Pages));
                Assert.IsType<InternetConnectionAPN>(profile.Device.SourceConnection);
            }
        }

        /// <summary>
        /// An APN typed under GPRS survives a switch to dial-up and back on the internet
        /// connection page.
        /// </summary>
        [Fact]
        public void InternetConnectionPageKeepsApnAcrossKinds()
        {
            using (InternetConnectionPropertiesWizardPage page = new InternetConnectionPropertiesWizardPage())
            {
                // Starting from dial-up means that checking GPRS must swap in an APN connection.
                page.SourceConnection = new InternetConnectionDialUp();
                ((RadioButton)Find(page, "rbtGprs")).Checked = true;
                Find(page, "tbxApn").Text = "internet";
                ((RadioButton)Find(page, "rbtDialup")).Checked = true;
                ((RadioButton)Find(page, "rbtGprs")).Checked = true;
                // After the switch to dial-up and back, the connection is an APN again, and both
                // it and the text box still hold the typed name.
                InternetConnectionAPN apn = Assert.IsType<InternetConnectionAPN>(page.SourceConnection);
                Assert.Equal("internet", apn.AccessPointName);
                Assert.Equal("internet", Find(page, "tbxApn").Text);
            }
        }

        [Fact]
        public void StatusBarOpens()
        {
            GNSSStatusBar bar = new GNSSStatusBar(IntPtr.Zero);
            // The bar is closed in finally, so a failed assertion does not leave it open for later
            // tests.
            try
            {
                ((ISurveyStatusbar)bar).Show();
                Application.DoEvents();
                Assert.True(((ISurveyStatusbar)bar).IsVisible());
                Assert.True(bar.NumberOfControls >= 8);
            }
            finally
            {
                bar.Close();
            }
        }

        /// <summary>
        /// A status bar control that is disposed, as with its closed bar, takes its handlers off
        /// the device and the settings, which outlive it.
        /// </summary>
        [Fact]
        public void DisposedStatusBarControlsLeaveDeviceAndSettings()
        {
            ISurveyDevice device = new SurveyDeviceDriverFactory().GetDriverByID(AlrinorSurveyDeviceDriverIDs.GNSS.GG03).Device;
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The event backing fields are read by reflection to get their invocation lists; a
            // null field, meaning no subscribers, is filtered out in subscribed.
            FieldInfo fiConnected = device.GetType().GetField("OnConnected", flags);
            FieldInfo fiLogging = typeof(GNSSSettings.GeneralSettings).GetField("OnActivateRawDataLogging", flags);
            Func<Control, bool> subscribed = ctrl => new[] { (Delegate)fiConnected.GetValue(device), (Delegate)fiLogging.GetValue(GNSSMeasurementEngine.Settings.General) }
                .Where(d => d != null).SelectMany(d => d.GetInvocationList()).Any(d => d.Target == ctrl);
            foreach (Control ctrl in new Control[] { new ExternalAntennaStatusControl(), new SolutionTypeControl(), new NumUsedSatellitesStatusControl(), new RawDataLoggingStatusControl() })
            {
                ((ISurveyStatusbarControl)ctrl).Device = device;
                // Setting Device has to subscribe the control first; otherwise the check after
                // Dispose would pass without proving anything.
                Assert.True(subscribed(ctrl), ctrl.GetType().Name);
                ctrl.Dispose();
                Assert.False(subscribed(ctrl), ctrl.GetType().Name);
            }
        }
    }
}
