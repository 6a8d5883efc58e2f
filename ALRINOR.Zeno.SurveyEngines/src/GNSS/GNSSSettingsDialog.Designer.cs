using System;
using System.Windows.Forms;
namespace ALRINOR.Zeno.GNSS {
    partial class GNSSSettingsDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GNSSSettingsDialog));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.tbcSettings = new System.Windows.Forms.TabControl();
            this.tbpAntenna = new System.Windows.Forms.TabPage();
            this.lblExternalAntenna = new System.Windows.Forms.Label();
            this.cmbExternalAntenna = new System.Windows.Forms.ComboBox();
            this.lsvGnssAntennas = new System.Windows.Forms.ListView();
            this.chdGnssDevices = new System.Windows.Forms.ColumnHeader();
            this.skyViewCtrl = new ALRINOR.Zeno.UIControls.SkyView();
            this.tbpQuality = new System.Windows.Forms.TabPage();
            this.lblPositionLimits = new System.Windows.Forms.Label();
            this.lblDOPLimits = new System.Windows.Forms.Label();
            this.lblWarnings = new System.Windows.Forms.Label();
            this.pnlWarnings = new System.Windows.Forms.Panel();
            this.tbxDGPSSolLost = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.tbxSolChanged = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.tbxNoPos = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.tpxDGPSSolLostBrowse = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxSolChangedBrowse = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxDGPSSolLostSound = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxSolChangedSound = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.cbxDGPSSolLost = new System.Windows.Forms.CheckBox();
            this.cbxSolChanged = new System.Windows.Forms.CheckBox();
            this.tpxNoPosBrowse = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxNoPosSound = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.cbxNoPos = new System.Windows.Forms.CheckBox();
            this.pnlDOPLimits = new System.Windows.Forms.Panel();
            this.tbxHDOPLimit = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxPDOPLimit = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.pnlPositionLimits = new System.Windows.Forms.Panel();
            this.lblHeightAccuracyUnit = new System.Windows.Forms.Label();
            this.lblPosAccuracyUnit = new System.Windows.Forms.Label();
            this.tbxHeightAccuracy = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblPosAccuracy = new System.Windows.Forms.Label();
            this.lblHeightAccuracy = new System.Windows.Forms.Label();
            this.lblSolutionLimit = new System.Windows.Forms.Label();
            this.tbxPosAccuracy = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.cmbSolutionLimit = new System.Windows.Forms.ComboBox();
            this.tbpRealtime = new System.Windows.Forms.TabPage();
            this.checkBoxAutoConnect = new System.Windows.Forms.CheckBox();
            this.lsvProfiles = new System.Windows.Forms.ListView();
            this.chdProfiles = new System.Windows.Forms.ColumnHeader();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.tpxProperties = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxDeleteProfile = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxLoadProfile = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxNewProfile = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxSaveProfile = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tbpCrdSystemZF = new System.Windows.Forms.TabPage();
            this.cmbGeoidModels = new System.Windows.Forms.ComboBox();
            this.cbxGeoidFile = new System.Windows.Forms.CheckBox();
            this.tpxBrowseGeoidFile = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tbpRawData = new System.Windows.Forms.TabPage();
            this.lblRawDataLog = new System.Windows.Forms.Label();
            this.pnlRawDataLog = new System.Windows.Forms.Panel();
            this.chbRawDataLog = new System.Windows.Forms.CheckBox();
            this.tbpNmea = new System.Windows.Forms.TabPage();
            this.tpxPortSettings = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.lsvOutputPorts = new System.Windows.Forms.ListView();
            this.chdOutputPorts = new System.Windows.Forms.ColumnHeader();
            this.lblMsgInterval = new System.Windows.Forms.Label();
            this.pnlMsgIntervals = new System.Windows.Forms.Panel();
            this.cmbLLQ = new System.Windows.Forms.ComboBox();
            this.lblLLQ = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbVTG = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbGST = new System.Windows.Forms.ComboBox();
            this.cmbGGQ = new System.Windows.Forms.ComboBox();
            this.lblGGQ = new System.Windows.Forms.Label();
            this.lblGSV = new System.Windows.Forms.Label();
            this.cmbGSV = new System.Windows.Forms.ComboBox();
            this.lblRMC = new System.Windows.Forms.Label();
            this.cmbRMC = new System.Windows.Forms.ComboBox();
            this.lblGSA = new System.Windows.Forms.Label();
            this.cmbGSA = new System.Windows.Forms.ComboBox();
            this.lblGLL = new System.Windows.Forms.Label();
            this.cmbGLL = new System.Windows.Forms.ComboBox();
            this.lblGGA = new System.Windows.Forms.Label();
            this.cmbGGA = new System.Windows.Forms.ComboBox();
            this.tbpDataView = new System.Windows.Forms.TabPage();
            this.tbxNmeaMsg = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.tbpCrdSystemZC = new System.Windows.Forms.TabPage();
            this.cmbCSCS = new System.Windows.Forms.ComboBox();
            this.cmbTransformations = new System.Windows.Forms.ComboBox();
            this.tpxTransProp = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.chbGeoid = new System.Windows.Forms.CheckBox();
            this.chbCscs = new System.Windows.Forms.CheckBox();
            this.tpxCscs = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.lblTransformation = new System.Windows.Forms.Label();
            this.tpxCoordSys = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.lblCoorsSysName = new System.Windows.Forms.Label();
            this.tbxCoordSysName = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.tpxSelectGeoid = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tbxGeoid = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rbSolChangedSoundType = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.comboBox9 = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.comboBox10 = new System.Windows.Forms.ComboBox();
            this.comboBox11 = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.comboBox12 = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.comboBox13 = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.comboBox14 = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.comboBox15 = new System.Windows.Forms.ComboBox();
            this.label26 = new System.Windows.Forms.Label();
            this.comboBox16 = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.comboBox17 = new System.Windows.Forms.ComboBox();
            this.label28 = new System.Windows.Forms.Label();
            this.comboBox18 = new System.Windows.Forms.ComboBox();
            this.comboBox19 = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.comboBox20 = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.comboBox21 = new System.Windows.Forms.ComboBox();
            this.label32 = new System.Windows.Forms.Label();
            this.comboBox22 = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.comboBox23 = new System.Windows.Forms.ComboBox();
            this.label34 = new System.Windows.Forms.Label();
            this.comboBox24 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.pnlPage.SuspendLayout();
            this.tbcSettings.SuspendLayout();
            this.tbpAntenna.SuspendLayout();
            this.tbpQuality.SuspendLayout();
            this.pnlWarnings.SuspendLayout();
            this.pnlDOPLimits.SuspendLayout();
            this.pnlPositionLimits.SuspendLayout();
            this.tbpRealtime.SuspendLayout();
            this.pnlToolbar.SuspendLayout();
            this.tbpCrdSystemZF.SuspendLayout();
            this.tbpRawData.SuspendLayout();
            this.pnlRawDataLog.SuspendLayout();
            this.tbpNmea.SuspendLayout();
            this.pnlMsgIntervals.SuspendLayout();
            this.tbpDataView.SuspendLayout();
            this.tbpCrdSystemZC.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.tbcSettings);
            this.pnlPage.Name = "pnlPage";
            // 
            // tbcSettings
            // 
            resources.ApplyResources(this.tbcSettings, "tbcSettings");
            this.tbcSettings.Controls.Add(this.tbpAntenna);
            this.tbcSettings.Controls.Add(this.tbpQuality);
            this.tbcSettings.Controls.Add(this.tbpRealtime);
            this.tbcSettings.Controls.Add(this.tbpCrdSystemZF);
            this.tbcSettings.Controls.Add(this.tbpRawData);
            this.tbcSettings.Controls.Add(this.tbpNmea);
            this.tbcSettings.Controls.Add(this.tbpDataView);
            this.tbcSettings.Controls.Add(this.tbpCrdSystemZC);
            this.tbcSettings.Name = "tbcSettings";
            this.tbcSettings.SelectedIndex = 0;
            this.tbcSettings.SelectedIndexChanged += new System.EventHandler(this.tbcSettings_SelectedIndexChanged);
            // 
            // tbpAntenna
            // 
            this.tbpAntenna.Controls.Add(this.lblExternalAntenna);
            this.tbpAntenna.Controls.Add(this.cmbExternalAntenna);
            this.tbpAntenna.Controls.Add(this.lsvGnssAntennas);
            this.tbpAntenna.Controls.Add(this.skyViewCtrl);
            resources.ApplyResources(this.tbpAntenna, "tbpAntenna");
            this.tbpAntenna.Name = "tbpAntenna";
            // 
            // lblExternalAntenna
            // 
            resources.ApplyResources(this.lblExternalAntenna, "lblExternalAntenna");
            this.lblExternalAntenna.Name = "lblExternalAntenna";
            // 
            // cmbExternalAntenna
            // 
            resources.ApplyResources(this.cmbExternalAntenna, "cmbExternalAntenna");
            this.cmbExternalAntenna.Name = "cmbExternalAntenna";
            // 
            // lsvGnssAntennas
            // 
            this.lsvGnssAntennas.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.lsvGnssAntennas, "lsvGnssAntennas");
            this.lsvGnssAntennas.Columns.Add(this.chdGnssDevices);
            this.lsvGnssAntennas.FullRowSelect = true;
            this.lsvGnssAntennas.Name = "lsvGnssAntennas";
            this.lsvGnssAntennas.View = System.Windows.Forms.View.Details;
            this.lsvGnssAntennas.SelectedIndexChanged += new System.EventHandler(this.lsvGnssAntennas_SelectedIndexChanged);
            // 
            // chdGnssDevices
            // 
            resources.ApplyResources(this.chdGnssDevices, "chdGnssDevices");
            // 
            // skyViewCtrl
            // 
            resources.ApplyResources(this.skyViewCtrl, "skyViewCtrl");
            this.skyViewCtrl.Name = "skyViewCtrl";
            // 
            // tbpQuality
            // 
            this.tbpQuality.Controls.Add(this.lblPositionLimits);
            this.tbpQuality.Controls.Add(this.lblDOPLimits);
            this.tbpQuality.Controls.Add(this.lblWarnings);
            this.tbpQuality.Controls.Add(this.pnlWarnings);
            this.tbpQuality.Controls.Add(this.pnlDOPLimits);
            this.tbpQuality.Controls.Add(this.pnlPositionLimits);
            resources.ApplyResources(this.tbpQuality, "tbpQuality");
            this.tbpQuality.Name = "tbpQuality";
            // 
            // lblPositionLimits
            // 
            resources.ApplyResources(this.lblPositionLimits, "lblPositionLimits");
            this.lblPositionLimits.Name = "lblPositionLimits";
            // 
            // lblDOPLimits
            // 
            resources.ApplyResources(this.lblDOPLimits, "lblDOPLimits");
            this.lblDOPLimits.Name = "lblDOPLimits";
            // 
            // lblWarnings
            // 
            resources.ApplyResources(this.lblWarnings, "lblWarnings");
            this.lblWarnings.Name = "lblWarnings";
            // 
            // pnlWarnings
            // 
            resources.ApplyResources(this.pnlWarnings, "pnlWarnings");
            this.pnlWarnings.Controls.Add(this.tbxDGPSSolLost);
            this.pnlWarnings.Controls.Add(this.tbxSolChanged);
            this.pnlWarnings.Controls.Add(this.tbxNoPos);
            this.pnlWarnings.Controls.Add(this.tpxDGPSSolLostBrowse);
            this.pnlWarnings.Controls.Add(this.tpxSolChangedBrowse);
            this.pnlWarnings.Controls.Add(this.tpxDGPSSolLostSound);
            this.pnlWarnings.Controls.Add(this.tpxSolChangedSound);
            this.pnlWarnings.Controls.Add(this.cbxDGPSSolLost);
            this.pnlWarnings.Controls.Add(this.cbxSolChanged);
            this.pnlWarnings.Controls.Add(this.tpxNoPosBrowse);
            this.pnlWarnings.Controls.Add(this.tpxNoPosSound);
            this.pnlWarnings.Controls.Add(this.cbxNoPos);
            this.pnlWarnings.Name = "pnlWarnings";
            this.pnlWarnings.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSoundDefinitions_Paint);
            // 
            // tbxDGPSSolLost
            // 
            resources.ApplyResources(this.tbxDGPSSolLost, "tbxDGPSSolLost");
            this.tbxDGPSSolLost.Name = "tbxDGPSSolLost";
            // 
            // tbxSolChanged
            // 
            resources.ApplyResources(this.tbxSolChanged, "tbxSolChanged");
            this.tbxSolChanged.Name = "tbxSolChanged";
            // 
            // tbxNoPos
            // 
            resources.ApplyResources(this.tbxNoPos, "tbxNoPos");
            this.tbxNoPos.Name = "tbxNoPos";
            // 
            // tpxDGPSSolLostBrowse
            // 
            resources.ApplyResources(this.tpxDGPSSolLostBrowse, "tpxDGPSSolLostBrowse");
            this.tpxDGPSSolLostBrowse.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxDGPSSolLostBrowse.Image")));
            this.tpxDGPSSolLostBrowse.Name = "tpxDGPSSolLostBrowse";
            this.tpxDGPSSolLostBrowse.Click += new System.EventHandler(this.tpxDGPSSolLostBrowse_Click);
            // 
            // tpxSolChangedBrowse
            // 
            resources.ApplyResources(this.tpxSolChangedBrowse, "tpxSolChangedBrowse");
            this.tpxSolChangedBrowse.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxSolChangedBrowse.Image")));
            this.tpxSolChangedBrowse.Name = "tpxSolChangedBrowse";
            this.tpxSolChangedBrowse.Click += new System.EventHandler(this.tpxSolChangedBrowse_Click);
            // 
            // tpxDGPSSolLostSound
            // 
            resources.ApplyResources(this.tpxDGPSSolLostSound, "tpxDGPSSolLostSound");
            this.tpxDGPSSolLostSound.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxDGPSSolLostSound.Image")));
            this.tpxDGPSSolLostSound.Name = "tpxDGPSSolLostSound";
            this.tpxDGPSSolLostSound.Click += new System.EventHandler(this.tpxDGPSSolLostSound_Click);
            // 
            // tpxSolChangedSound
            // 
            resources.ApplyResources(this.tpxSolChangedSound, "tpxSolChangedSound");
            this.tpxSolChangedSound.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxSolChangedSound.Image")));
            this.tpxSolChangedSound.Name = "tpxSolChangedSound";
            this.tpxSolChangedSound.Click += new System.EventHandler(this.tpxSolChangedSound_Click);
            // 
            // cbxDGPSSolLost
            // 
            resources.ApplyResources(this.cbxDGPSSolLost, "cbxDGPSSolLost");
            this.cbxDGPSSolLost.Name = "cbxDGPSSolLost";
            // 
            // cbxSolChanged
            // 
            resources.ApplyResources(this.cbxSolChanged, "cbxSolChanged");
            this.cbxSolChanged.Name = "cbxSolChanged";
            // 
            // tpxNoPosBrowse
            // 
            resources.ApplyResources(this.tpxNoPosBrowse, "tpxNoPosBrowse");
            this.tpxNoPosBrowse.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxNoPosBrowse.Image")));
            this.tpxNoPosBrowse.Name = "tpxNoPosBrowse";
            this.tpxNoPosBrowse.Click += new System.EventHandler(this.tpxPosLostBrowse_Click);
            // 
            // tpxNoPosSound
            // 
            resources.ApplyResources(this.tpxNoPosSound, "tpxNoPosSound");
            this.tpxNoPosSound.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxNoPosSound.Image")));
            this.tpxNoPosSound.Name = "tpxNoPosSound";
            this.tpxNoPosSound.Click += new System.EventHandler(this.tpxPosLostSound_Click);
            // 
            // cbxNoPos
            // 
            resources.ApplyResources(this.cbxNoPos, "cbxNoPos");
            this.cbxNoPos.Name = "cbxNoPos";
            // 
            // pnlDOPLimits
            // 
            resources.ApplyResources(this.pnlDOPLimits, "pnlDOPLimits");
            this.pnlDOPLimits.Controls.Add(this.tbxHDOPLimit);
            this.pnlDOPLimits.Controls.Add(this.label4);
            this.pnlDOPLimits.Controls.Add(this.label3);
            this.pnlDOPLimits.Controls.Add(this.tbxPDOPLimit);
            this.pnlDOPLimits.Name = "pnlDOPLimits";
            this.pnlDOPLimits.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDOPLimits_Paint);
            // 
            // tbxHDOPLimit
            // 
            resources.ApplyResources(this.tbxHDOPLimit, "tbxHDOPLimit");
            this.tbxHDOPLimit.Name = "tbxHDOPLimit";
            this.tbxHDOPLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumeric_OnKeyPress);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbxPDOPLimit
            // 
            resources.ApplyResources(this.tbxPDOPLimit, "tbxPDOPLimit");
            this.tbxPDOPLimit.Name = "tbxPDOPLimit";
            this.tbxPDOPLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumeric_OnKeyPress);
            // 
            // pnlPositionLimits
            // 
            resources.ApplyResources(this.pnlPositionLimits, "pnlPositionLimits");
            this.pnlPositionLimits.Controls.Add(this.lblHeightAccuracyUnit);
            this.pnlPositionLimits.Controls.Add(this.lblPosAccuracyUnit);
            this.pnlPositionLimits.Controls.Add(this.tbxHeightAccuracy);
            this.pnlPositionLimits.Controls.Add(this.lblPosAccuracy);
            this.pnlPositionLimits.Controls.Add(this.lblHeightAccuracy);
            this.pnlPositionLimits.Controls.Add(this.lblSolutionLimit);
            this.pnlPositionLimits.Controls.Add(this.tbxPosAccuracy);
            this.pnlPositionLimits.Controls.Add(this.cmbSolutionLimit);
            this.pnlPositionLimits.Name = "pnlPositionLimits";
            this.pnlPositionLimits.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlQualityLimits_Paint);
            // 
            // lblHeightAccuracyUnit
            // 
            resources.ApplyResources(this.lblHeightAccuracyUnit, "lblHeightAccuracyUnit");
            this.lblHeightAccuracyUnit.Name = "lblHeightAccuracyUnit";
            // 
            // lblPosAccuracyUnit
            // 
            resources.ApplyResources(this.lblPosAccuracyUnit, "lblPosAccuracyUnit");
            this.lblPosAccuracyUnit.Name = "lblPosAccuracyUnit";
            // 
            // tbxHeightAccuracy
            // 
            resources.ApplyResources(this.tbxHeightAccuracy, "tbxHeightAccuracy");
            this.tbxHeightAccuracy.Name = "tbxHeightAccuracy";
            this.tbxHeightAccuracy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumeric_OnKeyPress);
            // 
            // lblPosAccuracy
            // 
            resources.ApplyResources(this.lblPosAccuracy, "lblPosAccuracy");
            this.lblPosAccuracy.Name = "lblPosAccuracy";
            // 
            // lblHeightAccuracy
            // 
            resources.ApplyResources(this.lblHeightAccuracy, "lblHeightAccuracy");
            this.lblHeightAccuracy.Name = "lblHeightAccuracy";
            // 
            // lblSolutionLimit
            // 
            resources.ApplyResources(this.lblSolutionLimit, "lblSolutionLimit");
            this.lblSolutionLimit.Name = "lblSolutionLimit";
            // 
            // tbxPosAccuracy
            // 
            resources.ApplyResources(this.tbxPosAccuracy, "tbxPosAccuracy");
            this.tbxPosAccuracy.Name = "tbxPosAccuracy";
            this.tbxPosAccuracy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumeric_OnKeyPress);
            // 
            // cmbSolutionLimit
            // 
            resources.ApplyResources(this.cmbSolutionLimit, "cmbSolutionLimit");
            this.cmbSolutionLimit.Name = "cmbSolutionLimit";
            // 
            // tbpRealtime
            // 
            this.tbpRealtime.Controls.Add(this.checkBoxAutoConnect);
            this.tbpRealtime.Controls.Add(this.lsvProfiles);
            this.tbpRealtime.Controls.Add(this.pnlToolbar);
            resources.ApplyResources(this.tbpRealtime, "tbpRealtime");
            this.tbpRealtime.Name = "tbpRealtime";
            // 
            // checkBoxAutoConnect
            // 
            resources.ApplyResources(this.checkBoxAutoConnect, "checkBoxAutoConnect");
            this.checkBoxAutoConnect.Name = "checkBoxAutoConnect";
            // 
            // lsvProfiles
            // 
            resources.ApplyResources(this.lsvProfiles, "lsvProfiles");
            this.lsvProfiles.CheckBoxes = true;
            this.lsvProfiles.Columns.Add(this.chdProfiles);
            this.lsvProfiles.Name = "lsvProfiles";
            this.lsvProfiles.View = System.Windows.Forms.View.Details;
            this.lsvProfiles.Resize += new System.EventHandler(this.lsvProfiles_Resize);
            this.lsvProfiles.SelectedIndexChanged += new System.EventHandler(this.lsvProfiles_SelectedIndexChanged);
            // 
            // chdProfiles
            // 
            resources.ApplyResources(this.chdProfiles, "chdProfiles");
            // 
            // pnlToolbar
            // 
            resources.ApplyResources(this.pnlToolbar, "pnlToolbar");
            this.pnlToolbar.Controls.Add(this.tpxProperties);
            this.pnlToolbar.Controls.Add(this.tpxDeleteProfile);
            this.pnlToolbar.Controls.Add(this.tpxLoadProfile);
            this.pnlToolbar.Controls.Add(this.tpxNewProfile);
            this.pnlToolbar.Controls.Add(this.tpxSaveProfile);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlToolbar_Paint);
            // 
            // tpxProperties
            // 
            this.tpxProperties.DisabledImage = ((System.Drawing.Bitmap)(resources.GetObject("tpxProperties.DisabledImage")));
            this.tpxProperties.ForeColor = System.Drawing.Color.Black;
            this.tpxProperties.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxProperties.Image")));
            resources.ApplyResources(this.tpxProperties, "tpxProperties");
            this.tpxProperties.Name = "tpxProperties";
            this.tpxProperties.Click += new System.EventHandler(this.tpxProperties_Click);
            // 
            // tpxDeleteProfile
            // 
            this.tpxDeleteProfile.DisabledImage = ((System.Drawing.Bitmap)(resources.GetObject("tpxDeleteProfile.DisabledImage")));
            this.tpxDeleteProfile.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.tpxDeleteProfile, "tpxDeleteProfile");
            this.tpxDeleteProfile.Name = "tpxDeleteProfile";
            this.tpxDeleteProfile.Click += new System.EventHandler(this.tpxDeleteProfile_Click);
            // 
            // tpxLoadProfile
            // 
            this.tpxLoadProfile.DisabledImage = ((System.Drawing.Bitmap)(resources.GetObject("tpxLoadProfile.DisabledImage")));
            this.tpxLoadProfile.ForeColor = System.Drawing.Color.Black;
            this.tpxLoadProfile.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxLoadProfile.Image")));
            resources.ApplyResources(this.tpxLoadProfile, "tpxLoadProfile");
            this.tpxLoadProfile.Name = "tpxLoadProfile";
            this.tpxLoadProfile.Click += new System.EventHandler(this.tpxLoadProfile_Click);
            // 
            // tpxNewProfile
            // 
            this.tpxNewProfile.DisabledImage = ((System.Drawing.Bitmap)(resources.GetObject("tpxNewProfile.DisabledImage")));
            this.tpxNewProfile.ForeColor = System.Drawing.Color.Black;
            this.tpxNewProfile.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxNewProfile.Image")));
            resources.ApplyResources(this.tpxNewProfile, "tpxNewProfile");
            this.tpxNewProfile.Name = "tpxNewProfile";
            this.tpxNewProfile.Click += new System.EventHandler(this.tpxNewProfile_Click);
            // 
            // tpxSaveProfile
            // 
            this.tpxSaveProfile.DisabledImage = ((System.Drawing.Bitmap)(resources.GetObject("tpxSaveProfile.DisabledImage")));
            this.tpxSaveProfile.ForeColor = System.Drawing.Color.Black;
            this.tpxSaveProfile.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxSaveProfile.Image")));
            resources.ApplyResources(this.tpxSaveProfile, "tpxSaveProfile");
            this.tpxSaveProfile.Name = "tpxSaveProfile";
            this.tpxSaveProfile.Click += new System.EventHandler(this.tpxSaveProfile_Click);
            // 
            // tbpCrdSystemZF
            // 
            this.tbpCrdSystemZF.Controls.Add(this.cmbGeoidModels);
            this.tbpCrdSystemZF.Controls.Add(this.cbxGeoidFile);
            this.tbpCrdSystemZF.Controls.Add(this.tpxBrowseGeoidFile);
            resources.ApplyResources(this.tbpCrdSystemZF, "tbpCrdSystemZF");
            this.tbpCrdSystemZF.Name = "tbpCrdSystemZF";
            // 
            // cmbGeoidModels
            // 
            resources.ApplyResources(this.cmbGeoidModels, "cmbGeoidModels");
            this.cmbGeoidModels.Name = "cmbGeoidModels";
            this.cmbGeoidModels.SelectedIndexChanged += new System.EventHandler(this.cmbGeoidModels_SelectedIndexChanged);
            // 
            // cbxGeoidFile
            // 
            resources.ApplyResources(this.cbxGeoidFile, "cbxGeoidFile");
            this.cbxGeoidFile.Name = "cbxGeoidFile";
            this.cbxGeoidFile.CheckStateChanged += new System.EventHandler(this.cbxGeoidFile_CheckStateChanged);
            // 
            // tpxBrowseGeoidFile
            // 
            resources.ApplyResources(this.tpxBrowseGeoidFile, "tpxBrowseGeoidFile");
            this.tpxBrowseGeoidFile.Name = "tpxBrowseGeoidFile";
            this.tpxBrowseGeoidFile.Click += new System.EventHandler(this.tpxBrowseGeoidFile_Click);
            // 
            // tbpRawData
            // 
            this.tbpRawData.Controls.Add(this.lblRawDataLog);
            this.tbpRawData.Controls.Add(this.pnlRawDataLog);
            resources.ApplyResources(this.tbpRawData, "tbpRawData");
            this.tbpRawData.Name = "tbpRawData";
            // 
            // lblRawDataLog
            // 
            resources.ApplyResources(this.lblRawDataLog, "lblRawDataLog");
            this.lblRawDataLog.Name = "lblRawDataLog";
            // 
            // pnlRawDataLog
            // 
            resources.ApplyResources(this.pnlRawDataLog, "pnlRawDataLog");
            this.pnlRawDataLog.Controls.Add(this.chbRawDataLog);
            this.pnlRawDataLog.Name = "pnlRawDataLog";
            // 
            // chbRawDataLog
            // 
            resources.ApplyResources(this.chbRawDataLog, "chbRawDataLog");
            this.chbRawDataLog.Name = "chbRawDataLog";
            // 
            // tbpNmea
            // 
            this.tbpNmea.Controls.Add(this.tpxPortSettings);
            this.tbpNmea.Controls.Add(this.lsvOutputPorts);
            this.tbpNmea.Controls.Add(this.lblMsgInterval);
            this.tbpNmea.Controls.Add(this.pnlMsgIntervals);
            resources.ApplyResources(this.tbpNmea, "tbpNmea");
            this.tbpNmea.Name = "tbpNmea";
            // 
            // tpxPortSettings
            // 
            resources.ApplyResources(this.tpxPortSettings, "tpxPortSettings");
            this.tpxPortSettings.DisabledImage = ((System.Drawing.Bitmap)(resources.GetObject("tpxPortSettings.DisabledImage")));
            this.tpxPortSettings.ForeColor = System.Drawing.Color.Black;
            this.tpxPortSettings.Image = ((System.Drawing.Bitmap)(resources.GetObject("tpxPortSettings.Image")));
            this.tpxPortSettings.Name = "tpxPortSettings";
            this.tpxPortSettings.Click += new System.EventHandler(this.tpxPortSettings_Click);
            // 
            // lsvOutputPorts
            // 
            resources.ApplyResources(this.lsvOutputPorts, "lsvOutputPorts");
            this.lsvOutputPorts.CheckBoxes = true;
            this.lsvOutputPorts.Columns.Add(this.chdOutputPorts);
            this.lsvOutputPorts.Name = "lsvOutputPorts";
            this.lsvOutputPorts.View = System.Windows.Forms.View.Details;
            this.lsvOutputPorts.Resize += new System.EventHandler(this.lsvOutputPorts_Resize);
            this.lsvOutputPorts.SelectedIndexChanged += new System.EventHandler(this.lsvOutputPorts_SelectedIndexChanged);
            this.lsvOutputPorts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lsvOutputPorts_ItemCheck);
            // 
            // chdOutputPorts
            // 
            resources.ApplyResources(this.chdOutputPorts, "chdOutputPorts");
            // 
            // lblMsgInterval
            // 
            resources.ApplyResources(this.lblMsgInterval, "lblMsgInterval");
            this.lblMsgInterval.Name = "lblMsgInterval";
            // 
            // pnlMsgIntervals
            // 
            resources.ApplyResources(this.pnlMsgIntervals, "pnlMsgIntervals");
            this.pnlMsgIntervals.Controls.Add(this.cmbLLQ);
            this.pnlMsgIntervals.Controls.Add(this.lblLLQ);
            this.pnlMsgIntervals.Controls.Add(this.label2);
            this.pnlMsgIntervals.Controls.Add(this.cmbVTG);
            this.pnlMsgIntervals.Controls.Add(this.label1);
            this.pnlMsgIntervals.Controls.Add(this.cmbGST);
            this.pnlMsgIntervals.Controls.Add(this.cmbGGQ);
            this.pnlMsgIntervals.Controls.Add(this.lblGGQ);
            this.pnlMsgIntervals.Controls.Add(this.lblGSV);
            this.pnlMsgIntervals.Controls.Add(this.cmbGSV);
            this.pnlMsgIntervals.Controls.Add(this.lblRMC);
            this.pnlMsgIntervals.Controls.Add(this.cmbRMC);
            this.pnlMsgIntervals.Controls.Add(this.lblGSA);
            this.pnlMsgIntervals.Controls.Add(this.cmbGSA);
            this.pnlMsgIntervals.Controls.Add(this.lblGLL);
            this.pnlMsgIntervals.Controls.Add(this.cmbGLL);
            this.pnlMsgIntervals.Controls.Add(this.lblGGA);
            this.pnlMsgIntervals.Controls.Add(this.cmbGGA);
            this.pnlMsgIntervals.Name = "pnlMsgIntervals";
            this.pnlMsgIntervals.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMsgIntervals_Paint);
            // 
            // cmbLLQ
            // 
            resources.ApplyResources(this.cmbLLQ, "cmbLLQ");
            this.cmbLLQ.Name = "cmbLLQ";
            // 
            // lblLLQ
            // 
            resources.ApplyResources(this.lblLLQ, "lblLLQ");
            this.lblLLQ.Name = "lblLLQ";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbVTG
            // 
            resources.ApplyResources(this.cmbVTG, "cmbVTG");
            this.cmbVTG.Name = "cmbVTG";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmbGST
            // 
            resources.ApplyResources(this.cmbGST, "cmbGST");
            this.cmbGST.Name = "cmbGST";
            // 
            // cmbGGQ
            // 
            resources.ApplyResources(this.cmbGGQ, "cmbGGQ");
            this.cmbGGQ.Name = "cmbGGQ";
            // 
            // lblGGQ
            // 
            resources.ApplyResources(this.lblGGQ, "lblGGQ");
            this.lblGGQ.Name = "lblGGQ";
            // 
            // lblGSV
            // 
            resources.ApplyResources(this.lblGSV, "lblGSV");
            this.lblGSV.Name = "lblGSV";
            // 
            // cmbGSV
            // 
            resources.ApplyResources(this.cmbGSV, "cmbGSV");
            this.cmbGSV.Name = "cmbGSV";
            // 
            // lblRMC
            // 
            resources.ApplyResources(this.lblRMC, "lblRMC");
            this.lblRMC.Name = "lblRMC";
            // 
            // cmbRMC
            // 
            resources.ApplyResources(this.cmbRMC, "cmbRMC");
            this.cmbRMC.Name = "cmbRMC";
            // 
            // lblGSA
            // 
            resources.ApplyResources(this.lblGSA, "lblGSA");
            this.lblGSA.Name = "lblGSA";
            // 
            // cmbGSA
            // 
            resources.ApplyResources(this.cmbGSA, "cmbGSA");
            this.cmbGSA.Name = "cmbGSA";
            // 
            // lblGLL
            // 
            resources.ApplyResources(this.lblGLL, "lblGLL");
            this.lblGLL.Name = "lblGLL";
            // 
            // cmbGLL
            // 
            resources.ApplyResources(this.cmbGLL, "cmbGLL");
            this.cmbGLL.Name = "cmbGLL";
            // 
            // lblGGA
            // 
            resources.ApplyResources(this.lblGGA, "lblGGA");
            this.lblGGA.Name = "lblGGA";
            // 
            // cmbGGA
            // 
            resources.ApplyResources(this.cmbGGA, "cmbGGA");
            this.cmbGGA.Name = "cmbGGA";
            // 
            // tbpDataView
            // 
            this.tbpDataView.Controls.Add(this.tbxNmeaMsg);
            resources.ApplyResources(this.tbpDataView, "tbpDataView");
            this.tbpDataView.Name = "tbpDataView";
            // 
            // tbxNmeaMsg
            // 
            resources.ApplyResources(this.tbxNmeaMsg, "tbxNmeaMsg");
            this.tbxNmeaMsg.ForeColor = System.Drawing.Color.Blue;
            this.tbxNmeaMsg.Name = "tbxNmeaMsg";
            // 
            // tbpCrdSystemZC
            // 
            this.tbpCrdSystemZC.Controls.Add(this.cmbCSCS);
            this.tbpCrdSystemZC.Controls.Add(this.cmbTransformations);
            this.tbpCrdSystemZC.Controls.Add(this.tpxTransProp);
            this.tbpCrdSystemZC.Controls.Add(this.chbGeoid);
            this.tbpCrdSystemZC.Controls.Add(this.chbCscs);
            this.tbpCrdSystemZC.Controls.Add(this.tpxCscs);
            this.tbpCrdSystemZC.Controls.Add(this.lblTransformation);
            this.tbpCrdSystemZC.Controls.Add(this.tpxCoordSys);
            this.tbpCrdSystemZC.Controls.Add(this.lblCoorsSysName);
            this.tbpCrdSystemZC.Controls.Add(this.tbxCoordSysName);
            this.tbpCrdSystemZC.Controls.Add(this.tpxSelectGeoid);
            this.tbpCrdSystemZC.Controls.Add(this.tbxGeoid);
            resources.ApplyResources(this.tbpCrdSystemZC, "tbpCrdSystemZC");
            this.tbpCrdSystemZC.Name = "tbpCrdSystemZC";
            // 
            // cmbCSCS
            // 
            resources.ApplyResources(this.cmbCSCS, "cmbCSCS");
            this.cmbCSCS.Name = "cmbCSCS";
            // 
            // cmbTransformations
            // 
            resources.ApplyResources(this.cmbTransformations, "cmbTransformations");
            this.cmbTransformations.Name = "cmbTransformations";
            this.cmbTransformations.SelectedIndexChanged += new System.EventHandler(this.cmbTransformations_SelectedIndexChanged);
            // 
            // tpxTransProp
            // 
            resources.ApplyResources(this.tpxTransProp, "tpxTransProp");
            this.tpxTransProp.Name = "tpxTransProp";
            this.tpxTransProp.Click += new System.EventHandler(this.tpxTransProp_Click);
            // 
            // chbGeoid
            // 
            resources.ApplyResources(this.chbGeoid, "chbGeoid");
            this.chbGeoid.Name = "chbGeoid";
            this.chbGeoid.CheckStateChanged += new System.EventHandler(this.chbGeoid_CheckStateChanged);
            // 
            // chbCscs
            // 
            resources.ApplyResources(this.chbCscs, "chbCscs");
            this.chbCscs.Name = "chbCscs";
            this.chbCscs.CheckStateChanged += new System.EventHandler(this.chbCscs_CheckStateChanged);
            // 
            // tpxCscs
            // 
            resources.ApplyResources(this.tpxCscs, "tpxCscs");
            this.tpxCscs.Name = "tpxCscs";
            this.tpxCscs.Click += new System.EventHandler(this.tpxCscs_Click);
            // 
            // lblTransformation
            // 
            resources.ApplyResources(this.lblTransformation, "lblTransformation");
            this.lblTransformation.Name = "lblTransformation";
            // 
            // tpxCoordSys
            // 
            resources.ApplyResources(this.tpxCoordSys, "tpxCoordSys");
            this.tpxCoordSys.Name = "tpxCoordSys";
            this.tpxCoordSys.Click += new System.EventHandler(this.tpxCoordSys_Click);
            // 
            // lblCoorsSysName
            // 
            resources.ApplyResources(this.lblCoorsSysName, "lblCoorsSysName");
            this.lblCoorsSysName.Name = "lblCoorsSysName";
            // 
            // tbxCoordSysName
            // 
            resources.ApplyResources(this.tbxCoordSysName, "tbxCoordSysName");
            this.tbxCoordSysName.Name = "tbxCoordSysName";
            this.tbxCoordSysName.ReadOnly = true;
            // 
            // tpxSelectGeoid
            // 
            resources.ApplyResources(this.tpxSelectGeoid, "tpxSelectGeoid");
            this.tpxSelectGeoid.Name = "tpxSelectGeoid";
            this.tpxSelectGeoid.Click += new System.EventHandler(this.tpxSelectGeoid_Click);
            // 
            // tbxGeoid
            // 
            resources.ApplyResources(this.tbxGeoid, "tbxGeoid");
            this.tbxGeoid.Name = "tbxGeoid";
            this.tbxGeoid.ReadOnly = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // rbSolChangedSoundType
            // 
            resources.ApplyResources(this.rbSolChangedSoundType, "rbSolChangedSoundType");
            this.rbSolChangedSoundType.Name = "rbSolChangedSoundType";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // comboBox2
            // 
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.Name = "comboBox2";
            // 
            // comboBox3
            // 
            resources.ApplyResources(this.comboBox3, "comboBox3");
            this.comboBox3.Name = "comboBox3";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // comboBox4
            // 
            resources.ApplyResources(this.comboBox4, "comboBox4");
            this.comboBox4.Name = "comboBox4";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // comboBox5
            // 
            resources.ApplyResources(this.comboBox5, "comboBox5");
            this.comboBox5.Name = "comboBox5";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // comboBox6
            // 
            resources.ApplyResources(this.comboBox6, "comboBox6");
            this.comboBox6.Name = "comboBox6";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // comboBox7
            // 
            resources.ApplyResources(this.comboBox7, "comboBox7");
            this.comboBox7.Name = "comboBox7";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // comboBox8
            // 
            resources.ApplyResources(this.comboBox8, "comboBox8");
            this.comboBox8.Name = "comboBox8";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // comboBox9
            // 
            resources.ApplyResources(this.comboBox9, "comboBox9");
            this.comboBox9.Name = "comboBox9";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // comboBox10
            // 
            resources.ApplyResources(this.comboBox10, "comboBox10");
            this.comboBox10.Name = "comboBox10";
            // 
            // comboBox11
            // 
            resources.ApplyResources(this.comboBox11, "comboBox11");
            this.comboBox11.Name = "comboBox11";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // comboBox12
            // 
            resources.ApplyResources(this.comboBox12, "comboBox12");
            this.comboBox12.Name = "comboBox12";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // comboBox13
            // 
            resources.ApplyResources(this.comboBox13, "comboBox13");
            this.comboBox13.Name = "comboBox13";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // comboBox14
            // 
            resources.ApplyResources(this.comboBox14, "comboBox14");
            this.comboBox14.Name = "comboBox14";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // comboBox15
            // 
            resources.ApplyResources(this.comboBox15, "comboBox15");
            this.comboBox15.Name = "comboBox15";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // comboBox16
            // 
            resources.ApplyResources(this.comboBox16, "comboBox16");
            this.comboBox16.Name = "comboBox16";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // comboBox17
            // 
            resources.ApplyResources(this.comboBox17, "comboBox17");
            this.comboBox17.Name = "comboBox17";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // comboBox18
            // 
            resources.ApplyResources(this.comboBox18, "comboBox18");
            this.comboBox18.Name = "comboBox18";
            // 
            // comboBox19
            // 
            resources.ApplyResources(this.comboBox19, "comboBox19");
            this.comboBox19.Name = "comboBox19";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // comboBox20
            // 
            resources.ApplyResources(this.comboBox20, "comboBox20");
            this.comboBox20.Name = "comboBox20";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // comboBox21
            // 
            resources.ApplyResources(this.comboBox21, "comboBox21");
            this.comboBox21.Name = "comboBox21";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // comboBox22
            // 
            resources.ApplyResources(this.comboBox22, "comboBox22");
            this.comboBox22.Name = "comboBox22";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // comboBox23
            // 
            resources.ApplyResources(this.comboBox23, "comboBox23");
            this.comboBox23.Name = "comboBox23";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // comboBox24
            // 
            resources.ApplyResources(this.comboBox24, "comboBox24");
            this.comboBox24.Name = "comboBox24";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            // 
            // GNSSSettingsDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlPage);
            this.Name = "GNSSSettingsDialog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.GNSSSettingsDialog_Closing);
            this.pnlPage.ResumeLayout(false);
            this.tbcSettings.ResumeLayout(false);
            this.tbpAntenna.ResumeLayout(false);
            this.tbpQuality.ResumeLayout(false);
            this.pnlWarnings.ResumeLayout(false);
            this.pnlDOPLimits.ResumeLayout(false);
            this.pnlPositionLimits.ResumeLayout(false);
            this.tbpRealtime.ResumeLayout(false);
            this.pnlToolbar.ResumeLayout(false);
            this.tbpCrdSystemZF.ResumeLayout(false);
            this.tbpRawData.ResumeLayout(false);
            this.pnlRawDataLog.ResumeLayout(false);
            this.tbpNmea.ResumeLayout(false);
            this.pnlMsgIntervals.ResumeLayout(false);
            this.tbpDataView.ResumeLayout(false);
            this.tbpCrdSystemZC.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private TabControl tbcSettings;
        private TabPage tbpAntenna;
        private TabPage tbpRealtime;
        private Panel pnlToolbar;
        private ListView lsvProfiles;
        private ColumnHeader chdProfiles;
        private Button btnOk;
        private Button btnCancel;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxSaveProfile;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxNewProfile;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxLoadProfile;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxDeleteProfile;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxProperties;
        private TabPage tbpNmea;
        private TabPage tbpDataView;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxNmeaMsg;
        private Panel pnlMsgIntervals;
        private Label lblGSV;
        private ComboBox cmbGSV;
        private Label lblRMC;
        private ComboBox cmbRMC;
        private Label lblGSA;
        private ComboBox cmbGSA;
        private Label lblGLL;
        private ComboBox cmbGLL;
        private Label lblGGA;
        private ComboBox cmbGGA;
        private Label lblMsgInterval;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxPortSettings;
        private ListView lsvOutputPorts;
        private ColumnHeader chdOutputPorts;
        private TabPage tbpRawData;
        private CheckBox chbRawDataLog;
        private ComboBox cmbGGQ;
        private Label lblGGQ;
        private Label lblRawDataLog;
        private Panel pnlRawDataLog;
        private TabPage tbpCrdSystemZF;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxBrowseGeoidFile;
        private CheckBox cbxGeoidFile;
        private Label label1;
        private ComboBox cmbGST;
        private ComboBox rbSolChangedSoundType;
        private Label label9;
        private ComboBox comboBox1;
        private Label label12;
        private ComboBox comboBox2;
        private ComboBox comboBox3;
        private Label label13;
        private Label label14;
        private ComboBox comboBox4;
        private Label label15;
        private ComboBox comboBox5;
        private Label label16;
        private ComboBox comboBox6;
        private Label label17;
        private ComboBox comboBox7;
        private Label label18;
        private ComboBox comboBox8;
        private Label label19;
        private ComboBox comboBox9;
        private Label label20;
        private ComboBox comboBox10;
        private ComboBox comboBox11;
        private Label label21;
        private Label label22;
        private ComboBox comboBox12;
        private Label label23;
        private ComboBox comboBox13;
        private Label label24;
        private ComboBox comboBox14;
        private Label label25;
        private ComboBox comboBox15;
        private Label label26;
        private ComboBox comboBox16;
        private Label label27;
        private ComboBox comboBox17;
        private Label label28;
        private ComboBox comboBox18;
        private ComboBox comboBox19;
        private Label label29;
        private Label label30;
        private ComboBox comboBox20;
        private Label label31;
        private ComboBox comboBox21;
        private Label label32;
        private ComboBox comboBox22;
        private Label label33;
        private ComboBox comboBox23;
        private Label label34;
        private ComboBox comboBox24;
        private ALRINOR.Zeno.UIControls.SkyView skyViewCtrl;
        private ListView lsvGnssAntennas;
        private ColumnHeader chdGnssDevices;
        private Label label2;
        private ComboBox cmbVTG;
        private CheckBox checkBoxAutoConnect;
        private Label lblExternalAntenna;
        private ComboBox cmbExternalAntenna;
        private TabPage tbpQuality;
        private ComboBox cmbSolutionLimit;
        private Label lblSolutionLimit;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxHDOPLimit;
        private Label label4;
        private Label label3;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxPDOPLimit;
        private System.Windows.Forms.CheckBox checkBox1;
        private Panel pnlWarnings;
        private CheckBox cbxNoPos;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxNoPosBrowse;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxNoPosSound;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxDGPSSolLostBrowse;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxSolChangedBrowse;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxDGPSSolLostSound;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxSolChangedSound;
        private CheckBox cbxDGPSSolLost;
        private CheckBox cbxSolChanged;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxDGPSSolLost;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxSolChanged;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxNoPos;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxHeightAccuracy;
        private Label lblHeightAccuracy;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxPosAccuracy;
        private Label lblPosAccuracy;
        private Panel pnlDOPLimits;
        private Panel pnlPositionLimits;
        private Label lblPositionLimits;
        private Label lblDOPLimits;
        private Label lblWarnings;
        private Label lblHeightAccuracyUnit;
        private Label lblPosAccuracyUnit;
        private TabPage tbpCrdSystemZC;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxTransProp;
        private CheckBox chbGeoid;
        private CheckBox chbCscs;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxCscs;
        private Label lblTransformation;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxCoordSys;
        private Label lblCoorsSysName;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxCoordSysName;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxSelectGeoid;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxGeoid;
        private ComboBox cmbTransformations;
        private ComboBox cmbLLQ;
        private Label lblLLQ;
        private ComboBox cmbCSCS;
        private ComboBox cmbGeoidModels;
    }
}
