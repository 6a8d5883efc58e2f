/*
 * Modal dialog that loads the user mode, on-screen input mode and GNSS driver from the shared
 * global data into its controls, and writes the choices back when OK is clicked. The Load handler
 * fills the controls while m_bInternalUpdate is set, so the shared CheckedChanged handler ignores
 * those changes made by code. When the user picks a different user mode, that handler may ask for
 * a password and, on failure, puts the buttons back to the mode captured at load. Load skips
 * everything while m_globaldata is null, but the OK and About handlers dereference it directly, so
 * it must be assigned before the form is shown.
 */
namespace TalleZa
{
    using LorreDex;
    using ZenreRel;
    using System;
    using System.Windows.Forms;

    public class frmFileOptions : Form
    {
        /// <summary>
        /// True while code, not the user, is setting radio buttons;
        /// radioButtonStandard_CheckedChanged does nothing while it is set. Each block that sets it
        /// resets it to false afterwards.
        /// </summary>
        private bool m_bInternalUpdate;
        /// <summary>
        /// User mode read at load; a failed password prompt restores the buttons to this mode.
        /// </summary>
        private USER_MODE m_user_modeOrig;
        public IGlobalData m_globaldata;
        public PREFERRED_LANGUAGE m_preferred_language;
        private System.ComponentModel.IContainer components;

        public frmFileOptions()
        {
            this.InitializeComponent();
        }

        private void buttonAbout_Click(object sender, EventArgs e)
        {
            About about = new About();
            Persistence persistence = (Persistence)this.m_globaldata.Persistence;
            about.ShowDialog(persistence);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Maps the checked buttons back to enum values, and each radio group falls to its last
        /// case when no button is checked. For example, a user mode that Load did not recognise
        /// leaves all three buttons unchecked and is saved as UM_STANDARD. The button's
        /// DialogResult closes the form after this handler returns.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.radioButtonAdvanced.Checked)
            {
                this.m_globaldata.ProgramState.UserMode = USER_MODE.UM_ADVANCED;
            }
            else if (this.radioButtonAdministrator.Checked)
            {
                this.m_globaldata.ProgramState.UserMode = USER_MODE.UM_ADMIN;
            }
            else
            {
                this.m_globaldata.ProgramState.UserMode = USER_MODE.UM_STANDARD;
            }
            IOptions options = (IOptions)this.m_globaldata.Options;
            ISystemOptions systemOptions = options.SystemOptions;

            if (this.radioButtonOSIInputPads.Checked)
                systemOptions.OnScreenInput = ON_SCREEN_INPUT.OSI_INPUT_PADS;
            else if (this.radioButtonOSIAll.Checked)
                systemOptions.OnScreenInput = ON_SCREEN_INPUT.OSI_INPUT_PADS_AND_KEYBOARD;
            else
                systemOptions.OnScreenInput = ON_SCREEN_INPUT.OSI_NONE;

            // Only the exact text "NMEA" (ordinal, case-sensitive) selects GPS_NMEA; any other
            // entry, empty included, is stored as a custom driver. GPSName is written in both
            // cases.
            if (this.comboBoxGNSSDriver.Text == "NMEA")
                systemOptions.GPSType = GPS_TYPE.GPS_NMEA;
            else
                systemOptions.GPSType = GPS_TYPE.GPS_CUSTOM;

            systemOptions.GPSName = this.comboBoxGNSSDriver.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the same settings that buttonOK_Click writes, so the two must stay in step when a
        /// mode or option is added.
        /// </summary>
        private void frmFileOptions_Load(object sender, EventArgs e)
        {
            if (this.m_globaldata != null)
            {
                USER_MODE userMode = this.m_globaldata.ProgramState.UserMode;
                this.m_user_modeOrig = userMode;

                // Set before the switch so the Checked assignments below do not reach the
                // CheckedChanged handler and start password prompts.
                this.m_bInternalUpdate = true;
                switch (userMode)
                {
                    case USER_MODE.UM_STANDARD:
                        this.radioButtonStandard.Checked = true;
                        break;

                    case USER_MODE.UM_ADVANCED:
                        this.radioButtonAdvanced.Checked = true;
                        break;

                    case USER_MODE.UM_ADMIN:
                        this.radioButtonAdministrator.Checked = true;
                        break;
                }

                IOptions options = (IOptions)this.m_globaldata.Options;
                ISystemOptions systemOptions = options.SystemOptions;

                switch (systemOptions.OnScreenInput)
                {
                    case ON_SCREEN_INPUT.OSI_NONE:
                        this.radioButtonOSINone.Checked = true;
                        break;

                    case ON_SCREEN_INPUT.OSI_INPUT_PADS:
                        this.radioButtonOSIInputPads.Checked = true;
                        break;

                    case ON_SCREEN_INPUT.OSI_INPUT_PADS_AND_KEYBOARD:
                        this.radioButtonOSIAll.Checked = true;
                        break;
                }

                // Driver names come from the files in a fixed Installed subfolder of the common
                // application data folder; Directory.GetFiles needs that folder to exist.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                path = System.IO.Path.Combine(path, "GARRALIA", "GPSV3", "Installed");
                string[] files = System.IO.Directory.GetFiles(path);
                this.comboBoxGNSSDriver.Items.Clear();
                this.comboBoxGNSSDriver.Font = this.Font;

                foreach (string file in files)
                {
                    // Strips the directory and the last extension: "...\Installed\NMEA.dll" gives
                    // "NMEA", and "a.b.dll" gives "a.b". Each file name needs a dot, because
                    // LastIndexOf would otherwise return -1.
                    string driverName = file.Substring(file.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                    driverName = driverName.Substring(0, driverName.LastIndexOf("."));
                    this.comboBoxGNSSDriver.Items.Add(driverName);
                }

                // An NMEA setting is shown as the literal text "NMEA" rather than the stored
                // GPSName.
                if (systemOptions.GPSType == GPS_TYPE.GPS_NMEA)
                    this.comboBoxGNSSDriver.Text = "NMEA";
                else
                    this.comboBoxGNSSDriver.Text = systemOptions.GPSName;

                // Cleared last, so only user clicks after load reach the CheckedChanged handler.
                this.m_bInternalUpdate = false;
            }
        }

        /// <summary>
        /// The three user-mode buttons share radioButtonStandard_CheckedChanged. The on-screen
        /// input buttons have no handler and are read only in buttonOK_Click. OK and Cancel carry
        /// DialogResult values, so either one closes the dialog. The combo box is a DropDownList,
        /// so the user can only pick a listed driver.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFileOptions));
            this.groupBoxUserMode = new System.Windows.Forms.GroupBox();
            this.radioButtonAdministrator = new System.Windows.Forms.RadioButton();
            this.radioButtonAdvanced = new System.Windows.Forms.RadioButton();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelGPSDriver = new System.Windows.Forms.Label();
            this.comboBoxGNSSDriver = new System.Windows.Forms.ComboBox();
            this.groupBoxOnScreenInput = new System.Windows.Forms.GroupBox();
            this.radioButtonOSIAll = new System.Windows.Forms.RadioButton();
            this.radioButtonOSIInputPads = new System.Windows.Forms.RadioButton();
            this.radioButtonOSINone = new System.Windows.Forms.RadioButton();
            this.buttonAbout = new System.Windows.Forms.Button();
            this.groupBoxUserMode.SuspendLayout();
            this.groupBoxOnScreenInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxUserMode
            // 
            resources.ApplyResources(this.groupBoxUserMode, "groupBoxUserMode");
            this.groupBoxUserMode.Controls.Add(this.radioButtonAdministrator);
            this.groupBoxUserMode.Controls.Add(this.radioButtonAdvanced);
            this.groupBoxUserMode.Controls.Add(this.radioButtonStandard);
            this.groupBoxUserMode.Name = "groupBoxUserMode";
            this.groupBoxUserMode.TabStop = false;
            // 
            // radioButtonAdministrator
            // 
            resources.ApplyResources(this.radioButtonAdministrator, "radioButtonAdministrator");
            this.radioButtonAdministrator.Name = "radioButtonAdministrator";
            this.radioButtonAdministrator.TabStop = true;
            this.radioButtonAdministrator.UseVisualStyleBackColor = true;
            this.radioButtonAdministrator.CheckedChanged += new System.EventHandler(this.radioButtonStandard_CheckedChanged);
            // 
            // radioButtonAdvanced
            // 
            resources.ApplyResources(this.radioButtonAdvanced, "radioButtonAdvanced");
            this.radioButtonAdvanced.Name = "radioButtonAdvanced";
            this.radioButtonAdvanced.TabStop = true;
            this.radioButtonAdvanced.UseVisualStyleBackColor = true;
            this.radioButtonAdvanced.CheckedChanged += new System.EventHandler(this.radioButtonStandard_CheckedChanged);
            // 
            // radioButtonStandard
            // 
            resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.radioButtonStandard.TabStop = true;
            this.radioButtonStandard.UseVisualStyleBackColor = true;
            this.radioButtonStandard.CheckedChanged += new System.EventHandler(this.radioButtonStandard_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelGPSDriver
            // 
            resources.ApplyResources(this.labelGPSDriver, "labelGPSDriver");
            this.labelGPSDriver.Name = "labelGPSDriver";
            // 
            // comboBoxGNSSDriver
            // 
            resources.ApplyResources(this.comboBoxGNSSDriver, "comboBoxGNSSDriver");
            this.comboBoxGNSSDriver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGNSSDriver.FormattingEnabled = true;
            this.comboBoxGNSSDriver.Name = "comboBoxGNSSDriver";
            // 
            // groupBoxOnScreenInput
            // 
            resources.ApplyResources(this.groupBoxOnScreenInput, "groupBoxOnScreenInput");
            this.groupBoxOnScreenInput.Controls.Add(this.radioButtonOSIAll);
            this.groupBoxOnScreenInput.Controls.Add(this.radioButtonOSIInputPads);
            this.groupBoxOnScreenInput.Controls.Add(this.radioButtonOSINone);
            this.groupBoxOnScreenInput.Name = "groupBoxOnScreenInput";
            this.groupBoxOnScreenInput.TabStop = false;
            // 
            // radioButtonOSIAll
            // 
            resources.ApplyResources(this.radioButtonOSIAll, "radioButtonOSIAll");
            this.radioButtonOSIAll.Name = "radioButtonOSIAll";
            this.radioButtonOSIAll.TabStop = true;
            this.radioButtonOSIAll.UseVisualStyleBackColor = true;
            // 
            // radioButtonOSIInputPads
            // 
            resources.ApplyResources(this.radioButtonOSIInputPads, "radioButtonOSIInputPads");
            this.radioButtonOSIInputPads.Name = "radioButtonOSIInputPads";
            this.radioButtonOSIInputPads.TabStop = true;
            this.radioButtonOSIInputPads.UseVisualStyleBackColor = true;
            // 
            // radioButtonOSINone
            // 
            resources.ApplyResources(this.radioButtonOSINone, "radioButtonOSINone");
            this.radioButtonOSINone.Name = "radioButtonOSINone";
            this.radioButtonOSINone.TabStop = true;
            this.radioButtonOSINone.UseVisualStyleBackColor = true;
            // 
            // buttonAbout
            // 
            resources.ApplyResources(this.buttonAbout, "buttonAbout");
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.UseVisualStyleBackColor = true;
            this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
            // 
            // frmFileOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonAbout);
            this.Controls.Add(this.groupBoxOnScreenInput);
            this.Controls.Add(this.comboBoxGNSSDriver);
            this.Controls.Add(this.labelGPSDriver);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxUserMode);
            this.Name = "frmFileOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmFileOptions_Load);
            this.groupBoxUserMode.ResumeLayout(false);
            this.groupBoxUserMode.PerformLayout();
            this.groupBoxOnScreenInput.ResumeLayout(false);
            this.groupBoxOnScreenInput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Wired to all three mode buttons. A change unchecks one button and checks another; only the
        /// checked one acts, so every mode change is checked once.
        /// </summary>
        private void radioButtonStandard_CheckedChanged(object sender, EventArgs e)
        {
            // Acts once per change, on the button that became checked, and never while code is
            // setting the buttons.
            if (!this.m_bInternalUpdate && ((RadioButton)sender).Checked)
            {
                IOptions options = (IOptions)this.m_globaldata.Options;
                IEditingOptions editingOptions = options.EditingOptions;
                bool lockAdminMode = editingOptions.LockAdminMode;
                if (this.radioButtonAdministrator.Checked)
                {
                    if (lockAdminMode)
                    {
                        // After a failed admin password, the buttons return to the mode captured
                        // at load, under m_bInternalUpdate so this handler is not re-entered.
                        if( !editingOptions.DoModalAdminPassword((int)this.Handle))
                        {
                            this.m_bInternalUpdate = true;

                            switch (this.m_user_modeOrig)
                            {
                                case USER_MODE.UM_STANDARD:
                                    this.radioButtonStandard.Checked = true;
                                    break;

                                case USER_MODE.UM_ADVANCED:
                                    this.radioButtonAdvanced.Checked = true;
                                    break;

                                case USER_MODE.UM_ADMIN:
                                    this.radioButtonAdministrator.Checked = true;
                                    break;
                            }
                            this.m_bInternalUpdate = false;
                        }
                        else
                        {
                            // A correct password clears LockAdminMode on the options object at
                            // once; buttonCancel_Click does not restore it.
                            editingOptions.LockAdminMode = false;
                        }
                        // Returns after both outcomes, so choosing admin under LockAdminMode skips
                        // the editing-options password check below.
                        return;
                    }
                }
                // Any other change, including admin without LockAdminMode, asks for a password
                // only when both LockEditingOptions and PWProtectAllLockOptions are set. Because
                // && short-circuits, DoModalPassword is not called otherwise. A failed prompt
                // restores the original mode as above.
                if ((editingOptions.LockEditingOptions && editingOptions.PWProtectAllLockOptions && 
                     !editingOptions.DoModalPassword((int)this.Handle)) ) 
                {
                    this.m_bInternalUpdate = true;
                    switch (this.m_user_modeOrig)
                    {
                        case USER_MODE.UM_STANDARD:
                            this.radioButtonStandard.Checked = true;
                            break;

                        case USER_MODE.UM_ADVANCED:
                            this.radioButtonAdvanced.Checked = true;
                            break;

                        case USER_MODE.UM_ADMIN:
                            this.radioButtonAdministrator.Checked = true;
                            break;
                    }
                    this.m_bInternalUpdate = false;
                }
            }
        }

        private GroupBox groupBoxUserMode;
        private RadioButton radioButtonAdministrator;
        private RadioButton radioButtonAdvanced;
        private RadioButton radioButtonStandard;
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelGPSDriver;
        private ComboBox comboBoxGNSSDriver;
        private GroupBox groupBoxOnScreenInput;
        private RadioButton radioButtonOSIInputPads;
        private RadioButton radioButtonOSINone;
        private RadioButton radioButtonOSIAll;
        private Button buttonAbout;
    }
}
