namespace TalraFen
{
    partial class frmProperties
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelBaseDataLocalFoler = new System.Windows.Forms.Label();
            this.textBoxBaseDataLocalFolder = new System.Windows.Forms.TextBox();
            this.buttonBaseDataLocalFolder = new System.Windows.Forms.Button();
            this.groupBoxRequiredAccuracy = new System.Windows.Forms.GroupBox();
            this.groupBoxVertical = new System.Windows.Forms.GroupBox();
            this.labelVerticalHStarUnits = new System.Windows.Forms.Label();
            this.textBoxVerticalHStar = new System.Windows.Forms.TextBox();
            this.labelVerticalHStar = new System.Windows.Forms.Label();
            this.labelVerticalSingleBaseUnits = new System.Windows.Forms.Label();
            this.textBoxVerticalSingleBase = new System.Windows.Forms.TextBox();
            this.labelVerticalSingleBase = new System.Windows.Forms.Label();
            this.groupBoxHorizontal = new System.Windows.Forms.GroupBox();
            this.labelHStarUnits = new System.Windows.Forms.Label();
            this.textBoxHStarAccuracy = new System.Windows.Forms.TextBox();
            this.labelHStarAccuracy = new System.Windows.Forms.Label();
            this.labelSingleBaseUnits = new System.Windows.Forms.Label();
            this.textBoxSingleBaseAccuracy = new System.Windows.Forms.TextBox();
            this.labelSingleBaseAccuracy = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxAutoBaseSelection = new System.Windows.Forms.GroupBox();
            this.textBoxSingleBaseRetries = new System.Windows.Forms.TextBox();
            this.labelNumSingleBaseStationRetries = new System.Windows.Forms.Label();
            this.checkBoxAcceptUnknownIntegrities = new System.Windows.Forms.CheckBox();
            this.labelKM = new System.Windows.Forms.Label();
            this.textBoxMinIntegrity = new System.Windows.Forms.TextBox();
            this.textBoxMaxDistance = new System.Windows.Forms.TextBox();
            this.labelMinIntegrity = new System.Windows.Forms.Label();
            this.labelMaxDistance = new System.Windows.Forms.Label();
            this.textBoxHStarGroup = new System.Windows.Forms.TextBox();
            this.labelHStarBaseStations = new System.Windows.Forms.Label();
            this.groupBoxAlitudeReference = new System.Windows.Forms.GroupBox();
            this.textBoxGeoidModel = new System.Windows.Forms.TextBox();
            this.labelOtherGeoid = new System.Windows.Forms.Label();
            this.radioButtonMSLOther = new System.Windows.Forms.RadioButton();
            this.radioButtonMSL = new System.Windows.Forms.RadioButton();
            this.radioButtonHAE = new System.Windows.Forms.RadioButton();
            this.buttonExportSetup = new System.Windows.Forms.Button();
            this.labelExportSetup = new System.Windows.Forms.Label();
            this.buttonBaseStationList = new System.Windows.Forms.Button();
            this.groupBoxHStarProcessing = new System.Windows.Forms.GroupBox();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.radioButtonMulti = new System.Windows.Forms.RadioButton();
            this.labelRefPosition = new System.Windows.Forms.Label();
            this.groupBoxRequiredAccuracy.SuspendLayout();
            this.groupBoxVertical.SuspendLayout();
            this.groupBoxHorizontal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBoxAutoBaseSelection.SuspendLayout();
            this.groupBoxAlitudeReference.SuspendLayout();
            this.groupBoxHStarProcessing.SuspendLayout();
            this.SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(634, 333);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(715, 333);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelBaseDataLocalFoler
            // 
            this.labelBaseDataLocalFoler.AutoSize = true;
            this.labelBaseDataLocalFoler.Location = new System.Drawing.Point(9, 14);
            this.labelBaseDataLocalFoler.Name = "labelBaseDataLocalFoler";
            this.labelBaseDataLocalFoler.Size = new System.Drawing.Size(121, 13);
            this.labelBaseDataLocalFoler.TabIndex = 2;
            this.labelBaseDataLocalFoler.Text = "Base Data Local Folder:";
            // 
            // textBoxBaseDataLocalFolder
            // 
            this.textBoxBaseDataLocalFolder.Location = new System.Drawing.Point(13, 30);
            this.textBoxBaseDataLocalFolder.Name = "textBoxBaseDataLocalFolder";
            this.textBoxBaseDataLocalFolder.Size = new System.Drawing.Size(336, 20);
            this.textBoxBaseDataLocalFolder.TabIndex = 3;
            this.textBoxBaseDataLocalFolder.TextChanged += new System.EventHandler(this.textBoxBaseDataLocalFolder_TextChanged);
            // 
            // buttonBaseDataLocalFolder
            // 
            this.buttonBaseDataLocalFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBaseDataLocalFolder.Location = new System.Drawing.Point(355, 29);
            this.buttonBaseDataLocalFolder.Name = "buttonBaseDataLocalFolder";
            this.buttonBaseDataLocalFolder.Size = new System.Drawing.Size(29, 21);
            this.buttonBaseDataLocalFolder.TabIndex = 4;
            this.buttonBaseDataLocalFolder.Text = "...";
            this.buttonBaseDataLocalFolder.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonBaseDataLocalFolder.UseVisualStyleBackColor = true;
            this.buttonBaseDataLocalFolder.Click += new System.EventHandler(this.buttonBaseDataLocalFolder_Click);
            // 
            // groupBoxRequiredAccuracy
            // 
            this.groupBoxRequiredAccuracy.Controls.Add(this.groupBoxVertical);
            this.groupBoxRequiredAccuracy.Controls.Add(this.groupBoxHorizontal);
            this.groupBoxRequiredAccuracy.Location = new System.Drawing.Point(12, 228);
            this.groupBoxRequiredAccuracy.Name = "groupBoxRequiredAccuracy";
            this.groupBoxRequiredAccuracy.Size = new System.Drawing.Size(372, 128);
            this.groupBoxRequiredAccuracy.TabIndex = 7;
            this.groupBoxRequiredAccuracy.TabStop = false;
            this.groupBoxRequiredAccuracy.Text = "Required Post-Processed Estimated Accuracy";
            // 
            // groupBoxVertical
            // 
            this.groupBoxVertical.Controls.Add(this.labelVerticalHStarUnits);
            this.groupBoxVertical.Controls.Add(this.textBoxVerticalHStar);
            this.groupBoxVertical.Controls.Add(this.labelVerticalHStar);
            this.groupBoxVertical.Controls.Add(this.labelVerticalSingleBaseUnits);
            this.groupBoxVertical.Controls.Add(this.textBoxVerticalSingleBase);
            this.groupBoxVertical.Controls.Add(this.labelVerticalSingleBase);
            this.groupBoxVertical.Location = new System.Drawing.Point(193, 19);
            this.groupBoxVertical.Name = "groupBoxVertical";
            this.groupBoxVertical.Size = new System.Drawing.Size(173, 95);
            this.groupBoxVertical.TabIndex = 7;
            this.groupBoxVertical.TabStop = false;
            this.groupBoxVertical.Text = "Vertical";
            // 
            // labelVerticalHStarUnits
            // 
            this.labelVerticalHStarUnits.AutoSize = true;
            this.labelVerticalHStarUnits.Location = new System.Drawing.Point(63, 72);
            this.labelVerticalHStarUnits.Name = "labelVerticalHStarUnits";
            this.labelVerticalHStarUnits.Size = new System.Drawing.Size(18, 13);
            this.labelVerticalHStarUnits.TabIndex = 10;
            this.labelVerticalHStarUnits.Text = "m.";
            // 
            // textBoxVerticalHStar
            // 
            this.textBoxVerticalHStar.Location = new System.Drawing.Point(9, 69);
            this.textBoxVerticalHStar.Name = "textBoxVerticalHStar";
            this.textBoxVerticalHStar.Size = new System.Drawing.Size(52, 20);
            this.textBoxVerticalHStar.TabIndex = 9;
            this.textBoxVerticalHStar.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxVerticalHStar.TextChanged += new System.EventHandler(this.textBoxVerticalHStar_TextChanged);
            // 
            // labelVerticalHStar
            // 
            this.labelVerticalHStar.AutoSize = true;
            this.labelVerticalHStar.Location = new System.Drawing.Point(8, 53);
            this.labelVerticalHStar.Name = "labelVerticalHStar";
            this.labelVerticalHStar.Size = new System.Drawing.Size(40, 13);
            this.labelVerticalHStar.TabIndex = 8;
            this.labelVerticalHStar.Text = "H-Star:";
            // 
            // labelVerticalSingleBaseUnits
            // 
            this.labelVerticalSingleBaseUnits.AutoSize = true;
            this.labelVerticalSingleBaseUnits.Location = new System.Drawing.Point(64, 35);
            this.labelVerticalSingleBaseUnits.Name = "labelVerticalSingleBaseUnits";
            this.labelVerticalSingleBaseUnits.Size = new System.Drawing.Size(18, 13);
            this.labelVerticalSingleBaseUnits.TabIndex = 7;
            this.labelVerticalSingleBaseUnits.Text = "m.";
            // 
            // textBoxVerticalSingleBase
            // 
            this.textBoxVerticalSingleBase.Location = new System.Drawing.Point(9, 31);
            this.textBoxVerticalSingleBase.Name = "textBoxVerticalSingleBase";
            this.textBoxVerticalSingleBase.Size = new System.Drawing.Size(52, 20);
            this.textBoxVerticalSingleBase.TabIndex = 6;
            this.textBoxVerticalSingleBase.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxVerticalSingleBase.TextChanged += new System.EventHandler(this.textBoxVerticalSingleBase_TextChanged);
            // 
            // labelVerticalSingleBase
            // 
            this.labelVerticalSingleBase.AutoSize = true;
            this.labelVerticalSingleBase.Location = new System.Drawing.Point(6, 15);
            this.labelVerticalSingleBase.Name = "labelVerticalSingleBase";
            this.labelVerticalSingleBase.Size = new System.Drawing.Size(66, 13);
            this.labelVerticalSingleBase.TabIndex = 5;
            this.labelVerticalSingleBase.Text = "Single Base:";
            // 
            // groupBoxHorizontal
            // 
            this.groupBoxHorizontal.Controls.Add(this.labelHStarUnits);
            this.groupBoxHorizontal.Controls.Add(this.textBoxHStarAccuracy);
            this.groupBoxHorizontal.Controls.Add(this.labelHStarAccuracy);
            this.groupBoxHorizontal.Controls.Add(this.labelSingleBaseUnits);
            this.groupBoxHorizontal.Controls.Add(this.textBoxSingleBaseAccuracy);
            this.groupBoxHorizontal.Controls.Add(this.labelSingleBaseAccuracy);
            this.groupBoxHorizontal.Location = new System.Drawing.Point(8, 19);
            this.groupBoxHorizontal.Name = "groupBoxHorizontal";
            this.groupBoxHorizontal.Size = new System.Drawing.Size(173, 96);
            this.groupBoxHorizontal.TabIndex = 6;
            this.groupBoxHorizontal.TabStop = false;
            this.groupBoxHorizontal.Text = "Horizontal";
            // 
            // labelHStarUnits
            // 
            this.labelHStarUnits.AutoSize = true;
            this.labelHStarUnits.Location = new System.Drawing.Point(64, 73);
            this.labelHStarUnits.Name = "labelHStarUnits";
            this.labelHStarUnits.Size = new System.Drawing.Size(18, 13);
            this.labelHStarUnits.TabIndex = 10;
            this.labelHStarUnits.Text = "m.";
            // 
            // textBoxHStarAccuracy
            // 
            this.textBoxHStarAccuracy.Location = new System.Drawing.Point(9, 70);
            this.textBoxHStarAccuracy.Name = "textBoxHStarAccuracy";
            this.textBoxHStarAccuracy.Size = new System.Drawing.Size(52, 20);
            this.textBoxHStarAccuracy.TabIndex = 9;
            this.textBoxHStarAccuracy.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelHStarAccuracy
            // 
            this.labelHStarAccuracy.AutoSize = true;
            this.labelHStarAccuracy.Location = new System.Drawing.Point(6, 55);
            this.labelHStarAccuracy.Name = "labelHStarAccuracy";
            this.labelHStarAccuracy.Size = new System.Drawing.Size(40, 13);
            this.labelHStarAccuracy.TabIndex = 8;
            this.labelHStarAccuracy.Text = "H-Star:";
            // 
            // labelSingleBaseUnits
            // 
            this.labelSingleBaseUnits.AutoSize = true;
            this.labelSingleBaseUnits.Location = new System.Drawing.Point(64, 35);
            this.labelSingleBaseUnits.Name = "labelSingleBaseUnits";
            this.labelSingleBaseUnits.Size = new System.Drawing.Size(18, 13);
            this.labelSingleBaseUnits.TabIndex = 7;
            this.labelSingleBaseUnits.Text = "m.";
            // 
            // textBoxSingleBaseAccuracy
            // 
            this.textBoxSingleBaseAccuracy.Location = new System.Drawing.Point(9, 32);
            this.textBoxSingleBaseAccuracy.Name = "textBoxSingleBaseAccuracy";
            this.textBoxSingleBaseAccuracy.Size = new System.Drawing.Size(52, 20);
            this.textBoxSingleBaseAccuracy.TabIndex = 6;
            this.textBoxSingleBaseAccuracy.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelSingleBaseAccuracy
            // 
            this.labelSingleBaseAccuracy.AutoSize = true;
            this.labelSingleBaseAccuracy.Location = new System.Drawing.Point(6, 16);
            this.labelSingleBaseAccuracy.Name = "labelSingleBaseAccuracy";
            this.labelSingleBaseAccuracy.Size = new System.Drawing.Size(66, 13);
            this.labelSingleBaseAccuracy.TabIndex = 5;
            this.labelSingleBaseAccuracy.Text = "Single Base:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // groupBoxAutoBaseSelection
            // 
            this.groupBoxAutoBaseSelection.Controls.Add(this.textBoxSingleBaseRetries);
            this.groupBoxAutoBaseSelection.Controls.Add(this.labelNumSingleBaseStationRetries);
            this.groupBoxAutoBaseSelection.Controls.Add(this.checkBoxAcceptUnknownIntegrities);
            this.groupBoxAutoBaseSelection.Controls.Add(this.labelKM);
            this.groupBoxAutoBaseSelection.Controls.Add(this.textBoxMinIntegrity);
            this.groupBoxAutoBaseSelection.Controls.Add(this.textBoxMaxDistance);
            this.groupBoxAutoBaseSelection.Controls.Add(this.labelMinIntegrity);
            this.groupBoxAutoBaseSelection.Controls.Add(this.labelMaxDistance);
            this.groupBoxAutoBaseSelection.Controls.Add(this.textBoxHStarGroup);
            this.groupBoxAutoBaseSelection.Controls.Add(this.labelHStarBaseStations);
            this.groupBoxAutoBaseSelection.Location = new System.Drawing.Point(413, 65);
            this.groupBoxAutoBaseSelection.Name = "groupBoxAutoBaseSelection";
            this.groupBoxAutoBaseSelection.Size = new System.Drawing.Size(377, 135);
            this.groupBoxAutoBaseSelection.TabIndex = 10;
            this.groupBoxAutoBaseSelection.TabStop = false;
            this.groupBoxAutoBaseSelection.Text = "Automatic Base Station Selection";
            // 
            // textBoxSingleBaseRetries
            // 
            this.textBoxSingleBaseRetries.Location = new System.Drawing.Point(305, 41);
            this.textBoxSingleBaseRetries.Name = "textBoxSingleBaseRetries";
            this.textBoxSingleBaseRetries.Size = new System.Drawing.Size(40, 20);
            this.textBoxSingleBaseRetries.TabIndex = 19;
            this.textBoxSingleBaseRetries.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelNumSingleBaseStationRetries
            // 
            this.labelNumSingleBaseStationRetries.AutoSize = true;
            this.labelNumSingleBaseStationRetries.Location = new System.Drawing.Point(14, 44);
            this.labelNumSingleBaseStationRetries.Name = "labelNumSingleBaseStationRetries";
            this.labelNumSingleBaseStationRetries.Size = new System.Drawing.Size(190, 13);
            this.labelNumSingleBaseStationRetries.TabIndex = 18;
            this.labelNumSingleBaseStationRetries.Text = "Number of Single Base Station Retries:";
            // 
            // checkBoxAcceptUnknownIntegrities
            // 
            this.checkBoxAcceptUnknownIntegrities.AutoSize = true;
            this.checkBoxAcceptUnknownIntegrities.Location = new System.Drawing.Point(17, 111);
            this.checkBoxAcceptUnknownIntegrities.Name = "checkBoxAcceptUnknownIntegrities";
            this.checkBoxAcceptUnknownIntegrities.Size = new System.Drawing.Size(247, 17);
            this.checkBoxAcceptUnknownIntegrities.TabIndex = 17;
            this.checkBoxAcceptUnknownIntegrities.Text = "Accept Base Stations with Unknown Integrities";
            this.checkBoxAcceptUnknownIntegrities.UseVisualStyleBackColor = true;
            // 
            // labelKM
            // 
            this.labelKM.AutoSize = true;
            this.labelKM.Location = new System.Drawing.Point(345, 67);
            this.labelKM.Name = "labelKM";
            this.labelKM.Size = new System.Drawing.Size(23, 13);
            this.labelKM.TabIndex = 16;
            this.labelKM.Text = "KM";
            // 
            // textBoxMinIntegrity
            // 
            this.textBoxMinIntegrity.Location = new System.Drawing.Point(305, 87);
            this.textBoxMinIntegrity.Name = "textBoxMinIntegrity";
            this.textBoxMinIntegrity.Size = new System.Drawing.Size(40, 20);
            this.textBoxMinIntegrity.TabIndex = 15;
            this.textBoxMinIntegrity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxMaxDistance
            // 
            this.textBoxMaxDistance.Location = new System.Drawing.Point(305, 64);
            this.textBoxMaxDistance.Name = "textBoxMaxDistance";
            this.textBoxMaxDistance.Size = new System.Drawing.Size(40, 20);
            this.textBoxMaxDistance.TabIndex = 14;
            this.textBoxMaxDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelMinIntegrity
            // 
            this.labelMinIntegrity.AutoSize = true;
            this.labelMinIntegrity.Location = new System.Drawing.Point(14, 90);
            this.labelMinIntegrity.Name = "labelMinIntegrity";
            this.labelMinIntegrity.Size = new System.Drawing.Size(120, 13);
            this.labelMinIntegrity.TabIndex = 13;
            this.labelMinIntegrity.Text = "Minimum Integrity Index:";
            // 
            // labelMaxDistance
            // 
            this.labelMaxDistance.AutoSize = true;
            this.labelMaxDistance.Location = new System.Drawing.Point(14, 67);
            this.labelMaxDistance.Name = "labelMaxDistance";
            this.labelMaxDistance.Size = new System.Drawing.Size(99, 13);
            this.labelMaxDistance.TabIndex = 12;
            this.labelMaxDistance.Text = "Maximum Distance:";
            // 
            // textBoxHStarGroup
            // 
            this.textBoxHStarGroup.Location = new System.Drawing.Point(305, 19);
            this.textBoxHStarGroup.Name = "textBoxHStarGroup";
            this.textBoxHStarGroup.Size = new System.Drawing.Size(40, 20);
            this.textBoxHStarGroup.TabIndex = 11;
            this.textBoxHStarGroup.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelHStarBaseStations
            // 
            this.labelHStarBaseStations.AutoSize = true;
            this.labelHStarBaseStations.Location = new System.Drawing.Point(14, 22);
            this.labelHStarBaseStations.Name = "labelHStarBaseStations";
            this.labelHStarBaseStations.Size = new System.Drawing.Size(203, 13);
            this.labelHStarBaseStations.TabIndex = 10;
            this.labelHStarBaseStations.Text = "Number of Base Stations in H-Star Group:";
            // 
            // groupBoxAlitudeReference
            // 
            this.groupBoxAlitudeReference.Controls.Add(this.textBoxGeoidModel);
            this.groupBoxAlitudeReference.Controls.Add(this.labelOtherGeoid);
            this.groupBoxAlitudeReference.Controls.Add(this.radioButtonMSLOther);
            this.groupBoxAlitudeReference.Controls.Add(this.radioButtonMSL);
            this.groupBoxAlitudeReference.Controls.Add(this.radioButtonHAE);
            this.groupBoxAlitudeReference.Location = new System.Drawing.Point(13, 92);
            this.groupBoxAlitudeReference.Name = "groupBoxAlitudeReference";
            this.groupBoxAlitudeReference.Size = new System.Drawing.Size(371, 130);
            this.groupBoxAlitudeReference.TabIndex = 11;
            this.groupBoxAlitudeReference.TabStop = false;
            this.groupBoxAlitudeReference.Text = "Altitude Reference";
            // 
            // textBoxGeoidModel
            // 
            this.textBoxGeoidModel.Location = new System.Drawing.Point(10, 97);
            this.textBoxGeoidModel.Name = "textBoxGeoidModel";
            this.textBoxGeoidModel.Size = new System.Drawing.Size(355, 20);
            this.textBoxGeoidModel.TabIndex = 4;
            this.textBoxGeoidModel.TextChanged += new System.EventHandler(this.textBoxGeoidModel_TextChanged);
            // 
            // labelOtherGeoid
            // 
            this.labelOtherGeoid.AutoSize = true;
            this.labelOtherGeoid.Location = new System.Drawing.Point(7, 81);
            this.labelOtherGeoid.Name = "labelOtherGeoid";
            this.labelOtherGeoid.Size = new System.Drawing.Size(99, 13);
            this.labelOtherGeoid.TabIndex = 3;
            this.labelOtherGeoid.Text = "Other Geoid Model:";
            // 
            // radioButtonMSLOther
            // 
            this.radioButtonMSLOther.AutoSize = true;
            this.radioButtonMSLOther.Location = new System.Drawing.Point(8, 60);
            this.radioButtonMSLOther.Name = "radioButtonMSLOther";
            this.radioButtonMSLOther.Size = new System.Drawing.Size(235, 17);
            this.radioButtonMSLOther.TabIndex = 2;
            this.radioButtonMSLOther.TabStop = true;
            this.radioButtonMSLOther.Text = "Mean Sea Level (MSL] -- Other Geoid Model";
            this.radioButtonMSLOther.UseVisualStyleBackColor = true;
            this.radioButtonMSLOther.CheckedChanged += new System.EventHandler(this.radioButtonMSLOther_CheckedChanged);
            // 
            // radioButtonMSL
            // 
            this.radioButtonMSL.AutoSize = true;
            this.radioButtonMSL.Location = new System.Drawing.Point(8, 40);
            this.radioButtonMSL.Name = "radioButtonMSL";
            this.radioButtonMSL.Size = new System.Drawing.Size(221, 17);
            this.radioButtonMSL.TabIndex = 1;
            this.radioButtonMSL.TabStop = true;
            this.radioButtonMSL.Text = "Mean Sea Level (MSL] -- EGM96 (Global)";
            this.radioButtonMSL.UseVisualStyleBackColor = true;
            this.radioButtonMSL.CheckedChanged += new System.EventHandler(this.radioButtonMSL_CheckedChanged);
            // 
            // radioButtonHAE
            // 
            this.radioButtonHAE.AutoSize = true;
            this.radioButtonHAE.Location = new System.Drawing.Point(8, 20);
            this.radioButtonHAE.Name = "radioButtonHAE";
            this.radioButtonHAE.Size = new System.Drawing.Size(215, 17);
            this.radioButtonHAE.TabIndex = 0;
            this.radioButtonHAE.TabStop = true;
            this.radioButtonHAE.Text = "Height Above Ellipsoid (HAE) -- WGS 84";
            this.radioButtonHAE.UseVisualStyleBackColor = true;
            this.radioButtonHAE.CheckedChanged += new System.EventHandler(this.radioButtonHAE_CheckedChanged);
            // 
            // buttonExportSetup
            // 
            this.buttonExportSetup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExportSetup.Location = new System.Drawing.Point(745, 260);
            this.buttonExportSetup.Name = "buttonExportSetup";
            this.buttonExportSetup.Size = new System.Drawing.Size(29, 21);
            this.buttonExportSetup.TabIndex = 8;
            this.buttonExportSetup.Text = "...";
            this.buttonExportSetup.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonExportSetup.UseVisualStyleBackColor = true;
            this.buttonExportSetup.Click += new System.EventHandler(this.buttonExportSetup_Click);
            // 
            // labelExportSetup
            // 
            this.labelExportSetup.Location = new System.Drawing.Point(410, 264);
            this.labelExportSetup.Name = "labelExportSetup";
            this.labelExportSetup.Size = new System.Drawing.Size(329, 21);
            this.labelExportSetup.TabIndex = 7;
            this.labelExportSetup.Text = "Export Setup:";
            // 
            // buttonBaseStationList
            // 
            this.buttonBaseStationList.Location = new System.Drawing.Point(413, 30);
            this.buttonBaseStationList.Name = "buttonBaseStationList";
            this.buttonBaseStationList.Size = new System.Drawing.Size(377, 23);
            this.buttonBaseStationList.TabIndex = 12;
            this.buttonBaseStationList.Text = "Base Station Inclusion/Exclusion List ...";
            this.buttonBaseStationList.UseVisualStyleBackColor = true;
            this.buttonBaseStationList.Click += new System.EventHandler(this.buttonBaseStationList_Click);
            // 
            // groupBoxHStarProcessing
            // 
            this.groupBoxHStarProcessing.Controls.Add(this.radioButtonSingle);
            this.groupBoxHStarProcessing.Controls.Add(this.radioButtonMulti);
            this.groupBoxHStarProcessing.Location = new System.Drawing.Point(413, 206);
            this.groupBoxHStarProcessing.Name = "groupBoxHStarProcessing";
            this.groupBoxHStarProcessing.Size = new System.Drawing.Size(378, 50);
            this.groupBoxHStarProcessing.TabIndex = 13;
            this.groupBoxHStarProcessing.TabStop = false;
            this.groupBoxHStarProcessing.Text = "H-Star Processing";
            // 
            // radioButtonSingle
            // 
            this.radioButtonSingle.AutoSize = true;
            this.radioButtonSingle.Location = new System.Drawing.Point(17, 19);
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.radioButtonSingle.Size = new System.Drawing.Size(150, 17);
            this.radioButtonSingle.TabIndex = 1;
            this.radioButtonSingle.TabStop = true;
            this.radioButtonSingle.Text = "Use a single base provider";
            this.radioButtonSingle.UseVisualStyleBackColor = true;
            // 
            // radioButtonMulti
            // 
            this.radioButtonMulti.AutoSize = true;
            this.radioButtonMulti.Location = new System.Drawing.Point(203, 19);
            this.radioButtonMulti.Name = "radioButtonMulti";
            this.radioButtonMulti.Size = new System.Drawing.Size(154, 17);
            this.radioButtonMulti.TabIndex = 0;
            this.radioButtonMulti.TabStop = true;
            this.radioButtonMulti.Text = "Use multiple base providers";
            this.radioButtonMulti.UseVisualStyleBackColor = true;
            // 
            // labelRefPosition
            // 
            this.labelRefPosition.Location = new System.Drawing.Point(10, 56);
            this.labelRefPosition.Name = "labelRefPosition";
            this.labelRefPosition.Size = new System.Drawing.Size(397, 30);
            this.labelRefPosition.TabIndex = 15;
            this.labelRefPosition.Text = "Base Data Reference Position: \r\n    From Base Provider ITRF2000 epoch1997 (WGS84) derived from IGS08";
            // 
            // frmProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(803, 370);
            this.Controls.Add(this.labelRefPosition);
            this.Controls.Add(this.buttonExportSetup);
            this.Controls.Add(this.labelExportSetup);
            this.Controls.Add(this.groupBoxHStarProcessing);
            this.Controls.Add(this.buttonBaseStationList);
            this.Controls.Add(this.groupBoxAlitudeReference);
            this.Controls.Add(this.groupBoxAutoBaseSelection);
            this.Controls.Add(this.groupBoxRequiredAccuracy);
            this.Controls.Add(this.buttonBaseDataLocalFolder);
            this.Controls.Add(this.textBoxBaseDataLocalFolder);
            this.Controls.Add(this.labelBaseDataLocalFoler);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Post-Processing Properties";
            this.Load += new System.EventHandler(this.frmProperties_Load);
            this.groupBoxRequiredAccuracy.ResumeLayout(false);
            this.groupBoxVertical.ResumeLayout(false);
            this.groupBoxVertical.PerformLayout();
            this.groupBoxHorizontal.ResumeLayout(false);
            this.groupBoxHorizontal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBoxAutoBaseSelection.ResumeLayout(false);
            this.groupBoxAutoBaseSelection.PerformLayout();
            this.groupBoxAlitudeReference.ResumeLayout(false);
            this.groupBoxAlitudeReference.PerformLayout();
            this.groupBoxHStarProcessing.ResumeLayout(false);
            this.groupBoxHStarProcessing.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelBaseDataLocalFoler;
        private System.Windows.Forms.TextBox textBoxBaseDataLocalFolder;
        private System.Windows.Forms.Button buttonBaseDataLocalFolder;
        private System.Windows.Forms.GroupBox groupBoxRequiredAccuracy;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox groupBoxVertical;
        private System.Windows.Forms.Label labelVerticalHStarUnits;
        private System.Windows.Forms.TextBox textBoxVerticalHStar;
        private System.Windows.Forms.Label labelVerticalHStar;
        private System.Windows.Forms.Label labelVerticalSingleBaseUnits;
        private System.Windows.Forms.TextBox textBoxVerticalSingleBase;
        private System.Windows.Forms.Label labelVerticalSingleBase;
        private System.Windows.Forms.GroupBox groupBoxHorizontal;
        private System.Windows.Forms.Label labelHStarUnits;
        private System.Windows.Forms.TextBox textBoxHStarAccuracy;
        private System.Windows.Forms.Label labelHStarAccuracy;
        private System.Windows.Forms.Label labelSingleBaseUnits;
        private System.Windows.Forms.TextBox textBoxSingleBaseAccuracy;
        private System.Windows.Forms.Label labelSingleBaseAccuracy;
        private System.Windows.Forms.GroupBox groupBoxAutoBaseSelection;
        private System.Windows.Forms.TextBox textBoxHStarGroup;
        private System.Windows.Forms.Label labelHStarBaseStations;
        private System.Windows.Forms.Label labelMinIntegrity;
        private System.Windows.Forms.Label labelMaxDistance;
        private System.Windows.Forms.Label labelKM;
        private System.Windows.Forms.TextBox textBoxMinIntegrity;
        private System.Windows.Forms.TextBox textBoxMaxDistance;
        private System.Windows.Forms.CheckBox checkBoxAcceptUnknownIntegrities;
        private System.Windows.Forms.GroupBox groupBoxAlitudeReference;
        private System.Windows.Forms.RadioButton radioButtonMSL;
        private System.Windows.Forms.RadioButton radioButtonHAE;
        private System.Windows.Forms.Button buttonExportSetup;
        private System.Windows.Forms.Label labelExportSetup;
        private System.Windows.Forms.TextBox textBoxGeoidModel;
        private System.Windows.Forms.Label labelOtherGeoid;
        private System.Windows.Forms.RadioButton radioButtonMSLOther;
        private System.Windows.Forms.Button buttonBaseStationList;
        private System.Windows.Forms.TextBox textBoxSingleBaseRetries;
        private System.Windows.Forms.Label labelNumSingleBaseStationRetries;
        private System.Windows.Forms.GroupBox groupBoxHStarProcessing;
        private System.Windows.Forms.RadioButton radioButtonSingle;
        private System.Windows.Forms.RadioButton radioButtonMulti;
        private System.Windows.Forms.Label labelRefPosition;
    }
}
