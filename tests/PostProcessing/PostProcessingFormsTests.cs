using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GARRALIA.PostProcessing;
using TalraFen;
using Xunit;

namespace GARRALIA.Tests.PostProcessing
{
    /// <summary>
    /// The post-processing dialogs under Xvfb, with the export server's licence seat refused.
    /// </summary>
    [Collection("PostProcessingConfiguration")]
    public class PostProcessingFormsTests
    {
        [Fact]
        public void PostProcessDialog_Opens_WithLicenceUnavailableShownAndItsButtonsDisabled()
        {
            PostProcessingSettingsTests.NewAppSettings();
            var form = new frmPostProcess { m_correctionfiles = new CorrectionFiles() };
            string shownCaption = null;
            // A Forms Timer ticks on the UI thread, so it can close the modal box while Load is
            // still blocked on it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The licence message box opens inside the form's Load; read it and close it.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                if (box != null)
                {
                    shownCaption = box.Text;
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                // Show returns only after the box is closed, so shownCaption is already set by the
                // assert below.
                form.Show();
                Application.DoEvents();
                Assert.Equal("Pathfinder Office Error", shownCaption);
                foreach (string button in new[] { "buttonPostProcess", "buttonProperties", "buttonStop" })
                {
                    Assert.False(form.Controls.Find(button, true).Single().Enabled, button);
                }
            }
            finally
            {
                // The timer is stopped first so it cannot close forms of later tests.
                timer.Stop();
                form.Close();
            }
        }

        [Fact]
        public void PropertiesDialog_WithoutALicenceSeat_StopsAtTheExportSetup()
        {
            PostProcessingSettingsTests.NewAppSettings();
            using (var properties = new frmProperties())
            using (var postProcessing = new SSFPostProcessing())
            {
                COMException refused = Assert.Throws<COMException>(() => properties.Initalize(new PostProcessingSettings(), postProcessing));
                Assert.Equal(2148007941u, (uint)refused.ErrorCode);
                // Init has made the base station list the dialog edits.
                Assert.NotNull(postProcessing.BaseStationSettings);
            }
        }
    }
}
