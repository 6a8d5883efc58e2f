/*
 * Drives frmFileOptions through its own controls and checks what it writes back into the
 * ProgramState, EditingOptions and SystemOptions it is handed. Open puts a GlobalData built from
 * those three objects into m_globaldata and shows the form, so its Load handler runs before any
 * click. Click presses a control by name, and ChooseMode uses both to pick a user mode and confirm
 * with OK, then reads the mode back from the same ProgramState. The password prompts come from
 * delegates given as DoModalAdminPassword and DoModalPassword, so each test decides whether a
 * password is accepted. The driver tests write .dll files into the shared Installed folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.Tests.Imagery;
using LorreDex;
using TalleZa;
using TalleZa.Example;
using Xunit;
using ZenreRel;

namespace GARRALIA.Tests.FieldForms
{
    // 007 frmFileOptions as the field application opens it: on the engine's options (stand-ins), shown so
    // that Load runs, changed by clicks, confirmed with OK.
    [Collection("FieldForms")]
    public class FileOptionsTests
    {
        /// <summary>
        /// Folder that the form lists GNSS drivers from: a .dll written here shows up by its file
        /// name in comboBoxGNSSDriver.
        /// </summary>
        static readonly string Installed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GARRALIA", "GPSV3", "Installed");

        static frmFileOptions Open(ProgramState state, EditingOptions editing, SystemOptions system)
        {
            // Created before Show so that the folder exists when Load builds the driver list.
            Directory.CreateDirectory(Installed);
            GlobalData globaldata = StandIn.Of<GlobalData>("ProgramState", state,
                "Options", StandIn.Of<Options>("EditingOptions", editing, "SystemOptions", system));
            // m_globaldata must be set before Show, because Show raises Load, which reads these
            // options.
            frmFileOptions form = new frmFileOptions { m_globaldata = globaldata };
            form.Show();
            return form;
        }

        static void Click(Form form, string name)
        {
            // Searching all children reaches controls nested in containers. An unknown name makes
            // [0] throw, which fails the test.
            Control control = form.Controls.Find(name, true)[0];
            // Every control that is not a RadioButton is cast to Button, so any other type throws
            // InvalidCastException.
            if (control is RadioButton radio)
                radio.PerformClick();
            else
                ((Button)control).PerformClick();
        }

        /// <summary>
        /// Returns the mode the form wrote on OK. For a refused admin password from UM_STANDARD,
        /// the answer stays UM_STANDARD.
        /// </summary>
        static USER_MODE ChooseMode(USER_MODE opening, string button, EditingOptions editing)
        {
            ProgramState state = StandIn.Of<ProgramState>("UserMode", opening);
            using (frmFileOptions form = Open(state, editing, StandIn.Of<SystemOptions>()))
            {
                Click(form, button);
                Click(form, "buttonOK");
            }
            // Read after the form is disposed, so only what OK wrote counts.
            return state.UserMode;
        }

        [Fact]
        public void WrongAdminPasswordKeepsTheOpeningMode()
        {
            // The delegate takes a window handle and refuses every password.
            EditingOptions editing = StandIn.Of<EditingOptions>("LockAdminMode", true, "DoModalAdminPassword", (Func<int, bool>)(hwnd => false));
            Assert.Equal(USER_MODE.UM_STANDARD, ChooseMode(USER_MODE.UM_STANDARD, "radioButtonAdministrator", editing));
            Assert.True(editing.LockAdminMode);
        }

        [Fact]
        public void AdminPasswordIsAskedFromEveryMode()
        {
            int asked = 0;
            // ++asked > 0 counts each prompt and always accepts. Starting from UM_ADVANCED shows
            // that the prompt is not limited to standard mode.
            EditingOptions editing = StandIn.Of<EditingOptions>("LockAdminMode", true, "DoModalAdminPassword", (Func<int, bool>)(hwnd => ++asked > 0));
            Assert.Equal(USER_MODE.UM_ADMIN, ChooseMode(USER_MODE.UM_ADVANCED, "radioButtonAdministrator", editing));
            Assert.Equal(1, asked);
            // An accepted admin password clears the lock.
            Assert.False(editing.LockAdminMode);
        }

        [Fact]
        public void LockedOptionsAskTheGeneralPasswordOnlyWhenAllLockOptionsAreProtected()
        {
            Func<int, bool> wrong = hwnd => false;
            // Both flags are set and the password is refused, so the change to advanced is
            // blocked.
            EditingOptions locked = StandIn.Of<EditingOptions>("LockEditingOptions", true, "PWProtectAllLockOptions", true, "DoModalPassword", wrong);
            Assert.Equal(USER_MODE.UM_STANDARD, ChooseMode(USER_MODE.UM_STANDARD, "radioButtonAdvanced", locked));
            EditingOptions lockedOnly = StandIn.Of<EditingOptions>("LockEditingOptions", true, "DoModalPassword", wrong);
            // The same refusing delegate is given, yet the mode changes, so without
            // PWProtectAllLockOptions the general password does not block it.
            Assert.Equal(USER_MODE.UM_ADVANCED, ChooseMode(USER_MODE.UM_STANDARD, "radioButtonAdvanced", lockedOnly));
        }

        [Fact]
        public void AboutLeavesTheDialogOpenSoThatOkStillWritesTheChoices()
        {
            // Shown modally, as the engine's File > Options shows it: a mode chosen, About and its box closed, then OK.
            Directory.CreateDirectory(Installed);
            ProgramState state = StandIn.Of<ProgramState>("UserMode", USER_MODE.UM_ADVANCED);
            GlobalData globaldata = StandIn.Of<GlobalData>("ProgramState", state,
                "Options", StandIn.Of<Options>("EditingOptions", StandIn.Of<EditingOptions>(), "SystemOptions", StandIn.Of<SystemOptions>()));
            bool openAfterAbout = false;
            DialogResult result;
            using (frmFileOptions form = new frmFileOptions { m_globaldata = globaldata })
            {
                // Runs once the dialog is shown modally. Inside it, the About message box is
                // answered with OK so that it closes.
                ImageryTestKit.Answer("frmFileOptions", f =>
                {
                    ImageryTestKit.Answer("MessageBoxForm", box => box.DialogResult = DialogResult.OK);
                    Click(f, "radioButtonStandard");
                    Click(f, "buttonAbout");
                    // The dialog must still be visible and have no DialogResult after About, or OK
                    // would act on a closed form.
                    openAfterAbout = f.Visible && f.DialogResult == DialogResult.None;
                    Click(f, "buttonOK");
                });
                // StopAnswers in finally keeps the registered handlers from reaching later tests
                // even if ShowDialog throws.
                try { result = form.ShowDialog(); }
                finally { ImageryTestKit.StopAnswers(); }
            }
            Assert.True(openAfterAbout);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(USER_MODE.UM_STANDARD, state.UserMode);
        }

        [Fact]
        public void GnssDriverListHoldsTheInstalledDriversAndKeepsTheChosenOne()
        {
            // A unique name cannot clash with other files in the shared folder.
            string driver = "Driver" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(Installed, driver + ".dll");
            Directory.CreateDirectory(Installed);
            File.WriteAllText(file, "");
            try
            {
                SystemOptions system = StandIn.Of<SystemOptions>("GPSType", GPS_TYPE.GPS_CUSTOM, "GPSName", driver);
                using (frmFileOptions form = Open(StandIn.Of<ProgramState>(), StandIn.Of<EditingOptions>(), system))
                {
                    ComboBox list = (ComboBox)form.Controls.Find("comboBoxGNSSDriver", true)[0];
                    Assert.Contains(driver, list.Items.Cast<object>());
                    // The stored GPSName is the selected entry.
                    Assert.Equal(driver, list.Text);
                    Click(form, "buttonOK");
                }
                Assert.Equal(GPS_TYPE.GPS_CUSTOM, system.GPSType);
                Assert.Equal(driver, system.GPSName);
            }
            finally
            {
                // Deleted in finally so the driver does not linger in later lists.
                File.Delete(file);
            }
        }

        [Fact]
        public void NmeaIsTheBuiltInDriverAndAStoredDriverNoLongerInstalledIsNotSelected()
        {
            // NMEA.dll is written and left in place.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Installed).FullName, "NMEA.dll"), "");
            SystemOptions nmea = StandIn.Of<SystemOptions>("GPSType", GPS_TYPE.GPS_NMEA, "GPSName", "Old");
            using (frmFileOptions form = Open(StandIn.Of<ProgramState>(), StandIn.Of<EditingOptions>(), nmea))
                Click(form, "buttonOK");
            Assert.Equal(GPS_TYPE.GPS_NMEA, nmea.GPSType);
            // With GPS_NMEA, OK writes "NMEA" in place of the stored "Old".
            Assert.Equal("NMEA", nmea.GPSName);

            SystemOptions removed = StandIn.Of<SystemOptions>("GPSType", GPS_TYPE.GPS_CUSTOM, "GPSName", "Removed" + Guid.NewGuid().ToString("N"));
            using (frmFileOptions form = Open(StandIn.Of<ProgramState>(), StandIn.Of<EditingOptions>(), removed))
                Click(form, "buttonOK");
            Assert.Equal(GPS_TYPE.GPS_CUSTOM, removed.GPSType);
            // A stored custom name with no matching .dll is not selected, so OK writes an empty
            // name but keeps GPS_CUSTOM.
            Assert.Equal("", removed.GPSName);
        }
    }
}
