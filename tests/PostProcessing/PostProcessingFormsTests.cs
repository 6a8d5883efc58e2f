/*
 * Drives the post-processing dialogs with no licence seat available. The main dialog is shown
 * while a WinForms timer finds and closes the modal box raised during its Load. The properties
 * dialog is expected to throw a COM error partway through its setup. The context-menu handler is
 * invoked by reflection on a form that has been handed an engine object. Each test first calls
 * PostProcessingSettingsTests.NewAppSettings. The collection attribute makes xUnit run these tests
 * one after another with the other tests in the PostProcessingConfiguration collection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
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
            // A WinForms timer is used because its Tick runs on this thread through whatever
            // message loop is pumping, including the modal box's own loop; a threading timer would
            // fire on another thread.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The licence message box opens inside the form's Load; read it and close it.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                // A tick that comes before the box opens, or after it is closed, finds no modal
                // form and does nothing; the timer keeps ticking until the finally block stops it.
                if (box != null)
                {
                    shownCaption = box.Text;
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                // Show runs Load, and Load waits inside the modal box until a tick closes it, so
                // without the timer this call would not return.
                form.Show();
                // Lets messages queued by closing the box be handled before the asserts read the
                // form's state.
                Application.DoEvents();
                Assert.Equal("Pathfinder Office Error", shownCaption);
                foreach (string button in new[] { "buttonPostProcess", "buttonProperties", "buttonStop" })
                {
                    // Find searches nested controls and Single fails the test if a name is missing
                    // or appears twice; the button name is passed as the message so a failure says
                    // which button was still enabled.
                    Assert.False(form.Controls.Find(button, true).Single().Enabled, button);
                }
            }
            finally
            {
                // The timer is stopped before the form closes so that a late tick cannot act on
                // forms that are being torn down.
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
                // The error code is cast to uint because ErrorCode is a signed int and the
                // expected value is larger than int.MaxValue.
                COMException refused = Assert.Throws<COMException>(() => properties.Initalize(new PostProcessingSettings(), postProcessing));
                Assert.Equal(2148007941u, (uint)refused.ErrorCode);
                // Init has made the base station list the dialog edits.
                Assert.NotNull(postProcessing.BaseStationSettings);
            }
        }

        [Fact]
        public void PostProcessFromTheContextMenu_StartsOneRunOverTheSelectedRows()
        {
            PostProcessingSettingsTests.NewAppSettings();
            using (var form = new frmPostProcess { m_correctionfiles = new CorrectionFiles() })
            using (var postProcessing = new SSFPostProcessing())
            {
                // Both counters are changed with Interlocked and read with Volatile because the
                // engine's events can arrive off this thread, which is why the test polls for
                // Complete below.
                int runs = 0, filesStarted = 0;
                postProcessing.ProjectProgress += (step, project, numProjects, name, file) =>
                {
                    // Only the INIT step is counted, once per file started, so the three selected
                    // rows should add three.
                    if (step == PROGRESS_STEP.INIT) Interlocked.Increment(ref filesStarted);
                };
                postProcessing.Complete += delegate { Interlocked.Increment(ref runs); };
                // Without a licence seat Load makes no engine; the test gives the form one with only its own handlers.
                typeof(frmPostProcess).GetField("m_ssfpostprocessing", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, postProcessing);
                var list = (ListView)form.Controls.Find("listViewConfig", true).Single();
                // Mono's list view selects rows only once its handle is made.
                Assert.NotEqual(IntPtr.Zero, list.Handle);
                for (int i = 0; i < 3; i++)
                {
                    // Add returns the item it inserted, so Selected is set on the row that is now
                    // in the list.
                    list.Items.Add(new ListViewItem("Survey" + i) { Tag = new CorrectionFile() }).Selected = true;
                }

                // The click handler is private, so it is reached by reflection and called with a
                // null sender, the same way a menu click would call it.
                typeof(frmPostProcess).GetMethod("postProcessToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, EventArgs.Empty });

                // SpinUntil polls for at most 10 seconds and returns false on timeout, so a
                // stalled run fails the test instead of hanging it.
                Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref runs) >= 1, 10000));
                // Checked again after the wait, so a second Complete event from the three rows
                // would fail the test.
                Assert.Equal(1, Volatile.Read(ref runs));
                Assert.Equal(3, Volatile.Read(ref filesStarted));
            }
        }
    }
}
