/*
 * Shows a read-only summary of a GNSS device's antenna: its name, serial number, firmware version,
 * channel configuration, cut-off angle and L1 or L1/L2 type. All values are read once in the
 * constructor, under a wait cursor. Which optional interfaces the device implements decides which
 * labels get filled. An internal rover antenna hides the channel, cut-off and reset controls. The
 * device reference is kept so the reset button can ask for confirmation and then call Reset on it
 * before the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ALRINOR.Zeno;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Devices;

namespace ALRINOR.Zeno.GNSS
{
    class AntennaInfoDialog : FormEx
    {
        /// <summary>
        /// Held only so btnReset_Click can reset the same device that filled the labels.
        /// </summary>
        private IGNSSDevice m_gnssDevice;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblValCutOffAngle;
        private System.Windows.Forms.Label lblCutOffAngle;
        private System.Windows.Forms.Label lblValChannelConfig;
        private System.Windows.Forms.Label lblChannelConfig;
        private System.Windows.Forms.Label lblValAntennaType;
        private System.Windows.Forms.Label lblAntennaType;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblValSerialNumber;
        private System.Windows.Forms.Label lblFirmwareVersion;
        private System.Windows.Forms.Label lblValFirmwareVersion;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblValAntennaName;
        private System.Windows.Forms.Label lblAntennaName;
        private System.Windows.Forms.Button btnReset;

        public AntennaInfoDialog(ALRINOR.Zeno.GNSS.Devices.IGNSSDevice dev)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            m_gnssDevice = dev;
            Cursor cur = System.Windows.Forms.Cursor.Current;
            try
            {
                
                System.Windows.Forms.Cursor.Current =  System.Windows.Forms.Cursors.WaitCursor;
                lblValAntennaName.Text = dev.Name;
                // Serial number and firmware come only from devices that also implement
                // ISurveyDeviceInfo; otherwise those labels keep their designer text.
                ISurveyDeviceInfo   surveyDevInfo = dev as ISurveyDeviceInfo;
                if (surveyDevInfo != null)
                {
                    lblValSerialNumber.Text     = surveyDevInfo.SerialNumber;
                    lblValFirmwareVersion.Text  = surveyDevInfo.FirmwareVersion;

                }
                
                IGNSSAntenna    roverAntenna    = dev.RoverAntenna;
                // A null RoverAntenna throws here, which jumps to the outer catch and leaves every
                // later label unfilled.
                if (roverAntenna.Code == GNSSAntennaCode.INTERNAL)
                {
                    // Internal antennae hide the unused controls
                    btnReset.Hide();
                    lblChannelConfig.Hide();
                    lblCutOffAngle.Hide();
                    lblValChannelConfig.Hide();
                    lblValCutOffAngle.Hide();
                }
                else
                {
                    // Lets check if channel config and cut off angle is supported
                    IGNSSDeviceConfiguration devConfig = dev as IGNSSDeviceConfiguration;
                    if (devConfig != null)
                    {
                        GNSSChannelConfig chanConfig    = devConfig.ChannelConfiguration;
                        // When the device cannot report a channel configuration, the label shows
                        // its supported satellite systems instead.
                        if (chanConfig != GNSSChannelConfig.NotSupported)
                        {
                            lblValChannelConfig.Text    = AppUtilities.GetChannelConfigDisplayText(devConfig.ChannelConfiguration);
                        }
                        else
                        {
                            lblValChannelConfig.Text = AppUtilities.GetAntennaTypeDisplayText(dev.SupportedSatelliteSystems);
                        }

                        // The label is cleared first so that a NaN angle shows as blank rather
                        // than as designer text; for example, 10 becomes "10°".
                        lblValCutOffAngle.Text      = "";
                        if (!Double.IsNaN(devConfig.CutOffAngle))
                        {
                            lblValCutOffAngle.Text      = devConfig.CutOffAngle.ToString() + "°";
                        }
                    }
                }

                GNSSAntennaType antType = roverAntenna.Type;
                // For this sensor type, the model string from the NovAtel version query overrides
                // the rover antenna type. If the second character is '1', or the string is empty,
                // the type is Single (L1); any other second character gives Single|Dual (L1/L2).
                // Any exception, such as a failed cast or a one-character string, is swallowed and
                // keeps roverAntenna.Type.
                if (dev.SensorType == GNSSSensorType.SPIDER_GAZE)
                {
                    try
                    {
                        string modelNumber = ((GNSSNovatelDevice)dev).GetVersion().strModel;
                        antType = (modelNumber.Length < 1 || modelNumber[1] == '1') ?
                            GNSSAntennaType.Single : GNSSAntennaType.Single | GNSSAntennaType.Dual;
                    }
                    catch { }
                }

                // Dual is only checked inside Single, so a type with Dual alone leaves the label's
                // designer text.
                if ((antType & GNSSAntennaType.Single) == GNSSAntennaType.Single)
                {
                    lblValAntennaType.Text = "L1";
                    if ((antType & GNSSAntennaType.Dual) == GNSSAntennaType.Dual)
                    {
                        lblValAntennaType.Text = "L1/L2";
                    }
                }
            }
            catch (System.Exception /*exp*/)
            {
                // Any failure stops filling the remaining labels but still shows the dialog; the
                // finally block restores the caller's cursor.
                return;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = cur;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {            
            Cursor cur = System.Windows.Forms.Cursor.Current;
            try
            {
                // The second button (No) is the default, so pressing Enter does not reset the
                // device. The dialog closes only after Reset returns. If Reset throws, the
                // exception is swallowed and the dialog stays open.
                if (System.Windows.Forms.MessageBox.Show(Resource.MsgResetDeviceToFactoryDefault, Resource.CapGNSSSettings,
                                          MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                          MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    m_gnssDevice.Reset();

                    this.Close();
                }
            }
            catch
            {
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = cur;
            }

        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntennaInfoDialog));
            this.lblValCutOffAngle = new System.Windows.Forms.Label();
            this.lblCutOffAngle = new System.Windows.Forms.Label();
            this.lblValChannelConfig = new System.Windows.Forms.Label();
            this.lblChannelConfig = new System.Windows.Forms.Label();
            this.lblValAntennaType = new System.Windows.Forms.Label();
            this.lblAntennaType = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblValSerialNumber = new System.Windows.Forms.Label();
            this.lblFirmwareVersion = new System.Windows.Forms.Label();
            this.lblValFirmwareVersion = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblValAntennaName = new System.Windows.Forms.Label();
            this.lblAntennaName = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblValCutOffAngle
            // 
            resources.ApplyResources(this.lblValCutOffAngle, "lblValCutOffAngle");
            this.lblValCutOffAngle.Name = "lblValCutOffAngle";
            // 
            // lblCutOffAngle
            // 
            resources.ApplyResources(this.lblCutOffAngle, "lblCutOffAngle");
            this.lblCutOffAngle.Name = "lblCutOffAngle";
            // 
            // lblValChannelConfig
            // 
            resources.ApplyResources(this.lblValChannelConfig, "lblValChannelConfig");
            this.lblValChannelConfig.Name = "lblValChannelConfig";
            // 
            // lblChannelConfig
            // 
            resources.ApplyResources(this.lblChannelConfig, "lblChannelConfig");
            this.lblChannelConfig.Name = "lblChannelConfig";
            // 
            // lblValAntennaType
            // 
            resources.ApplyResources(this.lblValAntennaType, "lblValAntennaType");
            this.lblValAntennaType.Name = "lblValAntennaType";
            // 
            // lblAntennaType
            // 
            resources.ApplyResources(this.lblAntennaType, "lblAntennaType");
            this.lblAntennaType.Name = "lblAntennaType";
            // 
            // lblSerialNumber
            // 
            resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
            this.lblSerialNumber.Name = "lblSerialNumber";
            // 
            // lblValSerialNumber
            // 
            resources.ApplyResources(this.lblValSerialNumber, "lblValSerialNumber");
            this.lblValSerialNumber.Name = "lblValSerialNumber";
            // 
            // lblFirmwareVersion
            // 
            resources.ApplyResources(this.lblFirmwareVersion, "lblFirmwareVersion");
            this.lblFirmwareVersion.Name = "lblFirmwareVersion";
            // 
            // lblValFirmwareVersion
            // 
            resources.ApplyResources(this.lblValFirmwareVersion, "lblValFirmwareVersion");
            this.lblValFirmwareVersion.Name = "lblValFirmwareVersion";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblValAntennaName
            // 
            resources.ApplyResources(this.lblValAntennaName, "lblValAntennaName");
            this.lblValAntennaName.Name = "lblValAntennaName";
            // 
            // lblAntennaName
            // 
            resources.ApplyResources(this.lblAntennaName, "lblAntennaName");
            this.lblAntennaName.Name = "lblAntennaName";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // AntennaInfoDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.lblValAntennaName);
            this.Controls.Add(this.lblAntennaName);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblValFirmwareVersion);
            this.Controls.Add(this.lblFirmwareVersion);
            this.Controls.Add(this.lblValSerialNumber);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblValCutOffAngle);
            this.Controls.Add(this.lblCutOffAngle);
            this.Controls.Add(this.lblValChannelConfig);
            this.Controls.Add(this.lblChannelConfig);
            this.Controls.Add(this.lblValAntennaType);
            this.Controls.Add(this.lblAntennaType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AntennaInfoDialog";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
